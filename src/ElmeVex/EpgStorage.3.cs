/*
 * Keeps an in-memory EPG cache of channels, each holding a list of telecasts kept in the order of
 * the telecast comparer. It saves that cache to a binary file with a signature header, loads it
 * back, and can also build a separate cache from XmlTV data. Channel lookups use a binary search
 * by channel ID, so Load and FromXmlTV sort m_Channels after filling it. Switching channels
 * recomputes the active and next telecast of the selected channel and posts change events through
 * m_SyncController. An AutoResetEvent acts as a non-reentrant lock, taken by Lock and released by
 * UnLock, around telecast searches and exports.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Runtime.CompilerServices;

using ElmeVex;
using ProgDvbNet.Win;
using ElmeVex.bc;

using DaldeRix;

namespace ElmeVex
{
    public partial class EpgStorage : IEpgApi
    {
        /// <summary>
        /// Section name passed to the keyboard map lookup in LoadKeys.
        /// </summary>
        static string m_IniSection = "EPG_SETTINGS";
        /// <summary>
        /// Shared instance created at type initialization; FromXmlTV builds its own separate
        /// instances.
        /// </summary>
        public static EpgStorage _m = new EpgStorage();
        static string EpgStorageFileName = "EpgCache.dat";
        /// <summary>
        /// Written as ASCII bytes at the start of the cache file; LoadEx reads the same number of
        /// bytes and ignores any file whose header differs.
        /// </summary>
        static string EpgStorageSignature = "EPGCACHE4";

        public event EpgDataChangedEvent DataChangedEvent;
        public event EpgChannelChangedEvent ChannelChangedEvent;
        public event EpgActiveTelecastChanged ActiveTelecastChanged;
        public event EpgNextTelecastChanged NextTelecastChanged;

        public partial class EpgDataChangedEventArgs
        {
            public EpgDataChangedEventArgs()
            { }

            public EpgDataChangedEventArgs(int ChannelIndex, int DataIndex, EpgDataChangeType Type, EpgChannelData ChannelData, EpgTelecastData TelecastData)
            {
                this.ChannelIndex = ChannelIndex;
                this.DataIndex = DataIndex;
                this.Type = Type;
                this.ChannelData = ChannelData;
                this.TelecastData = TelecastData;
            }
        }

        public EpgStorage()
        {
            // -1 means no channel is selected, so CurrentChannel returns null until
            // OnChangeChannel runs.
            m_CurrentChannelIndex = -1;
            m_defaultLanguage = settings._m.m_DefaultAudioLng1.ToLanguage();
            Languages = new Hashtable();
            m_Channels = new List<EpgChannelData>();
            m_epgTelecastDataComparer = new EpgTelecastData.IEpgTelecastDataComparer();
            m_epgChannelComparerByID2 = new EpgChannelData.IEpgChannelComparerByID();
            // Created signaled so the first Lock passes at once; each WaitOne resets it, so a
            // second Lock from any thread, including the owner, blocks until UnLock.
            m_dataChanged = new System.Threading.AutoResetEvent(true);
        }

        public ElmeVex.Enum.language DefaultLanguage
        {
            get { return new ElmeVex.Enum.language(m_defaultLanguage); }
            set { m_defaultLanguage = value.ToLanguage(); }
        }

        public int GetChannelIndexByChannelID(ElmeVex.Enum.ChannelID id)
        {
            EpgChannelData cmp = new EpgChannelData();
            cmp.m_ChannelID = id;
            // Valid only while m_Channels is sorted with this same comparer; an absent ID gives a
            // negative result (the complement of the insertion point), which callers treat as not
            // found.
            int index = m_Channels.BinarySearch(cmp, m_epgChannelComparerByID2);
            return index;
        }

        public void Lock()
        {
            m_dataChanged.WaitOne();
            // Recording the owner lets OnChangeChannel detect that the calling thread already
            // holds the lock and must not call Lock again.
            m_lockOwner = System.Threading.Thread.CurrentThread.ManagedThreadId;
            m_locked = true;
        }

        public void UnLock()
        {
            // The owner is cleared before the event is signaled, so a thread released by Set does
            // not find the previous owner's ID still stored.
            m_lockOwner = 0;
            m_dataChanged.Set();
            m_locked = false;
        }

        public bool Locked { get { return m_locked; } }

        /// <summary>
        /// volatile so a thread checking ownership in OnChangeChannel reads the latest value
        /// written by another thread.
        /// </summary>
        private volatile int m_lockOwner;

        public void Save()
        {
            FileStream fs = null;
            BinaryWriter writer = null;
            try
            {
                // The root path is concatenated directly with the file name, so it must already
                // end with a directory separator.
                string fileName = settings.GetConfigFileApplicationRootPath() + EpgStorageFileName;
                fs = new FileStream(fileName, FileMode.Create);
                writer = new BinaryWriter(fs);
                ASCIIEncoding encoding = new ASCIIEncoding();

                writer.Write(encoding.GetBytes(EpgStorageSignature));
                // The count is written before the channels; if a channel's Save returns false the
                // loop stops, so the file can hold fewer records than this count, and LoadEx stops
                // at the first channel that fails to load or at any exception.
                writer.Write(m_Channels.Count);
                foreach (EpgChannelData cd in m_Channels)
                {
                    if (!cd.Save(writer))
                        break;
                }
            }
            catch (System.Exception)
            { }
            finally
            {
                // Closing the writer flushes its buffered data before the stream is closed.
                if (writer != null)
                    writer.Close();

                if(fs != null)
                    fs.Close();
            }
        }

        /// <summary>
        /// Loads data from midnight of the current UTC day; for example, at 15:30 UTC the cutoff
        /// passed to LoadEx is 00:00 of that day.
        /// </summary>
        public void Load()
        {
            DateTime utcNow = DateTime.UtcNow;
            DateTime StartTime = new DateTime(utcNow.Year, utcNow.Month, utcNow.Day);
            LoadEx(StartTime);
        }

        /// <summary>
        /// Replaces the channel list with the file's contents; a missing file or wrong signature
        /// leaves it empty, and a failure partway keeps the channels added so far. Languages and
        /// m_telecastCount are added to here, not reset.
        /// </summary>
        public void LoadEx(DateTime fromTime)
        {
            m_Channels.Clear();

            //init
            TimeOffsetTable._m.PrepareProcess();

            FileStream fs = null;
            BinaryReader reader = null;
            try
            {
                string fileName = settings.GetConfigFileApplicationRootPath() + EpgStorageFileName;
                if (File.Exists(fileName))
                {
                    fs = new FileStream(fileName, FileMode.Open);
                    reader = new BinaryReader(fs);
                    ASCIIEncoding encoding = new ASCIIEncoding();

                    // Reads exactly as many bytes as the signature has characters; a shorter file
                    // yields a shorter string and fails the comparison.
                    string signature = encoding.GetString(reader.ReadBytes(EpgStorageSignature.Length));
                    if (signature == EpgStorageSignature)
                    {
                        int count = reader.ReadInt32();
                        for (int i = 0; i < count; ++i)
                        {
                            EpgChannelData cd = new EpgChannelData();
                            // A false return ends reading; channels already added stay in the list
                            // and are still sorted below.
                            if (!cd.Load(reader, fromTime))
                                break;

                            // Languages is used as a set: each language key found in any telecast
                            // text is added once, with the value true.
                            foreach (EpgTelecastData td in cd.m_Telecasts)
                                foreach (ElmeVex.Enum.language lang in td.m_Text.Keys)
                                    if (!Languages.Contains(lang))
                                        Languages.Add(lang, true);

                            m_telecastCount += cd.m_Telecasts.Count;

                            m_Channels.Add(cd);
                        }

                        // Sorting after all adds is what makes GetChannelIndexByChannelID's binary
                        // search valid, whatever order the file stored the channels in.
                        m_Channels.Sort(m_epgChannelComparerByID2);
                    }
                }
            }
            catch (System.Exception)
            { }
            finally
            {
                if (reader != null)
                    reader.Close();
                if (fs != null)
                    fs.Close();
            }
        }

        /// <summary>
        /// Runs TaskData.DoWork with a null argument before writing the cache file.
        /// </summary>
        public void Done()
        {
            ElmeVex.Enum.TaskData.DoWork(null);
            Save();
        }

        /// <summary>
        /// For each channel, caches the new offset and shifts every telecast by the difference from
        /// the previous table. For example, an offset moving from +2h to +3h gives +1h, so a 10:00
        /// telecast becomes 11:00; a zero difference leaves the channel's telecasts untouched.
        /// </summary>
        internal void ProcessTimeOffsetTable(TimeOffsetTable table, TimeOffsetTable prevTable)
        {
            foreach (EpgChannelData cd in m_Channels)
            {
                cd.m_TimeOffsetCache = table.GetTimeOffsetForChannel(cd.m_ChannelID);
                TimeSpan span = cd.m_TimeOffsetCache - prevTable.GetTimeOffsetForChannel(cd.m_ChannelID);
                if (span.Ticks == 0)
                    continue;

                foreach (EpgTelecastData td in cd.m_Telecasts)
                {
                    td.m_UtcTime += span;
                }
            }
        }

        /// <summary>
        /// Builds a new storage, separate from _m, with one channel per XmlTV channel. Provider and
        /// image index get fixed values and m_ChannelID is not assigned here, so the final sort by
        /// ID works on whatever the new channel objects hold.
        /// </summary>
        public static EpgStorage FromXmlTV(XmlTV xml)
        {
            EpgStorage epg = new EpgStorage();

            foreach (XmlTVChannel channel in xml.m_Channels.Values)
            {
                EpgChannelData cd = new EpgChannelData();
                cd.m_Provider = "";
                cd.m_Caption = channel.m_DisplayName;
                cd.m_ImageIndex = -1;

                // Added before its programmes are filled in; cd is a reference, so the telecasts
                // inserted below are visible through the list.
                epg.m_Channels.Add(cd);
                foreach (XmlTVProgramme programme in channel.m_Programmes)
                {
                    EpgTelecastData td = new EpgTelecastData();
                    td.m_UtcTime = programme.m_start.ToUniversalTime();
                    // Duration is stop minus start, taken from the original values before the UTC
                    // conversion of the start.
                    td.m_Duration = programme.m_stop - programme.m_start;
                    td.m_Content = 0;
                    td.m_Crypted = false;
                    td.m_ParentControl = 0;

                    #region programme titles
                    // One text entry per title language, keyed by the code LanguageTable maps from
                    // the ISO 639 string. A description missing in that language becomes an empty
                    // string, and descriptions in languages that have no title are not copied.
                    foreach (String lang in programme.m_title.Keys)
                    {
                        ElmeVex.Enum.language l = new ElmeVex.Enum.language();
                        l.SetCode(LanguageTable._m.FromISO639(lang));
                        // EpgTelecastText is a value type: both fields are assigned before it is
                        // stored in the text table.
                        EpgTelecastData.EpgTelecastText tt;
                        tt.m_Caption = programme.m_title.GetValue(lang);
                        tt.m_Description = programme.m_description.GetValue(lang) ?? "";

                        td.m_Text[l] = tt;

                        if (!epg.Languages.Contains(l))
                            epg.Languages.Add(l, true);
                    }
                    #endregion

                    // A negative result is complemented into the insertion point, which keeps the
                    // list in comparer order. For example, with telecasts at 10:00 and 12:00, a
                    // new 11:00 programme gets ~1 and is inserted at position 1.
                    Int32 index = cd.m_Telecasts.BinarySearch(td, epg.m_epgTelecastDataComparer);
                    if (index < 0)
                    {
                        index = ~index;

                        cd.m_Telecasts.Insert(index, td);
                        epg.m_telecastCount++;
                    }
                    else
                    {
                        //replace if exists
                        EpgTelecastData ntd = (EpgTelecastData)cd.m_Telecasts[index];
                        // On a match the existing object is kept and its time, duration and text
                        // are overwritten; the text table is shared with td rather than merged,
                        // and the telecast count does not grow.
                        ntd.m_UtcTime = td.m_UtcTime;
                        ntd.m_Duration = td.m_Duration;
                        ntd.m_Text = td.m_Text;
                    }
                }
            }

            // Needed so index lookups by channel ID work on the returned storage.
            epg.m_Channels.Sort(epg.m_epgChannelComparerByID2);
            return epg;
        }

        /// <summary>
        /// Reads the ShowEpgList key with F8 as the default and shows the grid OSD when the value
        /// is F8, otherwise the list OSD; any exception is swallowed.
        /// </summary>
        protected void LoadKeys()
        {
            ElmeVex.Enum.KeyboardMap map = new ElmeVex.Enum.KeyboardMap(settings.GetKeyboardMapFileName());
            try
            {
                if (map.GetKeyboardMapKey(m_IniSection, "ShowEpgList","F8") == "F8")
                    Common.manager.osdEPGGrid.Show(null);
                else
                    Common.manager.osdEPGList.Show(null);
            }
            catch (System.Exception)
            { }
        }

        public void OnChangeChannel(ElmeVex.Enum.Channel channel)
        {
            OnChangeChannel(channel.ChannelID);
        }

        /// <summary>
        /// Clears the timeshift buffer, resolves the new index and, for an unknown ID, keeps a
        /// placeholder so CurrentChannel still returns an object carrying the requested ID.
        /// </summary>
        public void OnChangeChannel(ElmeVex.Enum.ChannelID channelID)
        {
            if (m_pTimeshiftEpgApi != null)
                m_pTimeshiftEpgApi.ITimeshiftEpgApi_Clear();

            int OldChannelIndex = m_CurrentChannelIndex;
            m_CurrentChannelIndex = GetChannelIndexByChannelID(channelID);
            m_CurrentChannelNotFound = m_CurrentChannelIndex < 0;
            if (m_CurrentChannelNotFound)
            {
                m_NotFoundChannelData = new EpgChannelData();
                m_NotFoundChannelData.m_ChannelID = channelID;
            }
            else
            {   // обновляем буфер для таймшифта мгновенными значениями
                if (m_pTimeshiftEpgApi != null)
                {
                    foreach (EpgTelecastData td in m_Channels[m_CurrentChannelIndex].m_Telecasts)
                    {
                        // Each item carries the telecast start time and the caption and
                        // description joined by a comma.
                        m_pTimeshiftEpgApi.ITimeshiftEpgApi_AddItem(td.m_UtcTime, td.Caption + "," + td.Description);
                    }
                }
            }


            // Compares raw indexes, so moving between two missing IDs with the same negative
            // search result raises neither the event nor the state update.
            if (m_CurrentChannelIndex != OldChannelIndex)
                if (ChannelChangedEvent != null)
                    ChannelChangedEvent(this, m_CurrentChannelIndex);

            // While this thread already holds the lock, state is updated without locking again,
            // because a nested Lock would block on the non-reentrant event.
            if (m_CurrentChannelIndex != OldChannelIndex)
                UpdateInternalState(m_lockOwner != System.Threading.Thread.CurrentThread.ManagedThreadId);
        }

        /// <summary>
        /// Event handler that recomputes the active and next telecast, taking the lock itself.
        /// </summary>
        protected void OnChangeEpg(object sender, EventArgs e)
        {
            UpdateInternalState(true);
        }

        /// <summary>
        /// Takes the lock itself, so it must not be called by a thread that already holds it. With
        /// telecasts at 10:00 and 11:00, each lasting one hour, and now at 10:30, the search
        /// returns ~1, giving index 1, stepped back to 0; that telecast covers 10:30 and is
        /// returned.
        /// </summary>
        protected EpgTelecastData GetActiveTelecast(EpgChannelData cd)
        {
            EpgTelecastData activeTelecast = null;

            Lock();
            DateTime utcNow = DateTime.UtcNow;
            EpgTelecastData findData = new EpgTelecastData();
            findData.m_UtcTime = utcNow;
            int index = cd.m_Telecasts.BinarySearch(findData, m_epgTelecastDataComparer);

            if (index < 0)
                index = ~index;

            // Stepping back one lets a telecast that started before now be checked; the loop stops
            // at the first telecast covering now or the first starting after now, so a gap returns
            // null.
            if (index > 0)
                --index;

            while (index >= 0 && index < cd.m_Telecasts.Count)
            {
                EpgTelecastData td = (EpgTelecastData)cd.m_Telecasts[index];
                if (td.m_UtcTime <= utcNow && td.m_UtcTime + td.m_Duration > utcNow)
                {
                    activeTelecast = td;
                    break;
                }

                if (td.m_UtcTime > utcNow)
                    break;

                ++index;
            }
            UnLock();

            return activeTelecast;
        }

        /// <summary>
        /// cacheLock is false when the caller already holds the lock. Events are posted with
        /// BeginInvoke only after unlocking, so handlers can call Lock without blocking on this
        /// thread.
        /// </summary>
        protected void UpdateInternalState(bool cacheLock)
        {
            bool bLocked = false;
            try
            {
                if (m_CurrentChannelIndex < 0 || m_CurrentChannelIndex >= m_Channels.Count)
                    return;

                if (cacheLock)
                {
                    Lock();
                    bLocked = true;
                }

                DateTime utcNow = DateTime.UtcNow;
                EpgTelecastData findData = new EpgTelecastData();
                findData.m_UtcTime = utcNow;
                // The index is copied so the events report the channel that was searched even if
                // m_CurrentChannelIndex changes meanwhile.
                int currentChannelIndex = m_CurrentChannelIndex;
                EpgChannelData ecd = m_Channels[currentChannelIndex];
                int index = ecd.m_Telecasts.BinarySearch(findData, m_epgTelecastDataComparer);

                if (index < 0)
                    index = ~index;

                if (index > 0)
                    --index;

                EpgTelecastData oldActive = ecd.m_ActiveTelecast;
                ecd.m_ActiveTelecast = null;
                int activeIndex = -1;
                    while (index >=0 && index < ecd.m_Telecasts.Count)
                {
                    EpgTelecastData td = (EpgTelecastData)ecd.m_Telecasts[index];
                    if (td.m_UtcTime <= utcNow && td.m_UtcTime + td.m_Duration > utcNow)
                    {
                        ecd.m_ActiveTelecast = td;
                        activeIndex = index;
                        break;
                    }

                    if (td.m_UtcTime > utcNow)
                        break;

                    ++index;
                }

                EpgTelecastData oldNext = ecd.m_NextTelecast;
                ecd.m_NextTelecast = null;

                int nextIndex = -1;
                // The next search continues from where the active search stopped and accepts the
                // first telecast starting within two hours after the active one ends, or after
                // now. With an active telecast from 10:00 to 11:00, the next must start between
                // 11:00 and 13:00; a 13:30 start leaves it null.
                DateTime startTime = ecd.m_ActiveTelecast != null ? ecd.m_ActiveTelecast.m_UtcTime + ecd.m_ActiveTelecast.m_Duration : utcNow;
                TimeSpan maxSpan = new TimeSpan(2, 0, 0);
                while (index >= 0 && index < ecd.m_Telecasts.Count)
                {
                    EpgTelecastData td = (EpgTelecastData)ecd.m_Telecasts[index];
                    if (td.m_UtcTime >= startTime && td.m_UtcTime <= startTime + maxSpan)
                    {
                        ecd.m_NextTelecast = td;
                        nextIndex = index;
                        break;
                    }

                    if (td.m_UtcTime > startTime + maxSpan)
                        break;

                    ++index;
                }

                // bLocked is cleared so the finally block does not unlock a second time; the
                // finally still releases the lock if an exception is thrown before this point.
                if (bLocked)
                {
                    UnLock();
                    bLocked = false;
                }

                // Raised only when the reference changes; activeIndex stays -1 when no telecast is
                // active, as nextIndex does below.
                if (ActiveTelecastChanged != null)
                    if (ecd.m_ActiveTelecast != oldActive)
                    {
                        EpgDataChangedEventArgs ea = new EpgDataChangedEventArgs(currentChannelIndex, activeIndex, EpgDataChangeType.Update, ecd, ecd.m_ActiveTelecast);
                        m_SyncController.BeginInvoke(ActiveTelecastChanged, new object[] { this, ea });
                    }

                if (NextTelecastChanged != null)
                    if (ecd.m_NextTelecast != oldNext)
                    {
                        EpgDataChangedEventArgs ea = new EpgDataChangedEventArgs(currentChannelIndex, nextIndex, EpgDataChangeType.Update, ecd, ecd.m_NextTelecast);
                        m_SyncController.BeginInvoke(NextTelecastChanged, new object[] { this, ea });
                    }
            }
            finally
            {
                if(bLocked)
                    UnLock();
            }
        }

        /// <summary>
        /// Returns false with an empty line and progress -1 for an unknown channel or when no
        /// telecast is active. Progress is the elapsed percentage in whole seconds: 900 s elapsed
        /// of 3600 s gives 900 * 100 / 3600 = 25; a zero-length telecast reports 100.
        /// </summary>
        public bool GetCurrentStateOfChannel(ElmeVex.Enum.ChannelID id, out String line, out Int32 progress)
        {
            Int32 index = GetChannelIndexByChannelID(id);
            Boolean EPGFound = false;
            progress = -1;
            line = "";

            if (index >= 0)
            {
                EpgChannelData ecd = m_Channels[index];
                EpgTelecastData etd = GetActiveTelecast(ecd);
                if (etd != null)
                {
                    line = etd.Caption + "," + etd.Description;
                    if (etd.m_UtcTime != DateTime.MinValue)
                    {
                        // 10,000,000 ticks per second converts the duration to whole seconds.
                        long durationSec = etd.m_Duration.Ticks / 10000000;
                        if (durationSec > 0)
                            durationSec = (DateTime.UtcNow - etd.m_UtcTime).Ticks / 10000000 * 100 / durationSec;
                        else
                            durationSec = 100;

                        progress = (int)durationSec;
                    }

                    EPGFound = true;
                }
            }
            return EPGFound;
        }
        

        public void Enable(bool val)
        { }

        public int Count { get { return m_Channels.Count; } }
        public int CurrentChannelIndex { get { return m_CurrentChannelIndex; } }
        public EpgChannelData CurrentChannel
        {
            get
            {
                if (m_CurrentChannelIndex >= 0 && m_CurrentChannelIndex < m_Channels.Count)
                    return m_Channels[m_CurrentChannelIndex];

                if (m_CurrentChannelNotFound)
                    return m_NotFoundChannelData;

                return null;
            }
        }
        public int TelecastCount { get { return m_telecastCount; } }
        /// <summary>
        /// True whenever the settings flag is set, whatever the setter stored; setting false cannot
        /// override it.
        /// </summary>
        public bool Enabled
        {
            get { return settings._m.m_bEnableEpgCache || m_enabled; }
            set { m_enabled = value; }
        }

        /// <summary>
        /// Out-of-range reads return null and out-of-range writes are ignored; a replacement with a
        /// different channel ID would leave the list out of ID order for the binary search.
        /// </summary>
        public EpgChannelData this[int index]
        {
            get
            {
                if (index < 0 || index >= m_Channels.Count)
                    return null;

                return m_Channels[index];
            }
            set
            {
                if (index >= 0 && index < m_Channels.Count)
                    m_Channels[index] = value;
            }
        }

		#region char conversions

        /// <summary>
        /// Replaces quotes, ampersands and angle brackets with tilde tokens and carriage returns
        /// with &lt;BR&gt;. Because the brackets are replaced first, the &lt;BR&gt; produced last
        /// survives as a literal tag.
        /// </summary>
        public static string ToWeb(String s)
        {
            return s.Replace("\"", "~Quot;").Replace("&", "~Amp;").Replace("<", "~Lt;").Replace(">", "~Gt;").Replace("\r", "<BR>");
        }

        /// <summary>
        /// Maps ToWeb's tokens back to characters and turns &lt;BR&gt; into carriage returns.
        /// </summary>
        public static String FromWeb(String s)
        {
            return s.Replace("~Quot;", "\"").Replace("~Amp;", "&").Replace("~Lt;", "<").Replace("<BR>", "\r").Replace("~Gt;", ">");
        }

        /// <summary>
        /// Applies the same replacements in the same order as FromWeb.
        /// </summary>
        public static String FromOnlineTV(String s)
        {
            return s.Replace("~Quot;", "\"").Replace("~Amp;", "&").Replace("~Lt;", "<").Replace("<BR>", "\r").Replace("~Gt;", ">");
        }

        #endregion char conversions

        /// <summary>
        /// Holds the lock for the whole export and writes one HTML table section per channel, with
        /// the local start time, duration, caption and description. It writes in the system default
        /// encoding and declares that encoding's web name in the meta tag; errors are swallowed,
        /// which can leave a partial file.
        /// </summary>
        public void Export(String fileName, EpgChannelListHelper EpgChannelList)
        {
            FileStream fs = null;
            StreamWriter sw = null;
            try
            {
                Lock();
                fs = new FileStream(fileName, FileMode.Create);
                sw = new StreamWriter(fs, Encoding.Default);

                String enc = Encoding.Default.WebName;

                sw.WriteLine("<!doctype HTML public \"-//w3c//dtd html 4.0 transitional//en\">");
                sw.WriteLine("<html><head><title>TV Guide Export</title><meta http-equiv=Content-Type content=\"text/html; charset=" + enc + "\"></head>");
                sw.WriteLine("<body>");
                sw.WriteLine("<table cellspacing=0 cellpadding=0>" + "<tr bgcolor=\"#C0C0FF\" align=left style=\"font-family:Arial; font-size:10pt\"><th nowrap>Time</th><th nowrap>Event</th><th nowrap>Description</th></tr>");

                List<EpgChannelData> ChannelList = EpgChannelList.GetChannelDataList();
                foreach (EpgChannelData cd in ChannelList)
                {
                    sw.WriteLine("<tr><td colspan=3>&nbsp;</td></tr>");
                    // An empty caption is shown as "<No name>", which ToWeb turns into tokens.
                    sw.WriteLine("<tr bgcolor=\"#F0F0F0\" align=left style=\"font-family:Arial; font-size:10pt\">" + "<th colspan=3>" + ToWeb(cd.m_Caption != "" ? cd.m_Caption : "<No name>") + "</th>" + "</tr>");

                    foreach (EpgTelecastData td in cd.m_Telecasts)
                    {
                        sw.WriteLine("<tr>");
                        sw.WriteLine("<td align=center valign=top nowrap><b>" + td.m_UtcTime.ToLocalTime().ToShortDateString() + " " + td.m_UtcTime.ToLocalTime().ToLongTimeString() + "&nbsp;&nbsp;&nbsp;" + "</b></td>");
                        sw.WriteLine("<td valign=top nowrap>" + td.m_Duration.ToString() + "&nbsp;&nbsp;&nbsp;" + "</td>");
                        sw.WriteLine("<td><b>" + ToWeb(td.Caption) + "&nbsp;&nbsp;&nbsp;" + "</b>" + ToWeb(td.Description));
                        sw.WriteLine("</tr>");
                    }

                    sw.WriteLine("<tr><td colspan=3><hr></td></tr>");
                }

                sw.WriteLine("</table>");
                sw.WriteLine("</body>");
                sw.WriteLine("</html>");
            }
            catch (System.Exception)
            {
            }
            finally
            {
                // Runs on every path, including after an exception, so the lock is released before
                // the writer and stream are closed.
                UnLock();
                if (sw != null)
                    sw.Close();
                if (fs != null)
                    fs.Close();
            }
        }

        /// <summary>
        /// Channel ids are positions in the helper's list; channels with an empty caption are
        /// skipped in both passes, so every programme refers to a channel element that was written.
        /// Start and stop times are written in local time through XmlTV.WriteTime, and each text
        /// language gets one title line and one desc line.
        /// </summary>
        public void ExportXmlTV(String fileName, EpgChannelListHelper EpgChannelList)
        {
            FileStream fs = null;
            StreamWriter sw = null;
            try
            {
                Lock();
                string charset = Encoding.UTF8.WebName;
                // A UTF8Encoding made with the parameterless constructor writes no byte order
                // mark; the declaration below names UTF-8's web name to match.
                Encoding enc = new UTF8Encoding();

                fs = new FileStream(fileName, FileMode.Create);
                sw = new StreamWriter(fs, enc);

                sw.WriteLine("<?xml version=\"1.0\" encoding=\"{0}\"?>", charset);
                sw.WriteLine("<!DOCTYPE tv SYSTEM \"http://www.oxpro.net/tvdocs/xmltv.dtd\">");
                sw.WriteLine("");
                sw.WriteLine("<tv source-info-name=\"EPG cache\">");

                List<EpgChannelData> ChannelList = EpgChannelList.GetChannelDataList();
                for (int i = 0; i < ChannelList.Count; i++)
                {
                    EpgChannelData cd = ChannelList[i];
                    if (cd.m_Caption == "")
                        continue;
                    sw.WriteLine("<channel id=\"{0}\">", i);
                    sw.WriteLine("    <display-name>{0}</display-name>", ToWeb(cd.m_Caption));
                    sw.WriteLine("</channel>");
                }

                sw.WriteLine("");

                for (int i = 0; i < ChannelList.Count; i++)
                {
                    EpgChannelData cd = ChannelList[i];
                    if (cd.m_Caption == "")
                        continue;

                    foreach (EpgTelecastData td in cd.m_Telecasts)
                    {
                        sw.WriteLine("<programme start=\"{1}\" stop=\"{2}\" channel=\"{0}\">", i, XmlTV.WriteTime(td.m_UtcTime.ToLocalTime()), XmlTV.WriteTime(td.m_UtcTime.ToLocalTime() + td.m_Duration));

                        foreach (ElmeVex.Enum.language lang in td.m_Text.Keys)
                            sw.WriteLine("    <title lang=\"{0}\">{1}</title>", LanguageTable._m.ToISO639(lang.GetCode()), ToWeb(((EpgTelecastData.EpgTelecastText)td.m_Text[lang]).m_Caption));

                        foreach (ElmeVex.Enum.language lang in td.m_Text.Keys)
                            sw.WriteLine("    <desc lang=\"{0}\">{1}</desc>", LanguageTable._m.ToISO639(lang.GetCode()), ToWeb(((EpgTelecastData.EpgTelecastText)td.m_Text[lang]).m_Description));

                        sw.WriteLine("</programme>");
                    }
                }

                sw.WriteLine("</tv>");
            }
            catch (System.Exception)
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
    }
}
