/*
 * Compares the set of playable TV sources before and after the sources dialog, then acts on the
 * differences. It also backs up and restores device and DiSEqC tree state, and orders and
 * classifies devices for the sources UI. CompareDiseqTreeHelper keeps a snapshot of
 * change-detection data per provider, and DiseqTreeComparer takes it when constructed. Later,
 * Check splits providers into removed, changed and new ones. Removed providers lose their scan
 * points after confirmation. Changed and new providers go to auto-update download tasks, quick
 * rescans or the scan dialog. TvSourcesDevicesSorter maps each device to a sort index whose high
 * byte selects its filter category.
 */
using System.Collections.Generic;
using BaseTypes;
using CPC;
using Providers;
using Providers.Devices;
using System.IO;
using ChList;

namespace UIC.DialogPanels.TVSourcesDlgPanel
{
    /// <summary>
    /// Holds the provider snapshot taken by SaveStatus. CheckStatus2 compares that snapshot against
    /// the current providers.
    /// </summary>
    class CompareDiseqTreeHelper
    {
        /// <summary>
        /// Snapshot from the last SaveStatus call. It starts empty, so calling CheckStatus2 without
        /// a prior SaveStatus treats every current provider as new.
        /// </summary>
        private List<Provider.DetectChangesForUpdateData> m_Items = new List<Provider.DetectChangesForUpdateData>();
        /// <summary>
        /// Builds a fresh list of change-detection records for every immediately playable provider
        /// whose tuner type is known. Providers with an Unknown tuner type are left out, so they
        /// never count as added, changed or removed.
        /// </summary>
        private List<Provider.DetectChangesForUpdateData> GetStatusList()
        {
            var rez = new List<Provider.DetectChangesForUpdateData>();
            List<Provider> providers = new List<Provider>();
            TvSourcesManager._m.PublicGetProviders(providers, 
                EGetProvidersType.AllPlayableImmediatelyProviders
            );
            foreach (Provider p in providers)
            {
                if (p.GetTunerType() != ETunerType.Unknown)
                    rez.Add(p.GetDetectChangesForUpdateData());
            }
            return rez;
        }
        /// <summary>
        /// should be started when TvSourcesDlg start or after any change
        /// </summary>
        public bool SaveStatus()
        {
            m_Items = GetStatusList();
            return true;
        }

