/*
 * Drives the application lifecycle on top of CpcMainLifeCycle. OnResume picks a startup way: set a
 * channel, show a menu, or nothing. First-run checks and launch parameters may change that way
 * before PauseResumeUiStateManager acts on it. Pause and stop save state, then either keep a
 * background channel or stop playback. DoCloseApplication waits for an asynchronous EPG save when
 * one is needed, and CloseAppOnFinishEvent then tears everything down. PauseResumeUiStateManager
 * holds the restored-channel, external-player and background flags that link these callbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CPC;
using CPC.Customization;
using CPC.Engines;
using static CPC.Engines.Main;
using CPC.Engines.ProgEngine;
using CPC.Engines.Settings;
using CPC.Engines.Storage;
using static CPC.PlatformDepended;
using ExchangeHub;
using Providers;
using ProvidersEngine;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.LeftSide;
using UIC.Managers;
using UIC.MultiChannel;
using UIC.PlatformDepended;
using UIC.PopupDialogs;

namespace UIC.LifeCycle
{
    
    public partial class MainLifeCycle : CpcMainLifeCycle
    {
        /// <summary>
        /// Resolved on every access, so it follows whatever AppWindowsManager.MainWindow currently
        /// is.
        /// </summary>
        AppWindow StartupAppWindow { get { return AppWindowsManager.MainWindow; } }
        
        public bool	bForceTotalExit = false;
        /// <summary>
        /// Only the first OnResume reads this as true, and that is what lets it choose SetChannel
        /// over SetOneOfMenus.
        /// </summary>
        bool	    _FirstResume = true;
        
        public MainLifeCycle()
        {
            bForceTotalExit = false;
        }

        public virtual void LoadOsDependedSettings() { }

        public virtual void OnCreate(bool bIsFirstStartWithoutOldState)
        {
            bForceTotalExit = false;

            PauseResumeUiStateManager.FirstInit(bIsFirstStartWithoutOldState);
        }

        public virtual void Preinitialization2(bool first)
        {
            UicCPCMainManager.Preinitialization(first);
            CPC.Loc.Init(CPC.Loc.DEFAULT_LANG);
        }
        
        public override void OnStart()
        {
            // Runs before anything else in start; its static guard means repeated OnStart calls
            // adjust nothing further.
            PreinitAudio();

            Tools.StartupLog.stWriteLine("Preloading native libs");

            System.Console.WriteLine("After api preload");
   
            TaskManager._m.NewVersionNotificator.Init(CPC.Customization.Manager.Current.OnVersionFromSiteEvent);
            // Version notifications and parental-control prompts are wired before base.OnStart, so
            // both are in place while the base start runs.
            ParentControlBC._m.Init(EPG.EpgInstance.MainStorage, OnAskParentControlPasswordShowDialog);

            base.OnStart();

            PauseResumeUiStateManager.OnAppStart();

            // A failed device check starts closing the app, but OnStart does not return and still
            // initializes the color controller.
            if (!CPC.Customization.Manager.Current.CheckDevice() )
            {
                System.Console.WriteLine("CheckDevice close");
                _m.DoCloseApplication();
            }

            Managers.VideoColorsController.Init();
        }

        public static void OnAskParentControlPasswordShowDialog(BaseTypes.ChannelID channelID, object tag, ParentControlBC.AfterShowAskPasswordDialog proc)
        {
            DlgPanelInitParams p = new DlgPanelInitParams();
            
            // On OK, the supplied callback runs first; then a non-null tag is cast to
            // SetChannelParams and that channel is set.
            p.PopupOKEvent = delegate
            {
                if (proc != null)
                {
                    proc();
                }

                if (tag != null)
                {
                    Main.SetCurrentChannel((SetChannelParams)tag);                    
                }
            };

            AppWindowsManager.DefaultDialogWindow.RaisePopupDlgPanel(ELeftSideMode.ParentControl, p);
        }

        void OnResume2(ref EStartupWay startupWay)
        {
            // None means an earlier step already took over startup, so the first-run checks are
            // skipped.
            if (startupWay == EStartupWay.None) return;
                        
            bool	bNoChannelsForIntroTv  = Options.IsFirstStart();
            // This counts as empty only when a channel list exists, it has no channels and no
            // provider offers VOD; the hide flag below turns this trigger off.
            bool    bNotChannelsForAllTime = (ChList.ChannelList._m != null && ChList.ChannelList._m.IsEmptyList() && Providers.ProvidersManager._m.IsEmptyVods());
            
            if (CPC.Customization.Manager.Current.IsHide(BaseCustom.EHideFlags.Vostok_TVSourcesOnStartIfNoChannels))
                bNotChannelsForAllTime = false;

            // The wait flag stays false until the state manager finishes its first resume, and
            // again after its own OnPause. First-run screens can therefore appear only then.
            if (!PauseResumeUiStateManager.bInitedButWaitSomeExternalActivity && (bNoChannelsForIntroTv || bNotChannelsForAllTime))
            {                
                if (!CPC.Customization.Manager.Current.IsHide(BaseCustom.EHideFlags.TvSourcesOnFirstStart))
                {
                    // When the customization shows the TV sources screen, startupWay is cleared so
                    // no channel or menu replaces it.
                    if (CPC.Customization.Manager.Current.OnShowTvSources(BaseTypes.DeviceID.Empty()))
                        startupWay = EStartupWay.None;
                }
                else
                {
                    ELeftSideMode mode = ELeftSideMode.Menu;
                    // A customization that picks its own first panel keeps startupWay; otherwise
                    // the main menu opens and the startup way becomes None.
                    if (!CPC.Customization.Manager.Current.IsCustomFirstPanelAfterStart(ref mode))
                    {
                        StartupAppWindow.IUIMainApi_SwitchMode(mode, RightSide.ERightSideMode.NoneExt2, new DlgPanelInitParams(EMenuMode.MainMenu));
                        startupWay = EStartupWay.None;
                    }
                }

                // The provider refresh runs in both branches whenever a first-run trigger fired.
                InternetTVProviderType.UpdateProvidersAfterNewListFile();
            }
        }
        
        void OnResume4()
        {
            UicCPCMainManager.OnResume();
            AppWindowsManager.ModalDialogWindow.OnResume();
        }
        
        public override void OnResume()
        {
            API.DisplayPlatformApi.ApplyLockOrientation(Managers.LockOrientation.CurrentMode);

            CpcOwnerInUIC.g_CpcOwnerApi.OnResume();
            
            // Example: the first resume with a left-side manager gives SetChannel; a later resume,
            // or one with no left-side manager, gives SetOneOfMenus.
            EStartupWay startupWay = (StartupAppWindow.LeftSideManager != null && _FirstResume) ? EStartupWay.SetChannel : EStartupWay.SetOneOfMenus;
            _FirstResume = false;

            base.OnResume();

            PopupUniqCheck.UniqCheckReset();

            OnResume2(ref startupWay);

            if (AppParamsProcessor._m.IsParamsPresent())
            {
                // Launch parameters get the last chance to change startupWay before the state
                // manager acts on it.
                AppParamsProcessor._m.TryPlay(StartupAppWindow, ref startupWay);
            }

            OnResume4();

            PauseResumeUiStateManager.OnAppResume(startupWay, StartupAppWindow);

            Managers.VideoColorsController.OnResume();
        }

        public void OnRestart()
        {
            // Windows are reset only when no channel kept playing in the background.
            if (!PauseResumeUiStateManager.bChannelInBackgroundIsStillAlive )
            {
                AppWindowsManager._m.OnReset();
            }
        }

        public override void OnPause()
        {
            Managers.VideoColorsController.OnPause();
            API.UiSounds.OnAppPause();
            // Colors, UI sounds and crash protection are notified before the base pause runs.
            Main.CrashChannelProtection.OnAppExit();
            
            base.OnPause();
            UicCPCMainManager.OnPause();
            AppWindowsManager._m.OnPause();
        }

        public void DoCloseApplication()
        {            
            System.Console.WriteLine(".CloseApplication");

            AppWindow w = AppWindowsManager.MainWindow;
            // The waiting cursor shows only if a main window exists.
            if(w != null) w.MouseManager.SetWaitingCursor(true);

            if (CpcEnginesOptions.bLogEnabled)
            {
#pragma warning disable 4014
                if (CPC.PlatformDepended.SystemFunctions != null) CPC.PlatformDepended.SystemFunctions.DumpAndroidLogToFile();
#pragma warning restore 4014
            }

            bForceTotalExit = true;
            Main.Stop(true);

            ProgEngineWrapperManager.Done();

            if (ProgTVMultiChannelManager._m != null)
                ProgTVMultiChannelManager._m.CloseAllPanels();

            CPC.Engines.Main.OnExit();
            TaskManager._m.StopAllExcludeSave();

            // Unsaved EPG data is saved by an async task whose finish event closes the app. If the
            // task manager refuses the task, the close happens at once; with nothing to save, it
            // happens directly.
            if (EPG.EpgInstance.MainStorage.IsNeedSave())
            {
                AppWindowsManager._m.SaveAndExit();
                List<Task> a = new List<Task>();
                AsyncEpgBaseSaving t = new AsyncEpgBaseSaving();
                t.OnFinishEvent += CloseAppOnFinishEventAsync;
                a.Add(t);

                if (!TaskManager._m.AddTasks(a))
                {
                    CloseAppOnFinishEvent();
                }
            }
            else
            {
                CloseAppOnFinishEvent();
            }
           
        }

        void CloseAppOnFinishEventAsync()
        {
            System.Console.WriteLine(".Async CloseApplication");
            
            // The finish event is routed through Sync.UIRunAsync, so the close runs there rather
            // than inside the task callback.
            Sync.UIRunAsync(() =>
            {           
                CloseAppOnFinishEvent();
            });
        }

        void CloseAppOnFinishEvent()
        {     
                        
            // The full pause sequence runs first; the current channel is then cleared unless a
            // background channel is still alive.
            OnPause();

            if (!PauseResumeUiStateManager.bChannelInBackgroundIsStillAlive)
                Main.DnSetChannelOrFile(null, null);


            AppWindowsManager._m.OnClose();

            ChList.ChannelList._m.SaveIfNeed();
            EPG.EpgInstance.MainStorage.SaveAll("CloseAppOnFinishEvent");

            // base.OnStop is called instead of this class's OnStop, which skips the stop-mode
            // switch; the state manager is told Uknown explicitly afterwards.
            base.OnStop();

            Stop();

            PauseResumeUiStateManager.OnAppStop(EStopMode.Uknown);       
        }
                                 
        
        public override void OnStop()
        {
            base.OnStop();
            // The parental-control password resets on every stop, so it must be entered again
            // after returning.
            ChList.ChListOptions.g_ParentControl.ResetCurrentPassword();

            // Uknown stops playback and closes multi-channel panels. Channel only suspends the
            // windows so that the channel keeps running. Any other mode just notifies the state
            // manager.
            EStopMode stopMode = PlaybackEnginesManager.GetStopMode();

            switch (stopMode)
            {
                case EStopMode.Uknown:
                    Main.Stop(true);
                    if (ProgTVMultiChannelManager._m != null)
                        ProgTVMultiChannelManager._m.CloseAllPanels();
                    break;

                case EStopMode.Channel:
                    AppWindowsManager._m.OnSuspend();                                        
                    break;
            }

            PauseResumeUiStateManager.OnAppStop(stopMode);
            // The channel is cleared after the state manager has recorded the stop mode, and only
            // for Uknown.
            if (stopMode == EStopMode.Uknown)
                Main.DnSetChannelOrFile(null, null);
        }

        /// <summary>
        /// Reached statically by the state manager and the helpers, which dereference it; it stays
        /// null until assigned.
        /// </summary>
        public static MainLifeCycle _m = null;
        public static bool          IsStarted = false;
        
        public virtual bool StartApp(UicCPCMainManager.Parameters p, ProvidersEngine.IInitProgress ip)
        {
            // IsStarted stays true until Stop clears it.
            IsStarted = true;
            
            CPC.Customization.Manager.Current.OnAfterEngineInit();
            
            return true;
        }
        
        protected virtual void Stop()
        {
            IsStarted = false;
            // Shutdown order: scheduler, engine manager, temp files, the FinalStop hook, and
            // platform termination last.
            CPC.Scheduler.CPCScheduler._m.Done();
            CPC.UicCPCMainManager.Stop();
            NoPCLImp.PclFileImp.ClearTempIfPossibleForSomeOSs();
            FinalStop();
            CPC.PlatformDepended.Application.FinalTerminateApp();
        }
        
        protected virtual void FinalStop() { }

        #region Bad SChannel Start
        
        public static bool IsCheckBadStart()
        {            
            return Tools.StartupLog._m2 == null;
        }        
        #endregion

        protected void InitPresetsFile()
        {
            NoPCL.PclFile f = UicCPCMainManager.GetPresetsFileName();

            try {
                // The presets file is written from the bundled text resource only when absent, so
                // an existing file is never overwritten. Failures are only logged.
                if (!f.IsExists())
                {                    
                    string presetsTxt = API.AppResources.ReadTextResource(IAppResources.TxtAudioEqPresets);
                    f.WriteAllTextEnc(presetsTxt, System.Text.Encoding.UTF8);
                    f.AfterCloseLastStream();
                }
            }
            catch(Exception e)
            {
                CPC.UILog.Log("InitPresets Ex: " + e.ToString());
            }
        }

        #region unlock audio
        static bool g_ = true;
        public void PreinitAudio()
        {
            
            // The static flag limits the change to once per process, even though
            // PauseResumeUiStateManager.OnResume can call OnStart again. The change shifts two
            // characters of Helper.MyMap, which must hold at least six characters.
            if(g_)
            {
                char[] b = CPC.Engines.ProgEngine.Helper.MyMap.ToArray();                
                b[4] = (char)(b[4] + 1);
                b[5] = (char)(b[5] - 2);
                CPC.Engines.ProgEngine.Helper.MyMap = new string(b);
                g_ = false;
                 
            }
        }
        #endregion
    }


    /// <summary>
    /// Keeps UI restore state across pause, stop, resume and external-player round trips. It tracks
    /// whether the channel was already restored, whether a channel plays in the background, and
    /// which panel modes to bring back.
    /// </summary>
    public class PauseResumeUiStateManager
    {
        public enum ETrySetLastChannelMode: int
        {
            FromAppStart,
            AfterOptionsChanges,
        }

        /// <summary>
        /// Assigned on each OnAppResume; methods that dereference it assume a resume has already
        /// happened.
        /// </summary>
        AppWindow _StartupAppWindow = null;
        /// <summary>
        /// Set true at the end of OnAppResume and cleared by OnPause. While it is true,
        /// TrySetLastChannel opens no startup menu and MainLifeCycle skips first-run screens.
        /// </summary>
        bool _bInitedButWaitSomeExternalActivity = false;
        bool _bBeforeExternalPlayerProcessed = false;
        bool _bIsFirstStartWithoutOldState = true;
        bool _bChannelRestored = false;
        bool _bChannelInBackgroundIsStillAlive = false;
        bool _bBackAfterExternalPlayer = false;
        /// <summary>
        /// Both saved panel modes are captured at stop only when a background channel survives, and
        /// they are re-applied on the next restore.
        /// </summary>
        ELeftSideMode   _SaveForBackground_LeftPanelMode  = ELeftSideMode.Uknown;
        RightSide.ERightSideMode _SaveForBackground_VideoPanelMode;
        /// <summary>
        /// Records that OnPause here ran the lifecycle pause and stop itself, so OnResume knows to
        /// replay start and resume.
        /// </summary>
        bool _bPaused = false;

        public bool bInitedButWaitSomeExternalActivity { get { return _bInitedButWaitSomeExternalActivity; } }
        public bool bChannelInBackgroundIsStillAlive { get { return _bChannelInBackgroundIsStillAlive; } }

        public void FirstInit(bool bIsFirstStartWithoutOldState)
        {
            _bIsFirstStartWithoutOldState = bIsFirstStartWithoutOldState;
            _bChannelRestored = false;

            _bBackAfterExternalPlayer = false;        
        }



        #region Pause/Resume manage

        public void OnPause()
        {
            // Acts only after a completed resume and when the window is not in TvWindow
            // fullscreen; it then drives a full lifecycle pause and stop.
            if (_bInitedButWaitSomeExternalActivity && AppWindowsManager.MainWindow.PlatformDependedWindowApi.IAppMainWindow_GetFullscreenMode() !=
                EAppMainWindowFullScreenMode.TvWindow)
            {                
                MainLifeCycle._m.OnPause();
                MainLifeCycle._m.OnStop();                
                
                _bPaused = true;
                _bInitedButWaitSomeExternalActivity = false;
            }
        }

        public void OnResume()
        {
            if (_bPaused)
            {
                _bPaused = false;

                // Example: a resume in TvWindow mode clears _bPaused but restarts nothing.
                if (AppWindowsManager.MainWindow.PlatformDependedWindowApi.IAppMainWindow_GetFullscreenMode() !=
                     EAppMainWindowFullScreenMode.TvWindow)
                {                    
                    MainLifeCycle._m.OnStart();
                    MainLifeCycle._m.OnResume();
                }
            }
        }

        public void OnAppStart()
        {
            if (_bChannelInBackgroundIsStillAlive || _bBackAfterExternalPlayer)
            {
                // A restore at start happens only for a first start without old state, and only if
                // a background channel or external-player return is pending.
                if(_bIsFirstStartWithoutOldState) RestoreLastChannelOrSetMainMenu();
            }
        }

        public void OnAppStop(EStopMode sm)
        {            
            // Every stop mode other than Uknown counts as background playback.
            _bChannelInBackgroundIsStillAlive = (sm != EStopMode.Uknown);
            if (!_bChannelInBackgroundIsStillAlive)
                _bChannelRestored = false;
            else
            {
                _SaveForBackground_LeftPanelMode = _StartupAppWindow.IUIMainApi_GetMenuMode();                
                _SaveForBackground_VideoPanelMode = _StartupAppWindow.IUIMainApi_VideoPanel_GetMode();                
            }            
        }

        public void OnAppResume(EStartupWay startupWay, AppWindow StartupAppWindow)
        {
            _StartupAppWindow = StartupAppWindow;

            // After an external player, the resume always restores the channel. If the UI was
            // already initialized and no menu is showing, the channel list opens first.
            if (_bBeforeExternalPlayerProcessed)
            {                
                if (_bInitedButWaitSomeExternalActivity && !IsDisableNeedSetChannelOnResume())
                {
                    StartupAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.ChannelList_TvRadio, RightSide.ERightSideMode.NoneNone, new DlgPanelInitParams());
                }

                startupWay = EStartupWay.SetChannel; 
            }

            _bBeforeExternalPlayerProcessed = false;

            // A visible menu with no video or radio panel turns a menu startup into a channel
            // restore.
            if (startupWay == EStartupWay.SetOneOfMenus && IsDisableNeedSetChannelOnResume())
                startupWay = EStartupWay.SetChannel;

            switch (startupWay)
            {
                case EStartupWay.SetChannel:
                    RestoreLastChannelOrSetMainMenu();
                    break;
                case EStartupWay.SetOneOfMenus:
                    SetStartupMenu();
                    break;

                case EStartupWay.None:
                    break;
            }

            _bInitedButWaitSomeExternalActivity = true;
        }
        #endregion

        #region External activity manage
        public void BeforeExternalPlayer()
        {
            _bBeforeExternalPlayerProcessed = true;
        }

        public void OnExternalPlayerActivityResult()
        {
            PlaybackEnginesManager.OnExternalPlayerActivityResult();
            _bBackAfterExternalPlayer = true;
            _bChannelRestored = false;
        }
        #endregion

        void RestoreLastChannelOrSetMainMenu()
        {
            System.Console.WriteLine("RestoreLastChannelOrSetMainMenu");

            // On a repeat call, a surviving background channel only gets its saved panel modes
            // back if the video panel changed; otherwise the call is just logged.
            if (_bChannelRestored)
            {
                if (_bChannelInBackgroundIsStillAlive)
                {
                    if (_StartupAppWindow.IUIMainApi_VideoPanel_GetMode() != _SaveForBackground_VideoPanelMode )
                    {                            
                        _StartupAppWindow.IUIMainApi_SwitchMode(_SaveForBackground_LeftPanelMode, _SaveForBackground_VideoPanelMode, new DlgPanelInitParams());
                    }
                } else
                {
                    CPC.UILog.Log("Second try to restore channel.");
                }
            }
            else
            {
                try
                {
                    RemoteControlPosition.Load();
                    if (Options.SetLastChannelOnStartMode == Options.ESetLastChannelMode.SetFirstChannelInList)
                    {
                        RemoteControlPosition.SetFirstChannelInList();
                    }

                    _StartupAppWindow.ChannelListState.RestoreState3();

                    ELeftSideMode mode = ELeftSideMode.Menu;
                    if (!CPC.Customization.Manager.Current.IsCustomFirstPanelAfterStart(ref mode))
                    {
                        TrySetLastChannel(ETrySetLastChannelMode.FromAppStart);
                    }
                }
                catch (Exception e)
                {
                    CPC.UILog.Log("Error! RestoreState crash:" + e.ToString());
                }

                // The channel is marked restored even if the restore threw, so no retry happens
                // until a plain stop or an external-player result clears the flag.
                _bChannelRestored = true;
            }
        }

        public void TrySetLastChannel(ETrySetLastChannelMode mode)
        {
            bool	bSetMenu = true;

            bool	bNoNeedSetChannelByWasChannelMode = Options.SetLastChannelOnStartMode != Options.ESetLastChannelMode.SetLastChannel
                && Options.SetLastChannelOnStartMode != Options.ESetLastChannelMode.ChannelList;

            // Example: a first start without old state, no registration, FromAppStart and mode
            // SetLastChannel gives false on every branch, so no channel is set. An external-player
            // return sets one regardless.
            if ((!(Options.g_NeedRegistrationAfterStart || !(mode == ETrySetLastChannelMode.AfterOptionsChanges || bNoNeedSetChannelByWasChannelMode))
                || !_bIsFirstStartWithoutOldState) || _bBackAfterExternalPlayer)
            {
                if (Main.CrashChannelProtection.IsNoCrashOnLastChannel())
                {
                    bool bTVMode;
                    ChList.Node node = RemoteControlPosition.GetNode(out bTVMode);

                    if (node != null)
                    {                                                
                        var svpar = new SetChannelParams(node, true);
                        svpar.Condition = SetChannelParams.ECondition.AlwaysRunningTryAgain;                        
                        // bSetMenu stays true when no node is found or the channel could not be
                        // set.
                        bSetMenu = !Main.SetCurrentChannel(svpar).IsGood;

                        _StartupAppWindow.ChannelListState.SetAllChannelsMode(bTVMode);
                    }
                } else
                {
                    CPC.UILog.Log("Skip setchannel. Crash in last time.");
                }
            }

            // The startup menu opens only when no channel was set and the resume has not yet
            // completed.
            if (bSetMenu && !_bInitedButWaitSomeExternalActivity)
            {
                SetStartupMenu();
            }

            // The external-player return is consumed here, so it affects only one call.
            _bBackAfterExternalPlayer = false;
        }

        public bool IsDisableNeedSetChannelOnResume()
        {
            ELeftSideMode mode = ELeftSideMode.None;

            try
            {
                if (_StartupAppWindow != null)
                {                    
                    mode = _StartupAppWindow.IUIMainApi_GetMenuMode();

                    RightSide.ERightSideMode video = _StartupAppWindow.IUIMainApi_VideoPanel_GetMode();
                    // Video or radio panels override the menu mode, so they count as no menu.
                    if (video == RightSide.ERightSideMode.Video2 || video == RightSide.ERightSideMode.RadioOnRight || 
                        video == RightSide.ERightSideMode.RadioOnTop2)
                        mode = ELeftSideMode.None;
                }
            }
            catch
            {

            }
            
            // Errors from the window calls are swallowed and end up as "no menu", which returns
            // false.
            return mode != ELeftSideMode.None && mode != ELeftSideMode.Uknown;
        }

        private void SetStartupMenu()
        {
            if (_StartupAppWindow.LeftSideManager == null)
                return;

            ELeftSideMode	curMode = _StartupAppWindow.LeftSideManager.LeftSideMode;

            // Nothing changes while TV sources show on either side.
            if (_StartupAppWindow.LeftSideManager != null && (_StartupAppWindow.LeftSideManager.LeftSideMode == ELeftSideMode.TvSources2 || _StartupAppWindow.RightSideManager.RightSideMode == RightSide.ERightSideMode.RightTvSources))
            {
            } else
            {
                // Starts from the root history entry. Priority, first match wins: a registration
                // prompt delayed by one second with the panel unchanged, then the channel list,
                // then VOD.
                AppWindows.MenuHistory.Item	history = MenuHistory.Item.Root(_StartupAppWindow);

                if (_StartupAppWindow.RightSideManager != null)
                {
                    if(history.RightSideMode == RightSide.ERightSideMode.NoChange && _StartupAppWindow.RightSideManager.RightSideMode == RightSide.ERightSideMode.Unknow)
                        history.RightSideMode = RightSide.ERightSideMode.NoneExt2;
                }
                

                if (Options.g_NeedRegistrationAfterStart)
                {
                    System.Threading.Tasks.Task.Run(delegate
                    {
                        System.Threading.Thread.Sleep(1000);
                        Sync.UIRunAsync(AppBilling.RaiseUpgrateToPro);
                    });

                } else if (Options.SetLastChannelOnStartMode == Options.ESetLastChannelMode.ChannelList ||
                    (MenuHistory.Item.IsChannelListPossibleAfterStartup()))
                {
                    history.MenuPanelMode = ELeftSideMode.ChannelList_TvRadio;                                        
                    history.RightSideMode = RightSide.ERightSideMode.NoChange;
                    
                } else if (_StartupAppWindow.LeftSideManager != null && _StartupAppWindow.LeftSideManager.MoviesMode.bIsVODDialog)
                {
                    history.MenuPanelMode = ELeftSideMode.VOD;

                    history.RightSideMode = RightSide.ERightSideMode.NoneNone;
                    
                }

                _StartupAppWindow.IUIMainApi_SwitchMode(history.MenuPanelMode, history.RightSideMode, history.DlgPanelInitParams);

                if (history.MenuPanelMode == ELeftSideMode.ChannelList_TvRadio)
                {
                    // Focus moves to the first item only when the channel list was chosen.
                    _StartupAppWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.FocusToFirstItem);
                }
            }       
        }
    }    
}
