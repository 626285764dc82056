/*
 * Finds satellite positions that were added to the scan sources during a session and have no DVB-S
 * channels yet. SaveStatus must run first to snapshot the scan providers. CheckAndAddNewChannel
 * then fetches the current scan providers and keeps those whose position is missing from both the
 * snapshot and the DVB-S channel list.
 */
using System.Collections.Generic;
using ChList;
using BaseTypes;
using Providers;

namespace ElmeVex.TvSources
{
    class CScanPostions
    {
        /// <summary>
        /// Empty until SaveStatus runs. Without a snapshot, every current position counts as new.
        /// </summary>
        private List<Providers.Provider> m_ScanPointOnStart = new List<Providers.Provider>();

        /// <summary>
        /// save selected positions in list
        /// </summary>
        public void SaveStatus()
        {
            m_ScanPointOnStart.Clear();
            Providers.TvSourcesManager._m.PublicGetProviders(m_ScanPointOnStart, Providers.EGetProvidersType.Scan);
        }
        /// <summary>
        /// compare lists and collect new positions
        /// </summary>
        /// <param name="parent"></param>
        public void CheckAndAddNewChannel(System.Windows.Forms.IWin32Window parent)
        {
            // The DVB-S channel list is fetched once and reused for every membership test below.
            List<Channel> miginListCannel = ChList.ChannelList._m.GetSubChannelListProc(ChList.Storage.ESubListType.DVBS, null, null);
            List<Providers.Provider> listsToAdd = new List<Providers.Provider>();

            // tolerant position
            List<Providers.Provider> tolerantList = new List<Providers.Provider>();
            TvSourcesManager._m.PublicGetProviders(tolerantList, EGetProvidersType.Scan);
            for (int j = 0; j < tolerantList.Count; j++)
            {
                int dvbsPosition2 = 0;
                if (tolerantList[j] is SatelliteTunerProvider )
                {
                    dvbsPosition2 = ((SatelliteTunerProvider)tolerantList[j]).SatPosition;
                }

                // Non-satellite providers keep 0 and are skipped, as are positions that are not
                // positive.
                if (dvbsPosition2 > 0)
                {

                    bool exist2 = false;
                    // A position is new when no saved satellite provider has the same SatPosition.
                    // With saved positions 130 and 192, a current 282 is new.
                    foreach (Provider provItem in m_ScanPointOnStart)
                    {
                        if (provItem is SatelliteTunerProvider  && ((SatelliteTunerProvider)provItem).SatPosition == dvbsPosition2)
                        {
                            exist2 = true;
                            break;
                        }
                    }
                    if (!exist2)
                    {
                        // A new position is collected only if no DVB-S channel already sits at it.
                        if (!ChList.InfoFunctions.IsDvbSPositionPressent(dvbsPosition2, miginListCannel))
                        {
                            listsToAdd.Add(tolerantList[j]);
                        }
                    }
                 }
            }            
        }


    }
}
