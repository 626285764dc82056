/*
 * Loads a language's text file of key=value lines into a static map and turns UI keys into text,
 * falling back to an English map and then to a marked or unchanged key. The language file comes
 * from the stored engine option. If that option is empty, it is chosen by matching a two-letter
 * region code against a fixed table. Init must run first: it picks the file, records it in
 * CurrentSelectedLocalization, installs GetString as the engine's string handler and fills m_Map.
 * Lng2ID, DefaultLanguageID and GetItems read the same region table. Several helpers rewrite words
 * inside translated strings for the current application name or platform.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using PritaRio;
using BaseTypes;
using CPC.Customization;
using CPC.UI;

namespace CPC
{
	public partial class Loc
	{
		public static string DEFAULT_LANG="English.txt";
		/// <summary>
		/// Holds the selected language's keys. Load clears it and refills it on every Init.
		/// </summary>
		protected static SortedDictionary<string, string> m_Map=new SortedDictionary<string, string>();
		/// <summary>
		/// Stays null until GetString first needs English, or is the same instance as m_Map while
		/// English is selected.
		/// </summary>
		protected static SortedDictionary<string, string> m_DefaultMap=null;
		
		//Языки и соответсвующие им идентификаторы
		class RegionInfo
		{
			public string File;
			public string Caption;
			public string TwoCharsID;
			public string ThreeCharsID;

			
			public RegionInfo(string f, string c, string tw, string th)
			{
				File=f;
				Caption=c;
				TwoCharsID=tw;
				ThreeCharsID=th;
			}
		}

		/// <summary>
		/// Filled only by InitRegionsMap, which Load and Init call when the list is empty.
		/// </summary>
		static List<RegionInfo> m_LngRegionsMaps=new List<RegionInfo>();

		/// <summary>
		/// Reset by each Init call and set only when a default language is picked for region "he".
		/// </summary>
		public static bool g_IsRTL=false;

		private static void InitRegionsMap()
		{
			// Clearing first keeps a repeated call from adding the table twice.
			m_LngRegionsMaps.Clear();
			m_LngRegionsMaps.Add(new RegionInfo("Arabic.txt", "Arabic", "ar", "ara")); 
			m_LngRegionsMaps.Add(new RegionInfo("Belarusian.txt", "Belarusian", "be", "bel")); 
			m_LngRegionsMaps.Add(new RegionInfo("Bulgarian.txt", "Bulgarian", "bg", "bul")); 
			m_LngRegionsMaps.Add(new RegionInfo("Czech.txt", "Czech", "cs", "cze")); 
			m_LngRegionsMaps.Add(new RegionInfo("Chinese.txt", "Chinese", "zh", "zho")); 
			m_LngRegionsMaps.Add(new RegionInfo("English.txt", "English", "en", "eng")); 
			m_LngRegionsMaps.Add(new RegionInfo("French.txt", "French", "fr", "fre")); 
			m_LngRegionsMaps.Add(new RegionInfo("German.txt", "German", "de", "deu"));
			m_LngRegionsMaps.Add(new RegionInfo("Greek.txt", "Greek", "el", "gre")); 
			m_LngRegionsMaps.Add(new RegionInfo("Hebrew.txt", "Hebrew", "he", "heb"));
			m_LngRegionsMaps.Add(new RegionInfo("Italian.txt", "Italian", "it", "ita")); 
			m_LngRegionsMaps.Add(new RegionInfo("Lithuanian.txt", "Lithuanian", "lt", "lit")); 
			m_LngRegionsMaps.Add(new RegionInfo("Portuguese.txt", "Portuguese", "pt", "por"));
			m_LngRegionsMaps.Add(new RegionInfo("Russian.txt", "Russian", "ru", "rus")); 
			m_LngRegionsMaps.Add(new RegionInfo("Serbian.txt", "Serbian", "sr", "srp"));
			m_LngRegionsMaps.Add(new RegionInfo("Slovak.txt", "Slovak", "sk", "slo"));
			m_LngRegionsMaps.Add(new RegionInfo("Swedish.txt", "Swedish", "sv", "swe"));
			m_LngRegionsMaps.Add(new RegionInfo("Spanish.txt", "Spanish", "es", "spa")); 
			// DefaultLanguageID passes the three-letter code on as is.
			m_LngRegionsMaps.Add(new RegionInfo("Turkish.txt", "Turkish", "tr", "tur"));
			m_LngRegionsMaps.Add(new RegionInfo("Ukrainian.txt", "Ukrainian", "uk", "ukr")); 
		}

		public static string Lng2ID
		{
			get
			{
				if(!string.IsNullOrEmpty(CurrentSelectedLocalization))
				{
					// File names are compared in lower case, so "russian.txt" still matches
					// "Russian.txt".
					string cur=Tools.CfgString.ToLower(CurrentSelectedLocalization);
					foreach(RegionInfo ri in m_LngRegionsMaps)
					{
						if(Tools.CfgString.ToLower(ri.File)==cur)
							return ri.TwoCharsID;
					}
				}

				// Used when nothing is selected or the file is not in the table.
				return "en";
			}
		}

		public static System.Text.Encoding DefaultAnsiEncoding
		{
			get
			{
				// Reads the stored option rather than CurrentSelectedLocalization, so when the
				// option is empty and Init picked Russian from the region, this still returns
				// ASCII.
				if(Tools.CfgString.ToLower(CPC.Engines.Settings.CpcEnginesOptions.Localization)=="russian.txt")
				{
					return System.Text.Encoding.GetEncoding(1251);
				}
				else
					return System.Text.Encoding.ASCII;
			}
		}

		public static LanguageID DefaultLanguageID
		{
			get
			{
				LanguageID lng=new LanguageID();
				if(!string.IsNullOrEmpty(CurrentSelectedLocalization))
				{
					string cur=Tools.CfgString.ToLower(CurrentSelectedLocalization);
					foreach(RegionInfo ri in m_LngRegionsMaps)
					{
						if(Tools.CfgString.ToLower(ri.File)==cur)
						{
							lng.SetLanguageID3(ri.ThreeCharsID);
							break;
						}
					}
				}

				// A zero value means no table entry matched, so English is used.
				if(lng.UIntValue==0)
					lng.SetLanguageID3("eng");
				
				return lng;
			}
		}

		public static bool IsRTL
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Maps each caption to its file name and reports the caption of currentLocalization
		/// through selected. The match here is case-sensitive, and "English" is reported when
		/// nothing matches. The result is empty if the region table has not yet been filled by Init
		/// or Load.
		/// </summary>
		public static Dictionary<string, string> GetItems(out string selected, string currentLocalization)
		{
			selected="";
			Dictionary<string, string> rv=new Dictionary<string, string>();
			selected="English";
			foreach(RegionInfo ri in m_LngRegionsMaps)
			{
				rv[ri.Caption]=ri.File;
				if(currentLocalization==ri.File)
					selected=ri.Caption;
			}
			return rv;
		}

		public Loc()
		{
		}

		/// <summary>
		/// Returns false if the stream cannot be created or read. The map may then be empty or hold
		/// only the lines read before the failure.
		/// </summary>
		static bool Load(SortedDictionary<string, string> map, string name)
		{
			map.Clear();
			if(m_LngRegionsMaps.Count==0)
			{
				InitRegionsMap();
			}


			try
			{
                using (Stream sin = CpcApi.Owner.CreateStreamWithLocalizationText(name))
                {
				    StreamReader sr=new StreamReader(sin);

				    while( !sr.EndOfStream)
				    {
					    string s=sr.ReadLine();
					    // The key ends at the first '=', so "A=b=c" gives key "A" and value "b=c".
					    // Lines without '=' are skipped, and a repeated key keeps its last value.
					    int i=s.IndexOf('=');
					    if(i>=0)
					    {
						    string key=s.Substring(0, i);
						    string val=s.Substring(i+1);
						    map[key]=val;
					    }
				    }
                }
			}
			catch(System.Exception)
			{
				return false;
			}
			return true;
		}

		public static string CurrentSelectedLocalization="";

		/// <summary>
		/// region is a two-letter code. It is used only when no language is stored in the options.
		/// </summary>
		public static bool Init(string region)
		{
			g_IsRTL=false;
			string name=CPC.Engines.Settings.CpcEnginesOptions.Localization;
            if(string.IsNullOrEmpty(name))
			{
				name=DEFAULT_LANG;
                // The customization manager may replace the passed region with its own default.
                region = CPC.Customization.Manager.Current.GetDefault_Localization(region);
                Tools.StartupLog.stWriteLine("loc: " + region);
                //Make English locle by default
				if(m_LngRegionsMaps.Count==0)
				{
					InitRegionsMap();
				}

				foreach(RegionInfo ri in m_LngRegionsMaps)
				{
					// If no entry matches, name stays English.
					if(ri.TwoCharsID==region)
					{
						if(region=="he")
						{
							g_IsRTL=true;
						}

						name=ri.File;
						break;
					}
				}
			}
			else if(!name.EndsWith(".txt"))
				name+=".txt";
			
			// This is what Lng2ID, DefaultLanguageID and Set compare against.
			CurrentSelectedLocalization=name;

            PritaRio.EngineFunctions.GetString=new PritaRio.EngineFunctions.GetStringHandler(GetString);
            // Sharing the map avoids loading English twice; another language is loaded over the
            // main map, so the default map stops sharing it and English is read again on a miss.
            if(name==DEFAULT_LANG)
				m_DefaultMap=m_Map;
			else if(m_DefaultMap==m_Map)
				m_DefaultMap=null;
			return Load(m_Map, name);
		}

		public static bool Set(string name, string localRegion)
		{
			// Reselecting the current file does nothing.
			if(CurrentSelectedLocalization==name)
				return false;

            // English with an empty option is already the default, so it is not stored.
            if(name==DEFAULT_LANG && CPC.Engines.Settings.CpcEnginesOptions.Localization=="")
                return false;
			
			CPC.Engines.Settings.CpcEnginesOptions.Localization=name;
			// Returns true even when Init fails to load the file.
			Init(localRegion);
			return true;
		}

		public static string GetStringApp(string s)
		{
			// Every "ProgTV" in the translated text becomes the application name.
			return GetString(s).Replace("ProgTV", PEMain.st.InitParameters.ApplicationName);
		}
		
		public static string GetUpgradeToPro()
		{
			// iOS is kept for any platform not listed below. Linux and Mac are shown as Windows.
			string plt=" iOS ";
			switch(CPC.Customization.GlobalCPC.CpcPlatform)
			{
				case ECpcPlatform.Android: plt=" Android ";break;
				case ECpcPlatform.Linux: 
				case ECpcPlatform.Mac: 
				case ECpcPlatform.Windows: 
					plt=" Windows ";break;
			}
			return GetString("Upgrade to Pro").Replace(" iOS ", plt);
		}

		/// <summary>
		/// Looks in the current map, then in the English map. On a double miss it returns the key
		/// prefixed with '#', so "Foo" gives "#Foo".
		/// </summary>
		public static string GetString(string s)
		{
			string ss=null;
			if(m_Map.TryGetValue(s, out ss))
				return ss;
			else
			{
				// English is loaded only on the first miss. If that load fails, the empty map is
				// kept and not reloaded.
				if(m_DefaultMap==null)
				{
					m_DefaultMap=new SortedDictionary<string,string>();
					Load(m_DefaultMap, DEFAULT_LANG);
				}
				if(m_DefaultMap.TryGetValue(s, out ss))
					return ss;
			}
			
			return "#"+s;
		}

		/// <summary>
		/// Same lookup as GetString, but a missing key comes back unchanged, so "Foo" gives "Foo".
		/// </summary>
		public static string GetStringOrOriginal(string s)
		{
			string ss=null;
			if(m_Map.TryGetValue(s, out ss))
				return ss;
			else
			{
				if(m_DefaultMap==null)
				{
					m_DefaultMap=new SortedDictionary<string,string>();
					Load(m_DefaultMap, DEFAULT_LANG);
				}
				if(m_DefaultMap.TryGetValue(s, out ss))
					return ss;
			}
			
			return s;
		}

		public static string GetM3uLinkHint()
		{
			return GetString("M3uLinkHint").Replace("M3U8", "M3U8,W3U");
		}
		public static string GetVodLinkHint()
		{
            return GetString("VODLinkHint").Replace("JSON", "JSON, M3U, M3U8");
		}

		public static string GetTunerTypeCaption(ETunerTypes type)
		{
			switch(type)
			{
				case ETunerTypes.DVB_S:		return GetString("Satellite");
				case ETunerTypes.DVB_T:	return GetString("Terristeral");
				case ETunerTypes.DVB_C:			return GetString("Cable");
				// Tuner types other than satellite, terrestrial and cable get no caption.
				default:						return "";
			}
		}
	}
}