        /// <summary>
        /// should be started when TvSourcesDlg stop
        /// </summary>
        public bool CheckStatus2(IDiseqTreeComparerDialogs pDlgs, List<Provider> newProvidersOrNull)
        {
            // itemsNow is consumed as old items are matched. Each matched provider is removed from
            // it, so after the loop only providers absent from the snapshot remain. Example: old
            // {A,B,C} and now {A',B,D}, with A changed, gives itemsTune {A'}, itemsRemove {C} and
            // itemsNow {D}.
            var itemsNow = GetStatusList();
            List<Provider.DetectChangesForUpdateData> itemsTune = new List<Provider.DetectChangesForUpdateData>();
            List<Provider.DetectChangesForUpdateData> itemsRemove = new List<Provider.DetectChangesForUpdateData>();
            foreach (var itemOld in m_Items)
            {
                bool diff = false;
                Provider.DetectChangesForUpdateData itemFind = null;
                // The first current item with the same provider identity counts as the match. It
                // goes to itemsTune only if IsChanged reports a difference.
                for (int ii = 0; ii < itemsNow.Count; ii++)
                {
                    if (itemsNow[ii].IsSameProvider(itemOld))
                    {
                        itemFind = itemsNow[ii];
                        if (!itemFind.IsChanged(itemOld)) break;
                        diff = true;
                        break;
                    }
                }
                if (itemFind != null)
                {
                    if (diff) itemsTune.Add(itemFind);
                    itemsNow.Remove(itemFind);
                }
                else
                {
                    itemsRemove.Add(itemOld);
                }
            }

            if (itemsRemove.Count > 0)
            {
                // Keeps only removed providers that still have channels in the channel list.
                // RemoveAt(ii--) steps the index back so that the element shifted into the freed
                // slot is not skipped.
                for (int ii = 0; ii < itemsRemove.Count; ii++)
                {
                    if (!ChannelList._m.IsPressendChannelForProviderID(itemsRemove[ii].Provider.GetShortProviderID()))
                    {
                        itemsRemove.RemoveAt(ii--);
                    }
                }
                try
                {
                    if (itemsRemove.Count > 0)
                    {
                        // Only non-network devices are listed in the confirmation text. If every
                        // removed provider is a network device, send stays false and the scan
                        // points are removed without asking. If confirmation is needed and pDlgs
                        // is null, nothing is removed.
                        bool send = false;
                        string sele = "";
                        foreach (var itemRemove in itemsRemove)
                        {
                            if (!itemRemove.Provider.GetDeviceID().IsNetDevice)
                            {
                                sele += "\n" + itemRemove.Provider.GetCaption();
                                send = true;
                            }
                        }
                        if(!send || (pDlgs != null && pDlgs.IDiseqTreeComparerDialogs_RemoveChannelsConfirmation(sele)))
                        {
                            List<ShortProviderID> scanPoints = new List<ShortProviderID>();
                            foreach (var itemRemove in itemsRemove) scanPoints.Add(itemRemove.Provider.GetShortProviderID());
                            DiseqTreeComparer.StopChannelAndRemoveScanPointsFromBase(scanPoints);
                        }
                    }
                }
                catch
                {
                    UILog.Log("exept in TvSourcesSomeSourcesRemoved");
                }
            }

            // Changed providers are appended after the new ones. From here on both are handled the
            // same way: reported to the caller and then updated or scanned.
            itemsNow.AddRange(itemsTune.ToArray());

            if (newProvidersOrNull != null)
            {
                foreach (var itemsNew in itemsNow)
                    newProvidersOrNull.Add(itemsNew.Provider);
            }

            if (itemsNow.Count > 0)
            {
                List<Provider> autoUpdateProviders = new List<Provider>();
                // for update, the providers that need to be updated are deleted, the rest go to the scan dialog
                for (int ii = 0; ii < itemsNow.Count; ii++)
                {
                    if (itemsNow[ii].Provider.GetAutoUpdateInterface() != null)
                    {
                        autoUpdateProviders.Add(itemsNow[ii].Provider);
                        itemsNow.RemoveAt(ii--);
                    }
                }

                if (autoUpdateProviders.Count > 0)
                {
                    List<ExchangeHub.Task> updateTasks = new List<ExchangeHub.Task>();
                    foreach (var p in autoUpdateProviders)
                    {
                        // A task is requested only when the provider has a channel list URL to
                        // download. Each request asks for both the EPG and the channel list and
                        // appends its tasks to the shared updateTasks list.
                        if (!string.IsNullOrEmpty(p.GetAutoUpdateInterface().IAutoUpdateInterface_GetChannelListUrlForDownload()))
                        {
                            var imp = new ExchangeHub.UpdateProviderRequestParams(updateTasks, ExchangeHub.Task.EForceMode.Default);
                            imp.bNeedEpg = true;
                            imp.bNeedChannelList = true;
                            p.GetTaskListForProviderUpdate(imp);
                        }
                    }
                    // With a dialog host, the tasks are shown in a download progress form. Without
                    // one, they are queued straight into the task manager.
                    if (pDlgs != null)
                    {
                        pDlgs.IDiseqTreeComparerDialogs_ShowDownloadingProgressForm(updateTasks);
                    }
                    else
                    {
                        ExchangeHub.TaskManager._m.AddTasks(updateTasks);
                    }
                }

                if (itemsNow.Count > 0)
                {
                    List<Provider> scanners = new List<Provider>();
                    List<Provider> updaters = new List<Provider>();
                    foreach (var item in itemsNow)
                    {
                        // Quick-update providers are rescanned directly. All others are offered to
                        // the user through the scan dialog.
                        if (item.Provider.IsQuickUpdate())
                        {
                            updaters.Add(item.Provider);
                        }
                        else
                        {
                            scanners.Add(item.Provider);
                        }
                    }

                    ShowScanDialogIfNeed(pDlgs, scanners, updaters);
                }
            }
            return true;
        }

