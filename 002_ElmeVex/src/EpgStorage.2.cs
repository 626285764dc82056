/*
 * Keeps per-channel programme-guide data in memory, saves and loads it as a binary file beside the
 * ini file, and works out the active and following telecast of the tuned channel. Init loads the
 * file, hooks the dialog event, starts a one-second UI timer and calls XmlTVThreadManager's Init;
 * Done reverses this and saves. OnChangeChannel and the timer tick both lead into
 * UpdateActiveTelecast, which searches the channel's sorted telecast list and raises events when
 * the active or next entry changes. Lock and UnLock share one AutoResetEvent between that
 * recompute and the HTML and XMLTV exports. FromXmlTV builds a separate storage from parsed XMLTV
 * input.
 */
using System;
using System.Collections;
using System.Threading;
using System.IO;
using System.Text;
using System.Windows.Forms;

using ElmeVex.CC;

namespace ElmeVex
{
	public class EpgStorage
	{
		public static string m_IniSection = "epgUI";
		/// <summary>
		/// Shared instance used by the rest of the program; FromXmlTV creates further, independent
		/// instances.
		/// </summary>
		public static EpgStorage _m = new EpgStorage();
		/// <summary>
		/// -1 means no current channel; UpdateActiveTelecast then returns at once and
		/// CurrentChannel falls back to the placeholder or null.
		/// </summary>
		protected int m_CurrentChannelIndex = -1;
		protected bool m_CurrentChannelNotFound = false;
		/// <summary>
		/// Placeholder returned by CurrentChannel when the tuned channel's ID is not in the list;
		/// it carries only that ID.
		/// </summary>
		protected EpgChannelData m_NotFoundChannelData = null;

		public TaskScheduler m_MsScheduler = new TaskScheduler(Application.ExecutablePath);
		protected uint m_defaultLanguage = Manager._m.m_DefaultAudioLng1.ToUint16();
		/// <summary>
		/// Used as a set of every language code met in loaded or imported text; the stored value is
		/// always true.
		/// </summary>
		public Hashtable Languages = new Hashtable();

		public event EpgStorage.EpgDataChangedEvent DataChangedEvent;
		public event EpgStorage.EpgChannelChangedEvent ChannelChangedEvent;
		public event EpgStorage.EpgActiveTelecastChanged ActiveTelecastChanged;
		public event EpgStorage.EpgNextTelecastChanged NextTelecastChanged;

		public class EpgDataChangedEventArgs
		{
			public int ChannelIndex;
			public int DataIndex;
			public EpgStorage.EpgDataChangeType Type;
			public EpgChannelData ChannelData;
			public EpgTelecastData TelecastData;

			public EpgDataChangedEventArgs()
			{
			}

			public EpgDataChangedEventArgs(int ChannelIndex, int DataIndex, EpgStorage.EpgDataChangeType Type, EpgChannelData ChannelData, EpgTelecastData TelecastData)
			{
				this.ChannelIndex = ChannelIndex;
				this.DataIndex = DataIndex;
				this.Type = Type;
				this.ChannelData = ChannelData;
				this.TelecastData = TelecastData;
			}
		}

		public delegate void EpgDataChangedEvent(EpgStorage storage, EpgDataChangedEventArgs e);
		public delegate void EpgChannelChangedEvent(EpgStorage storage, int channelIndex);
		public delegate void EpgActiveTelecastChanged(EpgStorage storage, EpgDataChangedEventArgs e);
		public delegate void EpgNextTelecastChanged(EpgStorage storage, EpgDataChangedEventArgs e);

		public enum EpgDataChangeType
		{
			New,
			Update,
		}

		public Iso639Codec.Iso639Code DefaultLanguage
		{
			get
			{
				return Iso639Codec.IntToIso6392(m_defaultLanguage);
			}
			set
			{
				m_defaultLanguage = value.ToUint16();
			}
		}

		/// <summary>
		/// Linear scan by channel ID comparison; returns the first matching position, or -1 when
		/// none matches.
		/// </summary>
		public int GetChannelIndexByChannelID(Network.ChannelId id)
		{
			int result = -1;
			for (int i = 0; i < m_Channels.Count; i++)
			{
				EpgChannelData d = m_Channels[i] as EpgChannelData;
				if (d.m_ChannelID.CompareTo(id) == 0)
				{
					result = i;
					break;
				}
			}
			return result;
		}

