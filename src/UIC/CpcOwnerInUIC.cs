/*
 * Implements the engine's owner interface for the UI layer: through it the engine runs work on the
 * UI thread, shows dialogs, creates playback engines and players, reads settings and reaches
 * system functions. Construction must come first, because it stores the instance in the static
 * field, initializes the engine API with it and then initializes the framework functions. Most
 * methods forward to platform-dependent objects, and two private properties cast the engine-level
 * dialog and system-function objects to their UI-layer types. Several methods return fixed answers
 * for this platform, and DoScanProviders edits its caller's list to decide which panel to open.
 */
using CPC;
using CPC.Customization;
using CPC.Engines;
using CPC.Engines.Settings;
using ExchangeHub;
using Providers;
using System;
using System.Collections.Generic;
using System.IO;
using BaseEngine;
using BaseEngineCP;
using BaseTypes;
using CPC.Engines.MP;
using CPC.Scheduler;
using NoPCL;
using UIC.Engines.ProgEngine.UIPlayerForProgEngine;
using static Providers.Devices.NetProviders;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.LeftSide;
using UIC.PlatformDepended;
using static UIC.PlatformDepended.API;
using UIC.RightSide;

namespace UIC
{
    /// <summary>
    /// Connects the engine to this interface layer. Its constructor registers the instance as the
    /// global owner.
    /// </summary>
    public class CpcOwnerInUIC : CpcApi2.ICpcOwnerApi
    {
        /// <summary>
        /// Holds the most recently constructed instance; each new construction overwrites it.
        /// </summary>
        public static CpcOwnerInUIC g_CpcOwnerApi;

        public CpcOwnerInUIC(bool isRelease)
        {
            // The static field is set before CpcApi2.Init so that callbacks made during Init can
            // already reach it.
            g_CpcOwnerApi = this;
            CpcApi2.Init(g_CpcOwnerApi);
            // Framework initialization runs only after the engine API has its owner, and receives
            // the release flag unchanged.
            IFrameworkFunctions.InitUIC(isRelease);
        }

        public virtual void OnResume()
        {
            // The main engine resumes before audio is restarted.
            CPC.Engines.Main.OnResume();
            // Audio restarts with the saved volume, mute state and step each time the app resumes.
            CPC.Engines.Audio._m.OnStart(CpcEnginesOptions.Volume, CpcEnginesOptions.Mute, Options.VolumeStep);
        }

        public virtual bool GetChannelListStateIsAllChannels()
        {
            return AppWindowsManager.PlaybackWindow.ChannelListState.IsAllChannels;
        }

        /// <summary>
        /// Starts or queues a scan for each source. It changes the caller's list, leaving only the
        /// sources that need the interactive search panel.
        /// </summary>
        public virtual void DoScanProviders(List<Provider> providers)
        {
            // Tracks whether at least one source was queued. This tells "all queued" apart from a
            // list that was empty from the start, which falls through to the error sound.
            bool anyQueued = false;
            List<Task> tasks = new List<Task>();
            // Example: sources A, B, C where A and C return true. At i=0, A is removed and i
            // becomes -1, then 0, so B is checked next. B stays and i becomes 1, so C is checked
            // next. C is removed, i drops back and the loop ends with the list holding only B. The
            // search panel then opens for B.
            for (int i = 0; i < providers.Count; i++)
            {
                // When ScanOrUpdate returns true the work was added to the task list, so the
                // source is removed. The index steps back so that the next item is not skipped.
                if (providers[i].ScanOrUpdate(null, tasks, true))
                {
                    providers.RemoveAt(i--);
                    anyQueued = true;
                }
            }
            // All queued tasks are handed over in one call, after the loop.
            TaskManager._m.AddTasks(tasks);
            // If every source was queued, only iOS switches to the update status panel. If any are
            // left, the search panel opens for the first one. If none started, an error sound
            // plays.
            if (anyQueued && providers.Count == 0)
            {
                // On other platforms nothing further happens once every source is queued.
                if (GlobalCPC.CpcPlatform == ECpcPlatform.iOS)
                {
                    AppWindowsManager.ModalDialogWindow.IUIMainApi_SwitchMode(ELeftSideMode.UpdatingStatus, ERightSideMode.NoChange, new DlgPanelInitParams());
                }
            }
            else if (providers.Count > 0)
            {
                DlgPanelInitParams dlgPanelInitParams = new DlgPanelInitParams();
                dlgPanelInitParams.Provider = providers[0];
                AppWindowsManager.ModalDialogWindow.IUIMainApi_SwitchMode(ELeftSideMode.ChannelSearching, ERightSideMode.NoneNone, dlgPanelInitParams);
            }
            else
            {
                UiSounds.PlayError();
            }
        }