        /// <summary>
        /// Starts a direct scan for the quick-update providers, then passes the remaining providers
        /// and their newline-joined captions to the dialog host. It returns false only when there
        /// is nothing for the scan dialog. Exceptions from the dialog are logged and swallowed, and
        /// the method still returns true.
        /// </summary>
        static bool ShowScanDialogIfNeed(IDiseqTreeComparerDialogs pdlg, List<Provider> listForScanner, List<Provider> listForUpdate)
        {
            if (listForUpdate != null && listForUpdate.Count > 0)
            {
                CpcApi2.Owner.DoScanProviders(listForUpdate);
            }
            if (listForScanner == null || listForScanner.Count == 0) return false;
            try
            {
                string sele = "";
                foreach (var prov_OR_dev in listForScanner)
                {
                    sele += "\n" + prov_OR_dev.GetCaption();
                }
                if (pdlg != null)
                {
                    pdlg.IDiseqTreeComparerDialogs_TvSourcesSomeSourcesAddOrUpdate2(sele, listForScanner);
                }
            }
            catch
            {
                UILog.Log("exept in TvSourcesSomeSourcesAddOrUpdate");
            }
            return true;
        }
    }

    /// <summary>
    /// Public wrapper that snapshots the providers on construction, so the snapshot reflects the
    /// state at the moment the object is created.
    /// </summary>
    public class DiseqTreeComparer
    {
        CompareDiseqTreeHelper m_Save = new CompareDiseqTreeHelper();
        public DiseqTreeComparer()
        {
            m_Save.SaveStatus();
        }
        public bool Check(IDiseqTreeComparerDialogs parant, List<Provider> newProvidersOrNull)
        {
            return m_Save.CheckStatus2(parant, newProvidersOrNull);
        }


        /// <summary>
        /// If the channel currently playing belongs to any of the given scan points, playback on
        /// the current graph is stopped first. The scan points are then removed from the channel
        /// base whether or not anything was playing.
        /// </summary>
        public static void StopChannelAndRemoveScanPointsFromBase(List<ShortProviderID> scanPoints)
        {
            BaseTypes.Channel ch = CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel();
            if (ch != null)
            {
                foreach (var sp in scanPoints)
                    if (sp.IsSameProviderID(ch))
                    {
                        UIC.Actions.ActionsManager._m.Execute(UIC.Actions.EAction.Stop,
                         BaseEngine.GraphID.Current() 
                        );
                        break;
                    }
            }
            ChList.ChannelList._m.RemoveScanPointsFromBase(scanPoints);
        }
    }


