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

        readonly SortedDictionary<string, EpgAlias> _ShortNames = new SortedDictionary<string, EpgAlias>();

        public static void SetShift(Channel ch, TimeSpan shift, bool bUserChanged)
        {
            ch.m_EpgShift = shift;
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
                _ShortNames.Clear();
                foreach (var ec in EpgInstance.MainStorage.GetAllChannels())
                {
                    var al = ec.OrigenalChannel == null ? null : ec.OrigenalChannel.m_EpgAlias;
                    if (al == null || al.IsEmpty())
                        continue;
                    _ShortNames[GetShortAlias(al)] = al;
                }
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
            if (al == null)
                ch.m_EpgAlias = null;
            else if (!ch.SetEpgAlias(type, al))
                return;
            if (bNotify && OnEpgAliasUpdated != null)
                OnEpgAliasUpdated(ch);
        }
    }
}
