/*
 * Builds the set of actions the current platform and options allow, and resolves keyboard keys,
 * remote-control key names and command-line aliases to those actions. It also stores each action's
 * key bindings in a binary file. Init fills the list through InitList, then Load reads the
 * bindings and UpdateKeysCodes passes every bound key to MyKeycodes. Lookups scan _ActionsList in
 * insertion order, so the first matching action wins. Menu hotkey actions sit in a separate
 * dictionary keyed by keycode, and TryExecuteByKeycode consults it only after no regular action
 * claims the key. The static _m instance and the static hooks are shared process-wide.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ChList;
using UIC.Actions;
using UIC.Actions.Items;
using CPC;
using CPC.Engines;
using CPC.Customization;
using NoPCL;
using UIC.AppWindows;
using UIC.LifeCycle;
using static UIC.PlatformDepended.API;
using System.IO;
using Tools;
using UIC.Actions.MenuHotKeysActions;

namespace UIC.Actions
{
    public class ActionsManager
    {
        /// <summary>
        /// Raised by TryDoUiZoom with the same flag the caller passed in.
        /// </summary>
        public delegate void UiZoomHandler(bool plus);
        /// <summary>
        /// DoGlobalKeyHookEvent returns this handler's result, or false when no handler is set.
        /// </summary>
        public delegate bool GlobalKeyHookEventHandler(MyKeycode code, bool isDown);
        /// <summary>
        /// ExecuteActionByCommandLineOrRc calls this with the trimmed, lower-cased name in both
        /// remote and command-line modes; returning true stops all further matching and makes that
        /// method return true.
        /// </summary>
        public delegate bool GlobalRcKeyHookEventHandler(string rckey);
        /// <summary>
        /// This is a plain delegate field rather than an event, so assigning to it replaces any
        /// earlier handler.
        /// </summary>
        public static ActionsManager.GlobalKeyHookEventHandler GlobalKeyHookEvent = null;
        public static bool DoGlobalKeyHookEvent(MyKeycode code, bool isDown)
        {
            if (GlobalKeyHookEvent != null) return GlobalKeyHookEvent(code, isDown); return false;
        }
        public static ActionsManager.GlobalRcKeyHookEventHandler GlobalRcKeyHookEvent = null;

        public static event UiZoomHandler UiZoom = null;

        /// <summary>
        /// Returns false when nothing is subscribed, so the caller can handle the zoom some other
        /// way.
        /// </summary>
        public static bool TryDoUiZoom(bool plus)
        {
            if (UiZoom == null) return false;
            UiZoom(plus);
            return true;
        }

        public ActionsManager()
        {
            // Remote-control keys from the engine are matched against each action's RcKey, not
            // against its command alias; only the instance in _m (the desktop may replace it) takes them.
            StaticEngineEvents.OnRemoteControl += key => { if (_m == this) ExecuteActionByCommandLineOrRc(key, "", true); };
        }

        /// <summary>
        /// Returns the live list itself, not a copy, so callers see and can change the manager's
        /// actions.
        /// </summary>
        public List<BaseAction> ActionsList { get { return _ActionsList; } }

        /// <summary>
        /// Order matters: every Find and Execute method scans from the start and returns the first
        /// action that matches.
        /// </summary>
        protected List<BaseAction> _ActionsList = new List<BaseAction>();
        /// <summary>
        /// Keyed by hotkey; InitList fills it with indexer assignment, so a later hotkey with the
        /// same Key replaces an earlier one.
        /// </summary>
        protected SortedDictionary<MyKeycode, BaseMenuHotKeyAction> _MenuActionList = new SortedDictionary<MyKeycode, BaseMenuHotKeyAction>();
        /// <summary>
        /// Runs only while the list is empty. The no-TV UI flag gives a short fixed list and leaves
        /// _MenuActionList empty. Otherwise the list is assembled from capability and platform
        /// flags, and the order of additions sets lookup priority for shared keys.
        /// </summary>
        protected virtual void InitList()
        {
            if (_ActionsList.Count > 0) return;


            if (GlobalUI.bNoProgTVUI)
            {
                _ActionsList.AddRange(new BaseAction[]
                {
                    new TogglePause(),
                    new Mute(),
                    new VolumeDown(),
                    new VolumeUp(),
                    
                    new ChannelPlus(),
                    new ChannelMinus(),

                    new ContextMenu()
                });
            }
            else
            {
                // True unless the HideTvModeOnlyRadio hide flag is set; it gates subtitles, the
                // zoom, ratio and brightness group, and the info, guide, list and history group.
                bool iHTVOnlyRadio = !Manager.Current.IsHide(BaseCustom.EHideFlags.HideTvModeOnlyRadio);
                _ActionsList.AddRange(new BaseAction[]
                {
                    new TogglePause(),
                    new SetPause(),
                    new SetPlay(),
                    new TimeshiftStart(),
                    new TimeshiftLeft(),
                    new TimeshiftRight(),
                    new TimeshiftEnd(),
                    new Stop(),

                    new Mute(),
                    new VolumeDown(),
                    new VolumeUp(),
                    new SwitchAudioTrack()
                });
                if(iHTVOnlyRadio) _ActionsList.Add(new SubtitlesAction());
                _ActionsList.Add(new FavoriteStateSwitch());

                _ActionsList.Add(new ToggleDislike());

                _ActionsList.Add(new ChannelPlus());
                _ActionsList.Add(new ChannelMinus());
                _ActionsList.Add(new LastChannel());
                if (GlobalCPC.bSupportMultiChannel2)
                {
                    _ActionsList.Add(new PIP());
                }
                _ActionsList.Add(new PageUp());
                _ActionsList.Add(new PageDown());

                if (iHTVOnlyRadio)
                {
                    _ActionsList.AddRange(new BaseAction[]
                   {
                        new ZoomIn(),
                        new ZoomOut(),
                        new Zoom(),
                        new SwitchRatio(),
                        new SwitchLetterBox()
                   });
                    if (GlobalUI.bIsBrightnessPossible)
                    {
                        _ActionsList.Add(new BrightnessPlus());
                        _ActionsList.Add(new BrightnessMinus());
                    }
                }

                // Recording, VOD download and screenshot are added only when the engine and
                // recording are both possible.
                if (GlobalCPC.IsProgDVBEnginePossible && GlobalCPC.bRecordPossible)
                {
                    _ActionsList.AddRange(new BaseAction[]
                    {
                        new SwitchRecord(),
                        new StartRecord(),
                        new DownloadVOD(),
                        new StopRecord(),
                        new ScreenShot()
                    });

                }

                if (iHTVOnlyRadio)
                {
                    _ActionsList.AddRange(new BaseAction[]
                   {
                    new ChannelInfo(),
                    new SwitchToGuide(),
                    new GuideDescriptionInfo(),
                    new Items.ChannelList(),
                    new ContextMenu(),

                    new SwitchToHistory()
                   });
                    if (GlobalCPC.IsProgDVBEnginePossible)
                    {
                        _ActionsList.Add(new Tetelext());
                    }
                }



               _ActionsList.Add(new UpdateCurrentChannelList());
               
                _ActionsList.Add(new Exit());
                if (GlobalUI.bPossibleSleep) _ActionsList.Add(new Sleep());
                if (GlobalUI.bPossiblePowerOff) _ActionsList.Add(new PowerOff());
                // ProgDVBSwitch is added only on the two Pd_winMedia platforms.
                if (GlobalCPC.CpcPlatform == ECpcPlatform.Pd_winMedia ||
                    GlobalCPC.CpcPlatform == ECpcPlatform.Pd_winMedia2)
                {
                    _ActionsList.Add(new ProgDVBSwitch());
                }

                // Fullscreen goes to all four listed platforms; maximize and minimize only to
                // Pd_winProgdvbOther; the TV window pair to all of them except Pd_winProgdvb.
                if (GlobalCPC.CpcPlatform == ECpcPlatform.Pd_winMedia ||
                    GlobalCPC.CpcPlatform == ECpcPlatform.Pd_winProgdvb ||
                    GlobalCPC.CpcPlatform == ECpcPlatform.Pd_winMedia2 ||
                    GlobalCPC.CpcPlatform == ECpcPlatform.Pd_winProgdvbOther
                    )
                {
                    _ActionsList.Add(new MainAppWindowFullscreen());
                    if (GlobalCPC.CpcPlatform == ECpcPlatform.Pd_winProgdvbOther)
                    {
                        _ActionsList.Add(new MainAppWindowMaximization());
                        _ActionsList.Add(new MainAppWindowMinimization());
                    }
                    if (GlobalCPC.CpcPlatform != ECpcPlatform.Pd_winProgdvb)
                    {
                        _ActionsList.Add(new MainAppWindowTvWindow());
                        _ActionsList.Add(new MainAppWindowTvWindowFullScreenNormal());
                    }
                }

                if (GlobalCPC.CpcPlatform == ECpcPlatform.Pd_android) _ActionsList.Add(new AndroidPip());

                // Explicit navigation actions (OK, cancel, arrows) exist only on these two
                // platforms.
                if (GlobalCPC.CpcPlatform == ECpcPlatform.Pd_winMedia ||
                    GlobalCPC.CpcPlatform == ECpcPlatform.Pd_winProgdvbOther)
                {
                    _ActionsList.Add(new OkAction());
                    _ActionsList.Add(new CancelAction());
                    _ActionsList.Add(new UpAction());
                    _ActionsList.Add(new DownAction());
                    _ActionsList.Add(new LeftAction());
                    _ActionsList.Add(new RightAction());
                }



                // Hotkeys are collected first and then indexed by their Key below.
                List<BaseMenuHotKeyAction> hks = new List<BaseMenuHotKeyAction>();

                if (GlobalCPC.CpcPlatform != ECpcPlatform.Pd_winMedia2)
                {
                    hks.Add(new OpenFileMenuHotKeyAction());
                    hks.Add(new OpenURLMenuHotKeyAction());
                    hks.Add(new FindChannelInListMenuHotKeyAction());
                }
                
                hks.Add(new UicTVSourcesMenuHotKeyAction());
                hks.Add(new UicOptionsMenuHotKeyAction());
                hks.Add(new UicCurrentDeviceOptionsHotKeyAction());
                hks.Add(new SchedulerMenuHotKeyAction());
                hks.Add(new UicRecordInfoMenuHotKeyAction());
                hks.Add(new UpdateMenuHotKeyAction());

                if (GlobalCPC.CpcPlatform == ECpcPlatform.Pd_winMedia)
                {
                    hks.Add(new SwitchToProgDVBMenuHotKeyAction());
                }

                hks.Add(new VodMenuHotKeyAction());

                if (GlobalUI.bPossibleAutoFitAppWindow)
                {
                    hks.Add(new AppWndSize50HotKeyAction());
                    hks.Add(new AppWndSize100HotKeyAction());
                    hks.Add(new AppWndSize150HotKeyAction());
                    hks.Add(new AppWndSize200HotKeyAction());

                    if (GlobalCPC.CpcPlatform != ECpcPlatform.Pd_winMedia)
                    {
                        hks.Add(new AppWndSize2WidthHotKeyAction());
                        hks.Add(new AppWndSize2HeightHotKeyAction());
                    }

                    hks.Add(new AppWndSizeAudoModeHotKeyAction());
                }


                foreach (BaseMenuHotKeyAction hk in hks)
                {
                    // Indexer assignment rather than Add, so a duplicate key overwrites instead of
                    // throwing.
                    _MenuActionList[hk.Key] = hk;
                }
            }

        }

        /// <summary>
        /// Linear search by id that returns the first hit, or null when no action with that id was
        /// registered on this platform.
        /// </summary>
        private BaseAction FindAction(EAction id)
        {
            foreach (BaseAction act in _ActionsList)
            {
                if (act.GetID() == id) return act;
            }
            return null;
        }

        /// <summary>
        /// Matches either the user or the OS binding and, unlike TryExecuteByKeycode, ignores
        /// bGoodForNotPlayback.
        /// </summary>
        public BaseAction FindActionByKeycode(MyKeycode code)
        {
            foreach (BaseAction act in _ActionsList)
            {
                if (act.IsGoodKeyCode(code)) return act;
            }
            return null;
        }

        /// <summary>
        /// Returns false only when the id is not registered; otherwise it returns true whatever the
        /// action does. When no graph exists for graphID, the current graph is used instead.
        /// </summary>
        public bool Execute(EAction id, BaseEngine.GraphID graphID)
        {
            BaseAction ba = FindAction(id);
            if (ba == null) return false;
            UILog.Log("Action: " + ba.GetCaption());
            BaseEngine.Graph gr = Main.GetGraph(graphID);
            if (gr == null) gr = Main.GetCurrentGraph();
            ba.Execute(new BaseAction.ExecuteParam("") { Graph = gr });
            return true;
        }

        /// <summary>
        /// A missing id is only logged; the action runs with no graph set in its parameter.
        /// </summary>
        public void Execute(EAction id)
        {
            BaseAction ba = FindAction(id);
            if (ba == null) { UILog.Log("Action: Execute not found " + id.ToString()); return; }
            UILog.Log("Action: " + ba.GetCaption());
            ba.Execute(new BaseAction.ExecuteParam(""));
        }

        /// <summary>
        /// The result comes from the parameter object, which starts as true, so the call reports
        /// true unless the action sets BoolResult to false.
        /// </summary>
        public bool ExecuteByAlias(string id, string param = "")
        {
            BaseAction ba = FindByAlias(id);
            if (ba == null) return false;
            UILog.Log("Action: " + ba.GetCaption());
            BaseAction.ExecuteParam p = new BaseAction.ExecuteParam(param);
            ba.Execute(p);
            return p.BoolResult;
        }


        /// <summary>
        /// Lets the caller supply its own parameter object and read ObjectResult after the call.
        /// </summary>
        public bool ExecuteByAlias(string id, BaseAction.ExecuteParam p)
        {
            BaseAction ba = FindByAlias(id);
            if (ba == null) return false;
            UILog.Log("Action: " + ba.GetCaption());
            ba.Execute(p);
            return p.BoolResult;
        }

        /// <summary>
        /// Arguments starting with '-' or '/' are switches: the alias is tried first, then the
        /// built-in static commands, and an unknown switch is silently ignored. All other arguments
        /// are collected and opened together as files after every switch has run. fIsNoneCommand
        /// starts as is_external and is cleared by any switch, so only an external call without
        /// switches brings the main window to the front.
        /// </summary>
        public void ExecuteCommandLine(ProvidersEngine.MyDialogOwner parent, string[] args, bool is_external)
        {
            bool fIsNoneCommand = is_external;
            List<string> fl = new List<string>();

            foreach (string s0 in args)
            {
                UILog.Log("Exec cmd line: " + s0);

                // Arguments of zero or one character are skipped, including a bare "-" or "/".
                if (s0.Length <= 1)
                {
                    continue;
                }
                if (s0[0] == '-' || s0[0] == '/')
                {
                    // Only the first colon splits name from parameter, and the parameter is not
                    // trimmed; for example "-ch:1:2" gives s = "ch" and param = "1:2".
                    string s = s0.Substring(1).Trim();
                    int i = s.IndexOf(':');
                    string param = "";
                    if (i >= 0)
                    {
                        param = s.Substring(i + 1);
                        s = s.Substring(0, i);
                    }
                    fIsNoneCommand = false;
                    BaseAction ba = FindByAlias(s);
                    if (ba != null)
                    {
                        ba.Execute(new BaseAction.ExecuteParam(param));
                        continue;
                    }
                    if (DoStaticCommandLinesCmd(s, param)) continue;
                } else
                {
                    fl.Add(s0);
                }
            }
            if (fl.Count > 0) Managers.OpenFilesManager.Do(parent, fl);
           

            if (fIsNoneCommand)
            {
                if (AppWindowsManager.MainWindow != null && AppWindowsManager.MainWindow.PlatformDependedWindowApi != null)
                {
                    AppWindowsManager.MainWindow.PlatformDependedWindowApi.IAppMainWindow_ForegroundMainWindow();
                }
            }
        }

        /// <summary>
        /// Snapshot of one action's three bindings, used to undo edits made after SaveBackup.
        /// </summary>
        private class BackupKeys
        {
            public MyKeycode UserKey;
            public MyKeycode OsKey;
            public string RcKey;
            public BackupKeys(BaseAction a)
            {
                UserKey = a.BindUserKey;
                OsKey = a.BindKey_OS;
                RcKey = a.RcKey;
            }
        }

        /// <summary>
        /// Keyed by action instance, so the snapshot applies only to the actions in the list when
        /// SaveBackup ran.
        /// </summary>
        private Dictionary<BaseAction, BackupKeys> _BackupTable = new Dictionary<BaseAction, BackupKeys>();


        private PlaybackErrorHandling _PlaybackErrorHandling;

        /// <summary>
        /// Steps run in a fixed order: reject null, swallow input during forced total exit,
        /// normalise to trimmed lower case, try the static commands (command-line mode only), then
        /// the global RC hook, then notify the window and match. Remote mode compares against each
        /// action's RcKey and command-line mode against its command alias, both case-insensitively.
        /// The method returns true on the first match and false if nothing matched.
        /// </summary>
        public bool ExecuteActionByCommandLineOrRc(string act, string param, bool rcMode)
        {
            if (act == null) return false;

            if (CPC.Engines.Settings.CpcEnginesOptions.LogEnabled == BaseEngineCP.ELogMode.Verbose) UILog.Log("keys: RC " + act);

            // Returns true so the caller treats the key as consumed while the application is
            // shutting down.
            if (MainLifeCycle._m != null && MainLifeCycle._m.bForceTotalExit) { if(CPC.Engines.Settings.CpcEnginesOptions.LogEnabled == BaseEngineCP.ELogMode.Verbose) UILog.Log("keys: res=bForceTotalExit"); return true; }

            act = act.Trim().ToLower();

            if (!rcMode)
            {
                if (DoStaticCommandLinesCmd(act, param)) return true;
            }


            if (GlobalRcKeyHookEvent != null)
            {
                if (GlobalRcKeyHookEvent(act)) return true;
            }

            // A null param stays null and is passed to ExecuteParam as is.
            if (param != null) param = param.Trim();
            BaseAction.ExecuteParam fp = new BaseAction.ExecuteParam(param);
            // Called before matching, so even input that matches no action reaches the window.
            AppWindowsManager.CurrentWindow.IUIMainApi_AnyEventForNotSleep();

            if (rcMode)
            {
                foreach (BaseAction a in _ActionsList)
                {
                    if (a.RcKey.ToLower() == act)
                    {
                        a.Execute(fp);
                        return true;
                    }
                }
            }
            else
            {
                foreach (BaseAction a in _ActionsList)
                {
                    if (a.GetECommandString().ToLower() == act)
                    {
                        a.Execute(fp);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Only "ch" is handled here. It returns true even when the channel id fails to parse, so a
        /// malformed "ch" command is treated as handled and is not tried as an alias.
        /// </summary>
        bool DoStaticCommandLinesCmd(string cmd, string param)
        {
            cmd = cmd.ToLower();
            if (cmd == "ch")
            {
                BaseTypes.ChannelID ci = default(BaseTypes.ChannelID);
                if (!ci.PutFromString(param)) return true;
                CPC.Engines.Main.SetCurrentChannel(SetChannelParams.ParamsForChannelID(ci, true));
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Arrow, page, back and OK keys are never handled here, so they remain free for
        /// navigation. A regular action matches only during playback unless it sets
        /// bGoodForNotPlayback. Key-up also returns true without executing, so press and release
        /// are consumed as a pair. Menu hotkeys are checked after that, regardless of playback.
        /// </summary>
        public bool TryExecuteByKeycode(MyKeycode key, bool isDown, bool playback)
        {
            if (key == MyKeycode.Unknown) return false;
            if (MyKeycodes.IsArrowKeyAndPage(key)) return false;
            if (MyKeycodes.IsBackKey(key)) return false;
            if (MyKeycodes.IsOKKey(key)) return false;

            

            foreach (BaseAction act in _ActionsList)
            {
                if ((playback || act.bGoodForNotPlayback) && act.IsGoodKeyCode(key))
                {
                    if (isDown)
                    {
                        if (UILog.IsLogEnabled) UILog.Log(" >Actions " + act.GetCaption());
                        // VolumeSecondFunctions gets the action id first, and a true result from
                        // it suppresses the action.
                        if (!VolumeSecondFunctions.OnAction(act.GetID()))
                        {
                            act.Execute(new BaseAction.ExecuteParam(""));
                        }

                    }
                    return true;
                }

            }

            BaseMenuHotKeyAction mhk;
            if (_MenuActionList.TryGetValue(key, out mhk))
            {
                if (isDown)
                {
                    UILog.Log(" >Actions " + mhk.Caption);
                    // A menu hotkey that reports failure produces the error sound; the key still
                    // counts as handled.
                    if (!mhk.Execute())
                    {
                        UiSounds.PlayError();
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns an empty string when the id is not registered.
        /// </summary>
        public string GetActionCaption(EAction ac)
        {
            foreach (BaseAction act in _ActionsList)
            {
                if (act.GetID() == ac) return act.GetCaption();
            }
            return "";
        }

        /// <summary>
        /// Returns false while any popup dialog is open. Otherwise the option picks the pair: for
        /// example, Volume maps left to VolumeDown and right to VolumeUp, and List_Properties maps
        /// left to ChannelList and right to ContextMenu. The method returns true once an action id
        /// is chosen, even if that action is not in the list.
        /// </summary>
        public bool DoFirstLeftRight(AppWindow wnd, MyKeycode code)
        {
            EAction action = EAction.None;
            if (wnd.DispatchKeyEventBack.DispatchKeyEvent_IsAnyPopupDialog(false)) return false;
            // In VOD playback left and right seek back and forward, whatever the option.
            if (CurrentChannelStore.IsVodPlaybackMode)
            {
                action = code == MyKeycode.DpadLeft ? EAction.TimeShiftLeft : EAction.TimeShiftRight;
            }
            else
            {

                switch (code)
                {
                    case MyKeycode.DpadLeft:
                        switch (Options.LeftRightActions)
                        {
                            case Options.ELeftRightActions.Zoom: action = EAction.ZoomOut; break;
                            case Options.ELeftRightActions.Volume: action = EAction.VolumeDown; break;
                            case Options.ELeftRightActions.List_Properties: action = EAction.ChannelList; break;
                            case Options.ELeftRightActions.Timeshift: action = EAction.TimeShiftLeft; break;
                        }
                        break;
                    case MyKeycode.DpadRight:
                        switch (Options.LeftRightActions)
                        {
                            case Options.ELeftRightActions.Zoom: action = EAction.ZoomIn; break;
                            case Options.ELeftRightActions.Volume: action = EAction.VolumeUp; break;
                            case Options.ELeftRightActions.List_Properties: action = EAction.ContextMenu; break;
                            case Options.ELeftRightActions.Timeshift: action = EAction.TimeShiftRight; break;
                        }
                        break;
                }
            }

            if (action != EAction.None)
            {
                Execute(action);
                return true;
            }
            return false;

        }


        /// <summary>
        /// InitList runs only on the first call, but Load runs on every call, re-reading the saved
        /// bindings; the playback error handler is created once.
        /// </summary>
        public void Init()
        {

            DateTime d1 = DateTime.UtcNow;
            if (_ActionsList.Count == 0) InitList();
            Load();


            if (_PlaybackErrorHandling == null) _PlaybackErrorHandling = new PlaybackErrorHandling();
        }

        /// <summary>
        /// Restores through the non-virtual SimpleSetBindUserKey, so subclass overrides of
        /// SetBindUserKey are bypassed. It then rebuilds the bound key list. Actions missing from
        /// the snapshot keep their current keys.
        /// </summary>
        public void LoadBackup()
        {
            foreach (BaseAction a in _BackupTable.Keys)
            {

                BackupKeys k = _BackupTable[a];
                a.SimpleSetBindUserKey(k.UserKey, k.OsKey, k.RcKey);
            }
            UpdateKeysCodes();
        }

        /// <summary>
        /// Clears any earlier snapshot and then records every current action.
        /// </summary>
        public void SaveBackup()
        {
            _BackupTable.Clear();
            foreach (BaseAction a in _ActionsList)
            {
                _BackupTable[a] = new BackupKeys(a); ;
            }
        }

        /// <summary>
        /// Stored in the data folder returned by MyFolders.GetDataPath.
        /// </summary>
        protected static string FILE_NAME = "ActionsKeys.bin";
        /// <summary>
        /// Load accepts this signature too, but for such files it reads no OS key or RC string and
        /// keeps the action's current ones; Save never writes it.
        /// </summary>
        static string FILE_SIGN_A = "keysA";
        /// <summary>
        /// Save always writes this signature; both signatures have the same length, so Load can
        /// read FILE_SIGN.Length bytes and compare.
        /// </summary>
        static string FILE_SIGN = "keysB";

        /// <summary>
        /// Layout: signature bytes, Int32 count, then for each action a UInt64 and the RC key. The
        /// UInt64 holds the id in bits 48 to 63, the OS key in bits 16 to 31 and the user key in
        /// bits 0 to 15; the RC key is an Int16 character count followed by UTF-16 bytes. For
        /// example, id 5, OS key 0x20 and user key 0x41 pack to 0x0005000000200041. Keys must fit
        /// in 16 bits to round-trip, because Load masks each one with 0xFFFF.
        /// </summary>
        public virtual void Save()
        {
            PclFile clf = MyFolders.GetDataPath().OpenFileInfo(FILE_NAME);
            int cnt = _ActionsList.Count;

            Stream stream = null;
            BinaryWriter writer = null;
            try
            {
                UnicodeEncoding enc = new UnicodeEncoding();
                stream = clf.OpenOrCreateStreamForWrite();
                writer = new BinaryWriter(stream);
                writer.Write(ASCIIEncoding.UTF8.GetBytes(FILE_SIGN));
                writer.Write(cnt);
                for (int i = 0; i < cnt; i++)
                {
                    BaseAction a = _ActionsList[i];
                    UInt64 ui = (UInt64)a.GetID() << 48;
                    ui |= (UInt64)a.BindUserKey | ((UInt64)a.BindKey_OS << 16);
                    writer.Write(ui);

                    string s = a.RcKey;
                    // The length is in characters; Load doubles it to get the UTF-16 byte count.
                    writer.Write((Int16)s.Length);
                    if (s.Length > 0) writer.Write(enc.GetBytes(s));
                }
            }
            catch (Exception ee)
            {
                // Write errors are logged and not rethrown, so callers get no failure signal.
                ChList.ChannelList.g_Log.WriteLine("ActionsSave Exeption " + ee.ToString());
            }
            finally
            {
                // Errors while closing are ignored so that cleanup cannot throw out of Save.
                try
                {
                    if (writer != null) writer.Dispose();
                    if (stream != null)
                    {
                        stream.Close();
                        clf.AfterCloseLastStream();
                    }
                }
                catch { }
            }
        }

        public void Reload()
        {
            Load();
        }


        /// <summary>
        /// A missing file or an unknown signature leaves the current bindings untouched, and any
        /// read error is swallowed, possibly after some entries were already applied. Entries whose
        /// id is not registered are skipped, but their bytes are still consumed so the stream stays
        /// aligned. UpdateKeysCodes runs in every case.
        /// </summary>
        public virtual void Load()
        {
            PclFile clf = MyFolders.GetDataPath().OpenFileInfo(FILE_NAME);

            Stream stream = null;
            BinaryReader br = null;
            try
            {
                UnicodeEncoding enc = new UnicodeEncoding();
                if (clf.IsExists())
                {
                    stream = clf.OpenExistsStreamForRead();
                    br = new BinaryReader(stream);
                    string sign = ASCIIEncoding.UTF8.GetString(br.ReadBytes(FILE_SIGN.Length));
                    bool old_mode = (sign == FILE_SIGN_A);
                    if (sign == FILE_SIGN || old_mode)
                    {

                        int cnt = br.ReadInt32();
                        for (int i = 0; i < cnt; i++)
                        {
                            UInt64 ui = br.ReadUInt64();
                            // The action id comes from the top 16 bits, the inverse of the packing
                            // in Save.
                            EAction a = (EAction)(ui >> 48);
                            string rc;
                            MyKeycode os;
                            BaseAction ba = FindAction(a);
                            // keysA entries carry no RC string, so nothing more is read here; the
                            // action keeps its current OS and RC keys.
                            if (old_mode)
                            {
                                if (ba != null)
                                {
                                    rc = ba.RcKey;
                                    os = ba.BindKey_OS;
                                } else
                                {
                                    rc = "";
                                    os = MyKeycode.Unknown;
                                }
                            } else
                            {
                                os = (MyKeycode)((ui >> 16) & 0xFFFF);

                                // The stored character count times two gives the number of UTF-16
                                // bytes to read.
                                int ls = br.ReadInt16() * 2;

                                rc = ls == 0 ? string.Empty :enc.GetString(br.ReadBytes(ls));
                            }

                            

                            if (ba != null)
                            {
                                // Applied through the virtual SetBindUserKey, unlike LoadBackup,
                                // so subclass overrides run.
                                MyKeycode key = (MyKeycode)(ui & 0xFFFF);
                                ba.SetBindUserKey(key, os, rc);
                            }

                        }
                    }


                }
            }
            catch
            {
            }
            finally
            {
                if (br != null) br.Dispose();
                if (stream != null)
                {
                    stream.Dispose();
                    clf.AfterCloseLastStream();
                }
            }

            UpdateKeysCodes();
        }

        /// <summary>
        /// Collects every non-Unknown OS and user key (duplicates included) and hands the list to
        /// MyKeycodes; call it after any binding change, as SetBindUserKeyAndUpdateCodes does.
        /// </summary>
        public void UpdateKeysCodes()
        {
            List<MyKeycode> ar = new List<MyKeycode>();
            foreach (BaseAction a in _ActionsList)
            {
                if (a.BindKey_OS != MyKeycode.Unknown)
                {
                    ar.Add(a.BindKey_OS);
                }
                if (a.BindUserKey != MyKeycode.Unknown)
                {
                    ar.Add(a.BindUserKey);
                }
            }
            MyKeycodes.UpdateBindedList(ar);
        }

        /// <summary>
        /// Compares the command alias case-insensitively; the first match wins.
        /// </summary>
        public BaseAction FindByAlias(string alias)
        {
            foreach (BaseAction a in _ActionsList)
            {
                if (a.GetECommandString().ToLower() == alias.ToLower()) return a;
            }
            return null;
        }


        /// <summary>
        /// Same case-insensitive first-match search, but on the display caption.
        /// </summary>
        public BaseAction FindByCaption(string caption)
        {
            foreach (BaseAction a in _ActionsList)
            {
                if (a.GetCaption().ToLower() == caption.ToLower()) return a;
            }
            return null;
        }

        public BaseAction FindByID(EAction id)
        {
            foreach (BaseAction a in _ActionsList)
            {
                if (a.GetID() == id)
                {
                    return a;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null when no menu hotkey is bound to the key.
        /// </summary>
        public BaseMenuHotKeyAction FindMenuHotkeyAction(MyKeycode key)
        {
            BaseMenuHotKeyAction r = null;
            _MenuActionList.TryGetValue(key, out r);
            return r;
        }

        #region singleton
        /// <summary>
        /// Created during type initialisation; its constructor subscribes to remote-control events,
        /// which only the instance held here will act on.
        /// </summary>
        public static ActionsManager _m = new ActionsManager();
        #endregion
    }
}
