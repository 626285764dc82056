/*
 * Drives the application's engine lifecycle. Preinitialization runs first; Start builds the
 * providers engine, then brings up actions, logging, playback, logos, equalizer presets, the
 * update task manager, EPG, TV sources and hybrid time shift. Stop removes the handlers Start
 * subscribed and shuts those parts down. OnPause and OnResume pause and resume the update task
 * manager around suspending the engine and re-initialising UI state. The shared instance _m is
 * passed to the providers engine as its device filter, and it also handles channel-history and
 * stream-information callbacks, which switch channels or open dialogs.
 */
using System.Collections.Generic;
using System.Linq;
using ProvidersEngine;
using ChList;
using ChList.Storage;
using BaseTypes;
using CPC;
using BaseEngine;
using PritaRio.EngineFunctions;

namespace CPC
{
    public class CPCMainManager : PritaRio.ChannelsHistory.IChannelsHistoryOwner, Providers.Devices.IDeviceFilder, IChannelInformationFromStreamOwner
    {
        /// <summary>
        /// Single instance used as the device filter in StartProvidersEngine.
        /// </summary>
        public static CPCMainManager _m = new CPCMainManager();

        public class Parameters
        {
            public IDialogsInterface m_Dialogs;
        }


        public static void Preinitialization(bool first)
        {
            // Guarded by first because each run changes the shared map string again.
            if (first)
            {
                PritaRio.LogsManager.Init(CPC.Helpers.MyFolders.GetLogsPath(), CpcEnginesOptions.bLogEnabled);

                char[] arr = EngineWrapper.Helpers.Helper.MyMap.ToArray();
                // Raises the fourth character's code by two; the map string must hold at least
                // four characters or the index throws.
                arr[3] = (char)(((int)arr[3]) + 2);
                EngineWrapper.Helpers.Helper.MyMap = new string(arr);
            }
        }

        public static void Start(Parameters p, ProvidersEngine.IInitProgress ip)
        {
            Tools.StartupLog.stWriteLine("MainManager");
            
            BaseTypes.LanguageID.UnknowLanguage = "unknown";
            BaseTypes.LanguageID.UnknowStream = "unknown";

            // Must run first: the later EPG init reads the back API that this step installs on the
            // providers engine.
            StartProvidersEngine(p, ip, Customization.Manager.OrigenalAppName);
            // The progress callback is optional; when given, it is advanced twice during Start.
            if (ip != null)
            {
                ip.InitProgress_AfterStep();
            }

            UIC.Actions.ActionsManager._m.Init();
            
            if (Engines.Main.StartLogsIfNeed() && Tools.Log.bEnabledLogs)
            {
                Engines.Log.WriteLine(Helpers.MyFunctions.GetFullVersionString());
            }

            // These two subscriptions and the task-finish one below are removed in Stop; adding a
            // handler here needs a matching removal there.
            BaseEngineCP.StaticProgEngineEvents.OnAskAccessAuthentication += OnAskAccessAuthentication;
            BaseEngineCP.StaticProgEngineEvents.OnRequestRecreateOfSurface += Engines.Main.DoRequestRecreateOfSurface;

            Engines.Main.Start3();

            Tools.StartupLog.stWriteLine("ProvidersEngine");
            Tools.ChLogos.ChannelLogosUserFolder._m.Init(UIOptions.UserLogosPath, Helpers.MyFolders.GetDataPath().OpenDirInfo("ChLogos").GetPath(), "");

            
            NoPCL.PclFile presets = GetPresetsFileName();
            // The same presets file is passed for both arguments.
            Engines.AP.EqualizerPreset.SetPresetsFileName(presets, presets);

            if (ip != null)
            {
                ip.InitProgress_AfterStep();
            }

            // Subscribed before the task manager starts, so the first finished update already
            // triggers an EPG save check.
            ExchangeHub.TaskReportManager._m.OnFinishEvent += OnFinishUpdating;

            ExchangeHub.TaskManagerStartParams tsp = new ExchangeHub.TaskManagerStartParams();
            // Whether every source is force-updated at startup comes from the active
            // customization's defaults.
            tsp.IsForceStartUpdateAll = Customization.Manager.Current.GetDefault_BoolValue(Customization.BaseCustom.EBool.ForceUpdateAllOnStart);
            ExchangeHub.TaskManager._m.Start(tsp);

            EPG.EpgInstance.Init((PEWrapper.AndroidBackApiImplementation)PEMain.st.BackApi, null, false);

            Providers.TvSourcesManager._m.StartupInitSettingsAndUpdateProvidersIfNeed_FromStartApplication(new PEWrapper.DialogOwner());

            Engines.HybridTimeShift._m.Init();

            EPG.EpgInstance.MainStorage.NextAfterNextEpgEvent = new EPG.Data.UICurrentEventEx();
            Customization.Manager.Current.OnAfterEngineInit();
        }