		private ArrayList m_Channels = new ArrayList();
		protected EpgTelecastData.IEpgTelecastDataComparer m_epgTelecastDataComparer = new EpgTelecastData.IEpgTelecastDataComparer();
		protected EpgChannelData.IEpgChannelComparer  m_epgChannelComparer = new EpgChannelData.IEpgChannelComparer();
		/// <summary>
		/// Starts signaled so the first Lock passes. The event has no owner, so a second Lock
		/// without an UnLock in between blocks, even on the same thread.
		/// </summary>
		protected AutoResetEvent m_dataChanged = new AutoResetEvent(true);

		public void Lock()
		{
			m_dataChanged.WaitOne();
			// Set only after the wait succeeds; OnChangeChannel reads it to decide whether to take
			// the lock itself.
			m_locked = true;
		}

		public void UnLock()
		{
			m_dataChanged.Set();
			m_locked = false;
		}

		public bool Locked
		{
			get { return m_locked; }
		}
	

		// epg bin file constants
		static public string EpgStorageFileName = "Epg.bin";
		/// <summary>
		/// Written as raw ASCII bytes with no length prefix, so Load reads back exactly its Length,
		/// 10 bytes.
		/// </summary>
		static public string EpgStorageSignature = "PROGEPGBIN";

		// methods
		public void Save()
		{
			FileStream fs = null;
			BinaryWriter bw = null;
			try
			{
                string pingFileName = Manager._m.GetIniFilePath() + EpgStorageFileName;
                // FileMode.Create truncates an existing file, so each save replaces the whole
                // store.
                fs = new FileStream(pingFileName, FileMode.Create);
				bw = new BinaryWriter(fs);

				// write signature
				ASCIIEncoding encoding = new ASCIIEncoding();
				// File layout: signature bytes, an Int32 channel count, then each channel's own
				// record in list order.
				bw.Write(encoding.GetBytes(EpgStorageSignature));

				// write Channels count
				bw.Write(m_Channels.Count);

				// write Channels data
				foreach (EpgChannelData Channel in m_Channels)
				{
					// Writing stops at the first channel whose Save returns false.
					if (!Channel.Save(bw))
						break;
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				// Any exception above ends the save with no report; this block still closes writer
				// and stream.
				if (bw != null)
					bw.Close();
				if (fs != null)
					fs.Close();
			}
		}

		public void Load()
		{
			// Cleared before reading, so a missing or unreadable file leaves the list empty;
			// Languages and m_telecastCount are added to here, not reset.
			m_Channels.Clear();

			FileStream fs = null;
			BinaryReader br = null;
			try
			{
				// prepare period to remove obsolete EPG data
				DateTime dt = DateTime.Now;
				// Today's date at midnight, handed to each channel's Load as the cutoff date.
				DateTime epgRemovalPeriod = new DateTime(dt.Year, dt.Month, dt.Day);

                string pingFileName = Manager._m.GetIniFilePath() + EpgStorageFileName;
                fs = new FileStream(pingFileName, FileMode.Open);
				br = new BinaryReader(fs);

				// read and check signature
				ASCIIEncoding encoding = new ASCIIEncoding();
				string signature = encoding.GetString(br.ReadBytes(EpgStorageSignature.Length));
				// A mismatched signature leaves the list empty without raising an exception.
				if (signature == EpgStorageSignature)
				{
					// read channels count
					int channelsCount = br.ReadInt32();

					// read channels
					for (int i = 0; i < channelsCount; i++)
					{
						EpgChannelData Channel = new EpgChannelData();
						// Reading stops at the first channel that fails to load; channels read
						// before it are kept.
						if (!Channel.Load(br, epgRemovalPeriod))
							break;

						// load languages Hashlist from Epg channels data
						foreach (EpgTelecastData d in Channel.m_Telecasts)
						{
							foreach (Iso639Codec.Iso639Code c in d.m_Text.Keys)
							{
								if (!Languages.Contains(c))
									Languages.Add(c, true);
							}
						}

						m_telecastCount += Channel.m_Telecasts.Count;
						m_Channels.Add(Channel);
					}
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				if (br != null)
					br.Close();
				if (fs != null)
					fs.Close();
			}
		}

		public bool Init()
		{
			TaskScheduler.executeEvents = Enabled;
			// Registers AddNewEvent as the scheduler callback; Done clears it again by passing
			// null.
			TaskScheduler.ExecuteEvent(new TaskScheduler.ProcessExecuteEvent(AddNewEvent));
			Load();

			// activate EPG OSD
			Manager man = Manager._m;
			man.ShowEpgDialog += new Manager.EventShowDialog(ShowEpgOsd);

			// create the active telecast handling timer
			m_activeTelecastTimer = new System.Windows.Forms.Timer();
			// 1000 ms; a Windows Forms timer raises Tick on the UI thread, so the recompute runs
			// there.
			m_activeTelecastTimer.Interval = 1000;
			m_activeTelecastTimer.Tick += new EventHandler(UpdateActiveTelecast);
			m_activeTelecastTimer.Start();

			// start xmltv update thread
			XmlTVThreadManager._m.Init();

			return true;
		}

		public void Done()
		{
			// The update manager is stopped first, then scheduler events are switched off and the
			// callback removed, and only then is the data saved.
			XmlTVThreadManager._m.Done();

			TaskScheduler.executeEvents = false;
			TaskScheduler.ExecuteEvent(null);
			Save();
		}

		public static EpgStorage FromXmlTV(XmlTV xml)
		{
			EpgStorage result = new EpgStorage();
			foreach (XmlTVChannel channel in xml.m_Channels.Values)
			{
				// add channels
				EpgChannelData c = new EpgChannelData();
				// Imported channels get no channel ID, so GetChannelIndexByChannelID finds them
				// only if an empty ID compares equal.
				c.m_Provider = "";
				c.m_Caption = (string)channel.m_DisplayName;
				c.m_ImageIndex = -1;

				result.m_Channels.Add(c);

				// add programmes
				foreach (XmlTVProgramme p in channel.m_Programmes)
				{
					EpgTelecastData t = new EpgTelecastData();
					t.m_Time = p.m_start;
					// The stop time minus the start time gives a span; the exports add it back to
					// m_Time to get the stop time.
					t.m_Duration = p.m_stop - p.m_start;
					t.m_Content = 0;
					t.m_Crypted = false;
					t.m_ParentControl = 0;
					foreach (string index in p.m_title.Keys)
					{
						Iso639Codec.Iso639Code lng = new Iso639Codec.Iso639Code();
						lng.SetLanguageCodeIso639_2(index);

						EpgTelecastData.EpgTelecastText text = new EpgTelecastData.EpgTelecastText();
						text.m_Caption = (string)p.m_title.GetValue(index);
						// Concatenating with "" turns a missing (null) description into an empty
						// string.
						text.m_Description = "" + (string)p.m_description.GetValue(index);
						t.m_Text[lng] = text;
						if (!result.Languages.Contains(lng))
							result.Languages.Add(lng, true);
					}

					// Keeps m_Telecasts in comparer order: a negative result is the complement of
					// the insertion point, e.g. -3 becomes 2. When the comparer reports an equal
					// entry, that entry is updated in place and the count is not raised.
					int count = c.m_Telecasts.BinarySearch(t, result.m_epgTelecastDataComparer);
					if (count < 0)
					{
						count = ~count;
						c.m_Telecasts.Insert(count, t);
						result.m_telecastCount++;
					}
					else
					{
						EpgTelecastData d = (EpgTelecastData)c.m_Telecasts[count];
						d.m_Time = t.m_Time;
						d.m_Duration = t.m_Duration;
						d.m_Text = t.m_Text;
					}
				}
			}
			return result;
		}

		protected void ShowEpgOsd()
		{
			IniFile f = new IniFile(Manager.m_IniFileName);
			try
			{
				// Reads windowMode from the epgUI section, defaulting to "list"; any other value
				// opens the grid view. Exceptions are swallowed.
				if (f.get_m_Str(m_IniSection, "windowMode", "list") == "list")
					Manager._m.osdEPGList.Show();
				else
					Manager._m.osdEPGGrid.Show();
			}
			catch (Exception)
			{
			}
		}

		public void OnChangeChannel(Network.ChannelId channelID) 
		{ 
			int index = m_CurrentChannelIndex;
			m_CurrentChannelIndex = GetChannelIndexByChannelID(channelID); 
			m_CurrentChannelNotFound = m_CurrentChannelIndex < 0;

			if (m_CurrentChannelNotFound)
			{
				// A fresh placeholder is made on every change to an unknown channel.
				m_NotFoundChannelData = new EpgChannelData();
				m_NotFoundChannelData.m_ChannelID = channelID;
			}

			// Fires only when the index changes; moving between two unknown channels keeps -1, so
			// neither the event nor the recompute happens.
			if (m_CurrentChannelIndex != index && ChannelChangedEvent != null)
				ChannelChangedEvent(this, m_CurrentChannelIndex);

			if (m_CurrentChannelIndex != index)
				UpdateActiveTelecast(!m_locked);
		}

		protected void UpdateActiveTelecast(object sender, EventArgs e)
		{
			UpdateActiveTelecast(true);
		}

		protected void UpdateActiveTelecast(bool useLocking)
		{
			bool unlockNeeded = false;
			try
			{
				// Returns before locking, so the finally block has nothing to release.
				if (m_CurrentChannelIndex < 0 || m_CurrentChannelIndex >= m_Channels.Count)
					return;

				if (useLocking)
				{
					Lock();
					unlockNeeded = true;
				}

				DateTime now = DateTime.Now;

				EpgTelecastData t = new EpgTelecastData();
				t.m_Time = now;
				int i = m_CurrentChannelIndex;
				{
					EpgChannelData c = (EpgChannelData)m_Channels[i];
					// A probe holding only the current time is searched for. With entries ordered
					// by start, e.g. 10:00, 11:00, 12:00 and now 11:30, the insertion point 2
					// steps back to 1, so the 11:00 entry, which may still be running, is tested
					// first.
					int index = c.m_Telecasts.BinarySearch(t, m_epgTelecastDataComparer);
					if (index < 0)
						index = ~index;
					if (index > 0)
						index--;
					EpgTelecastData oldActiveTelecast = c.m_ActiveTelecast;
					c.m_ActiveTelecast = null;
					int activeIndex = -1;
					for (; index >= 0 && index < c.m_Telecasts.Count; index++)
					{
						EpgTelecastData d = (EpgTelecastData)c.m_Telecasts[index];
						// Active means start <= now < start + duration; the scan stops at the
						// first entry starting after now.
						if (d.m_Time <= now && d.m_Time + d.m_Duration > now)
						{
							c.m_ActiveTelecast = d;
							activeIndex = index;
							break;
						}
						else if (d.m_Time > now)
						{
							break;
						}
					}

					EpgTelecastData oldNextTelecast = c.m_NextTelecast;
					c.m_NextTelecast = null;
					int nextIndex = -1;
					// The search for the following telecast continues from the same index,
					// starting at the end of the active one, or at now when nothing is active.
					DateTime nextTelecastIn = c.m_ActiveTelecast != null ? c.m_ActiveTelecast.m_Time + c.m_ActiveTelecast.m_Duration : now;
					// Only a telecast starting within two hours of that point counts: if the
					// active one ends at 12:00, an entry at 14:30 is ignored and m_NextTelecast
					// stays null.
					TimeSpan nextTelecastAfter = new TimeSpan(2, 0, 0);
					for (; index >= 0 && index < c.m_Telecasts.Count; index++)
					{
						EpgTelecastData d = (EpgTelecastData)c.m_Telecasts[index];
						if (d.m_Time >= nextTelecastIn && d.m_Time <= nextTelecastIn + nextTelecastAfter)
						{
							c.m_NextTelecast = d;
							nextIndex = index;
							break;
						}
						else if (d.m_Time > nextTelecastIn + nextTelecastAfter)
						{
							break;
						}
					}

					// Released before the events are raised, so handlers may call Lock themselves.
					if (unlockNeeded)
					{
						UnLock();
						unlockNeeded = false;
					}

					if (ActiveTelecastChanged != null)
					{
						// Compared by reference; the event also fires when the active entry
						// becomes null, with DataIndex -1.
						if (c.m_ActiveTelecast != oldActiveTelecast)
						{
							EpgDataChangedEventArgs args = new EpgDataChangedEventArgs(i, activeIndex, EpgDataChangeType.Update, c, c.m_ActiveTelecast);
							ActiveTelecastChanged(this, args);
						}
					}
					if (NextTelecastChanged != null)
					{
						if (c.m_NextTelecast != oldNextTelecast)
						{
							EpgDataChangedEventArgs args = new EpgDataChangedEventArgs(i, nextIndex, EpgDataChangeType.Update, c, c.m_NextTelecast);
							NextTelecastChanged(this, args);
						}
					}
				}
			}
			finally
			{
				if (unlockNeeded)
					UnLock();
			}
		}

		public void Enable(bool val)
		{
			// Sets the scheduler flag directly, without touching m_enabled or the cache setting
			// used by Enabled.
			TaskScheduler.executeEvents = val;
		}

		/////////////////////////////////

		public static string ToWeb(string s)
		{
			// Replaces only these five characters; all other text passes through unchanged.
			// FromWeb reverses the same five.
			return s
				.Replace("ä", "&auml;")
				.Replace("ö", "&ouml;")
				.Replace("ü", "&uuml;")
				.Replace("Ä", "&Auml;")
				.Replace("ß", "&szlig;");
		}

		public static string FromWeb(string s)
		{
			return s
				.Replace("&auml;", "ä")
				.Replace("&ouml;", "ö")
				.Replace("&uuml;", "ü")
				.Replace("&Auml;", "Ä")
				.Replace("&szlig;", "ß");
		}

		public void Export(string fileName, ChannelTreeProcessing treeProcessing)
		{
			FileStream fs = null;
			StreamWriter sw = null;
			try
			{
				// Locked inside the try so the finally block's UnLock always runs; exceptions end
				// the export with no report.
				Lock();

				fs = new FileStream(fileName, FileMode.Create);
				sw = new StreamWriter(fs, Encoding.Default);

				string encoder = Encoding.Default.WebName;
				sw.WriteLine("<HTML>");
				// The declared charset is the system default encoding, the same one the writer
				// uses.
				sw.WriteLine("<HEAD>" + "<meta http-equiv=\"Content-Type\" content=\"text/html; charset=" + encoder + "\" />" + "</HEAD>");
				sw.WriteLine("<STYLE></STYLE>");
				sw.WriteLine("<BODY>");

				foreach (EpgChannelData ch in m_Channels)
				{
					if (!treeProcessing.ValidateChannel(ch))
						continue;

					sw.WriteLine("<H3>");
					// Channels with an empty caption are listed as "unbekannt".
					sw.WriteLine("\t<B>" + ToWeb((ch.m_Caption != "" ? ch.m_Caption : "unbekannt")) + "</B>" + "</H3>");

					foreach (EpgTelecastData t in ch.m_Telecasts)
					{
						sw.WriteLine("<B>");
						sw.WriteLine("\t" + "[" + t.m_Time.ToShortDateString() + "\t" + t.m_Time.ToLongTimeString() + "\t");
						sw.WriteLine("\t" + " (" + t.m_Duration.ToString() + " Minutes)] ");
						sw.WriteLine("\t" + ToWeb(t.Caption) + "</B>" + "\t" + "\t" + ToWeb(t.Description));
						sw.WriteLine("<P>");
					}
					sw.WriteLine("</P>");
				}
				sw.WriteLine("</BODY>");
				sw.WriteLine("</HTML>");
				sw.WriteLine("");
			}
			catch (Exception)
			{
			}
			finally
			{
				UnLock();

				if (sw != null)
					sw.Close();
				if (fs != null)
					fs.Close();
			}
		}

		public void ExportXmlTV(string fileName, ChannelTreeProcessing treeProcessing)
		{
			FileStream fs = null;
			StreamWriter sw = null;
			try
			{
				Lock();

				// new UTF8Encoding() writes no byte-order mark, leaving the XML declaration as the
				// first bytes.
				string encoder = Encoding.UTF8.WebName;
				Encoding utf8Encoder = new UTF8Encoding();
				fs = new FileStream(fileName, FileMode.Create);
				sw = new StreamWriter(fs, utf8Encoder);

				sw.WriteLine("<?xml version=\"1.0\" encoding=\"{0}\"?>", encoder);
				sw.WriteLine("<!DOCTYPE tv SYSTEM \"xmltv.dtd\">");
				sw.WriteLine("");
				sw.WriteLine("<tv>");

				// all the channels are written first
				for (int i = 0; i < m_Channels.Count; i++)
				{
					EpgChannelData ch = (EpgChannelData)m_Channels[i];
					if (!treeProcessing.ValidateChannel(ch))
						continue;
					
					if (ch.m_Caption == "")
						continue;

					// The channel id is the list position i; the programme loop below applies the
					// same two filters and the same i, so every programme refers to a written
					// channel.
					sw.WriteLine("  <channel id=\"{0}\">", i);
					// SecurityElement.Escape replaces the XML special characters &, <, >, " and '.
					sw.WriteLine("    <display-name>{0}</display-name>", System.Security.SecurityElement.Escape(ch.m_Caption));
					sw.WriteLine("  </channel>");
				}
				sw.WriteLine("");

				for (int i = 0; i < m_Channels.Count; i++)
				{
					EpgChannelData ch = (EpgChannelData)m_Channels[i];
					if (!treeProcessing.ValidateChannel(ch))
						continue;

					if (ch.m_Caption == "")
						continue;

					foreach (EpgTelecastData data in ch.m_Telecasts)
					{
						sw.WriteLine("  <programme channel=\"{0}\" start=\"{1}\" stop=\"{2}\">"
							, i
							, XmlTV.WriteTime(data.m_Time)
							, XmlTV.WriteTime(data.m_Time + data.m_Duration));

						// All titles, one per language, are written before all descriptions.
						foreach (Iso639Codec.Iso639Code lang in data.m_Text.Keys)
						{
							sw.WriteLine("    <title lang=\"{0}\">{1}</title>", lang.ToIso639_2(), System.Security.SecurityElement.Escape(((EpgTelecastData.EpgTelecastText)data.m_Text[lang]).m_Caption));
						}
						foreach (Iso639Codec.Iso639Code lang in data.m_Text.Keys)
						{
							sw.WriteLine("    <desc lang=\"{0}\">{1}</desc>", lang.ToIso639_2(), System.Security.SecurityElement.Escape(((EpgTelecastData.EpgTelecastText)data.m_Text[lang]).m_Description));
						}

						sw.WriteLine("  </programme>");
					}
				}
				sw.WriteLine("</tv>");
			}
			catch (Exception)
			{
			}
			finally
			{
				UnLock();

				if (sw != null)
					sw.Close();
				if (fs != null)
					fs.Close();
			}
		}

		///////////////////////

		public int Count
		{
			get { return m_Channels.Count; }
		}

		public int CurrentChannelIndex
		{
			get { return m_CurrentChannelIndex; }
		}

		public EpgChannelData CurrentChannel
		{ 
			get 
			{
				// A valid index wins; otherwise the placeholder is returned only after a failed
				// lookup, else null.
				if (m_CurrentChannelIndex >= 0 && m_CurrentChannelIndex < m_Channels.Count)
					return (EpgChannelData)m_Channels[m_CurrentChannelIndex]; 
				if (m_CurrentChannelNotFound)
					return m_NotFoundChannelData;
				return null;
			}
		}

		public int TelecastCount
		{
			get { return m_telecastCount; }
		}

		protected int m_telecastCount = 0;
		protected bool m_locked = false;
		protected bool m_enabled = false;

		public bool Enabled
		{
			// True when the global cache setting is on, whatever the local flag says.
			get { return Manager._m.m_bEnableEpgCache || m_enabled; }
			set
			{
				// The scheduler flag is pushed only when the local value changes and the global
				// cache setting is off; m_enabled is stored in every case.
				if (m_enabled != value && !Manager._m.m_bEnableEpgCache)
					TaskScheduler.executeEvents = value;
				m_enabled = value;
			}
		}

		public EpgChannelData this[int index]
		{
			get 
			{ 
				// Out-of-range reads return null and out-of-range writes are ignored.
				if (index < 0 || index >= m_Channels.Count)
					return null;
				return m_Channels[index] as EpgChannelData; 
			}
			set 
			{
				if (index >= 0 && index < m_Channels.Count)
					m_Channels[index] = value; 
			}
		}

		///////////////////////////////
		// timer members
		//

		protected System.Windows.Forms.Timer m_activeTelecastTimer = null;
	}
}