    /// <summary>
    /// Backs up the net device list, the device list and the DiSEqC tree so that a cancelled dialog
    /// can put them back. Save must run before Restore, otherwise Restore writes back empty lists.
    /// </summary>
    public class SaveDeviceAndDiseqState
    {
        List<DeviceInfoWrapper> m_Devices = new List<DeviceInfoWrapper>();
        List<DeviceIDWT> m_NetProviders = new List<DeviceIDWT>();
        public void Save(NoPCL.PclFolder dataPath)
        {
            m_NetProviders = EnabledNetDevicesList.ReadNetDeviceList();
            m_Devices = DeviceInfoWrapper.GetDeviceList(DeviceInfoWrapper.EGetParams.AllExceptEmuAndGf, true);
            // The tree is written to a fixed backup file name inside the given data folder, and
            // Restore reads it back from the same place.
            TvSourcesManager._m.SaveTree(dataPath, BackupDiseqTreeFile);
        }
        public void Restore(NoPCL.PclFolder dataPath)
        {
            EnabledNetDevicesList.SaveNetDeviceList(m_NetProviders);
            // The saved devices are written back only when the device set differs. The sets count
            // as equal when the counts match and every saved ID is found among the current IDs.
            // Enabled flags and other fields are not compared.
            var now = DeviceInfoWrapper.GetDeviceList(DeviceInfoWrapper.EGetParams.AllExceptEmuAndGf, true);
            bool same = now.Count == m_Devices.Count;
            for (int ii = 0; same && ii < m_Devices.Count; ii++)
            {
                bool find = false;
                for (int jj = 0; jj < now.Count; jj++)
                {
                    if( m_Devices[ii].m_ID.m_ID.All == now[jj].m_ID.m_ID.All )
                    {
                        find = true;
                        break;
                    }
                }
                if (!find) same = false;
            }
            if (!same)
            {
                DeviceInfoWrapper.Set(m_Devices);
            }
            // The tree is reloaded from the backup file whether or not the device list was reset.
            TvSourcesManager._m.LoadTree(dataPath, BackupDiseqTreeFile, true);
        }
        private static string BackupDiseqTreeFile = "DiseqTree_back.ini";
    }


    /// <summary>
    /// Orders devices for the sources list and maps them to filter categories.
    /// </summary>
    public class TvSourcesDevicesSorter
    {
        public static bool IsTsReader(BaseTypes.DeviceID dev)
        {
            return dev.All == TSReader_ID;
        }
        /// <summary>
        /// Any device whose sort index is negative is classed as DVB. That covers non-network
        /// devices (-1) and Hdhr (-2). Otherwise the high byte of the index picks the category.
        /// Example: SatIp gives 0x80A, and 0x80A &amp; 0xFF00 = 0x800 = SI_OTT_MASK, so OTT.
        /// M3uFiles gives 0x101, which maps to 0x100, so M3U.
        /// </summary>
        public static EFilter GetFilter4ProviderDevice(DeviceInfoWrapper dev)
        {
            if (dev.m_DllNameID.DllNameID == "tsreader" || dev.m_ID.m_ID.All == TSReader_ID)
            {
                return EFilter.Other;
            }
            int si = GetSortNetProviderIndex(dev.m_ID);
            if (si < 0) return EFilter.DVB;
            switch (si & SI_MASK)
            {
                case SI_LOCAL_MASK:
                    return EFilter.LocalFiles;
                case SI_OTT_MASK:
                    return EFilter.OTT;
                case SI_TEMPLATE_M3U_MASK:
                    return EFilter.FreeInternet;
                case SI_PORTAL_MASK:
                    return EFilter.Portals;
                case SI_IPTV_MASK:
                    return EFilter.M3U;
                case SI_DVB_OVER_NETWORK_MASK:
                case SI_MELDATRA_CLIENT_MASK:
                    return EFilter.DvbOverNet;
                case SI_OTHER_MASK:
                    return EFilter.Other;
            }
            // Reached for high bytes with no case, such as SI_LAST, where 0xFFFFF & 0xFF00 =
            // 0xFF00.
            return EFilter.Other;
        }

        const uint TSReader_ID = 0xACF00000;
        const int SI_IPTV_MASK = 0x0100;
        const int SI_TEMPLATE_M3U_MASK = 0x0200;
        const int SI_TEMPLATE_M3U_MAX = 0x02FF;
        const int SI_PORTAL_MASK = 0x0400;
        const int SI_OTT_MASK = 0x0800; // OTT
        const int SI_LOCAL_MASK = 0x0900; // открытие файла
        const int SI_DVB_OVER_NETWORK_MASK = 0xa00; 
        const int SI_MELDATRA_CLIENT_MASK = 0xB00;
        const int SI_OTHER_MASK = 0xC00;
        /// <summary>
        /// The mask keeps bits 8–15 of a sort index. The low byte orders entries within a category,
        /// and the high byte selects the category.
        /// </summary>
        public static int SI_MASK = 0xFF00;
        const int SI_LAST = 0xFFFFF;