        /// <summary>
        /// These are plain casts, so a platform object of another type would throw an
        /// InvalidCastException when the property is read.
        /// </summary>
        UIC.PD.UicImplementOfCpcDialogs Dialogs { get { return (UIC.PD.UicImplementOfCpcDialogs)CPC.PlatformDepended.Dialogs; } }
        UIC.PlatformDepended.SystemFunctions SystemFunctions { get { return (UIC.PlatformDepended.SystemFunctions)CPC.PlatformDepended.SystemFunctions; } }

        public virtual EnginesSettings.EAc3PlaybackWay GetDefaultAc3Way()
        {
            return EnginesSettings.EAc3PlaybackWay.no;
        }

        public virtual bool IsAc3PossibleForProgEngine()
        {
            return true;
        }

        public virtual IBaseEngine Engines_CreatePlaybackEngine(GraphID graphID, EPlaybackEngineType way, ref string error)
        {
            bool ok;
            // Every request gets a ProgDvbEngine2 built with the default platform API. The success
            // flag is not passed back, so the caller sees failure only through error.
            return new CPC.Engines.ProgEngine.ProgDvbEngine2(graphID, out ok, ref error, CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi);
        }

        /// <summary>
        /// This platform has no separate media player: streams play inside the engine.
        /// </summary>
        public virtual BaseUIPlayerImplementation IMediaPlayerPlusOwner_CreatePlayerImplementation(MediaPlayerPlus.MediaPlayerOwnerForEngine owner)
        {
            // The engine-side owner therefore gets no separate player implementation from this
            // layer.
            return null;
        }

        public virtual IEnginePlusImpBase IMediaPlayerPlusOwner_CreatePlusPlayer(UIC.Engines.UIPlayerForProgEngineManager own, EUIPlayerType uitype)
        {
            // The in-engine player is built from the manager's own engine and platform API.
            return new InEngine(own._Engine, own._EnginePlatformApi);
        }

        public virtual void Threads_UIRun(SimpleEventHandler action)
        {
            // The lambda adapts SimpleEventHandler to the delegate type that Sync expects. The
            // three Threads_ methods differ only in which Sync method they call.
            CPC.PlatformDepended.Sync.UIRun(() => action());
        }

        public virtual void Threads_AsyncUIRun(SimpleEventHandler action)
        {
            CPC.PlatformDepended.Sync.AsyncUIRun(() => action());
        }

        public virtual void Threads_AlwaysAsyncUIRun(SimpleEventHandler action)
        {
            CPC.PlatformDepended.Sync.AlwaysAsyncUIRun(() => action());
        }

        public virtual bool Threads_IsAppNotStoped()
        {
            // The app counts as running while no main life cycle exists yet, or while the existing
            // one has not requested a forced total exit.
            return UIC.LifeCycle.MainLifeCycle._m == null || !UIC.LifeCycle.MainLifeCycle._m.bForceTotalExit;
        }

        public virtual void IAppMainWindow_SetAppCaption(Channel ch, string fname)
        {
            // The caption is set only when both the main window and its platform API exist.
            // Otherwise the call does nothing.
            if (AppWindowsManager.MainWindow != null && AppWindowsManager.MainWindow.PlatformDependedWindowApi != null)
                AppWindowsManager.MainWindow.PlatformDependedWindowApi.IAppMainWindow_SetAppCaption(ch, fname);
        }

        public virtual bool CheckAndShowLimitMessage(bool dvbfunction)
        {
            // The billing check takes no arguments, so the result is the same whatever dvbfunction
            // is.
            return CPC.PlatformDepended.AppBilling.CheckAndShowLimitMessage();
        }

        public virtual void Dlg_OnRecordErrorMessage(ERecordResult rr, string fname)
        {
            Dialogs.ShowRecordErrorMessage(rr, fname);
        }

        public virtual void Dlg_SpeedResult(int frames, int durationMS, int scale100ms)
        {
            Dialogs.ShowSpeedResult(frames, durationMS, scale100ms);
        }

        public virtual void Dlg_ErrorText(string error)
        {
            Dialogs.ErrorMessageBox(error);
        }

        public virtual void ShowOptionsAfterError(CpcApi2.EOptionsPages page)
        {
            // The page is converted through its integer value, so both enums must use matching
            // numeric values for each page.
            Dialogs.ShowOptionsAfterError((CPC.PlatformDepended.EOptionsPages)(int)page);
        }

        public virtual void Dlg_MessageBox(string caption, string text, SimpleEventHandler ev)
        {
            Dialogs.MessageBox(caption, text, ev);
        }

