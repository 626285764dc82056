/*
 * Carries the settings for one channel scan of a provider, and in Item a snapshot of one scan's
 * output. The constructor sets only the provider; the other fields keep their defaults, such as a
 * 5000 minimum symbol rate and a 1000 step, until the caller sets them. Item copies the given
 * records and channels into new lists, so adding to or removing from the source lists does not
 * change it. The provider, the M3U objects and the items themselves are shared.
 */
using System.Collections.Generic;
using Providers;
using Providers.Satellite;
using BaseTypes;
using static ChList.Import.M3uFormat;

namespace CPC.Scanner
{
    public class ScannerParams
    {
        public Provider m_Provider;
        public int m_MinSymbolRate = 5000;
        public int m_Step = 1000;

        public ENitMode m_NitScanMode = ENitMode.UseOnlyNitInSpecialCase;
        public List<TransponderInfo> m_TransponderList;
        public bool m_bStopAfterFirstNetwork;
        public bool m_bBlindSearchMode; // IPTV blindsearch
        public bool m_bHardwareBlindSearch; // Find DVB signals on satellite/cable agains freq list
        public M3uFileInfo m_M3uFileInfo2;
        public CTransponderListID m_M3uUrl;

        public bool m_bScanAllMis;

        public bool m_bSkipNotTvAndNotRadioChannels;

        public ScannerParams(Provider prov)
        {
            m_Provider = prov;
        }

        public class Item
        {
            public Provider m_Provider;
            public DeliverySystemInfoList m_DeliverySystemInfoList;
            public List<Channel> m_ChannelList;
            public M3uFileInfo m_M3uFileInfo2;
            public Providers.Satellite.CTransponderListID m_M3uUrl;

            /// <summary>
            /// AddRange rejects null, so nit_table and list must both be non-null.
            /// </summary>
            internal Item(Provider sp,
                DeliverySystemInfoList nit_table, List<Channel> list,
                M3uFileInfo m3u,
                Providers.Satellite.CTransponderListID M3uUrl)
            {
                m_Provider = sp;
                m_DeliverySystemInfoList = new DeliverySystemInfoList();
                m_DeliverySystemInfoList.AddRange(nit_table);
                m_ChannelList = new List<Channel>();
                m_ChannelList.AddRange(list);
                m_M3uFileInfo2 = m3u;
                m_M3uUrl = M3uUrl;
            }
        }
    }
}
