/*
 * Keeps the program's electronic programme guide in memory as a list of channels, each holding
 * telecasts kept in sorted order, and persists it to a binary file in the config folder. Channels
 * sit in two lists that share the same objects: m_Channels2 gives the public index order, and
 * m_ChannelsByID is sorted by channel ID for lookups. Init loads the file, starts the background
 * task and a one-second timer, and Done saves it again. On each tick and on each channel change,
 * the current channel's active and next telecasts are recomputed and listeners are notified. Lock
 * and UnLock guard access through an auto-reset event, and the data can be exported as HTML or
 * XMLTV.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

// application specific
using ElmeVex.Win;
using ElmeVex.CC;
using ElmeVex.SkinFramework;
using EngineApi;

using Language = ElmeVex.SkinFramework.Language;

namespace ElmeVex
{
    public partial class EpgStorage : DvbEPGCallback
    {
		/// <summary>
		/// Section name used when reading the dialog choice from the ini file in EhShowEpgDialog.
		/// </summary>
		public static string m_IniSection = 
			"EpgStorage";

        /// <summary>
        /// Payload of the active and next telecast events. ChannelIndex is an index into
        /// m_Channels2, and DataIndex is the telecast's position in that channel's m_Telecasts, or
        /// -1 when there is none.
        /// </summary>
        public class EpgDataChangedEventArgs
        {
            public int ChannelIndex;
            public int DataIndex;
            public EpgDataChangeType Type;
            public EpgChannelData ChannelData;
            public EpgTelecastData TelecastData;

            public EpgDataChangedEventArgs()
            {
            }
            public EpgDataChangedEventArgs( 
                int ChannelIndex, int DataIndex, 
                EpgDataChangeType Type, EpgChannelData ChannelData,
                EpgTelecastData TelecastData)
            {
                this.ChannelIndex = ChannelIndex;
                this.DataIndex = DataIndex;
                this.Type = Type;
                this.ChannelData = ChannelData;
                this.TelecastData = TelecastData;
            }
        }

        // singleton
        private static EpgStorage _m;

        /// <summary>
        /// Own enable flag. It is overridden by the manager's EPG cache setting in the Enabled
        /// property.
        /// </summary>
        private bool m_enabled = false;
        /// <summary>
        /// Index into m_Channels2 of the channel being watched, or negative when there is none. It
        /// starts at -1 from the constructor.
        /// </summary>
        private int m_CurrentChannelIndex;
        private bool m_CurrentChannelNotFound = false;
        /// <summary>
        /// Placeholder that carries only the channel ID. CurrentChannel returns it when the tuned
        /// channel has no EPG data.
        /// </summary>
        private EpgChannelData m_NotFoundChannelData;

        // List : not fixed size    Array : fixed size
        private List<EpgChannelData> m_Channels2;
        /// <summary>
        /// Holds the same channel objects as m_Channels2, but sorted with m_epgChannelComparerByID
        /// so that GetChannelIndexByChannelID can binary-search it. It must be re-sorted after
        /// channels are added.
        /// </summary>
        private List<EpgChannelData> m_ChannelsByID;

        /// <summary>
        /// Running total of telecasts added by Load and FromXmlTV.
        /// </summary>
        private int m_telecastCount = 0;

        private TaskScheduler m_MsScheduler;

        private EpgTelecastData.IEpgTelecastDataComparer m_epgTelecastDataComparer;
        private EpgChannelData.IEpgChannelComparer m_epgChannelComparer;
        private EpgChannelData.IEpgChannelComparerByID m_epgChannelComparerByID;

        /// <summary>
        /// Created signalled. Lock consumes the signal and UnLock restores it, so only one holder
        /// at a time gets past Lock.
        /// </summary>
        private System.Threading.AutoResetEvent m_dataChanged;

        /// <summary>
        /// Set while Lock is held. OnChangeChannel reads it to avoid waiting on the event a second
        /// time.
        /// </summary>
        private bool m_locked = false;

        private System.Windows.Forms.Timer m_activeTelecastTimer;

        /// <summary>
        /// Set of every language seen in telecast texts. Keys are Language values and the values
        /// are always true.
        /// </summary>
        private Hashtable Languages;
        /// <summary>
        /// Stored as the language byte from Language.GetLanguageByte. The getter builds a new
        /// Language from it on every read.
        /// </summary>
        private int m_defaultLanguage;
        public Language DefaultLanguage
        {
            get
            {
                return new Language(m_defaultLanguage);
            }
            set
            {
                m_defaultLanguage = value.GetLanguageByte();
            }
        }

        /// <summary>
        /// Builds a probe holding only the ID and binary-searches m_ChannelsByID. The result
        /// indexes m_ChannelsByID, not m_Channels2. When the ID is absent it is negative, the
        /// bitwise complement of the insertion point.
        /// </summary>
        public int GetChannelIndexByChannelID(ChannelID id)
        {
            EpgChannelData ecd = new EpgChannelData();
            ecd.m_ChannelID = id;
            int index = m_ChannelsByID.BinarySearch(ecd, (IComparer<EpgChannelData>)m_epgChannelComparerByID);
            return index;
        }

        public event EpgDataChangedEvent DataChangedEvent;
        public event EpgChannelChangedEvent ChannelChangedEvent;
        public event EpgActiveTelecastChanged ActiveTelecastChanged;
        public event EpgNextTelecastChanged NextTelecastChanged;

        public void Lock()
        {
            // Blocks until the event is signalled. Each Lock must be followed by exactly one
            // UnLock, or every later caller waits forever.
            m_dataChanged.WaitOne();
            m_locked = true;
        }

        public void UnLock()
        {
            m_dataChanged.Set();
            m_locked = false;
        }

        public bool Locked { get { return m_locked; } }

        public void Save()
        {
            FileStream fileStream = null;
            BinaryWriter binaryWriter = null;
            try
            {
                // FileMode.Create replaces any existing file. The layout is the signature's ASCII
                // bytes with no length prefix, then an Int32 channel count, then each channel's
                // own record.
                string fileName = Manager.ConfigFilePath() + EpgStorageFileName;

                fileStream = new FileStream(fileName, FileMode.Create);
                binaryWriter = new BinaryWriter(fileStream);

                ASCIIEncoding asciiEncoding = new ASCIIEncoding();

                byte[] data = asciiEncoding.GetBytes(EpgStorageSignature);
                binaryWriter.Write(data);
                binaryWriter.Write(m_Channels2.Count);
                foreach (EpgChannelData ecd in m_Channels2)
                    if (!ecd.Save(binaryWriter)) break;
            }
            catch (Exception)
            {
            }

            finally
            {
                if (binaryWriter != null) binaryWriter.Close();
                if (fileStream != null) fileStream.Close();
            }
        }

        public void Load()
        {
            // Only m_Channels2 is cleared here. If the file is missing or unreadable, the
            // exception is swallowed and whatever was read up to that point stays.
            m_Channels2.Clear();
            FileStream fileStream = null;
            BinaryReader binaryReader = null;
            try
            {
                // take actual date
                DateTime dtn = DateTime.Now;
                // Today's date at midnight. It is handed to each channel's Load together with the
                // reader.
                DateTime actualDay = new DateTime(dtn.Year, dtn.Month, dtn.Day);
                string fileName = Manager.ConfigFilePath() + EpgStorageFileName;

                fileStream = new FileStream(fileName, FileMode.Open);
                binaryReader = new BinaryReader(fileStream);

                ASCIIEncoding asciiEncoding = new ASCIIEncoding();

                // Reads exactly as many bytes as the signature has characters. If they do not
                // match, nothing more is read and the storage stays empty.
                string signature = asciiEncoding.GetString(binaryReader.ReadBytes(EpgStorageSignature.Length));
                if (signature == EpgStorageSignature)
                {
                    int channelCount = binaryReader.ReadInt32();
                    for (int i = 0; i < channelCount; i++)
                    {
                        EpgChannelData ecd = new EpgChannelData();
                        // A channel that fails to load ends the loop. Channels read before it are
                        // kept.
                        if (!ecd.Load(binaryReader, actualDay)) break;
                        foreach (EpgTelecastData data in ecd.m_Telecasts)
                            foreach (Language language in data.m_Text.Keys)
                                if (!Languages.Contains(language))
                                    Languages.Add(language, true);
                        m_telecastCount += ecd.m_Telecasts.Count;
                        m_Channels2.Add(ecd);
                        m_ChannelsByID.Add(ecd);
                    }
                    // Channels were appended in file order, so the ID list has to be sorted before
                    // lookups work. m_Channels2 keeps the file order.
                    m_ChannelsByID.Sort((IComparer<EpgChannelData>)m_epgChannelComparerByID);
                }
            }
            catch (Exception)
            {
            }

            finally
            {
                if (binaryReader != null) binaryReader.Close();
                if (fileStream != null) fileStream.Close();
            }
        }

        /// <summary>
        /// The order matters: the task state and scheduler callback are set first, then data is
        /// loaded before the timer starts. That way the first tick already finds channels.
        /// </summary>
        public bool Init()
        {
            // press disable button to stop EPG according Enabled field
            MsScheduler.EnableTask(Enabled);
                
            // install MS scheduler to run event on given hour
            MsScheduler.Add(AddNewEvent);
            Load();

			Manager2.manager.ShowEpgDialog += EhShowEpgDialog;

            // A Windows Forms timer raises Tick on the UI thread through the message loop. So the
            // one-second refresh of the active telecast runs there.
            m_activeTelecastTimer = new System.Windows.Forms.Timer();
            m_activeTelecastTimer.Interval = 1000;
            m_activeTelecastTimer.Tick += EhActiveTelecast;
            m_activeTelecastTimer.Start();
            
			XmlTVThreadManager._m.Init();

            return true;
        }

        /// <summary>
        /// Undoes Init: it stops the XMLTV thread manager, disables the task and clears the
        /// callback, then writes the current data with Save.
        /// </summary>
        public void Done()
        {
            XmlTVThreadManager._m.Done();

            // stop the EPG task
            MsScheduler.EnableTask(false);
                
            // clear MS scheduler event
            MsScheduler.Add(null);

            // save to disk the last state of all data
            Save();
        }

        /// <summary>
        /// Builds a new standalone storage from parsed XMLTV data, not the singleton. Channels get
        /// a caption, an empty provider and image index -1, and their ChannelID is left at its
        /// default.
        /// </summary>
        public static EpgStorage FromXmlTV(XmlTV xml)
        {
            
            EpgStorage epg = new EpgStorage();
            // foreach channel in Channels

            foreach(XmlTVChannel xchannel in xml.m_Channels.Values)
            {
                EpgChannelData epgchannel = new EpgChannelData();
                epgchannel.m_Provider = "";
                epgchannel.m_Caption = (string)xchannel.m_DisplayName;
                epgchannel.m_ImageIndex = -1;
                epg.m_Channels2.Add(epgchannel);
                epg.m_ChannelsByID.Add(epgchannel);
                foreach (XmlTVProgramme xprog in xchannel.m_Programmes)
                {
                    EpgTelecastData data = new EpgTelecastData();
                    data.m_Time = xprog.m_start;
                    // The duration is the stop time minus the start time. For example, 20:00 to
                    // 21:30 gives 1:30:00.
                    data.m_Duration = xprog.m_stop - xprog.m_start;
                    data.m_Content = 0;
                    data.m_Crypted = false;
                    data.m_ParentControl = 0;
                    foreach (string language in xprog.m_title.Keys) {
                        Language l = new Language();
                        l.FromIso639_2(language);
                        EpgTelecastData.EpgTelecastText ett = new EpgTelecastData.EpgTelecastText();
                        ett.m_Caption = xprog.m_title.GetValue(language);
                        // Concatenating with "" turns a missing description into an empty string.
                        ett.m_Description = "" + xprog.m_description.GetValue(language);
                        data.m_Text[l] = ett;
                        if (!epg.Languages.Contains(l))
                            epg.Languages.Add(l, true);
                    }
                    // Keeps m_Telecasts ordered by the telecast comparer. A new entry goes in at
                    // the complement of the search result. An entry the comparer treats as equal
                    // is updated in place: its time, duration and texts are replaced, its other
                    // fields are kept, and the count is not increased.
                    int index = epgchannel.m_Telecasts.BinarySearch(data, epg.m_epgTelecastDataComparer);
                    if (index < 0)
                    {
                        index = ~index;
                        epgchannel.m_Telecasts.Insert(index, data);
                        epg.m_telecastCount++;
                    }
                    else
                    {
                        EpgTelecastData data2 = (EpgTelecastData)epgchannel.m_Telecasts[index];
                        data2.m_Time = data.m_Time;
                        data2.m_Duration = data.m_Duration;
                        data2.m_Text = data.m_Text;
                    }
                }
            }

            // Only the ID list needs sorting here. m_Channels2 keeps the XMLTV channel order.
            epg.m_ChannelsByID.Sort((IComparer<EpgChannelData>)epg.m_epgChannelComparerByID);

            return epg;
        }

        protected void EhShowEpgDialog()
        {
            IniFile ini = new IniFile(Manager.IniFilePath());
            try
            {
                // The DialogType key defaults to "old" when absent. Any exception while reading or
                // showing is swallowed.
                if (ini.GetValue(m_IniSection, "DialogType", "old") == "old")
                    Manager2.manager.osdEPGList.Show();
                else
                    Manager2.manager.osdEPGList.Show();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Looks the channel up by ID, then maps the hit to its position in m_Channels2 by
        /// binary-searching with m_epgChannelComparer. That step relies on m_Channels2 being
        /// ordered by that comparer. On a miss, the index stays negative and a placeholder holding
        /// only the ID is kept.
        /// </summary>
        public void OnChangeChannel(ChannelID channelID)
        {
            int oldIndex = m_CurrentChannelIndex;
            m_CurrentChannelIndex = 
                GetChannelIndexByChannelID(channelID);
            m_CurrentChannelNotFound = (m_CurrentChannelIndex < 0);
            if (m_CurrentChannelNotFound)
            {
                m_NotFoundChannelData = new EpgChannelData();
                m_NotFoundChannelData.m_ChannelID = channelID;
            }
            else
                m_CurrentChannelIndex = 
                    m_Channels2.BinarySearch(m_ChannelsByID[m_CurrentChannelIndex], 
                        (IComparer<EpgChannelData>)m_epgChannelComparer);
            if (m_CurrentChannelIndex != oldIndex)
            {
                if (ChannelChangedEvent != null)
                    ChannelChangedEvent(this, m_CurrentChannelIndex);
            }
            if (m_CurrentChannelIndex != oldIndex)
                EhActiveTelecast(!m_locked);
        }

        /// <summary>
        /// Timer Tick handler. It always takes the lock before recomputing.
        /// </summary>
        protected void EhActiveTelecast(object sender, EventArgs e)
        {
            EhActiveTelecast(true);
        }

        /// <summary>
        /// Returns the telecast running now on the given channel, or null. Unlike EhActiveTelecast,
        /// it leaves the channel's stored active and next telecasts unchanged, and it always takes
        /// the lock.
        /// </summary>
        protected EpgTelecastData ActiveTelecast(EpgChannelData channelData)
        {
            EpgTelecastData result = null;
            Lock();
            DateTime dtn = System.DateTime.Now;

            EpgTelecastData data = new EpgTelecastData();
            data.m_Time = dtn;
            // The probe carries only the current time in m_Time, so the search finds where now
            // falls among the telecasts. The complement of a miss is the first later entry.
            // Stepping back one also checks the telecast that started before now.
            int index = channelData.m_Telecasts.BinarySearch(data,
                m_epgTelecastDataComparer);
            if (index < 0) index = ~index;
            if (index > 0) index--;
            while (index >= 0 && index < channelData.m_Telecasts.Count)
            {
                EpgTelecastData data2 =
                    (EpgTelecastData)channelData.m_Telecasts[index];
                // A telecast is active when its start is at or before now and its end is after
                // now. For example, with starts at 18:00, 19:00 and 20:00, each one hour long, and
                // now at 19:30, the search lands on 20:00, steps back to 19:00, and that telecast
                // matches. Reaching a telecast that starts after now ends the scan.
                if (data2.m_Time <= dtn &&
                    data2.m_Time + data2.m_Duration > dtn)
                {
                    result = data2;
                    break;
                }
                else if (data2.m_Time > dtn)
                    break;
                index++;
            }
            UnLock();
            return result;
        }

        /// <summary>
        /// Recomputes m_ActiveTelecast and m_NextTelecast of the current channel in m_Channels2. It
        /// raises ActiveTelecastChanged and NextTelecastChanged only for the value whose object
        /// reference changed. doLock is false when the caller already holds the lock.
        /// </summary>
        protected void EhActiveTelecast(bool doLock)
        {
            bool alreadyLocked = false;
            try
            {
                // Returns without work for a negative or stale index. This covers a channel
                // without EPG data.
                if (m_CurrentChannelIndex < 0 ||
                    m_CurrentChannelIndex >= m_Channels2.Count)
                    return;

                if (doLock)
                {
                    Lock();
                    alreadyLocked = true;
                }

                // set active and next telecast
                DateTime dtn = System.DateTime.Now;

                EpgTelecastData data = new EpgTelecastData();
                data.m_Time = dtn;
                int channelIndex = m_CurrentChannelIndex;
                EpgChannelData channelData = m_Channels2[channelIndex];
                int index = channelData.m_Telecasts.BinarySearch(data,
                    m_epgTelecastDataComparer);
                if (index < 0) index = ~index;
                if (index > 0) index--;
                // save active telecast 
                EpgTelecastData oldActiveTelecast = 
                    channelData.m_ActiveTelecast;
                // Cleared first so that a channel with no matching telecast ends up with null,
                // which then counts as a change when an old value existed.
                channelData.m_ActiveTelecast = null;
                int activeTelecastIndexInSame = -1;
                for (; index >= 0 && index < channelData.m_Telecasts.Count;
                    index++)
                {
                    EpgTelecastData data2 = 
                        (EpgTelecastData)channelData.m_Telecasts[index];
                    // find active telecast
                    if (data2.m_Time <= dtn &&
                        data2.m_Time + data2.m_Duration > dtn)
                    {
                        channelData.m_ActiveTelecast = data2;
                        activeTelecastIndexInSame = index;
                        break;
                    }
                    else if (data2.m_Time > dtn)
                        break;
                }
                // save next telecast
                EpgTelecastData oldNextTelecast =
                    channelData.m_NextTelecast;
                channelData.m_NextTelecast = null;
                int nextTelecastIndexInSame = -1;
                // The next telecast is searched from the end of the active one, or from now when
                // nothing is running. The scan continues from the index where the active search
                // stopped.
                DateTime dt = (channelData.m_ActiveTelecast == null) ?
                    dtn : channelData.m_ActiveTelecast.m_Time +
                    channelData.m_ActiveTelecast.m_Duration;
                TimeSpan ts = new TimeSpan(2, 0, 0);
                while (index >= 0 && index < channelData.m_Telecasts.Count)
                {
                    EpgTelecastData data2 =
                        (EpgTelecastData)channelData.m_Telecasts[index];
                    // find next telecast
                    if (data2.m_Time >= dt && data2.m_Time <= dt + ts)
                    {
                        channelData.m_NextTelecast = data2;
                        nextTelecastIndexInSame = index;
                        break;
                    }
                    else if (data2.m_Time > dt + ts)
                        break;
                    index++;
                }
                if (alreadyLocked)
                {
                    // The lock is released before raising events, so handlers may call Lock
                    // themselves. The flag is reset so that finally does not call UnLock a second
                    // time.
                    UnLock();
                    alreadyLocked = false;
                }

                if (ActiveTelecastChanged != null &&
                    channelData.m_ActiveTelecast != oldActiveTelecast)
                {
                    EpgDataChangedEventArgs be = 
                        new EpgDataChangedEventArgs(
                            channelIndex, activeTelecastIndexInSame,
                            EpgDataChangeType.Update, channelData, 
                            channelData.m_ActiveTelecast);
                    ActiveTelecastChanged(this, be);
                }

                if (NextTelecastChanged != null &&
                    channelData.m_NextTelecast != oldNextTelecast)
                {
                    EpgDataChangedEventArgs be = 
                        new EpgDataChangedEventArgs(
                            channelIndex, nextTelecastIndexInSame,
                            EpgDataChangeType.Update, channelData, 
                            channelData.m_NextTelecast);
                    NextTelecastChanged(this, be);
                }
            }
            finally
            {
                if (alreadyLocked)
                {
                    UnLock();
                }
            }
        }

        /// <summary>
        /// Returns true with a "caption: description" line when the channel has a running telecast.
        /// Otherwise it returns false with an empty line and progress -1. Unlike EhActiveTelecast,
        /// the lookup is by ID and uses m_ChannelsByID directly.
        /// </summary>
        public bool GetCurrentStateOfChannel(ChannelID id,
            out string line, out int progress)
        {
            int tmp = GetChannelIndexByChannelID(id);
            bool active = false;
            progress = -1;
            line = "";
            if (tmp >= 0)
            {
                EpgChannelData ecd = m_ChannelsByID[tmp];
                EpgTelecastData cur = ActiveTelecast(ecd);
                if (cur != null)
                {
                    line = String.Format("{0}: {1}", cur.Caption, 
                        cur.Description);
                    if (cur.m_Time != DateTime.MinValue)
                    {
                        // Progress is elapsed whole seconds times 100, divided by the duration in
                        // seconds. For example, 900 s into a 3600 s telecast gives 900*100/3600 =
                        // 25. A duration under one second reports 100, and progress stays -1 when
                        // the start time is DateTime.MinValue.
                        long num = cur.m_Duration.Ticks / TimeSpan.TicksPerSecond;
                        if (num > 0)
                            num = (DateTime.Now - cur.m_Time).Ticks / 
                                TimeSpan.TicksPerSecond * 100 / num;
                        else
                            num = 100;
                        progress = (int)num;
                    }
                    return true;
                }
            }

            return active;
        }

        /// <summary>
        /// Switches the scheduled task directly, without touching the m_enabled flag behind
        /// Enabled.
        /// </summary>
        public void Enable(bool val)
        {
            MsScheduler.EnableTask(val);
        }

        public static string ToWeb(string s)
        {
            // Order matters. Newlines are replaced before the double-newline pattern, so "<p>" is
            // never produced. Double quotes become two single quotes, which the last step then
            // turns into "&#039;&#039;".
            return s.
                Replace("&", "&amp;").
                Replace("<", "&lt;").
                Replace(">", "&gt;").
                Replace(Environment.NewLine, "<br>").
                Replace("\r", "<br>").
                Replace(Environment.NewLine + Environment.NewLine, "<p>").
                Replace("\"", "''").
                Replace("'", "&#039;");
        }

        /// <summary>
        /// Undoes only the line-break and quote steps of ToWeb. &amp;amp;, &amp;lt; and &amp;gt;
        /// stay as entities. Because "''" is replaced before "&amp;#039;", ToWeb("say \"hi\"")
        /// gives "say &amp;#039;&amp;#039;hi&amp;#039;&amp;#039;", which comes back as "say
        /// ''hi''".
        /// </summary>
        public static string FromWeb(string s)
        {
            return s.
                Replace("<br>", Environment.NewLine).
                Replace("<p>", Environment.NewLine + Environment.NewLine).
                Replace("''", "\"").
                Replace("&#039;", "'");
        }

        /// <summary>
        /// Writes every channel accepted by treeProcessing as an HTML page in the system default
        /// encoding. Each channel gets a caption comment, each telecast gets a date/time comment
        /// and a duration comment, and then a line with the escaped caption and description. The
        /// lock is held for the whole write and released in finally. Errors are swallowed.
        /// </summary>
        public void Export(string fileName, ChannelTreeProcessing treeProcessing)
        {
            FileStream fs = null;
            StreamWriter sr = null;
            try
            {
                Lock();

                fs = new FileStream(fileName, FileMode.Create); 
                sr = new System.IO.StreamWriter( fs, 
                    System.Text.Encoding.Default);

                // The meta charset is taken from the same default encoding the writer uses, so
                // browsers decode the bytes as written.
                String codeName = System.Text.Encoding.Default.WebName;

                sr.WriteLine("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01 Transitional//EN\">");
                sr.WriteLine("<HTML><HEAD><META content=\"text/html; charset=" + codeName + "\" http-equiv=Content-Type></HEAD><BODY>");
                sr.WriteLine("");
                sr.WriteLine("<!-- ---------------------------------------- -->");

                foreach (EpgChannelData ecd in m_Channels2)
                {
                    if (treeProcessing.ValidateChannel(ecd))
                    {
                        sr.WriteLine("");
                        sr.WriteLine("<!-- \"" + 
                            ToWeb((ecd.m_Caption != "") ? ecd.m_Caption : "<empty>") + 
                            "\" -->");
                        foreach (EpgTelecastData data in ecd.m_Telecasts)
                        {
                            sr.WriteLine("");
                            sr.WriteLine("<!-- \"" + data.m_Time.ToShortDateString() + " "
                                + data.m_Time.ToLongTimeString() + "\" -->");
                            sr.WriteLine("<!-- \"" + data.m_Duration.ToString() + "\" -->");
                            sr.WriteLine(" " + ToWeb(data.Caption) +
                                "\",\"" + ToWeb(data.Description));
                            sr.WriteLine("");
                        }
                        sr.WriteLine("<!-- ---------------------------------------- -->");
                    }
                }
                sr.WriteLine("");
                sr.WriteLine("</BODY></HTML>");
                sr.WriteLine("");
            }
            catch (Exception)
            {
            }
            finally
            {
                UnLock();
                if (sr != null) sr.Close();
                if (fs != null) fs.Close();
            }
        }

        /// <summary>
        /// Writes accepted channels as XMLTV in UTF-8: first all channel elements, then all
        /// programmes. The lock is held throughout and released in finally, and any exception is
        /// swallowed.
        /// </summary>
        public void ExportXmlTV(string fileName, ChannelTreeProcessing treeProcessing)
        {
            FileStream fs = null;
            StreamWriter sr = null;
            try
            {
                Lock();

                string codeName = Encoding.UTF8.WebName;
                Encoding encoding = new System.Text.UTF8Encoding();
                
                fs = new FileStream(fileName, FileMode.Create); 
                sr = new System.IO.StreamWriter( fs, encoding);

                sr.WriteLine("<?xml version=\"1.0\" encoding=\"{0}\"?>", codeName);
                sr.WriteLine("<!DOCTYPE tv SYSTEM \"xmltv.dtd\">");
                sr.WriteLine("");
                sr.WriteLine("<tv generator-info-name=\"meldatra\">");

                // write channels
                for (int i = 0; i < m_Channels2.Count; i++)
                {
                    EpgChannelData ecd = m_Channels2[i];
                    if (treeProcessing.ValidateChannel(ecd))
                    {
                        // Channels with an empty caption are skipped in both passes. This way,
                        // every programme's channel attribute points to a channel element that was
                        // written.
                        if (ecd.m_Caption == "")
                            continue;
                        // The channel id is "c" followed by the channel's index in m_Channels2.
                        // The programme loop below uses the same index.
                        sr.WriteLine("    <channel id=\"c{0}\">", i);
                        sr.WriteLine("        <display-name>{0}</display-name>", ToWeb(ecd.m_Caption));
                        sr.WriteLine("    </channel>");
                    }
                }

                sr.WriteLine("");

                // write programmes
                for (int i = 0; i < m_Channels2.Count; i++)
                {
                
                    EpgChannelData ecd = m_Channels2[i];
                    if (treeProcessing.ValidateChannel(ecd))
                    {
                        if (ecd.m_Caption == "")
                            continue;
                        foreach (EpgTelecastData data in ecd.m_Telecasts)
                        {
                            // The start and stop times go through XmlTV.WriteTime and are then
                            // formatted with the pattern. The stop time is the start plus the
                            // duration.
                            sr.WriteLine("    <programme start=\"{1:yyyyMMddhhmmss} +0000\" stop=\"{2:yyyyMMddhhmmss} +0000\" channel=\"c{0}\">", 
                                i, 
                                XmlTV.WriteTime(data.m_Time),
                                XmlTV.WriteTime(data.m_Time + data.m_Duration));
                            // One title element, and in the next loop one description element, is
                            // written per language key of the telecast's text table, tagged with
                            // its ISO 639-2 code.
                            foreach (Language lang in data.m_Text.Keys)
                            {
                                sr.WriteLine("        <title lang=\"{0}\">{1}</title>",
                                    lang.ToIso639_2(), 
                                    ToWeb(((EpgTelecastData.EpgTelecastText)data.m_Text[lang]).m_Caption));
                            }
                            foreach (Language lang in data.m_Text.Keys)
                            {
                                sr.WriteLine("        <description lang=\"{0}\">{1}</description>",
                                    lang.ToIso639_2(), 
                                    ToWeb(((EpgTelecastData.EpgTelecastText)data.m_Text[lang]).m_Description));
                            }
                            sr.WriteLine("    </programme>");
                        }
                    }

                }

                sr.WriteLine("</tv>");

            }
            catch (Exception)
            {
            }
            finally
            {
                UnLock();
                if (sr != null) sr.Close();
                if (fs != null) fs.Close();
            }

        }

        // properties
        public int Count
        {
            get
            {
                return m_Channels2.Count;
            }
        }

        public int CurrentChannelIndex
        {
            get
            {
                return m_CurrentChannelIndex;
            }
        }
        /// <summary>
        /// Returns the indexed channel when the index is valid. Otherwise it returns the ID-only
        /// placeholder when the last channel change found no data, or null before any channel is
        /// known.
        /// </summary>
        public EpgChannelData CurrentChannel
        {
            get
            {
                if (m_CurrentChannelIndex >= 0 && m_CurrentChannelIndex 
                    < m_Channels2.Count)
                {
                    return m_Channels2[m_CurrentChannelIndex];
                }
                else if (m_CurrentChannelNotFound)
                {
                    return m_NotFoundChannelData;
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// Counts only telecasts added by Load and FromXmlTV.
        /// </summary>
        public int TelecastCount { get { return m_telecastCount; } }

        /// <summary>
        /// While the manager's m_bEnableEpgCache is set, the getter always reports true and the
        /// setter only stores the flag without switching the scheduled task.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return Manager._m.m_bEnableEpgCache ? true : m_enabled;
            }
            set
            {
                if (m_enabled != value && !Manager._m.m_bEnableEpgCache)
                    MsScheduler.EnableTask(value);
                 m_enabled = value;
            }
        }

        /// <summary>
        /// An out-of-range read returns null, and an out-of-range write is ignored. A write
        /// replaces the entry in m_Channels2 only, and m_ChannelsByID keeps the previous object.
        /// </summary>
        public EpgChannelData this[int index]
        {
            get
            {
                if (index < 0 || index >= m_Channels2.Count)
                    return null;
                else
                    return m_Channels2[index];
            }
            set
            {
                if (index >= 0 && index < m_Channels2.Count)
                    m_Channels2[index] = value;
            }
        }

        public static string EpgStorageFileName;
        public static string EpgStorageSignature;

        // constructors
        static EpgStorage()
        {
			// Creates the single shared instance when the class is first used. The constructor
			// reads Manager._m, so the manager must already exist at that point.
			_m = new EpgStorage();

            EpgStorageFileName = @"MeldaTra_EPG.data";
            EpgStorageSignature = @"meldatra_EPG-file";
        }

        public EpgStorage()
        {
            m_CurrentChannelIndex = -1;
            // The task scheduler is keyed to the running executable's path.
            m_MsScheduler = new TaskScheduler(Application.ExecutablePath);
            m_defaultLanguage = Manager._m.m_DefaultAudioLng1.GetLanguageByte();
            Languages = new Hashtable();
            m_Channels2 = new List<EpgChannelData>();
            m_ChannelsByID = new List<EpgChannelData>();
            m_epgTelecastDataComparer = new EpgTelecastData.IEpgTelecastDataComparer();
            m_epgChannelComparer = new EpgChannelData.IEpgChannelComparer();
            m_epgChannelComparerByID = new EpgChannelData.IEpgChannelComparerByID();
            // Starts signalled, so the first Lock passes without waiting.
            m_dataChanged = new AutoResetEvent(true);
        }
    }
}