        public virtual void Dlg_NotSupportError(bool ac3, string typeOrNull)
        {
            Dialogs.ShowNotSupportError(ac3, typeOrNull);
        }

        public virtual void Dlg_OnReminder(SReminderParams p)
        {
            Dialogs.ShowReminder(p);
        }

        public virtual void Dlg_OnNewNetworkChannel(Channel channel)
        {
            Dialogs.OnNewNetworkChannel(channel);
        }

        public virtual void Dlg_OnClipDownload(string url)
        {
            Dialogs.OnClipDownload(url);
        }

        /// <summary>
        /// Gives the same answer as GetChannelListStateIsAllChannels, which reads the playback
        /// window's channel list state.
        /// </summary>
        public virtual bool GetUIChListStateIsAllChannels()
        {
            return GetChannelListStateIsAllChannels();
        }

        public virtual bool Engines_IsChromecastEnabled()
        {
            return CPC.PlatformDepended.Chromecast.IsEnabled();
        }

        public virtual int GetCodecsPossible()
        {
            // Reports zero as the codec value.
            return 0;
        }

        public virtual bool IsUseGlobalVolume()
        {
            // Global volume everywhere except Google TV.
            return !GlobalUI.IsGoogleTV;
        }

        public virtual int GetDefaultVolume()
        {
            // New sessions start at the audio engine's maximum volume.
            return CPC.Engines.Audio.MAX_VOLUME;
        }

        public virtual Stream CreateStreamWithLocalizationText(string name)
        {
            return API.AppResources.CreateStreamFromTextResources(name);
        }

        public virtual LanguageID GetLocDefaultLanguageID()
        {
            return Loc.DefaultLanguageID;
        }

        public virtual string Get2CharsIDOfLocalization()
        {
            return Loc.Lng2ID;
        }

        public virtual ChList.Node FindNodeInTrees(Channel ch)
        {
            return ChList.TreesManager.FindChannelNodeByChannel(ch);
        }

        public virtual void CloseApp()
        {
            // Shows the close-application dialog rather than ending the process directly.
            PopupDialogs.MessageBox.CloseApplicationDialog();
        }

        public virtual void Sleep()
        {
            SystemFunctions.Sleep();
        }

        public virtual void System_PowerOff(bool IsNeedDialog)
        {
            SystemFunctions.PowerOff(IsNeedDialog);
        }

        public virtual void Hibernate()
        {
            SystemFunctions.Hibernate();
        }

        /// <summary>
        /// No external remote control manager here; the actions list gets the keys itself.
        /// </summary>
        public virtual void SendRemoteControlKey(string key)
        {
        }

        public virtual void System_TryRunAceStreamEngine()
        {
            SystemFunctions.TryRunAceStreamEngine();
        }

        public virtual IntPtr GetMainWinHandleForEngineStart()
        {
            // Engine start uses the same main window handle that dialogs use.
            return CPC.PlatformDepended.Application.GetMainWinHandleForDialogs();
        }

        public virtual IUIPlayerForProgEngineManager CreatePlayerForProgEngineManager(CPC.Engines.ProgEngine.MeldaTraGraph en, CPC.Engines.ProgEngine.IEnginePlatformApi api)
        {
            return new UIC.Engines.UIPlayerForProgEngineManager(en, api);
        }

        public virtual void OnFinishFilePlayback(GraphID graphID)
        {
            Actions.UICActionsHelperFunctions.DoAfterFinishFile(graphID);
        }

        public virtual void AddCustomMetaProviders(List<MetaProvider> list)
        {
            CpcEnginesCustomManager.Current.AddCustomMetaProviders(list);
        }

        public virtual void GetForcedDevices(List<DeviceIDWT> forceEnabledList)
        {
            CpcEnginesCustomManager.Current.GetForcedDevices(forceEnabledList);
        }

        public virtual string GetRecordDirectoryAndAsk()
        {
            return CPC.PlatformDepended.FileSystem.GetRecordDirectoryAndAsk();
        }

        public virtual List<string> GetRecordDirectories()
        {
            // Only one record directory is reported: the currently configured record path.
            return new List<string>() { EnginesSettings.Record.RecordPath };
        }

        public virtual Dictionary<string, string> GetMediaStoreApiFiles()
        {
            // The mapping comes straight from the file system layer's media store folder list.
            return CPC.PlatformDepended.FileSystem.GetMediaStoreApiFolders();
        }

        public virtual bool IsWiFiOrCable()
        {
            // Always reports a Wi-Fi or cable connection.
            return true;
        }

        public virtual void ErrorBeep()
        {
            // Plays the same error sound as DoScanProviders does when no source could start.
            UiSounds.PlayError();
        }
    }
}
