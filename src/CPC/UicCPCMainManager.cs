/*
 * Brings the engine up at startup, shuts it down at exit, and pauses or resumes it. Start2 runs
 * the ordered initialization: providers engine, actions, logging, engine event handlers, equalizer
 * presets, task manager, EPG, TV sources, hybrid timeshift and the customization hook. Stop
 * removes the same three event handlers before shutting the subsystems down. The singleton _m is
 * also passed to the providers engine as its device filter, and IDeviceFilter_IsGood decides which
 * network providers are allowed on each platform and customization.
 */
using CPC.Engines;
using ExchangeHub;
using Providers;
using System.Collections.Generic;
using System.Linq;
using Tools;


namespace CPC
{
    /// <summary>
    /// Менеджер или точка входа подключения движка и настройки его
    /// </summary>
    public class UicCPCMainManager:Providers.Devices.IDeviceFilter
    {
        /// <summary>
        /// This instance is the one passed as p.DeviceFilter in StartProvidersEngine.
        /// </summary>
        public static UicCPCMainManager _m=new UicCPCMainManager();

        /// <summary>
        /// Start2 forwards the dialogs API, box device id, channel list and pro flag to
        /// StartProvidersEngine, and passes m_pTimeshiftEpgApi to EpgInstance.Init.
        /// </summary>
        public class Parameters
        {
            public ProvidersEngine.IDialogsInterface m_Dialogs;

            
            public string m_BoxDeviceID;
            public ChList.ChannelList m_ChannelList;
            public bool m_bIsPro;

            public EPG.Data.EpgDataStorage.ITimeshiftEpgApi m_pTimeshiftEpgApi = null;
        }


        /// <summary>
        /// Does work only when first is true. It starts logging, then rebuilds Helper.MyMap with
        /// its fourth character raised by two code points. MyMap therefore needs at least four
        /// characters, and each further call with true shifts the character again.
        /// </summary>
        public static void Preinitialization(bool first)
        {
            if (first)
            {
                LogsManager.Init(Tools.MyFolders.GetLogsPath(), CPC.Engines.Settings.CpcEnginesOptions.bLogEnabled);

                var arr = CPC.Engines.ProgEngine.Helper.MyMap.ToArray();
                arr[3] = (char)(arr[3] + 2);
                CPC.Engines.ProgEngine.Helper.MyMap = new string(arr);
            }
        }


        /// <summary>
        /// ip may be null; when it is given, progress is reported after the providers engine starts
        /// and again after the presets are set.
        /// </summary>
        public static void Start2(UicCPCMainManager.Parameters p, ProvidersEngine.IInitProgress ip)
        {
            Tools.StartupLog.stWriteLine("MainManager");
            // The unknown-language label and the unknown-stream label get the same localized text.
            BaseTypes.LanguageID.UnknowLanguage = BaseTypes.LanguageID.UnknowStream = Loc.g.GetString("Unknown");

            StartProvidersEngine(p.m_Dialogs, ip, p.m_BoxDeviceID, p.m_ChannelList, p.m_bIsPro);
            if (ip != null) ip.InitProgress_AfterStep(false);

            UIC.Actions.ActionsManager._m.Init();

            // The version line is written only when StartLogsIfNeed returns true and logs are
            // enabled.
            if (CPC.Engines.Main.StartLogsIfNeed())
                if (Tools.Log.bEnabledLogs)
                {
                    CPC.Engines.Log.WriteLine(UIC.Helpers.AppVersion.GetFullVersionString());
                    try
                    {
                    }
                    catch { }
                }


            CPC.Engines.StaticEngineEvents.OnAskAccessAuthentication += OnAskAccessAuthentication;
            CPC.Engines.StaticEngineEvents.OnRequestRecreateOfSurface += CPC.Engines.Main.DoRequestRecreateOfSurface;

            CPC.Engines.Main.Start3();

            Tools.StartupLog.stWriteLine("ProvidersEngine");
            // The same presets file is passed for both arguments.
            NoPCL.PclFile file = GetPresetsFileName();
            CPC.Engines.AP.EqualizerPreset.SetPresetsFileName(file, file);
            if (ip != null) ip.InitProgress_AfterStep(false);

            //инициализация завачи менеджера
            TaskReportManager._m.OnFinishEvent += OnFinishUpdating;

            // The ForceUpdateAllOnStart default decides whether the task manager's first run
            // forces a full update.
            var taskparams = new TaskManagerStartParams();
            taskparams.IsForceStartUpdateAll = CPC.Customization.Manager.Current.GetDefault_BoolValue(CPC.Customization.BaseCustom.EBool.ForceUpdateAllOnStart);
            TaskManager._m.Start(taskparams);

            EPG.EpgInstance.Init(p.m_pTimeshiftEpgApi, false);




            // The dialog owner here wraps null.
            Providers.TvSourcesManager._m.StartupInitSettingsAndUpdateProvidersIfNeed_FromStartApplication(new PEWrapper.DialogOwner(null));

            CPC.Engines.HybridTimeShift._m.Init();

            EPG.EpgInstance.MainStorage.NextAfterNextEpgEvent = new EPG.Data.UICurrentEventEx();

            CPC.Customization.Manager.Current.OnAfterEngineInit();

            // Force-close before power off is enabled only on Win32 Windows platforms.
            Engines.PlaybackEnginesManager.bForceCloseBeforePowerOff = CPC.Customization.GlobalCPC.IsWin32WindowsCpcPlatform; 
        }

