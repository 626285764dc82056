/*
 * Answers the provider engine's back-API calls without any user interface. Dialog, beep, scan and
 * login-error callbacks do nothing or return fixed defaults. Device, channel and record-folder
 * requests are passed on to the engine platform API, the current graph and the record settings.
 * Stopping or refreshing the channel is skipped while any recording runs, and error message boxes
 * go to the service log instead.
 */
using BaseEngine;
using CPC.Engines;
using CPC.Engines.Settings;
using NoPCL;
using ProvidersEngine;
using static Providers.Devices.NetProviders;
using BaseTypes;
using System.Collections.Generic;
using System.Text;
using ChList;
using BaseEngine.DeviceInfo;

namespace NetSchedulerService
{
    class ServiceBackApiImplementation : IProviderEngineBackApi
    {
        EngineAndProvidersManager _EngineAndProvidersManager;

        internal ServiceBackApiImplementation(EngineAndProvidersManager p)
        {
            _EngineAndProvidersManager = p;
        }

        /// <summary>
        /// The localization ID is fixed to English.
        /// </summary>
        public string Get2CharsIDOfLocalization()
        {
            return "en";
        }

        public void ErrorBeep()
        {
        }
        public void ActionList_ClipDownloadDialog(string url)
        {
        }

        public void StartNotNetworkDevices(List<DevDllNameID> list)
        {
            CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.StartDevices(list);
        }

        public List<DeviceInfo> GetNotNetworkDeviceList(bool onlyStarted)
        {
            // True asks only for started non-network devices, false for the full non-network list.
            return CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.GetNotNetDevices(onlyStarted ? EModuleListType.StartedNotNet : EModuleListType.FullListNotNet);
        }
        public AdditionStreamUrlCollection GetAdditionStreamUrlCollection(BaseEngine.GraphID id)
        {
            Graph graph = EngineWrapper.ProgEngineWrapper.Owner.FindGraphByID(id);
            // An unknown graph ID yields null, so callers must handle a null collection.
            if (graph == null)
                return null;
            // The collection is built from that graph's current channel, unfiltered.
            return Tools.AdditionStreamUrlManager.GetAdditionStreamUrlCollection(graph.GetCurrentChannel(), id, Tools.AdditionStreamUrlManager.EFilter.All);
        }

        public void AddCustomMetaProviders(List<MetaProvider> list)
        {
        }

        public void GetForcedDevices(List<DeviceIDWT> forceEnabledList)
        {
        }

        public Channel GetCurrentChannel()
        {
            return CurrentGraph.GetCurrentChannel();
        }

        public bool SetChannelOrFile(ChList.Node node, bool customChannel)
        {
            return false;
        }

        public void StopCurrentChannel()
        {
            // Any active recording blocks the stop, so this call never interrupts a recording.
            if (RecordProcessID.IsAnyRecording())
                return;

            // The channel is stopped by setting a default-constructed ChannelID on the current
            // graph.
            EngineAndProvidersManager.SetCurrentChannel(GraphID.Current(), new ChannelID(), ESetChildChannelMode.Normal);
        }

        public void RefreshCurrentChannel()
        {
            if (RecordProcessID.IsAnyRecording())
                return;

            Channel ch = CurrentGraph.GetCurrentChannel();
            // With no current channel there is nothing to refresh; otherwise the same channel ID
            // is set again on the current graph.
            if (ch != null)
            {
                EngineAndProvidersManager.SetCurrentChannel(GraphID.Current(), ch.m_ID, ESetChildChannelMode.Normal);
            }
        }

        public void DoScanProviders(List<Providers.Provider> providers)
        {
        }

        public bool ShowScanAfterUpdateDialog(string text)
        {
            return false;
        }
        public void ShowErrorMessageBox(string text)
        {
            // The message is written to the service log with a prefix, since no message box is
            // shown.
            ServiceTools.Log("ErrorMessageBox: " + text);
        }

        public void ShowOptionsAfterErro(CPC.PlatformDepended.EOptionsPages page)
        {
        }

        public void AsyncShowProviderLoginErrorMessageBox(Providers.Provider prov)
        {
        }

        public Encoding Win_GetTextFileEncoding(string fname)
        {
            // No detection is done, and every file is treated as UTF-8.
            return Encoding.UTF8;
        }

        public Encoding Win_GetBytesArrayEncoding(byte[] block, Encoding defEncoding)
        {
            // The caller's default encoding is returned unchanged.
            return defEncoding;
        }

        public List<string> GetRecordDirectories()
        {
            List<string> list = new List<string>();
            RecordSettings set = EnginesSettings.Record;
            // The primary folder comes first, then the second, and null or empty entries are
            // skipped. For example, Folder "D:\Rec" with an empty SecondFolder gives ["D:\Rec"].
            if (!string.IsNullOrEmpty(set.m_Folder))
                list.Add(set.m_Folder);
            if (!string.IsNullOrEmpty(set.m_SecondFolder))
                list.Add(set.m_SecondFolder);
            return list;
        }

        public PclFolder GetRecordDirectoryAndAsk()
        {
            List<string> list = GetRecordDirectories();
            // The first configured directory is used without asking, and with none configured an
            // empty folder is returned.
            return (list.Count>0)? NoPCL.API.Owner.Folder_FromPath(list[0]): NoPCL.API.Owner.Folder_Empty();
        }

        public ProxyParams GetProxyParams(bool forInternet)
        {
            return null;
        }

        public Dictionary<string,string> GetMediaStoreApiFiles()
        {
            return new Dictionary<string,string> ();
        }

        public bool IsWiFiOrCable()
        {
            // The connection is always reported as Wi-Fi or cable.
            return true;
        }
    }
}
