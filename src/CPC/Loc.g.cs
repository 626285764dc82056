using System;
using System.Collections.Generic;

namespace CPC
{
	public partial class Loc
	{
		/// <summary>
		/// Language chosen from the region when no language was saved; empty after a saved one.
		/// </summary>
		public static string g_InitDefaultRegionWithoutSettings="";

		/// <summary>
		/// Like Init, but the saved choice comes from the engine options and defLanguage is used
		/// when neither it nor the region gives a file.
		/// </summary>
		public static bool InitWithoutUIC(string region, string defLanguage)
		{
			g_IsRTL=false;
			g_InitDefaultRegionWithoutSettings="";
			string name=CPC.Engines.Settings.CpcEnginesOptions.Localization;
			if(string.IsNullOrEmpty(name))
			{
				name=defLanguage;
				if(m_LngRegionsMaps.Count==0)
					InitRegionsMap();
				foreach(RegionInfo ri in m_LngRegionsMaps)
				{
					if(ri.TwoCharsID==region)
					{
						g_IsRTL=(region=="he");
						name=ri.File;
						break;
					}
				}
				g_InitDefaultRegionWithoutSettings=name;
			}
			else if(!name.EndsWith(".txt"))
				name+=".txt";

			CurrentSelectedLocalization=name;
			PritaRio.EngineFunctions.GetString=new PritaRio.EngineFunctions.GetStringHandler(GetString);
			if(name==DEFAULT_LANG)
				m_DefaultMap=m_Map;
			else if(m_DefaultMap==m_Map)
				m_DefaultMap=null;
			return Load(m_Map, name);
		}

		public static Dictionary<string, string> GetItems_All(out string selected, string currentLocalization)
		{
			if(m_LngRegionsMaps.Count==0)
				InitRegionsMap();
			return GetItems(out selected, currentLocalization);
		}

		/// <summary>
		/// Tooltip text for a key; empty when no language file has it.
		/// </summary>
		public static string GetToolTips(string s)
		{
			string r=GetStringOrOriginal(s);
			return (r==s) ? "" : r;
		}

		/// <summary>
		/// Raised after the user chose another language (UIC.Loc.Set).
		/// </summary>
		public static event NoPCL.SimpleEventHandler OnLocalizationChanged;

		protected static void RaiseOnLocalizationChanged()
		{
			NoPCL.SimpleEventHandler e=OnLocalizationChanged;
			if(e!=null)
				e();
		}

		/// <summary>
		/// Loads the English table used when a key is missing from the current one.
		/// </summary>
		protected static void InitDefaultMap()
		{
			m_DefaultMap=new SortedDictionary<string, string>();
			Load(m_DefaultMap, DEFAULT_LANG);
		}

		/// <summary>
		/// Text of a language file; Load reads through the host.
		/// </summary>
		protected virtual System.IO.Stream CreateStreamWithLocalizationText(string name)
		{
			return CpcApi.Owner.CreateStreamWithLocalizationText(name);
		}

		/// <summary>
		/// The current language table, as callers write it: Loc.g.GetString(...).
		/// </summary>
		public static class g
		{
			public static string GetString(string s) { return Loc.GetString(s); }
			public static string GetStringApp(string s) { return Loc.GetStringApp(s); }
			public static string GetStringOrOriginal(string s) { return Loc.GetStringOrOriginal(s); }
			public static string GetUpgradeToProfessional() { return Loc.GetUpgradeToPro(); }

			public static string CurrentSelectedLocalization
			{
				get { return Loc.CurrentSelectedLocalization; }
			}

			public static event NoPCL.SimpleEventHandler OnLocalizationChanged
			{
				add { Loc.OnLocalizationChanged+=value; }
				remove { Loc.OnLocalizationChanged-=value; }
			}
		}
	}
}
