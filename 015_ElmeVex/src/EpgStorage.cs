/*
 * Keeps an in-memory EPG: a list of channel data, each holding telecasts that the code
 * binary-searches by start time. The list is loaded from and saved to a binary file beside the
 * executable, and it can be exported as a bracketed text database or as XMLTV. Switching channel
 * looks up the channel by ID, fills the timeshift API with that channel's telecasts if one is
 * attached, and recomputes the active and next telecast. Changes to those two are announced
 * through m_SyncController. Lock and UnLock use an auto-reset event as a non-reentrant lock and
 * record the owning thread, so callers that may already hold it can skip locking. ToWeb and
 * EncodeMarkers convert between stored bracket markers and plain characters.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using System.Threading;

using System.Runtime.CompilerServices;
using Ionic.Zip;
using com.ms.win32;
using MicrosoftDirectShow;
using MicrosoftAPI;
using ProgDvbNet.win;
using com.tagsoft.tools;
using DaldeRix.Skins;
namespace ElmeVex
{
    // EPG Storage
    public partial class EpgStorage : ProgDvb
    {
        public partial class EpgDataChangedEventArgs
        {
            public EpgDataChangedEventArgs() { }
            /// <summary>
            /// DataIndex is the telecast's position in ChannelData's m_Telecasts, or -1 when
            /// CalcActiveTelecasts found none.
            /// </summary>
            public EpgDataChangedEventArgs(int ChannelIndex, int DataIndex, EpgDataChangeType Type, EpgChannelData ChannelData, EpgTelecastData TelecastData)
            {
                this.ChannelIndex = ChannelIndex;
                this.DataIndex = DataIndex;
                this.Type = Type;
                this.ChannelData = ChannelData;
                this.TelecastData = TelecastData;
            }
        }
        public event EpgDataChangedEvent DataChangedEvent;
        public event EpgChannelChangedEvent ChannelChangedEvent;
        public event EpgActiveTelecastChanged ActiveTelecastChanged;
        public event EpgNextTelecastChanged NextTelecastChanged;
        /// <summary>
        /// Managed thread id of the thread that last passed Lock, reset to 0 by UnLock;
        /// OnChangeChannel compares it with its own thread to avoid locking twice.
        /// </summary>
        private volatile int m_lockOwner;
        /// <summary>
        /// The language is kept packed as a UInt32 in m_defaultLanguage; the getter builds a
        /// Language from it on each read.
        /// </summary>
        public Language DefaultLanguage
        {
            get
            {
                return new Language(m_defaultLanguage);
            }
            set
            {
                m_defaultLanguage = value.toUInt32();
            }
        }
        /// <summary>
        /// The probe carries only m_ChannelID, so the search depends on m_Channels being ordered by
        /// m_epgChannelComparerByID2, which LoadEx and FromXmlTV do by sorting after filling. A
        /// miss returns a negative number (the complement of the insertion point), which callers
        /// treat as not found.
        /// </summary>
        public int GetChannelIndexByChannelID(Channel.ID id)
        {
            EpgChannelData d = new EpgChannelData();
            d.m_ChannelID = id;
            int dindex = m_Channels.BinarySearch(d, m_epgChannelComparerByID2);
            return dindex;
        }
        /// <summary>
        /// m_dataChanged starts signaled, and WaitOne consumes the signal, so only one thread
        /// passes until UnLock sets it again. The lock is not reentrant: a thread calling Lock
        /// twice blocks forever, so every Lock needs exactly one UnLock.
        /// </summary>
        public void Lock()
        {
            m_dataChanged.WaitOne();
            m_lockOwner = Thread.CurrentThread.ManagedThreadId;
            m_locked = true;
        }
        /// <summary>
        /// Lets one waiting thread through. The event stays signaled if nobody waits, so the next
        /// Lock returns at once.
        /// </summary>
        public void UnLock()
        {
            m_lockOwner = 0;
            m_dataChanged.Set();
            m_locked = false;
        }
        /// <summary>
        /// Reports only the flag, not which thread holds the lock.
        /// </summary>
        public Boolean Locked
        {
            get
            {
                return m_locked;
            }
        }
        /// <summary>
        /// Reads OSD_SHOW_EPG from the "EPG" INI section with default "GRID". Only the exact value
        /// "GRID" shows the grid; any other value shows the list. Exceptions are swallowed, so a
        /// failure simply shows nothing.
        /// </summary>
        protected void OnShowEPG()
        {
            try
            {
                string enabled = m_manager.Settings.iniFile.GetString(m_IniSection, "OSD_SHOW_EPG", "GRID");
                if (enabled == "GRID") m_manager.osdEPGGrid.Show();
                else
                    m_manager.osdEPGList.Show();
            }
            catch (System.Exception) { }
        }
        public void OnChangeChannel(Channel channel)
        {
            OnChangeChannel(channel.m_id);
        }
        public void OnChangeChannel(Channel.ID channelID)
        {
            // Cleared first so the timeshift API only ever holds items of the channel being
            // switched to, including when that channel has no EPG.
            if (m_pTimeshiftEpgApi != null) m_pTimeshiftEpgApi.ITimeshiftEpgApi_Clear();
            int prevIndex = m_CurrentChannelIndex;
            m_CurrentChannelIndex = GetChannelIndexByChannelID(channelID);
            m_CurrentChannelNotFound = (m_CurrentChannelIndex < 0);
            // An unknown channel gets a placeholder holding only its ID, so CurrentChannel can
            // still return something for it.
            if (m_CurrentChannelNotFound)
            {
                m_NotFoundChannelData = new EpgChannelData();
                m_NotFoundChannelData.m_ChannelID = channelID;
            }
            else if (m_pTimeshiftEpgApi != null)
            {
                foreach (EpgTelecastData td in m_Channels[m_CurrentChannelIndex].m_Telecasts)
                {
                    // Each item is the telecast's start time and its caption and description
                    // joined by one space.
                    m_pTimeshiftEpgApi.ITimeshiftEpgApi_AddItem(td.m_UtcTime, (string)td.Caption + " " + (string)td.Description);
                }
            }
            // Raised synchronously on the calling thread, before the active and next telecasts are
            // recalculated.
            if (m_CurrentChannelIndex != prevIndex && ChannelChangedEvent != null) ChannelChangedEvent(this, m_CurrentChannelIndex);
            // Passes false when this thread already holds the storage lock, because locking again
            // would block on the non-reentrant event.
            if (m_CurrentChannelIndex != prevIndex) CalcActiveTelecasts(m_lockOwner != Thread.CurrentThread.ManagedThreadId);
        }
        protected void OnTimerActiveTelecast(object sender, System.EventArgs e)
        {
            // Always takes the lock before recomputing the current channel's active and next
            // telecasts.
            CalcActiveTelecasts(true);
        }
        /// <summary>
        /// Finds the telecast airing now on any channel without touching its m_ActiveTelecast
        /// fields. It always takes the lock, so a thread already holding it must not call this.
        /// </summary>
        protected EpgTelecastData CalcActiveTelecastByChannel(EpgChannelData channel)
        {
            EpgTelecastData atd = null;
            Lock();
            {
                DateTime utcNow = DateTime.UtcNow;
                EpgTelecastData dt = new EpgTelecastData();
                dt.m_UtcTime = utcNow;
                int index = channel.m_Telecasts.BinarySearch(dt, m_epgTelecastDataComparer);
                // A miss gives the first telecast starting after now; stepping back one reaches
                // the one that may have started before now. With starts at 10:00, 11:00 and 12:00
                // (each 60 min) and now 11:30, the insertion point 2 becomes 1, and 11:00 is
                // active. For an exact hit at 12:00, the step back lands on 11:00, which ends at
                // 12:00 (not after now), so the loop advances and picks 12:00.
                if (index < 0) index = ~index;
                if (index > 0) index--;
                while (index >= 0 && index < channel.m_Telecasts.Count)
                {
                    EpgTelecastData t = (EpgTelecastData)channel.m_Telecasts[index];
                    if (t.m_UtcTime <= utcNow && t.m_UtcTime + t.m_Duration > utcNow)
                    {
                        atd = t;
                        break;
                    }
                    // Stops at the first telecast starting after now, so a gap in the schedule
                    // yields null.
                    if (t.m_UtcTime > utcNow) break;
                    index++;
                }
            }
            UnLock();
            return atd;
        }
        /// <summary>
        /// The parameter shadows the Lock method, hence this.Lock() below. Pass false only when the
        /// calling thread already holds the lock.
        /// </summary>
        protected void CalcActiveTelecasts(Boolean Lock)
        {
            bool locked = false;
            try
            {
                // The range check happens before locking, so the finally block sees locked false
                // and releases nothing.
                if (m_CurrentChannelIndex < 0 || m_CurrentChannelIndex >= m_Channels.Count) return;
                if (Lock)
                {
                    this.Lock();
                    locked = true;
                }
                DateTime utcNow = DateTime.UtcNow;
                EpgTelecastData dt = new EpgTelecastData();
                dt.m_UtcTime = utcNow;
                int iChannel = m_CurrentChannelIndex;
                ElmeVex.EpgChannelData channel = m_Channels[iChannel];
                int index = channel.m_Telecasts.BinarySearch(dt, m_epgTelecastDataComparer);
                if (index < 0) index = ~index;
                if (index > 0) index--;
                EpgTelecastData oldATD = channel.m_ActiveTelecast;
                // Cleared before searching, so a channel with nothing airing ends with null, and
                // the change check below fires if something was airing before.
                channel.m_ActiveTelecast = null;
                int atdi = -1;
                while (index >= 0 && index < channel.m_Telecasts.Count)
                {
                    EpgTelecastData t = (EpgTelecastData)channel.m_Telecasts[index];
                    if (t.m_UtcTime <= utcNow && t.m_UtcTime + t.m_Duration > utcNow)
                    {
                        channel.m_ActiveTelecast = t;
                        atdi = index;
                        break;
                    }
                    if (t.m_UtcTime > utcNow) break;
                    index++;
                }
                EpgTelecastData oldNTD = channel.m_NextTelecast;
                channel.m_NextTelecast = null;
                int ntdi = -1;
                // The search continues from where the first loop stopped. Only telecasts starting
                // inside a two-hour window are taken, beginning at the active telecast's end or at
                // now if none is airing. For example, an active 11:00 telecast lasting 60 min
                // gives a window of 12:00 to 14:00 inclusive. The active telecast itself is
                // skipped because its start lies before its end.
                DateTime ntdStart = (channel.m_ActiveTelecast != null) ? channel.m_ActiveTelecast.m_UtcTime + channel.m_ActiveTelecast.m_Duration : utcNow;
                TimeSpan ntdDelta = new TimeSpan(2, 0, 0);
                while (index >= 0 && index < channel.m_Telecasts.Count)
                {
                    EpgTelecastData t = (EpgTelecastData)channel.m_Telecasts[index];
                    if (t.m_UtcTime >= ntdStart && t.m_UtcTime <= ntdStart + ntdDelta)
                    {
                        channel.m_NextTelecast = t;
                        ntdi = index;
                        break;
                    }
                    if (t.m_UtcTime > ntdStart + ntdDelta) break;
                    index++;
                }
                if (locked)
                {
                    // The lock is released before notifying, so handlers do not run under it.
                    // Resetting the flag stops finally from releasing a second time, after another
                    // thread may have taken the lock.
                    UnLock();
                    locked = false;
                }
                // Compared by reference. Handlers are passed to m_SyncController with this storage
                // and the args rather than called directly.
                if (ActiveTelecastChanged != null && channel.m_ActiveTelecast != oldATD)
                {
                    EpgDataChangedEventArgs e = new EpgDataChangedEventArgs(iChannel, atdi, EpgDataChangeType.Update, channel, channel.m_ActiveTelecast);
                    m_SyncController.BeginSynchronizedInvoke(ActiveTelecastChanged, new object[] { this, e });
                }

                if (NextTelecastChanged != null && channel.m_NextTelecast != oldNTD)
                {
                    EpgDataChangedEventArgs e = new EpgDataChangedEventArgs(iChannel, ntdi, EpgDataChangeType.Update, channel, channel.m_NextTelecast);
                    m_SyncController.BeginSynchronizedInvoke(NextTelecastChanged, new object[] { this, e });
                }
            }
            finally
            {
                if (locked)
                    UnLock();
            }
        }
        /// <summary>
        /// Returns true only when the channel is known and something is airing on it. Otherwise
        /// line is "" and progress is -1. Progress is elapsed whole seconds times 100 divided by
        /// duration seconds, truncated. For example, 900 s into a 3600 s telecast gives 25. A
        /// duration under one second gives 100, and a MinValue start leaves -1.
        /// </summary>
        public bool GetCurrentStateOfChannel(ElmeVex.Channel.ID id, out String line, out Int32 progress)
        {
            int index = GetChannelIndexByChannelID(id);
            bool res = false;
            progress = -1;
            line = "";
            if (index >= 0)
            {
                EpgChannelData channel = m_Channels[index];
                EpgTelecastData atd = CalcActiveTelecastByChannel(channel);
                if (atd != null)
                {
                    line = (string)atd.Caption + " " + (string)atd.Description;
                    if (atd.m_UtcTime != DateTime.MinValue)
                    {
                        long d = atd.m_Duration.Ticks / 10000000L;
                        if (d > 0) d = ((DateTime.UtcNow - atd.m_UtcTime).Ticks / 10000000L) * 100L / d; else d = 100L;
                        progress = (int)d;
                    }
                    return true;
                }
            }
            return res;
        }
        /// <summary>
        /// Turns stored markers back into plain text. "[«]" and "[»]" are replaced before the
        /// bracket codes, so the two passes do not interfere.
        /// </summary>
        public static string ToWeb(string s)
        {
            return s.Replace("[«]", "<<").Replace("[»]", ">>").Replace("[%#91(15]", "[").Replace("[%#93(15]", "]").Replace("[%#10(15]", "\n");
        }
        public static string FromWeb(string s)
        {
            return EncodeMarkers(s);
        }
        /// <summary>
        /// Works in one pass, so the brackets it emits are never re-encoded. A "&lt;&lt;" pair is
        /// consumed as a unit: "&lt;&lt;&lt;" gives "[«]&lt;", and a single '&lt;' or '&gt;' is
        /// copied unchanged. ToWeb reverses this output.
        /// </summary>
        private static string EncodeMarkers(string s)
        {
            StringBuilder sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '<' && i + 1 < s.Length && s[i + 1] == '<') { sb.Append("[«]"); i++; }
                else if (c == '>' && i + 1 < s.Length && s[i + 1] == '>') { sb.Append("[»]"); i++; }
                else if (c == '[') sb.Append("[%#91(15]");
                else if (c == ']') sb.Append("[%#93(15]");
                else if (c == '\n') sb.Append("[%#10(15]");
                else sb.Append(c);
            }
            return sb.ToString();
        }
        public static string FromOnlineTV(string s)
        {
            return EncodeMarkers(s);
        }
        /// <summary>
        /// Writes a bracketed text database in the system default encoding, naming that charset in
        /// the header. The data comes from EpgChannelList, not m_Channels, and the lock is held
        /// throughout. Value lines end in "#0", and the caption line joins caption and description
        /// with it. Times are written as local time in the current culture's date and time formats.
        /// A channel without a caption is written as "Channel". Exceptions are swallowed, so a
        /// failed export can leave a partial file without telling the caller.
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
                String charset = Encoding.Default.WebName;
                sw.WriteLine("[TVDATABASE]");
                sw.WriteLine("character-encoding=" + charset);
                sw.WriteLine("Version=1.0.0");
                sw.WriteLine("DatabaseType=TVGUIDE");
                List<EpgChannelData> ChannelDataList = EpgChannelList.GetChannelDataList();

                foreach (EpgChannelData channel in ChannelDataList)
                {
                    sw.WriteLine("[CHANNEL]");
                    sw.WriteLine("ChannelName=" + ToWeb(((channel.m_Caption != "") ? channel.m_Caption : "Channel")) + "#0");
                    foreach (EpgTelecastData td in channel.m_Telecasts)
                    {
                        sw.WriteLine("[TELECAST]");
                        sw.WriteLine("m_UtcTime=" + td.m_UtcTime.ToLocalTime().ToShortDateString() + " " + td.m_UtcTime.ToLocalTime().ToLongTimeString() + "#0");
                        sw.WriteLine("m_Duration=" + td.m_Duration.ToString() + "#0");
                        sw.WriteLine("Caption=" + ToWeb(td.Caption) + "#0" + ToWeb(td.Description));
                        sw.WriteLine("[/TELECAST]");
                    }
                    sw.WriteLine("[/CHANNEL]");
                }
                sw.WriteLine("[/TVDATABASE]");
                sw.WriteLine("");
                sw.WriteLine("-EndOfFile");
            }
            catch (System.Exception) { }
            finally
            {
                UnLock();
                // Closing the StreamWriter flushes it and closes fs as well, so the later fs.Close
                // has nothing left to do.
                if (sw != null) sw.Close();
                if (fs != null) fs.Close();
            }
        }
        /// <summary>
        /// Writes XMLTV in UTF-8; a parameterless UTF8Encoding emits no byte-order mark. A
        /// channel's id is its position in the list. Channels without a caption are skipped in both
        /// passes, so ids may have gaps, but every programme refers to a channel that was written.
        /// Text goes through ToWeb before SecurityElement.Escape, so markers become real characters
        /// before XML escaping. Errors are swallowed as in Export.
        /// </summary>
        public void ExportXmlTV(String fileName, EpgChannelListHelper EpgChannelList)
        {
            FileStream fs = null;
            StreamWriter sw = null;
            try
            {
                Lock();
                String charset = Encoding.UTF8.WebName;
                Encoding encoding = new UTF8Encoding();
                fs = new FileStream(fileName, FileMode.Create);
                sw = new StreamWriter(fs, encoding);
                sw.WriteLine("<?xml version=\"1.0\" encoding=\"{0}\" ?>", charset);
                sw.WriteLine("<!DOCTYPE tv SYSTEM \"xmltv.dtd\">");
                sw.WriteLine("");
                sw.WriteLine("<tv generator-info-name=\"ProgDvbNet EPG Storage\">");
                List<EpgChannelData> ChannelDataList = EpgChannelList.GetChannelDataList();

                for (int i = 0; i < ChannelDataList.Count; i++)
                {
                    EpgChannelData channel = ChannelDataList[i];
                    if (channel.m_Caption != "")
                    {
                        sw.WriteLine("<channel id=\"{0}\">", i);
                        sw.WriteLine("<display-name>{0}</display-name>", System.Security.SecurityElement.Escape(ToWeb(channel.m_Caption)));
                        sw.WriteLine("</channel>");
                    }
                }
                sw.WriteLine("");
                for (int i = 0; i < ChannelDataList.Count; i++)
                {
                    EpgChannelData channel = ChannelDataList[i];
                    if (channel.m_Caption != "")
                    {
                        foreach (EpgTelecastData td in channel.m_Telecasts)
                        {
                            sw.WriteLine("<programme start=\"{1}\" stop=\"{2}\" channel=\"{0}\">", i, XmlTV.WriteTime(td.m_UtcTime.ToLocalTime()), XmlTV.WriteTime(td.m_UtcTime.ToLocalTime() + td.m_Duration));
                            // One title and one desc per language key in m_Text. The lang
                            // attribute is the string that TagsGEDb._m gives for the packed
                            // language value.
                            foreach (Language la in td.m_Text.Keys)
                                sw.WriteLine("<title lang=\"{0}\">{1}</title>", TagsGEDb._m.GetStringValue(la.toUInt32()), System.Security.SecurityElement.Escape(ToWeb(((EpgTelecastData.EpgTelecastText)td.m_Text[la]).m_Caption)));
                            foreach (Language la in td.m_Text.Keys)
                                sw.WriteLine("<desc lang=\"{0}\">{1}</desc>", TagsGEDb._m.GetStringValue(la.toUInt32()), System.Security.SecurityElement.Escape(ToWeb(((EpgTelecastData.EpgTelecastText)td.m_Text[la]).m_Description)));
                            sw.WriteLine("</programme>");
                        }
                    }
                }
                sw.WriteLine("</tv>");
            }
            catch (System.Exception) { }
            finally
            {
                UnLock();
                if (sw != null) sw.Close();
                if (fs != null) fs.Close();
            }
        }
        /// <summary>
        /// Copies the current storage file from the executable directory into the default
        /// directory, overwriting any copy there. It then clears the channels and saves, which
        /// leaves the executable-directory file with only the signature and a count of 0. Unlike
        /// Save, errors from CreateDirectory or Copy propagate here, and m_Channels is then left as
        /// it was.
        /// </summary>
        public void ResetBase()
        {
            Directory.CreateDirectory(Channel.GetCurrentExtAppDir() + Channel.DEFAULT_DIR);
            File.Copy(System.IO.Path.GetDirectoryName(Application.ExecutablePath) + Path.DirectorySeparatorChar + EpgStorageFileName, Channel.GetCurrentExtAppDir() + Channel.DEFAULT_DIR + Path.DirectorySeparatorChar + EpgStorageFileName, true);
            m_Channels.Clear();
            Save();
        }
        /// <summary>
        /// The file layout is the ASCII signature bytes, an Int32 channel count, then each
        /// channel's own record. FileMode.Create truncates any existing file. Writing stops at the
        /// first channel whose Save returns false, after the count has already been written. Errors
        /// are swallowed.
        /// </summary>
        public void Save()
        {
            FileStream f = null;
            BinaryWriter sw = null;
            try
            {
                String fileName = System.IO.Path.GetDirectoryName(Application.ExecutablePath) + Path.DirectorySeparatorChar + EpgStorageFileName;
                f = new FileStream(fileName, FileMode.Create);
                sw = new BinaryWriter(f);
                System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
                sw.Write(encoding.GetBytes(EpgStorageSignature));
                sw.Write(m_Channels.Count);
                foreach (EpgChannelData channel in m_Channels) if (!channel.Save(sw)) break;
            }
            catch (System.Exception) { }
            finally
            {
                if (sw != null) sw.Close();
                if (f != null) f.Close();
            }
        }
        public void Load()
        {
            DateTime utcNow = DateTime.UtcNow;
            // The cutoff is 00:00 of the current UTC day, so at 15:30 UTC telecasts from 00:00
            // that day are kept. It is passed to each channel's Load.
            DateTime keepExpiredTimeInEpg = new DateTime(utcNow.Year, utcNow.Month, utcNow.Day); // today and future
            LoadEx(keepExpiredTimeInEpg);
        }
        /// <summary>
        /// Clears the channels first, so a missing file, a wrong signature or a read error leaves
        /// an empty storage. Every language met in telecast text is registered in Languages.
        /// Channels read before a failing one are kept, and the final sort by ID makes
        /// GetChannelIndexByChannelID's binary search valid.
        /// </summary>
        public void LoadEx(DateTime fromTime)
        {
            m_Channels.Clear();
            EpgImportChannelRelations._m.Load();
            FileStream fs = null;
            BinaryReader sr = null;
            try
            {
                String fileName = System.IO.Path.GetDirectoryName(Application.ExecutablePath) + Path.DirectorySeparatorChar + EpgStorageFileName;
                if (File.Exists(fileName))
                {
                    fs = new FileStream(fileName, FileMode.Open);
                    sr = new BinaryReader(fs);
                    System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
                    String header = encoding.GetString(sr.ReadBytes(EpgStorageSignature.Length));
                    if (header == EpgStorageSignature)
                    {
                        Int32 ChannelCount = sr.ReadInt32();
                        for (int i = 0; i < ChannelCount; i++)
                        {
                            EpgChannelData channel = new EpgChannelData();
                            if (!channel.Load(sr, fromTime)) break;
                            foreach (EpgTelecastData td in channel.m_Telecasts)
                                foreach (Language la in td.m_Text.Keys)
                                    if (!Languages.Contains(la))
                                        Languages.Add(la, true);
                            // Accumulated without being reset here.
                            m_telecastCount += channel.m_Telecasts.Count;
                            m_Channels.Add(channel);
                        }
                        m_Channels.Sort(m_epgChannelComparerByID2);
                    }
                }
            }
            catch (System.Exception) { }
            finally
            {
                if (sr != null) sr.Close();
                if (fs != null) fs.Close();
            }
        }
        /// <summary>
        /// Stops the grabber before saving, with null as its argument.
        /// </summary>
        public void Done()
        {
            EpgGrabber.Stop(null);
            Save();
        }
        /// <summary>
        /// Builds a separate storage from parsed XMLTV. Channels get a caption but no channel ID.
        /// Starts are converted to UTC, and duration is stop minus start. Titles are keyed by
        /// language code mapped through TagsGEDb, and a missing description becomes "".
        /// </summary>
        public static EpgStorage FromXmlTV(XmlTV xml)
        {
            EpgStorage es = new EpgStorage();
            foreach (XmlTVChannel ch in xml.m_Channels.Values)
            {
                EpgChannelData channel = new EpgChannelData();
                channel.m_Provider = "";
                channel.m_Caption = ch.m_DisplayName;
                channel.m_ImageIndex = -1;
                es.m_Channels.Add(channel);
                foreach (XmlTVProgramme pr in ch.m_Programmes)
                {
                    EpgTelecastData td = new EpgTelecastData();
                    td.m_UtcTime = pr.m_start.ToUniversalTime();
                    td.m_Duration = pr.m_stop - pr.m_start;
                    td.m_Content = 0;
                    td.m_Crypted = false;
                    td.m_ParentControl = 0;
                    foreach (string la in pr.m_title.Keys)
                    {
                        Language l = new Language();
                        l.fromUInt32(TagsGEDb._m.GetCodeIndex(la));
                        EpgTelecastData.EpgTelecastText tt = new EpgTelecastData.EpgTelecastText();
                        tt.m_Caption = pr.m_title.GetValue(la);
                        tt.m_Description = pr.m_description.GetValue(la) ?? "";
                        td.m_Text[l] = tt;
                        if (!es.Languages.Contains(l)) es.Languages.Add(l, true);
                    }
                    // Inserting at the complement of the search result keeps telecasts ordered for
                    // later searches. A telecast the comparer finds equal replaces the time,
                    // duration and text of the existing one and is not counted again.
                    int ti = channel.m_Telecasts.BinarySearch(td, es.m_epgTelecastDataComparer);
                    if (ti < 0)
                    {
                        ti = ~ti;
                        channel.m_Telecasts.Insert(ti, td);
                        es.m_telecastCount++;
                    }
                    else
                    {
                        EpgTelecastData c = (EpgTelecastData)channel.m_Telecasts[ti];
                        c.m_UtcTime = td.m_UtcTime;
                        c.m_Duration = td.m_Duration;
                        c.m_Text = td.m_Text;
                    }
                }
            }
            es.m_Channels.Sort(es.m_epgChannelComparerByID2);
            return es;
        }
        public int Count
        {
            get
            {
                return m_Channels.Count;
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
        /// Returns the channel at the current index if it is in range, otherwise the not-found
        /// placeholder after a switch to an unknown channel. It returns null before any channel
        /// change, when the index is -1.
        /// </summary>
        public EpgChannelData CurrentChannel
        {
            get
            {
                if (m_CurrentChannelIndex >= 0 && m_CurrentChannelIndex < m_Channels.Count) return m_Channels[m_CurrentChannelIndex];
                if (m_CurrentChannelNotFound) return m_NotFoundChannelData;
                return null;
            }
        }
        public int TelecastCount
        {
            get
            {
                return m_telecastCount;
            }
        }
        public bool Enabled
        {
            get
            {
                return m_enabled;
            }
            set
            {
                m_enabled = value;
            }
        }
        /// <summary>
        /// Out-of-range reads return null and out-of-range writes are ignored. Assigning does not
        /// re-sort, so a new value must keep the ID order that lookups rely on.
        /// </summary>
        public EpgChannelData this[int index]
        {
            get
            {
                if (index < 0 || index >= m_Channels.Count) return null;
                return (EpgChannelData)m_Channels[index];
            }
            set
            {
                if (index >= 0 && index < m_Channels.Count)
                    m_Channels[index] = value;
            }
        }
        /// <summary>
        /// An index of -1 means no current channel. The event is created signaled so the first Lock
        /// passes. The default language is copied from the manager's first default audio language.
        /// </summary>
        public EpgStorage()
        {
            m_CurrentChannelIndex = -1;
            m_defaultLanguage = m_manager.Settings.m_DefaultAudioLng1.toUInt32();
            Languages = new Hashtable();
            m_Channels = new List<EpgChannelData>();
            m_epgTelecastDataComparer = new EpgTelecastData.IEpgTelecastDataComparer();
            m_epgChannelComparerByID2 = new EpgChannelData.IEpgChannelComparerByID();
            m_dataChanged = new AutoResetEvent(true);
        }
        /// <summary>
        /// Creates the shared instance _m on first use of the type. EpgStorageFileName and
        /// EpgStorageSignature are set after it is created, which the constructor does not read.
        /// </summary>
        static EpgStorage()
        {
            m_IniSection = "EPG";
            _m = new EpgStorage();
            EpgStorageFileName = "EpgStorage.bin";
            EpgStorageSignature = "VDR3.0";
        }
    }
}