        /// <summary>
        /// Handlers are removed first, then timeshift, EPG and the providers engine are shut down,
        /// and Main.OnExit runs last.
        /// </summary>
        public static void Stop()
        {
            TaskReportManager._m.OnFinishEvent -= OnFinishUpdating;
            CPC.Engines.StaticEngineEvents.OnAskAccessAuthentication -= OnAskAccessAuthentication;
            CPC.Engines.StaticEngineEvents.OnRequestRecreateOfSurface -= CPC.Engines.Main.DoRequestRecreateOfSurface;

            CPC.Engines.HybridTimeShift._m.Done();
            EPG.EpgInstance.Done();

            ProvidersEngine.ProvidersEngineInterface.Done();
            CPC.Engines.Main.OnExit();
        }

        /// <summary>
        /// Tasks are paused before the engine is suspended.
        /// </summary>
        public static void OnPause()
        {
            TaskManager._m.Pause();
            Main.EngineSuspend();
        }

        /// <summary>
        /// Tasks are resumed, then AfterInitOfUI is called on the providers engine.
        /// </summary>
        public static void OnResume()
        {
            TaskManager._m.Resume();
            ProvidersEngine.ProvidersEngineInterface.AfterInitOfUI();
        }

        public static NoPCL.PclFile GetPresetsFileName()
        {
            return Tools.MyFolders.GetDataPath().OpenFileInfo("presets.txt");
        }

        /// <summary>
        /// Runs when a task run finishes and queues an async EPG save, but only when the main
        /// storage reports unsaved changes.
        /// </summary>
        private static void OnFinishUpdating()
        {
            if (EPG.EpgInstance.MainStorage.IsNeedSave())
            {
                List<ExchangeHub.Task> tasks = new List<ExchangeHub.Task>();
              tasks.Add(  new ExchangeHub.AsyncEpgBaseSaving());
                TaskManager._m.AddTasks(tasks);
            }
        }

