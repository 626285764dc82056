/*
 * Holds the programme guide for all channels in memory, one EpgChannel per device, transponder and
 * service id, and persists it to epg2.dat in the data folder. Stream events enter through
 * AddNewEIT and imports through ImportList; both end in OnChanged. OnChanged raises
 * DataChangedEvent, refreshes the watched channel's current, next and after-next events and its
 * timeshift marks, and checks parental limits for the opened channels. Init must run first, since
 * it sets the folder and timeshift API and loads the file; Done saves pending changes. The channel
 * map is locked on itself, and each event list on its csEvents object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using BaseTypes;

namespace EPG.Data
{
    public delegate void EpgDataChangedEvent(EpgDataStorage storage, EpgDataChangedEventArgs e);
    public delegate void ParentControlRequestEvent(EpgDataStorage storage, int age, List<EpgChannel> channels);

    public class EpgDataChangedEventArgs : EventArgs
    {
        public ChannelID ChannelID;
        public EpgDataChangedEventArgs(ChannelID id) { ChannelID = id; }
    }

    /// <summary>Base of the guide stores.</summary>
    public class EpgMagazine
    {
    }

    /// <summary>
    /// All guide channels: events from the stream (EIT) and from imports, the current/next events of
    /// the watched channel, and saving to the data folder.
    /// </summary>
    public class EpgDataStorage : EpgMagazine
    {
        /// <summary>
        /// UpdateCurrent calls Clear, then AddItem once per event of the watched channel.
        /// </summary>
        public interface ITimeshiftEpgApi
        {
            void ITimeshiftEpgApi_Clear();
            void ITimeshiftEpgApi_AddItem(DateTime time, string caption, string text);
        }

        public const int MetaTextEventDurationSec = 24 * 3600;
        public static bool bStoreArchiveMode = false;
        /// <summary>
        /// Load drops events that ended before now minus this period: 14 days in archive mode,
        /// otherwise one day. So outside archive mode, an event that ended 30 hours ago is dropped.
        /// </summary>
        public static TimeSpan BaseArchiveStorePeriod { get { return bStoreArchiveMode ? TimeSpan.FromDays(14) : TimeSpan.FromDays(1); } }

        public LanguageID MainBaseDefaultLanguage = LanguageID.Default();
        public UICurrentEventEx CurrentEpgEvent = new UICurrentEventEx();
        public UICurrentEventEx NextEpgEvent = new UICurrentEventEx();
        public UICurrentEventEx NextAfterNextEpgEvent = new UICurrentEventEx();
        /// <summary>
        /// The watched channel; changes to its events refresh the current-event fields and the
        /// timeshift marks.
        /// </summary>
        public ChannelID CurrentChannelID2;

        public event EpgDataChangedEvent DataChangedEvent;
        public event EpgDataChangedEvent ActiveTelecastChanged;
        public event ParentControlRequestEvent OnParentControlRequestEvent;

        /// <summary>
        /// Keyed by Key, so ids that agree in device, transponder and service share one entry.
        /// </summary>
        readonly Dictionary<string, EpgChannel> _Channels = new Dictionary<string, EpgChannel>();
        readonly EpgMagazineDevGroup _Group = new EpgMagazineDevGroup();
        ITimeshiftEpgApi _TimeshiftApi;
        string _Folder;
        /// <summary>
        /// Set by AddNewEIT and ImportList; cleared only by a successful SaveAll or by ResetBase.
        /// </summary>
        bool _bNeedSave;
        /// <summary>
        /// Channels that CheckParentControl tests against _ParentAge; an age of zero or less turns
        /// the check off.
        /// </summary>
        List<ChannelID> _OpenedChannels = new List<ChannelID>();
        int _ParentAge;

        static string Key(ChannelID id)
        {
            // E.g. device 3, transponder 11 and service 101 give the key 3_11_101.
            return id.m_DevID.All + "_" + id.m_TransponderID + "_" + id.m_SID;
        }

        string DataFile { get { return Path.Combine(_Folder ?? "", "epg2.dat"); } }

        public void Init(ISyncController sync, ITimeshiftEpgApi api, NoPCL.PclFolder folder)
        {
            _TimeshiftApi = api;
            _Folder = folder == null ? null : folder.GetPath();
            // Load replaces any entry with the same key, so events added before Init for a channel
            // in the file are lost.
            Load();
        }

        public void Done()
        {
            if (IsNeedSave())
                SaveAll("Done");
        }

        public List<EpgChannel> GetAllChannels()
        {
            // A copy is returned so callers can iterate without holding the map lock.
            lock (_Channels)
                return new List<EpgChannel>(_Channels.Values);
        }

        public EpgChannel FindGlobal(ChannelID id)
        {
            EpgChannel ch;
            lock (_Channels)
                return _Channels.TryGetValue(Key(id), out ch) ? ch : null;
        }
        public EpgChannel Find(ChannelID id)
        {
            return FindGlobal(id);
        }

        /// <summary>
        /// Null when the watched channel has no guide entry.
        /// </summary>
        public EpgChannel CurrentEpgChannel { get { return FindGlobal(CurrentChannelID2); } }

        public int GetTotalEventsCount()
        {
            int n = 0;
            foreach (var ch in GetAllChannels())
                n += ch.Events.Count;
            return n;
        }
        public int TotalEventsCount { get { return GetTotalEventsCount(); } }

        public bool IsNeedSave() { return _bNeedSave; }

        public List<UInt32> GetDeviceIDList()
        {
            var ret = new List<UInt32>();
            // Collects distinct device ids in order of first appearance; channels without an
            // original channel are skipped.
            foreach (var ch in GetAllChannels())
                if (ch.OrigenalChannel != null && !ret.Contains(ch.OrigenalChannel.m_ID.m_DevID.All))
                    ret.Add(ch.OrigenalChannel.m_ID.m_DevID.All);
            return ret;
        }

        EpgChannel GetOrAdd(Channel c)
        {
            // Lookup and insert happen under one lock, so two threads cannot create separate
            // entries for the same key.
            lock (_Channels)
            {
                EpgChannel ec;
                if (!_Channels.TryGetValue(Key(c.m_ID), out ec))
                {
                    // New entries start with an empty import list and share the storage's device
                    // group.
                    ec = new EpgChannel(c, new ImportEpgChannel(), _Group);
                    _Channels[Key(c.m_ID)] = ec;
                }
                return ec;
            }
        }

        /// <summary>An event from the stream; replaces the stored events it overlaps.</summary>
        public void AddNewEIT(Channel c, EpgEvent ev, bool bIsStateText)
        {
            if (bIsStateText)
            {
                // State texts are never stored; they only replace the current-event text, and only
                // for the watched channel.
                if (c.m_ID.CompareIDes(CurrentChannelID2) == 0)
                    DoNewTextStatusEvent(this, ev.GetDefaultCaption(MainBaseDefaultLanguage), true);
                return;
            }
            var ec = GetOrAdd(c);
            var evs = ec.Events;
            lock (evs.csEvents)
            {
                // Every stored event that overlaps the new one is removed. E.g. a new 10:30 to
                // 11:30 event removes both 10:00 to 11:00 and 11:00 to 12:00, while an event
                // starting at 11:30 is kept.
                evs.RemoveAll(e => e.UtcTime < ev.UtcEndTime && e.UtcEndTime > ev.UtcTime);
                // The list serves as its own comparer. A negative result is the complement of the
                // insertion point, so the list stays sorted for the next search.
                int i = evs.BinarySearch(ev, evs);
                evs.Insert(i < 0 ? ~i : i, ev);
            }
            // Listeners are notified after the event lock is released.
            _bNeedSave = true;
            OnChanged(c.m_ID);
        }

        /// <summary>Imported guide channels replace the events of the same channels.</summary>
        public void ImportList(List<EpgChannel> list)
        {
            foreach (var ich in list)
            {
                // Imported channels without an original channel cannot be keyed and are skipped.
                if (ich.OrigenalChannel == null)
                    continue;
                var ec = GetOrAdd(ich.OrigenalChannel);
                var evs = ec.Events;
                lock (evs.csEvents)
                {
                    // The channel's events are replaced outright, not merged, then sorted with the
                    // same comparer that AddNewEIT relies on.
                    evs.Clear();
                    evs.AddRange(ich.Events);
                    evs.Sort(evs);
                }
                OnChanged(ich.OrigenalChannel.m_ID);
            }
            // Set even when the list is empty.
            _bNeedSave = true;
        }

        void OnChanged(ChannelID id)
        {
            // DataChangedEvent fires before the current events are refreshed, and the parental
            // check runs for every changed channel, watched or not.
            var e = new EpgDataChangedEventArgs(id);
            if (DataChangedEvent != null)
                DataChangedEvent(this, e);
            if (id.CompareIDes(CurrentChannelID2) == 0)
                UpdateCurrent();
            CheckParentControl();
        }

        public void OnChannelChange(ChannelID id)
        {
            // Unlike OnChanged, a channel switch does not run the parental check.
            CurrentChannelID2 = id;
            UpdateCurrent();
        }

        public void OnEpgAliasUpdated(Channel ch)
        {
            if (ch != null)
                OnChanged(ch.m_ID);
        }

        void UpdateCurrent()
        {
            EpgEvent cur, next, after;
            // With no guide for the watched channel, all three current-event fields are set from
            // null.
            GetCurrentAndNextEvents(CurrentEpgChannel, DateTime.UtcNow, out cur, out next, out after);
            CurrentEpgEvent.Set(cur, MainBaseDefaultLanguage);
            NextEpgEvent.Set(next, MainBaseDefaultLanguage);
            NextAfterNextEpgEvent.Set(after, MainBaseDefaultLanguage);
            if (_TimeshiftApi != null)
            {
                // The timeshift marks are cleared even when there is no channel. They are then
                // refilled with every stored event, past or future, under the channel's event
                // lock.
                _TimeshiftApi.ITimeshiftEpgApi_Clear();
                var ec = CurrentEpgChannel;
                if (ec != null)
                    lock (ec.Events.csEvents)
                        foreach (var ev in ec.Events)
                        {
                            var t = ev.GetDefaultEpgText(MainBaseDefaultLanguage);
                            _TimeshiftApi.ITimeshiftEpgApi_AddItem(ev.UtcTime, t.Caption, t.Description);
                        }
            }
            if (ActiveTelecastChanged != null)
                ActiveTelecastChanged(this, new EpgDataChangedEventArgs(CurrentChannelID2));
        }

        public void GetCurrentAndNextEvents(EpgChannel ch, DateTime utcTime, out EpgEvent cur, out EpgEvent next, out EpgEvent afterNext)
        {
            cur = next = afterNext = null;
            if (ch == null)
                return;
            // All three lookups happen under one lock, so they see the same list.
            lock (ch.Events.csEvents)
            {
                cur = ch.unsafeGetEventByOrder(EEventOrder.Current, utcTime);
                next = ch.unsafeGetEventByOrder(EEventOrder.Next, utcTime);
                afterNext = ch.unsafeGetEventByOrder(EEventOrder.NextAfterNext, utcTime);
            }
        }

        /// <summary>Current event text of a channel and how much of it has passed, in percent.</summary>
        public bool GetCurrentStateOfChannel(ChannelID id, out string text, out int progress, bool bWithTime, bool bWithDescription)
        {
            text = "";
            progress = 0;
            var ec = FindGlobal(id);
            if (ec == null)
                return false;
            EpgEvent ev;
            lock (ec.Events.csEvents)
                ev = ec.unsafeGetEventByOrder(EEventOrder.Current, DateTime.UtcNow);
            if (ev == null)
                return false;
            var t = ev.GetDefaultEpgText(MainBaseDefaultLanguage);
            text = t.Caption;
            // The start time is shown in local short form before the caption; the description goes
            // on a new line.
            if (bWithTime)
                text = ev.UtcTime.ToLocalTime().ToShortTimeString() + " " + text;
            if (bWithDescription && !string.IsNullOrEmpty(t.Description))
                text += "\n" + t.Description;
            // E.g. 15 minutes into a 60-minute event gives 25. The result is clamped to 0 to 100,
            // and a zero duration leaves 0.
            if (ev.Duration.Ticks > 0)
                progress = (int)Math.Min(100, Math.Max(0, (DateTime.UtcNow - ev.UtcTime).Ticks * 100 / ev.Duration.Ticks));
            return true;
        }
        public bool GetCurrentStateOfChannel(ChannelID id, out string text, out int progress)
        {
            return GetCurrentStateOfChannel(id, out text, out progress, false, false);
        }

        public EpgEventText GetEpgItemForRecord(ChannelID id, DateTime utcTime)
        {
            var ec = FindGlobal(id);
            if (ec != null)
            {
                var ev = ec.Events.FindEventForTime(utcTime);
                if (ev != null)
                    return ev.GetDefaultEpgText(MainBaseDefaultLanguage);
            }
            // Returns an empty text, not null, when the channel or event is missing.
            return new EpgEventText();
        }

        /// <summary>The events of the current channel from now on.</summary>
        public List<EpgEvent> GetEventsForClipRecording(out Channel ch)
        {
            var ret = new List<EpgEvent>();
            var ec = CurrentEpgChannel;
            ch = ec == null ? null : ec.OrigenalChannel;
            // Keeps events that have not yet ended, including the one running now; ch is null when
            // there is no guide for the watched channel.
            if (ec != null)
                lock (ec.Events.csEvents)
                    foreach (var ev in ec.Events)
                        if (ev.UtcEndTime > DateTime.UtcNow)
                            ret.Add(ev);
            return ret;
        }
        public List<EpgEvent> GetEventsForClipRecording()
        {
            Channel ch;
            return GetEventsForClipRecording(out ch);
        }

        public Hashtable GetLanguageList(List<EpgChannel> list)
        {
            var ret = new Hashtable();
            // Each language key of every event's strings is stored as a LanguageID, as both key
            // and value.
            foreach (var ec in list)
                lock (ec.Events.csEvents)
                    foreach (var ev in ec.Events)
                        foreach (var k in ev.Strings.Keys)
                            ret[new LanguageID(k)] = new LanguageID(k);
            return ret;
        }
        /// <summary>Languages of the guide of the given list channels, by name.</summary>
        public List<LanguageID> GetLanguageSortedList(List<Channel> channels)
        {
            var list = new List<EpgChannel>();
            foreach (var c in channels)
            {
                // Channels with no guide entry are skipped.
                var ec = FindGlobal(c.m_ID);
                if (ec != null)
                    list.Add(ec);
            }
            var ret = new List<LanguageID>();
            foreach (LanguageID l in GetLanguageList(list).Values)
                ret.Add(l);
            // Sorted by display name in the current culture.
            ret.Sort((a, b) => string.Compare(a.GetName(), b.GetName(), StringComparison.CurrentCulture));
            return ret;
        }

        public void DoNewTextStatusEvent(object sender, string text, bool bStatic)
        {
            // A non-static text is not stored; listeners are only told to refresh.
            if (bStatic)
                CurrentEpgEvent.SetStaticString(text);
            if (ActiveTelecastChanged != null)
                ActiveTelecastChanged(this, new EpgDataChangedEventArgs(CurrentChannelID2));
        }

        /// <summary>Text from a radio stream: shown as the current event of that channel.</summary>
        public void AfterChannelTextInfo(ChannelID id, string text)
        {
            // Text for any other channel is dropped.
            if (id.CompareIDes(CurrentChannelID2) == 0)
                DoNewTextStatusEvent(this, text, true);
        }

        public void UpdateOpenedChannels(List<ChannelID> list, int age)
        {
            // The list is kept by reference, and the check runs at once with the new age.
            _OpenedChannels = list;
            _ParentAge = age;
            CheckParentControl();
        }

        void CheckParentControl()
        {
            // The check is off when the age is zero or less, or when nobody listens.
            if (_ParentAge <= 0 || OnParentControlRequestEvent == null)
                return;
            var hit = new List<EpgChannel>();
            int age = 0;
            foreach (var id in _OpenedChannels)
            {
                var ec = FindGlobal(id);
                var ev = ec == null ? null : ec.Events.FindEventForTime(DateTime.UtcNow);
                // A channel is flagged when its event running now has a rating above the age. E.g.
                // age 12 with events rated 16 and 18 reports both channels and age 18.
                if (ev != null && ev.ParentControl > _ParentAge)
                {
                    hit.Add(ec);
                    age = Math.Max(age, ev.ParentControl);
                }
            }
            if (hit.Count > 0)
                OnParentControlRequestEvent(this, age, hit);
        }

        public void ResetBase(string reason)
        {
            // Clears memory and the file; a failed delete is ignored. UpdateCurrent then empties
            // the current events and the timeshift marks.
            lock (_Channels)
                _Channels.Clear();
            try
            {
                if (File.Exists(DataFile))
                    File.Delete(DataFile);
            }
            catch (Exception)
            { }
            _bNeedSave = false;
            UpdateCurrent();
        }
        public void ResetBase()
        {
            ResetBase(null);
        }

        /// <summary>Writes every channel: device id (4), then the channel record of EpgChannel.SaveChannel.</summary>
        public void SaveAll(string reason)
        {
            // Nothing is saved without a data folder, and the dirty flag stays set.
            if (_Folder == null)
                return;
            try
            {
                // Writing to a temporary file first leaves the old file in place if writing fails.
                // Any error is swallowed and the dirty flag stays set.
                string tmp = DataFile + ".tmp";
                using (var bw = new BinaryWriter(File.Create(tmp)))
                {
                    var list = GetAllChannels();
                    // Layout: the channel count as Int32, then per channel the device id as UInt32
                    // followed by the record SaveChannel writes. Load reads that record as
                    // transponder UInt64, service UInt16, event count Int32 and the events through
                    // Load2.
                    bw.Write(list.Count);
                    foreach (var ec in list)
                    {
                        var c = ec.CloneForSave();
                        bw.Write(c.OrigenalChannel.m_ID.m_DevID.All);
                        // The original channel's event lock is held while the copy is written.
                        lock (ec.Events.csEvents)
                            c.SaveChannel(bw, null);
                    }
                }
                if (File.Exists(DataFile))
                    File.Delete(DataFile);
                File.Move(tmp, DataFile);
                _bNeedSave = false;
            }
            catch (Exception)
            { }
        }

        void Load()
        {
            if (_Folder == null || !File.Exists(DataFile))
                return;
            try
            {
                using (var br = new BinaryReader(File.OpenRead(DataFile)))
                {
                    int n = br.ReadInt32();
                    // Events that ended before this cutoff are not restored.
                    DateTime from = DateTime.UtcNow - BaseArchiveStorePeriod;
                    for (int i = 0; i < n; i++)
                    {
                        var cid = new ChannelID();
                        cid.m_DevID.All = br.ReadUInt32();
                        cid.m_TransponderID = br.ReadUInt64();
                        cid.m_SID = br.ReadUInt16();
                        var imp = new ImportEpgChannel();
                        int count = br.ReadInt32();
                        for (int j = 0; j < count; j++)
                        {
                            var ev = new EpgEvent();
                            // An event that fails to load ends the whole load; channels read
                            // before it stay, and the one in progress is not added.
                            if (!ev.Load2(br))
                                return;
                            if (ev.UtcEndTime > from)
                                imp.EpgEvents.Add(ev);
                        }
                        // Channels missing from the channel list are dropped, but their bytes have
                        // already been read, so the next channel still lines up.
                        var c = ChList.ChannelList._m.FindChannel(cid);
                        if (c != null)
                            lock (_Channels)
                                _Channels[Key(cid)] = new EpgChannel(c, imp, _Group);
                    }
                }
            }
            catch (Exception)
            { }
        }
    }
}
