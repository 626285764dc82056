/*
 * Keeps the links from list channels to guide channels and their time shifts, and raises
 * OnEpgAliasUpdated when either changes; EpgInstance.Init hooks that event to the main store.
 * Guide channels seen in read files collect in a static table. RefreshShortNames merges that table
 * with the aliases already set on stored channels into a sorted name table that the UI lists and
 * looks up. UpdateChannelIDinEpgList takes a freshly read file, records its channels, and builds
 * shifted event copies for each matching list channel.
 */
using System;
using System.Collections.Generic;
using BaseTypes;

namespace EPG
{
    /// <summary>
    /// Links between list channels and guide channels (aliases) and guide time shifts.
    /// </summary>
    public class EpgChannelsRelations
    {
        public delegate void EpgAliasUpdatedEventHandler(Channel ch);
        public static event EpgAliasUpdatedEventHandler OnEpgAliasUpdated;

        /// <summary>
        /// Keyed by GetUiCaption(false), the same text that GetEpgAliases returns and
        /// GetIdForShortAlias looks up.
        /// </summary>
        readonly SortedDictionary<string, EpgAlias> _ShortNames = new SortedDictionary<string, EpgAlias>();
        // Guide channels of the read guide files and links, offered for linking.
        static readonly Dictionary<string, EpgAlias> _FileChannels = new Dictionary<string, EpgAlias>();

        public static void SetShift(Channel ch, TimeSpan shift, bool bUserChanged)
        {
            ch.m_EpgShift = shift;
            // Subscribers are told in both cases; only the user-changed flag depends on
            // bUserChanged.
            if (bUserChanged)
                ch.SetUserChangedFlag(EUserChangedFlags.EpgShift, true);
            if (OnEpgAliasUpdated != null)
                OnEpgAliasUpdated(ch);
        }

        /// <summary>Collects the aliases of the channels that have a guide on the device.</summary>
        public void RefreshShortNames(DeviceID devID)
        {
            lock (_ShortNames)
            {
                // Rebuilt from scratch on each call. The file channels are added last, so when
                // captions are equal the file's alias wins.
                _ShortNames.Clear();
                foreach (var ec in EpgInstance.MainStorage.GetAllChannels())
                {
                    var al = ec.OrigenalChannel == null ? null : ec.OrigenalChannel.m_EpgAlias;
                    if (al == null || al.IsEmpty())
                        continue;
                    _ShortNames[GetShortAlias(al)] = al;
                }
                lock (_FileChannels)
                    foreach (var kv in _FileChannels)
                        _ShortNames[kv.Key] = kv.Value;
            }
        }

        /// <summary>Notes the guide channels of a read guide file for the relations lists.</summary>
        public static void AddFileChannels(Data.ImportEpgChannelsList list, EpgAliasFileID fid)
        {
            lock (_FileChannels)
                foreach (var ich in list)
                {
                    var al = new EpgAlias(fid, ich.Captions.Count > 0 ? ich.Captions[0] : "", ich.Xmltv_TvgID);
                    // Static and keyed by caption, so a later file with a channel of the same
                    // caption replaces the earlier entry.
                    _FileChannels[al.GetUiCaption(false)] = al;
                }
        }

        public List<string> GetEpgAliases()
        {
            lock (_ShortNames)
                return new List<string>(_ShortNames.Keys);
        }

        public string GetShortAlias(EpgAlias al)
        {
            return al == null || al.IsEmpty() ? "" : al.GetUiCaption(false);
        }

        public EpgAlias GetIdForShortAlias(string s)
        {
            EpgAlias al;
            lock (_ShortNames)
                return !string.IsNullOrEmpty(s) && _ShortNames.TryGetValue(s, out al) ? al : null;
        }

        public void Set3(Channel ch, EpgAlias al, EChangesSourceType type, bool bNotify)
        {
            // A null alias is cleared without the SetEpgAlias check. A false from SetEpgAlias
            // returns before any notification.
            if (al == null)
                ch.m_EpgAlias = null;
            else if (!ch.SetEpgAlias(type, al))
                return;
            if (bNotify && OnEpgAliasUpdated != null)
                OnEpgAliasUpdated(ch);
        }

        /// <summary>
        /// Guide channels of an imported file for the list channels: matched by guide alias, else
        /// by name, and moved by the channel's guide shift. bNeedForm: some file channels matched none.
        /// </summary>
        public List<Data.EpgChannel> UpdateChannelIDinEpgList(Data.ImportEpgChannelsList list, string fileName, out bool bNeedForm)
        {
            var ret = new List<Data.EpgChannel>();
            var used = new HashSet<Data.ImportEpgChannel>();
            EpgAliasFileID fid = EpgAliasFileID.FromFileName(fileName);
            AddFileChannels(list, fid);
            if (ChList.ChannelList._m != null)
                foreach (var ch in ChList.ChannelList._m.m_Storage.GetAll())
                {
                    // Find keeps the first match. A channel with an alias compares it while
                    // ignoring the file id; any other channel matches any import caption, ignoring
                    // case.
                    Data.ImportEpgChannel found = list.Find(ich => ch.m_EpgAlias != null && !ch.m_EpgAlias.IsEmpty()
                        ? ch.m_EpgAlias.IsSameWithoutFileID(new EpgAlias(fid, ich.Captions.Count > 0 ? ich.Captions[0] : "", ich.Xmltv_TvgID))
                        : ich.Captions.Exists(c => string.Equals(c, ch.m_Caption, StringComparison.OrdinalIgnoreCase)));
                    if (found == null)
                        continue;
                    used.Add(found);
                    // A match with no events still counts as used for bNeedForm.
                    if (found.EpgEvents.Count == 0)
                        continue;
                    var imp = new Data.ImportEpgChannel();
                    foreach (var ev in found.EpgEvents)
                    {
                        // Works on copies, so shifting does not move the import list's own times.
                        // An event at 20:00 with a shift of +1 hour becomes 21:00.
                        var e = ev.Clone();
                        e.UtcTime += ch.m_EpgShift;
                        imp.EpgEvents.Add(e);
                    }
                    ret.Add(new Data.EpgChannel(ch, imp, null));
                }
            // Several list channels can use the same import channel, but it counts only once.
            // Without a channel list no import channel is used, so any non-empty file sets this to
            // true.
            bNeedForm = used.Count < list.Count;
            return ret;
        }
    }
}