        /// <summary>
        /// Unsubscribes before shutting down the EPG and providers engine, so no callback reaches a
        /// part that is already done.
        /// </summary>
        public static void Stop()
        {
            ExchangeHub.TaskReportManager._m.OnFinishEvent -= OnFinishUpdating;
            BaseEngineCP.StaticProgEngineEvents.OnAskAccessAuthentication -= OnAskAccessAuthentication;
            BaseEngineCP.StaticProgEngineEvents.OnRequestRecreateOfSurface -= Engines.Main.DoRequestRecreateOfSurface;
            
            Engines.HybridTimeShift._m.Done();

            EPG.EpgInstance.Done();
            ProvidersEngineInterface.Done();

            Engines.Main.OnExit();
        }

        public static void OnPause()
        {
            ExchangeHub.TaskManager._m.Pause();

            Engines.Main.EngineSuspend();
        }

        public static void OnResume()
        {
            ExchangeHub.TaskManager._m.Resume();

            ProvidersEngineInterface.AfterInitOfUI();
        }

        
        public static NoPCL.PclFile GetPresetsFileName()
        {
            return Helpers.MyFolders.GetDataPath().OpenFileInfo("presets.txt");
        }

        /// <summary>
        /// Queues an asynchronous EPG save after updates only when the EPG storage reports unsaved
        /// changes.
        /// </summary>
        static void OnFinishUpdating()
        {
            if (EPG.EpgInstance.MainStorage.IsNeedSave())
            {
                var l = new List<ExchangeHub.Task>();
                l.Add(new ExchangeHub.AsyncEpgBaseSaving());
                ExchangeHub.TaskManager._m.AddTasks(l);
            }
        }

        static void StartProvidersEngine(Parameters startparams, ProvidersEngine.IInitProgress ip, string appname)
        {
            ProvidersEngine.InitParameters par = new InitParameters();

            // The channel list is backed by the app's channels folder.
            par.ChannelList = new UI.UIChList.UiChannelList(Helpers.MyFolders.GetChannelsPath(null));
            par.DialogsApi = startparams.m_Dialogs;

            var ba = new PEWrapper.AndroidBackApiImplementation();
            par.BackApi = ba;
            // One back-API object serves as both the back API and the sync controller.
            par.SyncController = ba;

            par.DeviceFilter = _m;
            par.bCommandLinePresent = false;
            par.bStoreGuideArchiveMyDefault = Customization.Manager.Current.GetDefault_StoreArchive2Weeks();
            par.m_HistoryFileUri = Customization.Manager.Current.GetDefault_Update_HistoryUrlOrNull();
            // If the customization supplies no history URL, a fixed update host joined with the
            // version history file name is used.
            if (par.m_HistoryFileUri == null)
            {
                par.m_HistoryFileUri = "http://update.example/" + Customization.GlobalCPC.VersionHistoryFileName;
            }

            par.LogsPath = Helpers.MyFolders.GetLogsPath();
            par.ApplicationDataPath = Helpers.MyFolders.GetDataPath();
            par.ApplicationRootPath = Helpers.MyFolders.GetApplicationPath();

            par.ApplicationName = appname;
            par.ApplicationVersion = PritaRio.AppVersion.Get();
            par.bIsProVersion = UIOptions.IsProVersion();
            par.bIsAndroid = true;

            // The flags below fix Android behaviour: empty channel trees are removed after
            // loading, and URL hiding in reports follows the customization.
            par.bRemoveEmptyChannelTreesAfterLoad = true;

            par.bHideUrls = Customization.Manager.Current.IsHide(Customization.BaseCustom.EHideFlags.UrlsInReport);

            par.LastVersionOnSiteCfgPrefix = Customization.GlobalUI.LastVersionOnSiteCfgPrefix;

            ProvidersEngine.ProvidersEngineInterface.Init(par, ip);
        }