        [System.Flags]
        public enum EFilter
        {
            None = 0,
            DVB = 1,
            M3U = 2,
            Portals = 4,
            OTT = 8,
            FreeInternet = 16,
            LocalFiles = 32,
            DvbOverNet = 64,
            Other = 128,
            All = 0xFF
        }

        /// <summary>
        /// A customization override wins unless it returns int.MinValue, which means no override.
        /// The TS reader always lands in the "other" range. Non-network devices return -1. Each
        /// network provider type has a fixed index whose high byte is its category, and some types
        /// share an index, such as Vbox and TsBackbone.
        /// </summary>
        public static int GetSortNetProviderIndex(BaseTypes.DeviceIDWT devID)
        {
            int  overrideSortIndex = CPC.Customization.CpcEnginesCustomManager.Current.GetSortNetProviderIndex(devID);
            if (overrideSortIndex != int.MinValue) return overrideSortIndex;

            if (devID.m_ID.All == TSReader_ID) return (SI_OTHER_MASK + 0x64);
            if (!devID.m_ID.IsNetDevice) return -1;
            switch (devID.m_ID.NetProviderID)
            {
                case Providers.Devices.ENetProvID.IpTv:
                    return 0x802;
                case Providers.Devices.ENetProvID.HttpUrl:
                    return 0x803;
                case Providers.Devices.ENetProvID.RtspUrl:
                    return 0x804;
                case Providers.Devices.ENetProvID.RtpListener:
                    return 0x805;
                case Providers.Devices.ENetProvID.RtpMulticast:
                    return 0x806;
                case Providers.Devices.ENetProvID.Iaactv:
                    return 0x807;
                case Providers.Devices.ENetProvID.SapListener:
                    return 0x808;
                case Providers.Devices.ENetProvID.Iaacv:
                    return 0x809;
                case Providers.Devices.ENetProvID.SatIp:
                    return 0x80A;
                case Providers.Devices.ENetProvID.Stream:
                    return 0x80B;
                case Providers.Devices.ENetProvID.Wink:
                    return 0x80C;
                case Providers.Devices.ENetProvID.Ceton:
                    return 0x80D;
                case Providers.Devices.ENetProvID.FrimillLite:
                    return 0x80E;
                case Providers.Devices.ENetProvID.SatIpIrCommander:
                    return 0x80F;
                case Providers.Devices.ENetProvID.OnClient:
                    return 0xA01;
                case Providers.Devices.ENetProvID.OnClientCi:
                    return 0xA03;
                case Providers.Devices.ENetProvID.OnClientPipe:
                    return 0xA05;
                case Providers.Devices.ENetProvID.ClientIptvStream:
                    return 0xA06;
                case Providers.Devices.ENetProvID.MeldaTraClient:
                    return 0xB01;
                case Providers.Devices.ENetProvID.TsArchiveReader:
                    return 0xC02;
                case Providers.Devices.ENetProvID.TsArchiveReaderExt:
                    return 0xC03;
                case Providers.Devices.ENetProvID.M3uFiles:
                    return 0x101;
                case Providers.Devices.ENetProvID.Hdhr:
                    return -2;
                case Providers.Devices.ENetProvID.StalkerPortal:
                    return 0x401;
                case Providers.Devices.ENetProvID.StbTv:
                    return 0x402;
                case Providers.Devices.ENetProvID.Marstaxx:
                    return 0x404;
                case Providers.Devices.ENetProvID.Perfect2Stb:
                    return 0x405;
                case Providers.Devices.ENetProvID.LocalFiles:
                    return 0x901;
                case Providers.Devices.ENetProvID.V4l2:
                    return 0x902;
                case Providers.Devices.ENetProvID.OnV4L2Loopback:
                    return 0x903;
                case Providers.Devices.ENetProvID.Vbox:
                    return 0x904;
                case Providers.Devices.ENetProvID.TsBackbone:
                    return 0x904;
                case Providers.Devices.ENetProvID.ItscSlaveBasic:
                    return 0x905;
                case Providers.Devices.ENetProvID.SourceIptv:
                    // Template-based IPTV sources are offset into the 0x200 range by their
                    // template index, so they sort among themselves and map to FreeInternet while
                    // the result stays below 0x300.
                    return TvstCollection.DetectTvstIndex(devID.DllID) + SI_TEMPLATE_M3U_MASK;
                case Providers.Devices.ENetProvID.Portal3l:
                    return 0x2FD;
                case Providers.Devices.ENetProvID.Portal3c:
                    return 0x2FE;
                default:          
                    // Unlisted provider types fall back to their tuner type. Anything still
                    // unmatched gets SI_LAST, which sorts last and is classed as Other.
                    if (devID.m_TunerType == BaseTypes.ETunerType.OnClientTvT) return SI_DVB_OVER_NETWORK_MASK + 0x02;
                    if (devID.m_TunerType == BaseTypes.ETunerType.OnVideoCapture) return SI_TEMPLATE_M3U_MASK + 0x01;
                    if (devID.m_TunerType == BaseTypes.ETunerType.OnHlsIptv) return SI_IPTV_MASK + 0x00;
                    return SI_LAST;
            }
        }