        /// <summary>
        /// Fills InitParameters from the arguments, customization defaults, application folders and
        /// version, then initializes the engine with the default channel-logo folder. The history
        /// file address comes from the customization, or, when that is null, a fixed update host
        /// plus VersionHistoryFileName. If reading the current region throws, m_OrigenalRegionName
        /// is left unset.
        /// </summary>
        public static void StartProvidersEngine(ProvidersEngine.IDialogsInterface dialogsApi, ProvidersEngine.IInitProgress ip, string boxDeviceID, ChList.ChannelList channelList, bool isPro)
        {
            ProvidersEngine.InitParameters p = new ProvidersEngine.InitParameters();

            p.ChannelList = channelList;

            p.DialogsApi = dialogsApi;
            p.DeviceFilter = _m;

            p.bStoreGuideArchiveMyDefault = CPC.Customization.Manager.Current.GetDefault_BoolValue(CPC.Customization.BaseCustom.EBool.StoreArchive2Weeks);

            p.m_HistoryFileUri = CPC.Customization.Manager.Current.GetDefault_Update_HistoryUrlOrNull();
            if (p.m_HistoryFileUri == null)
                p.m_HistoryFileUri = "http://update.example/" + CPC.Customization.GlobalCPC.VersionHistoryFileName;



            p.LogsPath = Tools.MyFolders.GetLogsPath();
            p.ApplicationDataPath = Tools.MyFolders.GetDataPath();
            p.ApplicationRootPath = Tools.MyFolders.GetApplicationPath();

            p.ApplicationVersion = UIC.Helpers.AppVersion.Get();

            p.bIsProVersion = isPro;

            p.bRemoveEmptyChannelTreesAfterLoad = true;

            p.bHideUrls = CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.UrlsInReport);
            p.LastVersionOnSiteCfgPrefix = CPC.Customization.GlobalUI.LastVersionOnSiteCfgPrefix;



            try
            {
                var reg = System.Globalization.RegionInfo.CurrentRegion;
                p.m_OrigenalRegionName = reg == null ? null : reg.Name;
            }
            catch { }

            ProvidersEngine.ProvidersEngineInterface.Init(p, ip, PlatformDepended.FileSystem.GetDefaultChannelLogoFolder().GetPath());
        }
        

