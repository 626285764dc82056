/*
 * Drives startup, pause, resume and shutdown of the engine layer beneath the UI, and decides which
 * network providers the application offers. Start2 runs startup in a fixed order: providers
 * engine, actions, logging, engine event hooks, equalizer presets, task manager, EPG, TV sources
 * and hybrid timeshift. Stop detaches the hooks and shuts those parts down. The singleton is also
 * the device filter handed to the providers engine. When background updates finish, the EPG is
 * queued for saving if it has changed.
 */
using UIC;
using System;
using System.Linq;
using CPC.Augmentations;
using System.Collections.Generic;
using ProvidersEngine;
using BaseTypes;
using ChList;
using CPC.Engines;
using CPC.Engines.AP;
using EPG;
using Tools;
using ExchangeHub;
using Providers;
using CPC.Engines.ProgEngine;
using EPG.Data;
using Providers.Devices;
using CPC.Customization;
using CPC.PlatformDepended;
using ExchangeHub.AppUpdate;
using EPG.Data.Cpc;
using UIC.Actions;
using UIC.DialogPanels;
using UIC.PlatformDepended.API;
using UIC.Helpers;
using UIC.AppWindows;
using System.Globalization;
using CPC.Engines.Settings;
using System.Text;
using NoPCL;

using CPC.PEWrapper;
using ProgTV.Core.Language;


namespace CPC
{
    public class UicCPCMainManager : IDeviceFilter
    {
        /// <summary>
        /// Shared instance, passed as InitParameters.DeviceFilter in StartProvidersEngine.
        /// </summary>
        public static UicCPCMainManager _m = new UicCPCMainManager();
        
        /// <summary>
        /// Inputs gathered by the host and passed into Start2.
        /// </summary>
        public class Parameters
        {
            public IDialogsInterface m_Dialogs;
            public String m_BoxDeviceID;
            public ChannelList m_ChannelList;
            public Boolean m_bIsPro;
            public EpgDataStorage.ITimeshiftEpgApi m_pTimeshiftEpgApi;
        }

        public static void Preinitialization(bool first)
        {
            // Only when first is true does this set up logging in the logs folder and rebuild
            // Helper.MyMap with its fourth character raised by two code points.
            if (first)
            {
                LogsManager.Init(MyFolders.GetLogsPath(), CpcEnginesOptions.bLogEnabled);
                char[] chs = Helper.MyMap.ToArray();
                int i = 3;
                chs[i] = (char) (chs[i] + 2);
                Helper.MyMap = new string(chs);
            }
        }

        public static void Start2(Parameters p, IInitProgress ip)
        {
            StartupLog.stWriteLine("MainManager");
            // Both unknown-language labels get the localized Unknown text before engine code can
            // read them.
            LanguageID.UnknowLanguage = LanguageID.UnknowStream = Loc.g.GetString("Unknown");

            // The providers engine is started before actions, logging and the later steps that
            // rely on it.
            StartProvidersEngine(p.m_Dialogs, ip, p.m_BoxDeviceID, p.m_ChannelList, p.m_bIsPro);
            
            // ip is optional; when present, it is told of progress twice during startup.
            if (ip != null) ip.InitProgress_AfterStep();

            ActionsManager._m.Init();

            if(Main.StartLogsIfNeed())
              if(Tools.Log.bEnabledLogs)
                Engines.Log.WriteLine(AppVersion.GetFullVersionString());

            // These handlers stay attached until Stop removes them.
            StaticEngineEvents.OnAskAccessAuthentication += OnAskAccessAuthentication;
            StaticEngineEvents.OnRequestRecreateOfSurface += Main.DoRequestRecreateOfSurface;
            Main.Start3();

            StartupLog.stWriteLine("ProvidersEngine");

            // The same presets file is passed for both arguments.
            PclFile presFN = GetPresetsFileName();
            EqualizerPreset.SetPresetsFileName(presFN, presFN);
         
            if (ip != null) ip.InitProgress_AfterStep();

            // Subscribed before the task manager starts, so the first finished update can already
            // trigger an EPG save.
            TaskReportManager._m.OnFinishEvent += OnFinishUpdating;

            TaskManagerStartParams p2 = new TaskManagerStartParams();
            // The customization decides whether every source is updated at start.
            p2.IsForceStartUpdateAll = Customization.Manager.Current.GetDefault_BoolValue(BaseCustom.EBool.ForceUpdateAllOnStart);
            TaskManager._m.Start(p2);
            EpgInstance.Init(p.m_pTimeshiftEpgApi);

            TvSourcesManager._m.StartupInitSettingsAndUpdateProvidersIfNeed_FromStartApplication(new DialogOwner(null));

            HybridTimeShift._m.Init();

            EpgInstance.MainStorage.NextAfterNextEpgEvent = new UICurrentEventEx();

            Customization.Manager.Current.OnAfterEngineInit();

            // Playback engines are closed before power off only on Win32 Windows.
            PlaybackEnginesManager.bForceCloseBeforePowerOff = GlobalCPC.IsWin32WindowsCpcPlatform;
        }
        
