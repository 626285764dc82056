/*
 * Holds the EPG event list of one channel and moves it between memory and binary files. Events
 * come from an import object, are read at once by LoadOld or the no-index branch of Load2, or,
 * when Load2 reads an index entry, are left unread with only a data-file offset and read on first
 * access to Events through LoadIfNeed2 using the owner's shared reader. The lookup methods assume
 * the list is in time order and return null or -1 when nothing fits. SaveChannel writes the
 * channel key and events back, optionally recording the record's position in an index. The Events
 * getter locks the instance, and the lazy read also locks the owner group, whose reader is shared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ChList.Storage;
using System.IO;
using BaseTypes;

namespace EPG.Data
{
    public class EpgChannel : IDisposable
    {
        /// <summary>
        /// Group that supplies the shared data-file reader, the load-from time and the error flag
        /// used when events are read lazily; when it is null, lazy loading gives an empty list and
        /// reports failure.
        /// </summary>
        private EpgMagazineDevGroup _Owner;

        public BaseTypes.Channel OrigenalChannel;

        /// <summary>
        /// Triggers the lazy load on first read. A failed load still leaves an empty list in place,
        /// because LoadIfNeed2 assigns it first, and sets the owner's error flag so that later
        /// channels of the same group return false without touching the file.
        /// </summary>
        public EpgEventList Events
        {
            get
            {
                lock (this)
                {
                    if (_EpgEvents == null)
                    {
                        if (!LoadIfNeed2(false))
                        {
                            if (_Owner != null)
                            {
                                _Owner.m_bLastLoadInErrorResult = true;
                            }
                        }
                    }
                    return _EpgEvents;
                }
            }
        }
        /// <summary>
        /// Null means not loaded yet; once LoadIfNeed2 has run it stays non-null, so later reads
        /// never retry a failed load.
        /// </summary>
        private EpgEventList _EpgEvents;
        /// <summary>
        /// Position of this channel's record in the owner's data file, read from the index by
        /// Load2; zero means no record was written and the list stays empty.
        /// </summary>
        private UInt32 _DatFileOffset;

        /// <summary>
        /// Only disposes events already loaded; it does not force a load.
        /// </summary>
        public void Dispose()
        {
            if (_EpgEvents != null)
                _EpgEvents.Dispose();
        }
        public EpgChannel(BaseTypes.Channel ch, EpgMagazineDevGroup owner)
        { OrigenalChannel = ch; _Owner = owner; }
        /// <summary>
        /// Fills a new list from the import's events, so this channel counts as loaded and never
        /// reads the data file.
        /// </summary>
        internal EpgChannel(BaseTypes.Channel ch, ImportEpgChannel impChannel, EpgMagazineDevGroup owner)
        {
            _Owner = owner;
            OrigenalChannel = ch;
            _EpgEvents = new EpgEventList();
            _EpgEvents.AddRange(impChannel.EpgEvents);
        }
        /// <summary>
        /// The end of the last event is taken as the end of the guide; an empty list gives
        /// DateTime.MinValue.
        /// </summary>
        public DateTime GetLastTime()
        {
            var Evs = Events;
            if (Evs.Count <= 0)
                return DateTime.MinValue;
            return Evs[Evs.Count - 1].UtcEndTime;
        }
        /// <summary>
        /// Returns the index of the last event starting at or before time, found through the first
        /// event that starts after it. Example with starts 10:00, 11:00, 12:00 and time 11:30:
        /// index 2 is the first later one, so 1 is returned. If the first event already starts
        /// later, 0 is returned; if none does, the last index; an empty list gives -1.
        /// </summary>
        public int unsafeFindFirstGoodEvent(DateTime time)
        {
            var Evs = Events;
            int ind = -1;
            if (Evs.Count > 0)
                ind = Evs.Count - 1;
            for (int i = 0; i < Evs.Count; i++)
            {
                if (Evs[i].UtcTime > time)
                {
                    ind = i == 0 ? 0 : i - 1;
                    break;
                }
            }
            return ind;
        }
        /// <summary>
        /// Looks up the event covering the PC's current UTC clock; null when the list finds none.
        /// </summary>
        internal EpgEvent unsafeGetCurrentEventByPCTime()
        {
            var Evs = Events;
            int i = Evs.unsafeFindEventForTime(DateTime.UtcNow);
            if (i < 0)
                return null;
            return Evs[i];
        }
        /// <summary>
        /// Same lookup as the PC-time variant, but at a time supplied by the caller.
        /// </summary>
        internal EpgEvent unsafeGetCurrentEventByChannelTime(DateTime utcTime)
        {
            var Evs = Events;
            int i = Evs.unsafeFindEventForTime(utcTime);
            if (i < 0)
                return null;
            return Evs[i];
        }
        /// <summary>
        /// Finds the event at utcTime, then steps one or two forward for Next or NextAfterNext;
        /// other orders keep the found event. A stepped result is dropped when it runs past the
        /// list or when a gap of two hours or more separates it from the event before it. Example:
        /// the current event ends at 20:00 and the next starts at 22:30, so Next gives null.
        /// </summary>
        public EpgEvent unsafeGetEventByOrder(EEventOrder order, DateTime utcTime)
        {
            var Evs = Events;
            int i = Evs.unsafeFindEventForTime(utcTime);
            if (i < 0)
                return null;
            switch (order)
            {
                case EEventOrder.Next: i++; break;
                case EEventOrder.NextAfterNext: i += 2; break;
            }
            if (i >= Evs.Count)
                return null;
            if (order != EEventOrder.Current && Evs[i].UtcTime - Evs[i - 1].UtcEndTime >= TimeSpan.FromHours(2))
            {
                return null;
            }
            return Evs[i];
        }
        /// <summary>
        /// Placeholder timeline built once and reused on later calls while the channel has no
        /// events.
        /// </summary>
        EpgEventList _LastArchiveList;
        /// <summary>
        /// Returns the real events when there are any; otherwise it returns a list of placeholder
        /// archive events, one per g_ArchiveListStep, from now minus the channel's archive
        /// recording time up to now.
        /// </summary>
        public EpgEventList GetEventsOrArchiveTimeline()
        {
            var Evs = Events;
            if (Evs != null && Evs.Count > 0)
                return Evs;
            if (_LastArchiveList != null)
                return _LastArchiveList;
            var utcTimeNow = DateTime.UtcNow;
            var utcArchiveStart = utcTimeNow;
            // If the subtraction throws, the start stays at now and no timeline is built.
            try
            {
                utcArchiveStart = utcTimeNow - OrigenalChannel.ArchiveRecordTime;
            }
            catch
            { }
            // A zero or negative archive time leaves nothing to fill, so the empty event list is
            // returned and nothing is cached. Example: with 3 hours of archive and a 30-minute
            // step, six placeholders are created.
            if (utcTimeNow > utcArchiveStart)
            {
                Evs = new EpgEventList();
                var utcTime = utcArchiveStart;
                while (utcTime < utcTimeNow)
                {
                    var evArch = EpgEvent.GenerationForFakeArchive(utcTime);
                    Evs.Add(evArch);
                    utcTime += EpgEvent.g_ArchiveListStep;
                }
                _LastArchiveList = Evs;
            }
            return Evs;
        }
        public static bool IsGoodForArchiveTimeLine(Channel ch)
        {
            return ch.ArchiveRecordTime.Ticks > 0;
        }
        /// <summary>
        /// Builds an import copy carrying baseChannel's parameters; every event is cloned and its
        /// start is moved by the new object's TimeOffsetCache, which is why EpgTimeIsShifted is
        /// set.
        /// </summary>
        public ImportEpgChannel Clone(Channel baseChannel)
        {
            ImportEpgChannel ret = new ImportEpgChannel();
            ret.CopyChannelParameters(baseChannel);
            ret.EpgTimeIsShifted = true;
            foreach (var ev in Events)
            {
                EpgEvent evNew = ev.Clone();
                evNew.UtcTime = evNew.UtcTime + ret.TimeOffsetCache;
                ret.EpgEvents.Add(evNew);
            }
            return ret;
        }
        /// <summary>
        /// The copy gets its own list holding the same event objects, loaded first through Events.
        /// Its offset is not copied, but because its list is already set it never reads the data
        /// file.
        /// </summary>
        internal EpgChannel CloneForSave()
        {
            EpgChannel ret = new EpgChannel(this.OrigenalChannel, this._Owner);
            ret._EpgEvents = new EpgEventList();
            ret._EpgEvents.AddRange(Events);
            return ret;
        }
        /// <summary>
        /// Reads one channel record in the older format: a name whose length is stored as a 16-bit
        /// count of two-byte characters (the name itself is skipped), a skipped count, the full
        /// channel ID looked up in the global channel list, three skipped ints, then the events.
        /// Events that ended by utcfromTime are dropped, and utcNow is not used. An unknown channel
        /// returns false with the rest of its record unread; a failed event read keeps the events
        /// read so far and returns false.
        /// </summary>
        public bool LoadOld(System.IO.BinaryReader br, DateTime utcfromTime, DateTime utcNow)
        {
            bool ret = true;
            try
            {
                _EpgEvents = new EpgEventList();
                int nameLen = br.ReadInt16() * 2;
                var name = br.ReadBytes(nameLen);

                br.ReadInt32();// programCount

                var cid = new ChannelID();
                cid.m_DevID.All = br.ReadUInt32();
                cid.m_TransponderID = br.ReadUInt64();
                cid.m_SID = br.ReadUInt16();
                OrigenalChannel = ChList.ChannelList._m.FindChannel(cid);
                if (OrigenalChannel == null)
                    return false;

                br.ReadInt32();
                br.ReadInt32();
                br.ReadInt32();
                int EventCount = br.ReadInt32();
                for (int i = 0; i < EventCount; i++)
                {
                    var EvGroup = new EpgEvent();
                    if (!EvGroup.Load(br))
                    {
                        ret = false;
                        break;
                    }
                    if (EvGroup.UtcTime + EvGroup.Duration > utcfromTime)
                        _EpgEvents.Add(EvGroup);
                }
            }
            catch (Exception)
            {
                ret = false;
            }
            return ret;
        }
        /// <summary>
        /// Writes the transponder ID, service ID, event count and each event through Save2; the
        /// device ID is not stored because Load2 receives it as a parameter. When an index writer
        /// is given, it gets the same key plus the data-file position where this record starts,
        /// which Load2 later reads back as _DatFileOffset. The events must already be loaded.
        /// </summary>
        internal bool SaveChannel(System.IO.BinaryWriter bw, System.IO.BinaryWriter indexBw)
        {
            bool ret = true;
            try
            {
                var cid = this.OrigenalChannel.m_ID;
                if (indexBw != null)
                {
                    indexBw.Write(cid.m_TransponderID);
                    indexBw.Write(cid.m_SID);
                    indexBw.Write((UInt32)bw.BaseStream.Position);
                }

                bw.Write(cid.m_TransponderID);
                bw.Write(cid.m_SID);

                bw.Write(_EpgEvents.Count);
                for (int i = 0; i < _EpgEvents.Count; i++)
                {
                    if (!_EpgEvents[i].Save2(bw))
                    {
                        ret = false;
                        break;
                    }
                }
            }
            catch (Exception)
            {
                ret = false;
            }
            return ret;
        }
        /// <summary>
        /// Loads this channel's events from the owner's data file on first use. The empty list is
        /// set before any check, so every later call returns true at once, even after this one has
        /// failed. fromForceAll is not used.
        /// </summary>
        internal bool LoadIfNeed2(bool fromForceAll)
        {
            if (_EpgEvents != null)
                return true;//already loaded
            _EpgEvents = new EpgEventList();
            if (_Owner == null)
                return false;
            if (_DatFileOffset <= 0)
                return true;//not loaded описание канала из архива не было записано в файл
            if (_Owner.m_bLastLoadInErrorResult)
                return false;
            try
            {
                var br = _Owner.GetDatBinaryReader();
                if (br == null)
                    return false;
                lock (_Owner)
                {
                    // Skips the first 10 bytes of the record, the 8-byte transponder ID and 2-byte
                    // service ID written by SaveChannel, which leaves the reader at the event
                    // count.
                    br.BaseStream.Seek(_DatFileOffset + 10, System.IO.SeekOrigin.Begin);

                    // Keeps events that end after now minus the archive time (clamped between 4
                    // hours and BaseArchiveStorePeriod), or after the owner's load-from time if
                    // that is later. Example: a 1-hour archive becomes 4 hours, so events ending
                    // more than 4 hours ago are dropped.
                    var NeedStorePeriod = OrigenalChannel.ArchiveRecordTime;
                    if (NeedStorePeriod < TimeSpan.FromHours(4))
                        NeedStorePeriod = TimeSpan.FromHours(4);
                    if (NeedStorePeriod > EpgDataStorage.BaseArchiveStorePeriod)
                        NeedStorePeriod = EpgDataStorage.BaseArchiveStorePeriod;
                    var timeNow = DateTime.UtcNow;
                    var utcLoadFromTime = _Owner._utcLoadFromTime;
                    if (utcLoadFromTime < timeNow - NeedStorePeriod)
                        utcLoadFromTime = timeNow - NeedStorePeriod;

                    int EventCount = br.ReadInt32();
                    for (int i = 0; i < EventCount; i++)
                    {
                        var EvGroup = new EpgEvent();
                        try
                        {
                            // On a read failure the events read so far stay in the list, and
                            // because the list is set, they are all this channel will have.
                            if (!EvGroup.Load2(br))
                            {
                                return false;
                            }
                        }
                        catch (Exception Ex)
                        {
                            ChList.ChannelList.g_Log.Write("Load2 1 ext " + Ex.ToString());
                            return false;
                        }
                        if (EvGroup.UtcTime + EvGroup.Duration > utcLoadFromTime)
                            _EpgEvents.Add(EvGroup);
                    }
                }
            }
            catch (Exception Ex)
            {
                ChList.ChannelList.g_Log.Write("Load2 2 ext " + Ex.ToString());
                return false;
            }
            return true;
        }
        private static System.Text.UnicodeEncoding g_enc = new System.Text.UnicodeEncoding();
        private EpgEvent debug_Load2(System.IO.BinaryReader br)
        {
            EpgEvent ev = new EpgEvent();

            byte[] b = new byte[15];
            br.Read(b, 0, 15);
            UInt64 l = ((UInt64)b[7] << 56 | (UInt64)b[6] << 48 | (UInt64)b[5] << 40 | (UInt64)b[4] << 32 |
                (UInt64)b[3] << 24 | (UInt64)b[2] << 16 | (UInt64)b[1] << 8 | b[0]);
            ev.UtcTime = DateTime.FromBinary((Int64)l);

            UInt32 l2 = ((UInt32)b[11] << 24 | (UInt32)b[10] << 16 | (UInt32)b[9] << 8 | b[8]);
            ev.Duration = TimeSpan.FromMilliseconds(l2);

            ev.m_ContentFlags = (ushort)(b[13] << 8 | b[12]);

            int nStrRecs = b[14];
            for (int i = 0; i < nStrRecs; i++)
            {
                br.Read(b, 0, 10);
                UInt32 itemType = (UInt32)b[3] << 24 | (UInt32)b[2] << 16 | (UInt32)b[1] << 8 | b[0];
                int count = (UInt16)(b[5] << 8) | b[4];
                Int16 stoffset = (Int16)((Int16)(b[7] << 8) | b[6]);
                Int16 toffset = (Int16)((Int16)(b[9] << 8) | b[8]);

                byte[] buffer = br.ReadBytes(count);
                String s = System.Text.Encoding.Unicode.GetString(buffer);
                if (s.Length > stoffset + toffset)
                {
                    ushort flags = 16384;
                    ev.m_ContentFlags = (ushort)(ev.m_ContentFlags | flags);
                }
                {
                    EpgEventText T = new EpgEventText(s, (int)stoffset, toffset);
                    ev.Strings.Add(itemType, T);
                }
            }
            return ev;
        }
        /// <summary>
        /// Reads one channel entry in one of two ways. With an index reader it reads only the key
        /// and the data-file offset and leaves the events to LoadIfNeed2; without one it reads the
        /// whole record from br at once. In both cases an ID not found in chlist sets
        /// SkipThisChannel and returns true after consuming that entry, so the caller can go on to
        /// the next one.
        /// </summary>
        internal bool Load2(System.IO.BinaryReader br, System.IO.BinaryReader br_index, DateTime utcfromTime, DateTime utcNow, UInt32 devID, DevChannelsGroup chlist, out bool SkipThisChannel)
        {
            bool ret = true;
            SkipThisChannel = false;
            try
            {
                if (br_index != null)
                {
                    var cid = new ChannelID();
                    cid.m_DevID.All = devID;
                    cid.m_TransponderID = br_index.ReadUInt64();
                    cid.m_SID = br_index.ReadUInt16();
                    OrigenalChannel = chlist.FindChannel(cid);
                    if (OrigenalChannel == null)
                    {
                        br_index.ReadUInt32();
                        SkipThisChannel = true;
                        return true;
                    }
                    _DatFileOffset = br_index.ReadUInt32();
                }
                else
                {
                    _EpgEvents = new EpgEventList();
                    var cid = new ChannelID();
                    cid.m_DevID.All = devID;
                    cid.m_TransponderID = br.ReadUInt64();
                    cid.m_SID = br.ReadUInt16();
                    OrigenalChannel = chlist.FindChannel(cid);
                    if (OrigenalChannel == null)
                    {
                        SkipThisChannel = true;//Unknown channel
                        int SkipCount = br.ReadInt32();
                        for (int i = 0; i < SkipCount; i++)
                        {
                            // The unknown channel's events are still parsed, only to move the
                            // reader past them.
                            if (!new EpgEvent().Load2(br))
                                return false;
                        }
                        return true;
                    }

                    // Here the cutoff only moves earlier: utcfromTime is set back to now minus the
                    // archive time, capped at BaseArchiveStorePeriod and with no 4-hour floor,
                    // whenever it is later than that. Example: utcfromTime of now minus 1h with a
                    // 6h archive becomes now minus 6h.
                    var NeedStorePeriod = OrigenalChannel.ArchiveRecordTime;
                    if (NeedStorePeriod > EpgDataStorage.BaseArchiveStorePeriod)
                        NeedStorePeriod = EpgDataStorage.BaseArchiveStorePeriod;
                    if (utcfromTime > utcNow - NeedStorePeriod)
                        utcfromTime = utcNow - NeedStorePeriod;
                    int EventCount = br.ReadInt32();
                    for (int i = 0; i < EventCount; i++)
                    {
                        var EvGroup = new EpgEvent();
                        try
                        {
                            if (!EvGroup.Load2(br))
                            {
                                ret = false;
                                break;
                            }
                        }
                        catch (Exception Ex)
                        {
                            ret = false;
                            ChList.ChannelList.g_Log.Write("Load2 2 ext " + Ex.ToString());
                            break;
                        }
                        // An event that ends exactly at the cutoff is dropped.
                        if (EvGroup.UtcTime + EvGroup.Duration > utcfromTime)
                            _EpgEvents.Add(EvGroup);
                    }
                }
            }
            catch (Exception)
            {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Goes through Events so the list is loaded before the new events are appended, then sorts
        /// the list with itself as comparer; duplicates are kept.
        /// </summary>
        internal void AddAndSortList(List<EpgEvent> list)
        {
            var EvsArr = list.ToArray();
            Events.AddRange(EvsArr);
            EvsArr = null;
            this._EpgEvents.Sort(this._EpgEvents);
        }
    }
}