        /// <summary>
        /// Devices that are not network devices, and devices hidden by the customization, are
        /// rejected before the per-provider switch. For example, on Linux_PC MediaProxy is accepted
        /// but LibVlcGeneric is rejected even when LibVlc is possible. Provider ids not listed in
        /// the switch are accepted.
        /// </summary>
        public bool IDeviceFilter_IsGood(BaseTypes.DeviceID devID)
        {
            if (!devID.IsNetDevice) return false;

            if (CPC.Customization.Manager.Current.IsHideThisDevice(devID))
                return false;

            switch (devID.NetProviderID)
            {
                // These providers are accepted on every platform.
                case Providers.Devices.ENetProvID.OttTelik:
                case Providers.Devices.ENetProvID.OttTelik2:
                case Providers.Devices.ENetProvID.RosTelecomC4K:
                case Providers.Devices.ENetProvID.ActiveSiteIptv:
                case Providers.Devices.ENetProvID.SovokIptv:
                case Providers.Devices.ENetProvID.Beetv:
                case Providers.Devices.ENetProvID.BeetvWeb:
                case Providers.Devices.ENetProvID.Tolotv:
                    return true;

                // The media-proxy variants are accepted only on the five platforms listed.
                case Providers.Devices.ENetProvID.MediaProxyM3U:
                case Providers.Devices.ENetProvID.MediaProxyRemux:
                case Providers.Devices.ENetProvID.MediaProxy:
                    return CPC.Customization.GlobalCPC.CpcPlatform == Customization.ECpcPlatform.WebBrowser || CPC.Customization.GlobalCPC.CpcPlatform == Customization.ECpcPlatform.Linux_PC
                        || CPC.Customization.GlobalCPC.CpcPlatform == Customization.ECpcPlatform.Android_Junior || CPC.Customization.GlobalCPC.CpcPlatform == Customization.ECpcPlatform.Windows_PC
                        || CPC.Customization.GlobalCPC.CpcPlatform == Customization.ECpcPlatform.Microsoft_MediaCenter;

                // These providers depend only on whether the MeldaTra engine is possible.
                case Providers.Devices.ENetProvID.M3uIptv:                                
                case Providers.Devices.ENetProvID.MyUrlIptv:
                case Providers.Devices.ENetProvID.AntiFreeze:
                    return CPC.Customization.GlobalCPC.IsMeldaTraEnginePossible;

                case Providers.Devices.ENetProvID.LibVlcGeneric:
                    return CPC.Customization.GlobalCPC.IsLibVlcPossible && CPC.Customization.GlobalCPC.CpcPlatform != Customization.ECpcPlatform.Android_Ks && CPC.Customization.GlobalCPC.CpcPlatform != Customization.ECpcPlatform.Android_ShareBox
                        && CPC.Customization.GlobalCPC.CpcPlatform != Customization.ECpcPlatform.AndroidX86MC && CPC.Customization.GlobalCPC.CpcPlatform != Customization.ECpcPlatform.Linux_PC;

                case Providers.Devices.ENetProvID.TVLink:
                    return ProvidersManager.g_bForceAllOtt;

                // TolkunTV is accepted by the force-all flag or by its own m_bEnabled.
                case Providers.Devices.ENetProvID.NetProviders__TolkunTV: 
                    return ProvidersManager.g_bForceAllOtt || Providers.Devices.NetProviders.g_TolkunTV.m_bEnabled;

                // These providers are accepted only when g_bForceAllOtt is set.
                case Providers.Devices.ENetProvID.IptvNet:
                case Providers.Devices.ENetProvID.OttPlayerQC:
                case Providers.Devices.ENetProvID.OttPlayerQC2:
                case Providers.Devices.ENetProvID.OttPlayerQC3:
                case Providers.Devices.ENetProvID.OttPlayerRfiTelecom:
                case Providers.Devices.ENetProvID.AuraPlayer:
                case Providers.Devices.ENetProvID.PipeSocket:
                case Providers.Devices.ENetProvID.RomSat:
                    return ProvidersManager.g_bForceAllOtt;


                case Providers.Devices.ENetProvID.GenUrlIptv:
                    return GenUrlIptvProvider.IsPresent;

                case Providers.Devices.ENetProvID.Youtube:
                    return CPC.Customization.GlobalCPC.bYoutubeSupported;
                    

                // These ids are always rejected, unlike unlisted ids.
                case Providers.Devices.ENetProvID.UNKNOWN:
                case Providers.Devices.ENetProvID.DVB:
                case Providers.Devices.ENetProvID.GSOAP:
                case Providers.Devices.ENetProvID.MeldaTraCS:
                case Providers.Devices.ENetProvID.MeldaTraFileParser:
                case Providers.Devices.ENetProvID.MeldaTra:
                case Providers.Devices.ENetProvID.STB_4257_beta:
                case Providers.Devices.ENetProvID.STB_4257_beta_Nat:
                case Providers.Devices.ENetProvID.XMLTV:
                    return false;
            }
            return true;
        }



        /// <summary>
        /// Null from the customization means there is no custom device list.
        /// </summary>
        public List<BaseTypes.DeviceIDWT> IDeviceFilter_GetCustomDeviceListOrNull()
        {
            return CPC.Customization.Manager.Current.GetCustomDeviceListOrNull();
        }

        /// <summary>
        /// Acts only when the current channel's URL is readable. The channel captured at event time
        /// and the reason text r are handed to the AccessAuthentication panel on the UI thread.
        /// </summary>
        private static void OnAskAccessAuthentication(BaseTypes.DeviceID devID, string r)
        {
            var ch = Engines.CurrentChannelStore.UI_GetCurrent_Channel();
            if (BaseTypes.Channel.IsReadableUrl(ch.m_Url))
            {
                PlatformDepended.Sync.UIRunAsync(() =>
                {
                    UIC.DialogPanels.DlgPanelInitParams p = new UIC.DialogPanels.DlgPanelInitParams();
                    p.ObjectParam = ch;
                    p.ErrorText2 = r;
                    UIC.AppWindows.AppWindowsManager.DefaultDialogWindow.RaisePopupDlgPanel(UIC.LeftSide.ELeftSideMode.AccessAuthentication, p);
                });
            }
        }
    }
}