        public static void Stop()
        {
            // Handlers are detached first so that no event reaches parts that are shutting down;
            // Main.OnExit runs last.
            TaskReportManager._m.OnFinishEvent -= OnFinishUpdating;
            StaticEngineEvents.OnAskAccessAuthentication -= OnAskAccessAuthentication;
            StaticEngineEvents.OnRequestRecreateOfSurface -= Main.DoRequestRecreateOfSurface;

            HybridTimeShift._m.Done();
            EpgInstance.Done();
            ProvidersEngineInterface.Done();
            Main.OnExit();
        }
        
        public static void OnPause()
        {
            // Background tasks are paused before the engine is suspended. OnResume restarts the
            // tasks and then tells the providers engine the UI is back.
            ExchangeHub.TaskManager._m.Pause();
            Main.EngineSuspend();
        }
        
        public static void OnResume()
        {
            ExchangeHub.TaskManager._m.Resume();
            ProvidersEngineInterface.AfterInitOfUI();
        }
        public static PclFile GetPresetsFileName()
        { return MyFolders.GetDataPath().OpenFileInfo("presets.txt"); }
        
        /// <summary>
        /// Runs when the task report manager signals that updates finished. A changed EPG base is
        /// saved by queueing an asynchronous save task instead of saving on this thread.
        /// </summary>
        private static void OnFinishUpdating()
        {
            if (EpgInstance.MainStorage.IsNeedSave())
            {
                List<ExchangeHub.Task> m_UpdateTasks = new List<ExchangeHub.Task>();
                m_UpdateTasks.Add(new AsyncEpgBaseSaving());
                ExchangeHub.TaskManager._m.AddTasks(m_UpdateTasks);
            }
        }

        public static void StartProvidersEngine(IDialogsInterface dialogsApi, IInitProgress ip, string boxDeviceID, ChannelList channelList, bool isPro)
        {
            
            InitParameters p = new InitParameters();
            p.ChannelList = channelList;
            p.DialogsApi = dialogsApi;

            // The singleton's IDeviceFilter methods decide which devices the engine exposes.
            p.DeviceFilter = _m;

            p.bStoreGuideArchiveMyDefault = Customization.Manager.Current.GetDefault_BoolValue(BaseCustom.EBool.StoreArchive2Weeks);

            // A customization-specific history address is used when present; otherwise a default
            // address is built from the version history file name.
            p.m_HistoryFileUri = Customization.Manager.Current.GetDefault_Update_HistoryUrlOrNull();
            if (p.m_HistoryFileUri == null)
                p.m_HistoryFileUri = "http://update.example/" + GlobalCPC.VersionHistoryFileName;

            p.LogsPath = MyFolders.GetLogsPath();
            p.ApplicationDataPath = MyFolders.GetDataPath();
            p.ApplicationRootPath = MyFolders.GetApplicationPath();
            p.ApplicationVersion = AppVersion.Get();
      
            p.bIsProVersion = isPro;
            p.bRemoveEmptyChannelTreesAfterLoad = true;
            p.bHideUrls = Customization.Manager.Current.IsHide(BaseCustom.EHideFlags.UrlsInReport);
            p.LastVersionOnSiteCfgPrefix = GlobalUI.LastVersionOnSiteCfgPrefix;

            // The region name stays unset if no current region is available or reading it throws.
            try
            {
                RegionInfo ri = RegionInfo.CurrentRegion;
                p.m_OrigenalRegionName = (ri == null) ? null : ri.Name;
            }
            catch {}
      
            // Channel logos go to the platform's default logo folder.
            ProvidersEngineInterface.Init(p, ip, PlatformDepended.FileSystem.GetDefaultChannelLogoFolder().GetPath());
        }