        #region Providers.Devices.IDeviceFilder
        /// <summary>
        /// Decides in order: non-network devices are rejected, then devices hidden by the
        /// customization, then the SubID decides.
        /// </summary>
        public bool IDeviceFilder_IsGood(DeviceID devID)
        {
            if (!devID.IsNetDevice)
            {
                return false;
            }

            if (Customization.Manager.Current.IsHideThisDevice(devID))
            {
                return false;
            }

            switch (devID.SubID)
            {
                // SubIDs in this group are always accepted.
                case 1:
                case 2:
                case 3:
                case 4:
                case 16:
                case 22:
                case 23:
                case 26:
                case 28:
                case 30:
                case 31:
                case 33:
                    return true;

                // This group depends on whether the MeldaTra engine can be used.
                case 10:
                case 11:
                case 19:
                    return Customization.GlobalCPC.IsMeldaTraEnginePossible;

                case 12:
                    return Providers.ProvidersManager.g_bForceAllOtt;

                case 18:
                    // Accepted when all OTT providers are forced on, or when the TolkunTV provider
                    // is enabled by default.
                    return Providers.ProvidersManager.g_bForceAllOtt ||
                           Providers.Devices.NetProviders.g_TolkunTV.m_bDefaultEnabled;

                case 5:
                case 14:
                case 15:
                case 20:
                case 21:
                case 24:
                case 25:
                    return Providers.ProvidersManager.g_bForceAllOtt;
                   
                case 17:
                    return Providers.GenUrlIptvProvider.IsPresent;

                case 7:
                    return Customization.GlobalCPC.bYoutubeSupported;

                // Any SubID not listed is rejected.
                default:
                    return false;
            }
        }

        public List<DeviceIDWT> IDeviceFilder_GetCustomDeviceListOrNull()
        {
            return Customization.Manager.Current.GetCustomDeviceListOrNull();
        }
        #endregion

        #region PritaRio.ChannelsHistory.IChannelsHistoryOwner
        /// <summary>
        /// Returns "OK" or an error text instead of throwing; the text states which lookup step
        /// failed.
        /// </summary>
        public string IChannelsHistoryOwner_SetChannel(ChannelID chID, string listID)
        {
            var ch = ((ChannelsStorage)ChannelList._m).FindChannel(chID);
            if (ch == null)
            {
                return "HistoryOwner SetChannel Error ! no channel.";
            }
            // Selects the history entry's list first, so the node search below runs in that list's
            // tree.
            ChannelList._m.SelectList(listID);
            var current_tree = ChannelList._m.GetCurrentTree();
            if (current_tree != null)
            {
                var node = current_tree.FindChannel(ch);
                if (node != null)
                {
                    var r = Engines.Main.SetCurrentChannel(new Engines.SetChannelParams(node));
                    if (!r.IsGood)
                    {
                        // A node that is found but fails to play returns an error right away,
                        // without the by-ID attempt below.
                        return "HistoryOwner SetChannel Error ! by node.";
                    }
                    return "OK";
                }
            }
            {
                // Reached when there is no current tree or the channel is not in it; playback then
                // goes by channel ID alone.
                var r = Engines.Main.SetCurrentChannel(Engines.SetChannelParams.ParamsForChannelID(chID, false));
                if (!r.IsGood)
                {
                    return "HistoryOwner SetChannel Error ! by chID.";
                }
            }
            return "OK";
        }
        #endregion
              
        #region AccessAuthentication

        static void OnAskAccessAuthentication(DeviceID devID, string r)
        {
            var ch = BaseEngine.CurrentGraph.GetCurrentChannel();

            // The authentication dialog is shown only when the current channel's URL passes
            // Channel.IsReadableUrl; otherwise the request is ignored.
            if (BaseTypes.Channel.IsReadableUrl(ch.m_Url))
            {
                var paramoftimeoutdlg = new UIC.PopupDialogs.DialogParams();
                paramoftimeoutdlg.Channel = ch;
                paramoftimeoutdlg.CustomText = r;
                UIC.UicApi.Owner.PopupBaseUIElemetsDlg(UIC.PopupDialogs.EUIElementsDialogID.AccessAuthentication, paramoftimeoutdlg);
            }
        }

        #endregion


        #region IChannelInformationFromStreamOwner

        public void IChannelInformationFromStreamOwner_UpdateChannelParameters(GraphID grID, Channel ch)
        {
            // Updates are dropped when no graph with that ID exists.
            var gr = EngineWrapper.ProgEngineWrapper.Owner.FindGraphByID(grID);
            if (gr != null)
            {
                gr.UpdateChannelParameters(ch);
            }
        }

        public void IChannelInformationFromStreamOwner_UpdateAppCaptionIfSameGraph(GraphID gr, Channel ch)
        {
        }

        public void IChannelInformationFromStreamOwner_ShowDialog(Channel channel)
        {
            // The properties dialog opens as a new channel only when both add-to-list flags are
            // set.
            if (UI.OpenUrlManager.bAddChannelToList && UI.OpenUrlManager.bCurrentAddChannelToList)
            {
                CpcApi.UICOwner.PopupChannelProperties_Show(channel, true);
            }
        }

        public void IChannelInformationFromStreamOwner_UploadClipIfNeed(Channel channel)
        {
        }
        #endregion
    }
}