        /// <summary>
        /// Gives three bands for sorting. Non-network devices get -1 and come first. Network
        /// providers get 0x3FFFFFFF plus their index, ordered by index. A non-network TS reader
        /// gets int.MaxValue and comes last. Hdhr's -2 puts it just ahead of the other network
        /// providers.
        /// </summary>
        static int GetSortIndex(DeviceInfoWrapper x)
        {
            if (x.IsNetProvider)
                return 0x3FFFFFFF + GetSortNetProviderIndex(x.m_ID);
            if( x.m_ID.m_ID.All == TSReader_ID ) return int.MaxValue;
            return -1;
        }


        /// <summary>
        /// Ties on the band are broken in turn by API version 200 or higher first, then DLL name,
        /// then device name, and finally enabled before disabled. For example, x enabled and y
        /// disabled gives 0 - 1 = -1, so x comes first.
        /// </summary>
        static int ui_stCompareDevices(DeviceInfoWrapper x, DeviceInfoWrapper y)
        {
            int diff = GetSortIndex(x).CompareTo(GetSortIndex(y));
            if (diff != 0) return diff;
            if (x.m_Info != null && y.m_Info != null)
            {
                diff = (x.m_Info.m_ApiVersion >= 200 ? 1 : 0)- (y.m_Info.m_ApiVersion >= 200 ? 1 : 0);
                if (diff != 0) return -diff; // этот должен быть выше!!
            }
            if (x.m_DllNameID.DllNameID != y.m_DllNameID.DllNameID)
            {
                return string.Compare(x.m_DllNameID.DllNameID, y.m_DllNameID.DllNameID);
            }
            diff = string.Compare(x.Name, y.Name);
            if( diff != 0 ) return diff;
            return (y.Enabled ? 1 : 0) - (x.Enabled ? 1 : 0); 
        }

        /// <summary>
        /// multi selects which device subset the engine returns. The list is then re-sorted with
        /// this class's own comparer regardless of the engine's order.
        /// </summary>
        public static List<DeviceInfoWrapper> UI_GetSortedListOfDevices(bool multi)
        {
            var lst = DeviceInfoWrapper.GetDeviceList(multi 
                ? DeviceInfoWrapper.EGetParams.CableOrMultiristreamDevicesOrDiSEqCOrIPTVOrIDevicesSorted 
                : DeviceInfoWrapper.EGetParams.AllExceptEmuAndGfSorted, 
                true);
            lst.Sort(ui_stCompareDevices);
            return lst;
        }

    }
}