        public bool IDeviceFilter_IsGood(DeviceID devID)
        {
            // Non-network devices and those hidden by the customization are always rejected. The
            // rest depends on the provider id, and any id not listed falls through to false.
            if(!devID.IsNetDevice)
                return false;

            if (Customization.Manager.Current.IsHideThisDevice(devID))
                return false;

            switch(devID.NetProviderID)
            {
                // This group depends on whether the local engine can run on this platform.
                case ENetProvID.IptvMonitoring:
                case ENetProvID.DvbCard:
                case ENetProvID.SatIp:
                    return GlobalCPC.IsProgDVBEnginePossible;

                // Needs libVLC support, and is excluded on Store, RT, LG and plain Android builds.
                case ENetProvID.BarcelonaVlc:
                    return GlobalCPC.IsLibVlcPossible
                        && GlobalCPC.CpcPlatform != ECpcPlatform.WindowsStore
                        && GlobalCPC.CpcPlatform != ECpcPlatform.WindowsRT
                        && GlobalCPC.CpcPlatform != ECpcPlatform.AndroidForLg
                        && GlobalCPC.CpcPlatform != ECpcPlatform.Android;

                // These providers appear only when ProvidersManager.g_bForceAllOtt is set;
                // TolkunTV also appears when it is enabled on its own.
                case ENetProvID.LetvMedia:
                case ENetProvID.Filmix:
                case ENetProvID.NaszeTV:
                case ENetProvID.Framelimit:
                case ENetProvID.MegogoTV:
                case ENetProvID.TelealoTV:
                case ENetProvID.Jamendo:
                case ENetProvID.GoogleVideo:
                case ENetProvID.TimesNow:
                    return ProvidersManager.g_bForceAllOtt;

                case ENetProvID.TolkunTV:
                    return ProvidersManager.g_bForceAllOtt || NetProviders.g_TolkunTV.m_bEnabled;

                case ENetProvID.GenUrlIptv:
                    return GenUrlIptvProvider.IsPresent;
                
                case ENetProvID.YouTube:
                    return GlobalCPC.bYoutubeSupported;
                
                // Always rejected.
                case ENetProvID.Ort:
                case ENetProvID.Acespecstream:
                case ENetProvID.NativeTuner:
                case ENetProvID.RecordedStreams:
                case ENetProvID.ProgdvbDvbtDongle:
                case ENetProvID.KmpVPlayer:
                case ENetProvID.MediaPlayerClassic:
                case ENetProvID.RadioJAR:
                    return false;

                // Offered on Win32, Android, Android x86, iOS and the Samsung Android build;
                // rejected on Linux, LG, RT and Store.
                case ENetProvID.ExternalPlayer:
                case ENetProvID.DlnaServer:
                case ENetProvID.Upnp:
                    return GlobalCPC.CpcPlatform == ECpcPlatform.Win32
                        || GlobalCPC.CpcPlatform == ECpcPlatform.Android
                        || GlobalCPC.CpcPlatform == ECpcPlatform.AndroidX86
                        || GlobalCPC.CpcPlatform == ECpcPlatform.iOS
                        || GlobalCPC.CpcPlatform == ECpcPlatform.AndroidForSamsung;

                // Always offered.
                case ENetProvID.Iptv:
                case ENetProvID.Udp:
                case ENetProvID.Http:
                case ENetProvID.Rtsp:
                case ENetProvID.Graphics:
                case ENetProvID.TvProg:
                case ENetProvID.Supra:
                case ENetProvID.RadioRu:
                case ENetProvID.Demo:
                case ENetProvID.Iviru:
                case ENetProvID.Ivi:
                case ENetProvID.Yazgl:
                case ENetProvID.Podcasts:
                case ENetProvID.MediaLibrary:
                case ENetProvID.Recordings:
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Delegates to the customization, which may return null.
        /// </summary>
        public List<DeviceIDWT> IDeviceFilter_GetCustomDeviceListOrNull()
        {
            return Customization.Manager.Current.GetCustomDeviceListOrNull();
        }
        
        /// <summary>
        /// Handles the engine's request for access credentials; r is shown as the dialog's error
        /// text.
        /// </summary>
        private static void OnAskAccessAuthentication(DeviceID devID, String r)
        {
            Channel ch = CurrentChannelStore.UI_GetCurrent_Channel();
            // Only a current channel with a readable URL gets the prompt. UIRunAsync raises the
            // dialog on the UI thread with the channel attached.
            if(Channel.IsReadableUrl(ch.m_Url))
            {
                Sync.UIRunAsync(() => 
                {
                    DlgPanelInitParams dp = new DlgPanelInitParams();
                    dp.ObjectParam = ch;
                    dp.ErrorText2 = r;
                    AppWindowsManager.DefaultDialogWindow.RaisePopupDlgPanel(UIC.LeftSide.ELeftSideMode.AccessAuthentication, dp);
                });
            }
        }
    }
}
