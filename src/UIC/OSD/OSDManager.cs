/*
 * Keeps one on-screen display mode for a playback window and builds or hides the bottom info panel
 * and the top toolbar to match it. Engine events (playback status, current graph change, record
 * updates, volume, brightness) and user actions (back, tap, channel-list selection, pause) all end
 * in SetMode. Under a lock, SetMode only refreshes the bottom panel when the mode is unchanged;
 * otherwise it calls CreateAndSetPanels, which works through virtual and abstract hooks that
 * subclasses supply. OnInitParentPanel must run first: until then SetMode does nothing. A 500 ms
 * timer auto-hides panels after an idle delay, and OnDoneParentPanel undoes the init work and
 * destroys the panels.
 */
using System;
using System.Text;

namespace UIC.OSD
{
    public abstract class OSDManager
    {
        /// <summary>
        /// Window the OSD draws into; the code uses its auto-hide helper, display state, right-side
        /// manager, header API and main UI API.
        /// </summary>
        public UIC.AppWindows.AppWindow OwnerAppWindow;
        /// <summary>
        /// Prefixed to the recording-start messages that BackAPI_OnRecordUpdate passes to
        /// ShowMsgInfoTextIfPossible, so the marker is part of the stored g_LastTextInfoLine text.
        /// </summary>
        public const string RECORD_TEXT_ID = "[REC*]";
        #region Enums
        /// <summary>
        /// Top panel state. Unknow is the value before any top panel exists and after
        /// OnDoneParentPanel. SetTopPanelMode treats TvIndicatorsBar and ToolBarForAppHeader as one
        /// panel that changes in place rather than being rebuilt.
        /// </summary>
        protected enum ETopPanelMode
        {
            Unknow,
            TvIndicatorsBar,
            ToolBar2,
            ToolBarForAppHeader
        }
        /// <summary>
        /// Display state. Each value has its own case in CreateAndSetPanels that chooses which
        /// panels to show. None and NoneButHideAnimation both count as nothing shown in
        /// IsNoneOrSubtitles and produce the same panels.
        /// </summary>
        protected enum EMode
        {
            None,
            NoneButHideAnimation,
            TvChannelInfo_Only,
            TvChannelInfo_WithToolbar,
            OnlyToolbar,
            RadioChannelInfo2,
            RadioChannelInfoOnlyToolBar,
            Buffering,
            InfoTextNetStatus,
            InfoTextMsg,
            InfoTextStartRecord,
            Zoom_auto,
            Zoom_Manual,
            Timeshift_Auto,
            Timeshift_Manual,
            Volume,
            Brightness,
            Equalizer,
            Ads,
            GuideInfoForChannelList
        }
        /// <summary>
        /// Category stored in the static g_TextInfoType next to the message text when an info-text
        /// message is shown.
        /// </summary>
        public enum ETextInfoType
        {
            Downloading,
            Recording,
            ScreenShot,
            Subtitles,
            Audio,
            Ratio,
            LetterBox,
            Other,
            None
        }

        /// <summary>
        /// Raised inside SetMode's lock after _Mode has taken the new value but before
        /// CreateAndSetPanels runs. Handlers therefore see the new mode while the old panels are
        /// still up. Direct writes to _Mode elsewhere do not raise it.
        /// </summary>
        public event NoPCL.SimpleEventHandler OnChangeMode = null;

        #endregion
        /// <summary>
        /// Created in the constructor for the same window as the manager.
        /// </summary>
        public UIC.OSD.Timeshift.TimeShiftTimeWindow TimeShiftTimeWindow;

        #region Init
        public OSDManager(UIC.AppWindows.AppWindow wnd)
        {
            OwnerAppWindow = wnd;
            TimeShiftTimeWindow = new UIC.OSD.Timeshift.TimeShiftTimeWindow(wnd);
        }
        #endregion
        #region Properties
        /// <summary>
        /// Modes in which hiding is handed to DoHideWithAnimation instead of an immediate
        /// SetMode(None). HideOrAnimation and the OnTimer hide callback both use it.
        /// </summary>
        protected virtual bool IsGoodModeForAnimation(EMode m) => 
            m == EMode.TvChannelInfo_Only ||
            m == EMode.Equalizer ||
            m == EMode.InfoTextMsg ||
            m == EMode.InfoTextStartRecord ||
            m == EMode.TvChannelInfo_WithToolbar ||
            m == EMode.Timeshift_Manual ||
            m == EMode.Timeshift_Auto;

        /// <summary>
        /// Backing store for _Mode. OnAppPause, IOSDPanelOwner_Close and OnLeftMenuVisibleChanged
        /// assign _Mode directly, which bypasses SetMode: no OnChangeMode event and no panel
        /// rebuild.
        /// </summary>
        protected EMode __Mode = EMode.None;
        protected EMode _Mode { get => __Mode; set { __Mode = value; } }

        #region IsMode...
        /// <summary>
        /// True only for None and NoneButHideAnimation. The status and message paths use it so they
        /// do not cover a panel that is already showing.
        /// </summary>
        public bool IsNoneOrSubtitles => _Mode == EMode.NoneButHideAnimation || _Mode == EMode.None;
        /// <summary>
        /// Reads the global graph status on every call; a null status counts as no error.
        /// </summary>
        public bool IsErrorMode { get {
                var status = CPC.Engines.GraphStatus.g_CurrentStatus;
                return (status != null && status.IsError);
        } }

        public bool IsToolBarForAdditionButtons => _TopPanelMode == ETopPanelMode.ToolBar2;
        /// <summary>
        /// True for both toolbar variants. While it holds, the volume panel is not shown and Back
        /// is still handled even when _Mode is None.
        /// </summary>
        protected virtual bool IsToolBarPresent => _TopPanelMode == ETopPanelMode.ToolBar2 || _TopPanelMode == ETopPanelMode.ToolBarForAppHeader;
        #endregion Ismode

        #region Top Panel Mode
        /// <summary>
        /// Changed only by SetTopPanelMode, and reset to Unknow by OnDoneParentPanel.
        /// </summary>
        protected ETopPanelMode _TopPanelMode = ETopPanelMode.Unknow;
        #endregion
        #region Init

        /// <summary>
        /// Set by OnInitParentPanel and cleared by OnDoneParentPanel. SetMode and most Show methods
        /// return early while it is false.
        /// </summary>
        bool m_bInited = false;
        public bool IsInited { get { return m_bInited; } }
        #endregion
        public bool IsZoom() => _Mode == EMode.Zoom_auto || _Mode == EMode.Zoom_Manual;
        #endregion

        #region OSD
        /// <summary>
        /// Maps the current mode to a tap state. The two radio info modes,
        /// TvChannelInfo_WithToolbar and Equalizer report OSD, or OsdError while the graph is in
        /// error. Every other mode, including TvChannelInfo_Only and the timeshift modes, reports
        /// None. SwitchTapMode is the reverse direction.
        /// </summary>
        public UIC.Managers.VideoTapMode.EVideoTapModeOSD GetCurrentTapMode()
        {
            switch (_Mode)
            {
                case EMode.TvChannelInfo_WithToolbar:
                case EMode.RadioChannelInfo2:
                case EMode.RadioChannelInfoOnlyToolBar:
                case EMode.Equalizer:
                    return IsErrorMode ? UIC.Managers.VideoTapMode.EVideoTapModeOSD.OsdError : UIC.Managers.VideoTapMode.EVideoTapModeOSD.OSD;

                default:
                    return UIC.Managers.VideoTapMode.EVideoTapModeOSD.None;
            }            
        }
        /// <summary>
        /// Returns true when the request was taken. A hide request is refused in error or radio
        /// mode so the info stays visible. OSD and OsdError both go through OnManualShowInfoPanel
        /// and differ only in its isManualMode flag. That call's own false result is not passed on.
        /// </summary>
        public bool SwitchTapMode(UIC.Managers.VideoTapMode.EVideoTapModeOSD mode)
        {
            switch (mode)
            {
                case UIC.Managers.VideoTapMode.EVideoTapModeOSD.None:
                    if (IsErrorMode || UIC.MultiChannel.PlaybackChannelTypeDetector.IsCurrentChannelInRadioMode)
                        return false;
                    HideOrAnimation(UIC.Managers.AnimationManager.EEffect.Normal);
                    return true;

                case UIC.Managers.VideoTapMode.EVideoTapModeOSD.OSD:
                    OnManualShowInfoPanel(false);
                    return true;

                case UIC.Managers.VideoTapMode.EVideoTapModeOSD.OsdError:
                    OnManualShowInfoPanel(true);
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Entering picture-in-picture drops to None without animation; leaving it changes nothing
        /// here. SetMode also forces None for as long as the OS reports PiP.
        /// </summary>
        public virtual void OnPictureInPictureModeChanged(bool pipmode)
        {
            if (pipmode)
            {
                SetMode(new SetModeParams(EMode.None, "pip", Managers.AnimationManager.EEffect.NoAnimation));
            }
        }
        /// <summary>
        /// Works as a toggle. If TV channel info is showing and a bottom panel exists, it moves to
        /// NoneButHideAnimation. Otherwise it shows TvChannelInfo_WithToolbar, marked manual when
        /// isManualMode is set. It returns false before init and in the radio info modes. It
        /// returns true even when TV info is showing but no bottom panel exists, although nothing
        /// changes then.
        /// </summary>
        public bool OnManualShowInfoPanel(bool isManualMode = true)
        {
            if (!IsInited)
                return false;

            if (_Mode == EMode.RadioChannelInfo2 || _Mode == EMode.RadioChannelInfoOnlyToolBar)
                return false;

            if (_Mode == EMode.TvChannelInfo_WithToolbar || _Mode == EMode.TvChannelInfo_Only)
            {
                {
                    if (_BottomPanel != null)
                    {
                        SetMode(new SetModeParams(EMode.NoneButHideAnimation, "OnManualShowInfoPanel"));
                        OwnerAppWindow.AutoHideLeftSide.OnKeyEvent();
                    }
                }
            }
            else
            {
                bool oldPosition = OwnerAppWindow.DisplayState.bAllScreenMode && Managers.InputTypeManager.bTouchPresent;
                if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.AMS) oldPosition = false;
                // IsManual is passed on to CreateBottomPanelView when a new bottom panel has to be
                // built.
                SetMode(new SetModeParams(oldPosition ? EMode.TvChannelInfo_WithToolbar : EMode.TvChannelInfo_WithToolbar, "OnManualShowInfoPanel", Managers.AnimationManager.EEffect.Normal)
                {
                    IsManual = isManualMode
                });
                OwnerAppWindow.AutoHideLeftSide.OnKeyEvent();
            }
            return true;
        }
        /// <summary>
        /// Displays a panel with text information
        /// </summary>
        /// <param name="text">Text to display</param>
        public void ShowMsgInfoTextIfPossible(string text, ETextInfoType infoType, bool needAnimation, bool force)
        {
            // Acts only when nothing is shown or a text message is already up, unless force is
            // set. Example: with _Mode = Volume and force false, the call does nothing. With _Mode
            // = InfoTextMsg and empty text, the message is hidden without animation. A non-empty
            // text replaces the current one.
            if ((IsNoneOrSubtitles || _Mode == EMode.InfoTextMsg || _Mode == EMode.InfoTextNetStatus) || force)
            {

                if (string.IsNullOrEmpty(text) && (_Mode == EMode.InfoTextNetStatus || _Mode == EMode.InfoTextMsg || _Mode == EMode.InfoTextStartRecord))
                {
                    HideOrAnimation(Managers.AnimationManager.EEffect.NoAnimation);   // Hide the old message if necessary
                }
                else
                {
                    // Stored in static fields before SetMode. If the mode is already InfoTextMsg,
                    // SetMode does not rebuild anything; it only calls UpdateInformation(null) on
                    // the existing bottom panel.
                    g_LastTextInfoLine = text;
                    g_TextInfoType = infoType;
                    OwnerAppWindow.AutoHideLeftSide.OnKeyEvent();
                    SetMode(new SetModeParams(EMode.InfoTextMsg, "ShowMsgInfoTextIfPossible", needAnimation ? Managers.AnimationManager.EEffect.Normal : Managers.AnimationManager.EEffect.NoAnimation));
                }
            }
        }
        /// <summary>
        /// Shows non-empty text whatever the current mode is. For empty text, the two checks
        /// together hide the panel only in InfoTextMsg or InfoTextNetStatus; in InfoTextStartRecord
        /// empty text does nothing.
        /// </summary>
        public void ShowMsgInfoText(string text, ETextInfoType infoType, bool needAnimation)
        {
            if (string.IsNullOrEmpty(text) && (_Mode == EMode.InfoTextNetStatus || _Mode == EMode.InfoTextMsg || _Mode == EMode.InfoTextStartRecord))
            {
                if (IsNoneOrSubtitles || _Mode == EMode.InfoTextMsg || _Mode == EMode.InfoTextNetStatus)
                {
                    HideOrAnimation(Managers.AnimationManager.EEffect.NoAnimation);   // Hide the old message if necessary
                }
            }
            else
            {
                g_LastTextInfoLine = text;
                g_TextInfoType = infoType;
                OwnerAppWindow.AutoHideLeftSide.OnKeyEvent();
                SetMode(new SetModeParams(EMode.InfoTextMsg, "ShowMsgInfoTextIfPossible", needAnimation ? Managers.AnimationManager.EEffect.Normal : Managers.AnimationManager.EEffect.NoAnimation));
            }
        }

        /// <summary>
        /// Opens brightness as a manual panel with a fade. It then switches the window's left side
        /// to None and leaves the right side unchanged, without animation.
        /// </summary>
        public void ShowBrightnessPanel()
        {
            if (!IsInited)
                return;
            SetMode(new SetModeParams(EMode.Brightness, "ShowBrightnessPanel", Managers.AnimationManager.EEffect.Fade) {
                IsManual = true
            });
            OwnerAppWindow.AutoHideLeftSide.OnKeyEvent();
            OwnerAppWindow.IUIMainApi_SwitchMode(UIC.LeftSide.ELeftSideMode.None, UIC.RightSide.ERightSideMode.NoChange, 
                new DialogPanels.DlgPanelInitParams(Managers.AnimationManager.EEffect.NoAnimation));
        }
        /// <summary>
        /// manual selects Zoom_Manual, which keeps its panel until a timeout the timer does not
        /// apply. Zoom_auto is hidden by OnTimer after at most one second.
        /// </summary>
        public void ShowZoomInfoPanel (bool manual)
        {
            if (!IsInited)
                return;
            SetMode(new SetModeParams(manual ? EMode.Zoom_Manual : EMode.Zoom_auto, "ShowZoomInfoPanel"));
            OwnerAppWindow.AutoHideLeftSide.OnKeyEvent();
            OwnerAppWindow.IUIMainApi_SwitchMode(UIC.LeftSide.ELeftSideMode.None, UIC.RightSide.ERightSideMode.NoChange,
                new DialogPanels.DlgPanelInitParams(Managers.AnimationManager.EEffect.NoAnimation));
        }
        public void ShowEqualizerPanel()
        {
            if (!IsInited)
                return;
            // Equalizer is not in OnTimer's auto-hide list, so this panel stays until something
            // else changes the mode.
            SetMode(new SetModeParams(EMode.Equalizer, "ShowEqualizarPanel"));
            OwnerAppWindow.AutoHideLeftSide.OnKeyEvent();
            OwnerAppWindow.IUIMainApi_SwitchMode(UIC.LeftSide.ELeftSideMode.None, UIC.RightSide.ERightSideMode.NoChange, null);
        }

        /** \brief OnBackPressed
         * \return true: Handled by OSDManager */
        public bool OnBackPressed()
        {
            if (!UIC.MultiChannel.PlaybackChannelTypeDetector.IsCurrentChannelInRadioMode && (!IsNoneOrSubtitles || IsToolBarPresent))
            {
                {
                    var graph = CPC.Engines.GraphStatus.g_CurrentStatus;
                    if (graph != null && (graph.IsPlaybackOrNone || graph.IsBuffering))
                    {
                        if (!CPC.Engines.Main.IsExternalPlayer)
                        {
                            Managers.AnimationManager.EEffect eff = Managers.AnimationManager.EEffect.Normal;
                            switch (_Mode)
                            {
                                case EMode.Buffering:
                                case EMode.InfoTextNetStatus:
                                case EMode.InfoTextMsg:
                                case EMode.InfoTextStartRecord:
                                case EMode.Zoom_auto:
                                case EMode.Zoom_Manual:
                                case EMode.Timeshift_Auto:
                                case EMode.Timeshift_Manual:
                                    eff = Managers.AnimationManager.EEffect.Fade;
                                    break;
                            }

                            HideOrAnimation(eff);
                        }
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Passes the key to the bottom panel. A true result both marks the key as handled and
        /// calls the auto-hide OnKeyEvent. With no bottom panel nothing is handled.
        /// </summary>
        public bool OsdOnKeypress(Helpers.UICKeyEventArgs args, ref bool ProcessByGui)
        {
            if (_BottomPanel != null)
            {
                bool bLetterBox = _BottomPanel.OsdOnKeypress(args, ref ProcessByGui);
                if (bLetterBox) OwnerAppWindow.AutoHideLeftSide.OnKeyEvent();
                return bLetterBox;
            }
            return false;
        }
        /// <summary>
        /// Clears every overlay except the two TV channel info modes.
        /// </summary>
        public void AfterSwipe()
        {
            if (_Mode != EMode.TvChannelInfo_Only && _Mode != EMode.TvChannelInfo_WithToolbar)
            {
                SetMode(new SetModeParams(EMode.None, "afterswipe"));
            }
        }
        public virtual void ApplySafeArea()
        {
        }
        /// <summary>
        /// Shows guide info for the channel-list node under the cursor. It returns early in
        /// RadioChannelInfo2, or when TV info is up and the node is the channel already playing
        /// (CompareIDes == 0). It animates only when coming from nothing shown.
        /// </summary>
        public virtual void OnSelectChannelInChannelList(ChList.Node node)
        {
            if(_Mode == EMode.RadioChannelInfo2)
            {
                return;
            }

            if (_Mode == EMode.TvChannelInfo_WithToolbar || _Mode == EMode.TvChannelInfo_Only)
            {
                var c = CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel();
                if (c != null && node != null && node.Type == ChList.Node.EType.Channel && node.Channel.m_ID.CompareIDes(c.m_ID) == 0)
                {
                    return;
                }
            }

            // Cleared so that closing the list afterwards returns to None. OnUpdateCurrentGraph
            // sets it again if a channel gets tuned.
            _bSkipOnDestroyChannelList = false;
            var effect = _Mode == EMode.None || _Mode == EMode.NoneButHideAnimation ? Managers.AnimationManager.EEffect.Normal : Managers.AnimationManager.EEffect.NoAnimation;
            SetMode(new SetModeParams(EMode.GuideInfoForChannelList, "OnSelect", effect) {
                Param = node
            });
            // SetMode passes Param to UpdateInformation only when the mode is unchanged. This call
            // gives the node to a panel that was just built. Example: from None,
            // CreateAndSetPanels builds the guide panel, then this line fills it with the node.
            if (_bApplicationNotStopped && _BottomPanel != null)
                _BottomPanel.UpdateInformation(node);
        }
        /// <summary>
        /// Returns to None only if guide info is still showing and no graph change happened since
        /// the last list selection. A channel picked from the list therefore keeps the info panel
        /// that OnUpdateCurrentGraph opened.
        /// </summary>
        public virtual void OnDestroyChannelList()
        {
            if (!_bSkipOnDestroyChannelList && _Mode == EMode.GuideInfoForChannelList)
            {
                SetMode(new SetModeParams(EMode.None, "OnDestroyChannelList"));
            }
        }


        #region InfoPanel
        /// <summary>
        /// Chooses radio info when the video panel is not in Video2, and TV info otherwise. The
        /// toolbar-only radio variant is kept if it is already active.
        /// </summary>
        public void OnFilePlayback()
        {
            if (!IsInited)
                return;
            var newMode = (OwnerAppWindow.IUIMainApi_VideoPanel_GetMode() != UIC.RightSide.ERightSideMode.Video2 ?
                EMode.RadioChannelInfo2 : EMode.TvChannelInfo_Only);
            if (newMode == EMode.RadioChannelInfo2 && 
                _Mode == EMode.RadioChannelInfoOnlyToolBar)
                newMode = EMode.RadioChannelInfoOnlyToolBar;

            SetMode(new SetModeParams(newMode, "OnFilePlayback", Managers.AnimationManager.EEffect.Fade));
            OwnerAppWindow.AutoHideLeftSide.OnKeyEvent();
        }

        /// <summary>
        /// Reacts to a change of the current channel or URI; OnInitParentPanel and OnResume call it
        /// directly with null. The skip flag is set before the init check, so it is set even when
        /// nothing else happens.
        /// </summary>
        void OnUpdateCurrentGraph(BaseEngine.GraphDescription graphDescr2)
        {
            _bSkipOnDestroyChannelList = true;
            if (!IsInited)
                return;

            var channel = CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel();
            string file = CPC.Engines.CurrentChannelStore.GetUriIfUriMode();
            // Neither a channel nor a URI: the remembered channel is forgotten and everything is
            // hidden.
            if (channel == null && string.IsNullOrEmpty(file))
            {
                _LastChannel = null;
                SetMode(new SetModeParams(EMode.None, "OnSetChannel none"));
            }
            else
            {
                // In a timeshift mode, a repeat event for the same channel ID or the same file
                // returns here and leaves the timeshift panel alone. Any other source falls
                // through and replaces it.
                if (_Mode == EMode.Timeshift_Auto || _Mode == EMode.Timeshift_Manual)
                {
                    if (channel != null)
                    {
                        if (_LastChannel != null && _LastChannel.m_ID.CompareIDes(channel.m_ID) == 0)
                        {
                            return;
                        }
                    }
                    else if (!string.IsNullOrEmpty(file))
                    {
                        if (_LastFileName != null && _LastFileName == file)
                        {
                            return;
                        }
                    }
                }

                _LastFileName = file;
                _LastChannel = channel;
                // Radio-style info is used whenever the video panel is not in Video2. Without a
                // right-side manager the channel type decides instead; for a URI it is taken from
                // the current graph's channel.
                bool decoding_now = OwnerAppWindow.IUIMainApi_VideoPanel_GetMode() != UIC.RightSide.ERightSideMode.Video2;
                if (OwnerAppWindow.RightSideManager == null)
                {
                    BaseTypes.Channel0 cc = channel;
                    if (channel == null && !string.IsNullOrEmpty(file))
                    {
                        var g = CPC.Engines.Main.GetCurrentGraph();
                        if (g != null)
                        {
                            cc = CPC.Engines.Main.GetCurrentGraph().GetCurrentChannel();
                        }
                    }

                    if (cc != null)
                    {
                        decoding_now = cc.ChannelType == BaseTypes.EChannelType.Radio;
                    }
                }

                // Info is shown for radio, for a one-shot forced show, or when the option asks for
                // it. The left-side lock blocks only the TV case: with bLockMode set, a TV channel
                // change shows nothing.
                if (decoding_now || CPC.Engines.Main.bForceShowChannelInfoModeInLastSetChannel ||
                    Options.bShowChannelInfoAfterSelectFromList)
                {
                    if (!OwnerAppWindow.AutoHideLeftSide.bLockMode || decoding_now)
                    {
                        // Example: a TV channel with IsVideoInApp while the toolbar is not
                        // ToolBar2 gives TvChannelInfo_Only; with ToolBar2 active it gives
                        // TvChannelInfo_WithToolbar.
                        var m = decoding_now ? EMode.RadioChannelInfo2 :
                            (CPC.Engines.Main.IsVideoInApp && _TopPanelMode != ETopPanelMode.ToolBar2) ? EMode.TvChannelInfo_Only : EMode.TvChannelInfo_WithToolbar;
                        if (m == EMode.RadioChannelInfo2 && _Mode == EMode.RadioChannelInfoOnlyToolBar)
                            m = EMode.RadioChannelInfoOnlyToolBar;
                        
                        // Sent through the UIRunSyncAndWait helper rather than UIRunAsync, so
                        // SetMode has returned before OnKeyEvent runs.
                        CPC.PlatformDepended.Sync.UIRunSyncAndWait(() =>
                            SetMode(new SetModeParams(m, "OnSetChannel ch", Managers.AnimationManager.EEffect.Fade)));

                        OwnerAppWindow.AutoHideLeftSide.OnKeyEvent();
                    }
                }
                else
                {
                    if (_bApplicationNotStopped)
                    {
                        switch (_Mode)
                        {
                            case EMode.TvChannelInfo_Only:
                            case EMode.TvChannelInfo_WithToolbar:
                                // A TV info panel that is already showing is refreshed for the new
                                // channel rather than rebuilt. The refresh is queued
                                // asynchronously and rechecks pause state and the panel when it
                                // runs.
                                CPC.PlatformDepended.Sync.UIRunAsync(
                                    () =>
                                    {
                                        if (_bApplicationNotStopped && _BottomPanel != null)
                                            _BottomPanel.UpdateInformation(null);
                                    });
                                break;
                            default:
                                if (Options.bShowChannelInfoAfterSelectFromList)
                                {
                                    SetMode(new SetModeParams(EMode.TvChannelInfo_Only, "OnSetChannel ch2", Managers.AnimationManager.EEffect.Fade));
                                }
                                break;
                        }
                    }
                }

                // One-shot flag, consumed by the first update that finds a channel or URI.
                // OnResume sets it.
                CPC.Engines.Main.bForceShowChannelInfoModeInLastSetChannel = false;
            }
        }
        #endregion

        #region Callbacks Server

        /// <summary>
        /// Switches TvChannelInfo_Only to the variant with the toolbar, queued through UIRunAsync.
        /// Other modes are left as they are.
        /// </summary>
        public void OnSwitchToRadioChannel()
        {
            CPC.PlatformDepended.Sync.UIRunAsync(() =>
            {
                if (_Mode == EMode.TvChannelInfo_Only)
                    SetMode(new SetModeParams(EMode.TvChannelInfo_WithToolbar, "ToRadio", Managers.AnimationManager.EEffect.Fade));
            });
        }
        /// <summary>
        /// Turns network status changes into the buffering overlay. Each case checks
        /// IsNoneOrSubtitles once before queuing and again in the UIRunAsync callback under the
        /// lock, because the mode can change before the callback runs. Buffering respects the
        /// disable option; Preparing2, Connecting and Paused do not.
        /// </summary>
        private void OnPlaybackStatusChanged(BaseEngine.ENetworkConnectionStatus status)
        {
            if (_bApplicationNotStopped)
            {
                switch (status)
                {
                    case BaseEngine.ENetworkConnectionStatus.Buffering:
                        if (IsNoneOrSubtitles && !Options.bDisableOfBufferingOSDMessage)
                        {
                            CPC.PlatformDepended.Sync.UIRunAsync(() =>
                            {
                                lock (this)
                                {
                                    if (_bApplicationNotStopped && IsNoneOrSubtitles)
                                        SetMode(new SetModeParams(EMode.Buffering, "OnPlaybackStatusB2"));
                                }
                            }
                            );
                        }
                        break;
                    case BaseEngine.ENetworkConnectionStatus.Preparing2:
                    case BaseEngine.ENetworkConnectionStatus.Connecting:
                        if (IsNoneOrSubtitles)
                        {
                            CPC.PlatformDepended.Sync.UIRunAsync(
                                () =>
                                {
                                    lock (this)
                                    {
                                        if (_bApplicationNotStopped && IsNoneOrSubtitles)
                                            SetMode(new SetModeParams(EMode.Buffering, "OnPlaybackStatusW2"));
                                    }
                                }
                            );
                        }
                        break;

                    // SetMode(None) only changes something here when the mode is
                    // NoneButHideAnimation. A Buffering panel is removed by OnTimer instead, whose
                    // delay for Buffering drops to zero once the graph reports playback.
                    case BaseEngine.ENetworkConnectionStatus.Playing:
                    case BaseEngine.ENetworkConnectionStatus.Recording:
                        if (IsNoneOrSubtitles)
                        {
                            CPC.PlatformDepended.Sync.UIRunAsync(
                                () =>
                                {
                                    lock (this)
                                    {
                                        if (_bApplicationNotStopped && IsNoneOrSubtitles)
                                            SetMode(new SetModeParams(EMode.None, "OnPlaybackStatusPO2")); // PlayOrRecord
                                    }
                                }
                            );
                        }
                        break;

                    case BaseEngine.ENetworkConnectionStatus.Paused:
                        if (IsNoneOrSubtitles)
                        {
                            CPC.PlatformDepended.Sync.UIRunAsync(
                                () =>
                                {
                                    lock (this)
                                    {
                                        if (_bApplicationNotStopped && IsNoneOrSubtitles)
                                            SetMode(new SetModeParams(EMode.Buffering, "OnPlaybackStatusA2"));
                                    }
                                }
                            );
                        }
                        break;

                    default:
                        // Negative status values open the info panel once per distinct value.
                        // _lastError is overwritten after every status, so the same error can show
                        // again after another status. Example: -2, -2 shows once; -2, Playing, -2
                        // shows twice. TV info that is already up is not toggled off.
                        if ((int)status < 0 && _lastError != status)
                        {
                            _lastError = status;
                            CPC.PlatformDepended.Sync.UIRunAsync(
                                () =>
                                {
                                    if (_bApplicationNotStopped)
                                        if (_Mode != EMode.TvChannelInfo_Only && _Mode != EMode.TvChannelInfo_WithToolbar)
                                            OnManualShowInfoPanel();
                                });
                        }
                        break;
                }
                _lastError = status;
            }

        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Hook that removes the bottom panel; the base does nothing. It is called before every new
        /// bottom panel is created.
        /// </summary>
        protected virtual void HideInfoPanel()
        {

        }
        /// <summary>
        /// Called at the end of CreateAndSetPanels only when a new bottom panel was built, with the
        /// effect chosen for that mode.
        /// </summary>
        protected abstract void AfterCreateAndSetPanelsIfCreateNewPanel(Managers.AnimationManager.EEffect effect);

        /// <summary>
        /// Runs only once until OnDoneParentPanel. The log line is written on every call, before
        /// the guard.
        /// </summary>
        public virtual void OnInitParentPanel(bool externalTimer)
        {
            CPC.UILog.Log("OSD: Init");
            if (m_bInited)
                return;
            m_bInited = true;

            // Without an external timer, a System.Timers.Timer fires OnTimer every 500 ms on a
            // thread-pool thread. That is why OnTimer locks and queues its hide onto UIRunAsync.
            // With an external timer the caller has to call OnTimer itself.
            if (!externalTimer)
            {
                _Timer = new System.Timers.Timer();
                _Timer.Interval = 500;
                _Timer.Elapsed += OnTimer;
                _Timer.Start();
            }
            else
            {
                // In the external-timer case the current channel is applied right away. The flag
                // is also true after an OnDoneParentPanel, so a re-init refreshes the channel with
                // either kind of timer.
                m_bNeedSetChannelAfterInit = true;
            }

            CPC.Engines.GraphStatus.OnPlaybackStatusChanged += OnPlaybackStatusChanged;
            UIC.MultiChannel.MultiChannelManagerBase._mBase.OnUpdateCurrentGraph0 += OnUpdateCurrentGraph;
            CPC.Engines.Audio._m.VolumeManualChanging += Audio_VolumeManualChanging;
            CPC.Engines.StaticEngineEvents.UpdateRecordState += BackAPI_OnRecordUpdate;
            // The brightness parameter may be absent, and then brightness changes are not
            // followed. OnDoneParentPanel unsubscribes the same way.
            Managers.VideoColorsController.ColorParameter colorB = Managers.VideoColorsController.GetBrightnessColorParameter();
            if (colorB != null)
                colorB.OnChanged += OnBrightnessChanged;

            if (m_bNeedSetChannelAfterInit)
            {
                m_bNeedSetChannelAfterInit = false;
                OnUpdateCurrentGraph(null);
            }
        }

        /// <summary>
        /// Recording updates come in two kinds. For a recording on another graph, Started and
        /// Finished show a message; TV info is cleared first, because ShowMsgInfoTextIfPossible
        /// would ignore the request while it is up. For the current graph, Started shows the file
        /// name and Update clears a message that is showing.
        /// </summary>
        private void BackAPI_OnRecordUpdate(BaseEngine.RecordProcessID recID, BaseEngine.ERecordUpdateType state, string fname, CPC.Scheduler.ESchedulerCommand finishComand)
        {
            var graph = CPC.Engines.Main.GetCurrentGraph();
            if (graph == null || !graph.ID.Equals(recID.GetGraphID()))
            {
                if (state == BaseEngine.ERecordUpdateType.Started || state == BaseEngine.ERecordUpdateType.Finished)
                {
                    CPC.PlatformDepended.Sync.UIRunAsync(() =>
                    {
                        try
                        {
                            // Any exception in this callback, including from GetStatus or
                            // RemoveRecordPathIfNeed, is dropped, and the message is simply not
                            // shown.
                            var recStatus = recID.GetStatus();
                            if (_Mode == EMode.TvChannelInfo_Only || _Mode == EMode.TvChannelInfo_WithToolbar)
                            {
                                SetMode(new SetModeParams(EMode.None, "before rec", Managers.AnimationManager.EEffect.NoAnimation));
                            }
                            string name = Tools.MyFolders.RemoveRecordPathIfNeed(recStatus.m_FileName);
                            if (state == BaseEngine.ERecordUpdateType.Started)
                            {
                                ShowMsgInfoTextIfPossible(RECORD_TEXT_ID + name, ETextInfoType.Recording, true, false);
                            }
                            else
                            {
                                // Example: file name "news" becomes "news " followed by the
                                // localized word for Completed, shown with no info type.
                                ShowMsgInfoTextIfPossible(name + " " + CPC.Loc.g.GetString("Completed"), ETextInfoType.None, true, false);
                            }
                        }
                        catch
                        {
                        }
                    });
                }
            }
            else
            {
                // Finished counts neither as Started nor Update, so a finished recording on the
                // current graph queues a callback that shows nothing.
                bool en = state == BaseEngine.ERecordUpdateType.Started || state == BaseEngine.ERecordUpdateType.Update;
                CPC.PlatformDepended.Sync.UIRunAsync(() =>
                {
                    if (_bApplicationNotStopped)
                    {
                        if (en && !string.IsNullOrEmpty(fname))
                        {
                            if (state == BaseEngine.ERecordUpdateType.Started)
                            {
                                string name = Tools.MyFolders.RemoveRecordPathIfNeed(fname);
                                ShowMsgInfoTextIfPossible(RECORD_TEXT_ID + RECORD_TEXT_ID + name, ETextInfoType.Recording, true, false);
                            }
                            else
                            {
                                if (_Mode == EMode.InfoTextMsg || _Mode == EMode.InfoTextNetStatus || _Mode == EMode.InfoTextStartRecord)
                                {
                                    // Empty text while a message mode is active hides the current
                                    // message without animation.
                                    ShowMsgInfoTextIfPossible("", ETextInfoType.None, false, false);
                                }
                            }
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Any volume change with a real source calls the auto-hide OnKeyEvent. The Volume panel
        /// itself is skipped when a toolbar is present or the channel plays as radio.
        /// </summary>
        protected void Audio_VolumeManualChanging(CPC.Engines.Audio.EVolumeChangingSource vcs)
        {
            if (vcs != CPC.Engines.Audio.EVolumeChangingSource.None)
            {
                if (!IsToolBarPresent && !UIC.MultiChannel.PlaybackChannelTypeDetector.IsCurrentChannelInRadioMode)
                {
                    SetMode(new SetModeParams(EMode.Volume, "VolumeManualChanging"));
                }
                OwnerAppWindow.AutoHideLeftSide.OnKeyEvent();
            }
        }

        /// <summary>
        /// Null when an external timer drives OnTimer, and again after OnDoneParentPanel.
        /// </summary>
        System.Timers.Timer _Timer;
        #endregion
        #region Fields ---
        protected IBaseOSDPanel _TopPanel;
        protected IBaseBottomPanel _BottomPanel;
        /// <summary>
        /// Set by OnUpdateCurrentGraph and cleared by OnSelectChannelInChannelList;
        /// OnDestroyChannelList reads it.
        /// </summary>
        bool _bSkipOnDestroyChannelList = false;
        /// <summary>
        /// False between OnAppPause and OnResume. Every queued callback checks it again before
        /// touching panels.
        /// </summary>
        private bool _bApplicationNotStopped = true;
        /// <summary>
        /// Static, so every OSDManager instance shares the last message text.
        /// </summary>
        public static string g_LastTextInfoLine;
        #endregion
        #region Public Methods

        /// <summary>
        /// Sets _Mode directly and hides both panels through the hooks, without SetMode or
        /// OnChangeMode. The timer is stopped but kept for OnResume.
        /// </summary>
        public void OnAppPause()
        {
            _bApplicationNotStopped = false;
            _Mode = EMode.None;
            HideInfoPanel();
            HideTopPanel();
            if (_Timer != null)
                _Timer.Stop();
        }

        /// <summary>
        /// The force flag is set before the graph update so that the update shows channel info
        /// again after resume.
        /// </summary>
        public void OnResume()
        {
            _bApplicationNotStopped = true;
            CPC.Engines.Main.bForceShowChannelInfoModeInLastSetChannel = true;
            OnUpdateCurrentGraph(null);
            if (_Timer != null)
                _Timer.Start();
        }

        public void OnRotate()
        {
        }

        /// <summary>
        /// Together with _LastFileName, remembers the source last handled, so a repeat graph update
        /// in timeshift can be ignored.
        /// </summary>
        private BaseTypes.Channel _LastChannel = null;
        private string _LastFileName = null;
        /// <summary>
        /// Builds the bottom panel for a mode. CreateAndSetPanels calls it only after
        /// HideInfoPanel.
        /// </summary>
        protected abstract void CreateBottomPanelView(EMode m, bool isManual);
        BaseEngine.ENetworkConnectionStatus _lastError = BaseEngine.ENetworkConnectionStatus.Offline;
        bool m_bNeedSetChannelAfterInit = false;
        /// <summary>
        /// Under the same lock as SetMode and OnTimer. Unsubscribing and disposing the timer happen
        /// only if init ran. Panels are destroyed and both modes reset either way, and the flag
        /// makes the next init refresh the current channel.
        /// </summary>
        public virtual void OnDoneParentPanel()
        {
            lock (this)
            {
                CPC.UILog.Log("OSD: Done");
                m_bNeedSetChannelAfterInit = true;
                if (m_bInited)
                {
                    m_bInited = false;
                    if (_Timer != null)
                    {
                        _Timer.Stop();
                        _Timer.Dispose();
                        _Timer = null;
                    }

                    Managers.VideoColorsController.ColorParameter colorB = Managers.VideoColorsController.GetBrightnessColorParameter();
                    if (colorB != null)
                        colorB.OnChanged -= OnBrightnessChanged;
                    CPC.Engines.Audio._m.VolumeManualChanging -= Audio_VolumeManualChanging;
                    CPC.Engines.GraphStatus.OnPlaybackStatusChanged -= OnPlaybackStatusChanged;
                    UIC.MultiChannel.MultiChannelManagerBase._mBase.OnUpdateCurrentGraph0 -= OnUpdateCurrentGraph;
                    CPC.Engines.StaticEngineEvents.UpdateRecordState -= BackAPI_OnRecordUpdate;
                }
                DisposeAnimationPanels();
                if (_TopPanel != null)
                {
                    _TopPanel.OnDestroy();
                    _TopPanel = null;
                }
                if (_BottomPanel != null)
                {
                    _BottomPanel.OnDestroy();
                    _BottomPanel = null;
                }
                _TopPanelMode = ETopPanelMode.Unknow;
                _Mode = EMode.None;
            }
        }

        protected virtual void DisposeAnimationPanels()
        {

        }
        #endregion
        #region Other Events
        /// <summary>
        /// No IsInited check here; SetMode makes the call a no-op before init.
        /// </summary>
        public void OnZoomChanged()
        {
            SetMode(new SetModeParams(EMode.Zoom_auto, "OnZoomChanged"));
            OwnerAppWindow.AutoHideLeftSide.OnKeyEvent();
        }
        /// <summary>
        /// While the brightness panel is up, each change refreshes it; otherwise the panel is
        /// opened.
        /// </summary>
        void OnBrightnessChanged()
        {
            if(_Mode == EMode.Brightness)
            {
                if (_BottomPanel != null)
                    _BottomPanel.UpdateInformation(null);
            }
            else
            {
                SetMode(new SetModeParams(EMode.Brightness, "OnBrightnessChanged"));                
            }
            OwnerAppWindow.AutoHideLeftSide.OnKeyEvent();
        }

        #endregion

        #region Pause

        /// <summary>
        /// Ignored while TV channel info is showing; otherwise shows the automatic timeshift panel.
        /// </summary>
        public void OnPauseButton()
        {
            if (_Mode == EMode.TvChannelInfo_Only || _Mode == EMode.TvChannelInfo_WithToolbar)
                return;
            ShowTimeshift(false);
        }
        /// <summary>
        /// Needs the right side in Video2 (no right-side manager counts as allowed). A timeshift
        /// panel that is already visible is only refreshed. For a limited-duration timeshift, TV
        /// channel info is shown instead.
        /// </summary>
        public void ShowTimeshift(bool manual)
        {
            if (OwnerAppWindow.RightSideManager != null)
            {
                var r = OwnerAppWindow.RightSideManager.RightSideMode;
                if(r != UIC.RightSide.ERightSideMode.Video2)
                    return;
            }

            OwnerAppWindow.AutoHideLeftSide.OnKeyEvent();
            lock (this)
            {
                if (_BottomPanel != null && _BottomPanel.IsTimeShiftVisible())
                {
                    _BottomPanel.UpdateInformation(null);
                    return;
                }
            }
            if(CPC.Engines.HybridTimeShift._m.IsLimitedDuration)
                SetMode(new SetModeParams(EMode.TvChannelInfo_Only, "ShowTimeshift"));
            else
                SetMode(new SetModeParams(manual ? EMode.Timeshift_Manual : EMode.Timeshift_Auto, "ShowTimeshift"));
        }

        #endregion
        #region Timer
        /// <summary>
        /// Idle delay before OnTimer hides the current mode. Example with a 5 s option: Buffering
        /// gives 5 s, or 0 once the graph plays; Zoom_auto and Volume are capped at 1 s; timeshift
        /// gives 10 s while playing, and TimeSpan.MaxValue otherwise, which the elapsed-time check
        /// never reaches.
        /// </summary>
        TimeSpan GetShowTimeForOSD()
        {
            TimeSpan res = Options.ChannelInfoAutoHideDelay;
            switch (_Mode)
            {
                case EMode.Buffering:
                    var graph = CPC.Engines.GraphStatus.g_CurrentStatus;
                    if (graph != null)
                    {
                        if (graph.IsPlaybackOrNone)
                            res = TimeSpan.Zero;
                    }
                    break;

                case EMode.Zoom_auto:
                case EMode.Volume:
                    if (res > TimeSpan.FromSeconds(1))
                        res = TimeSpan.FromSeconds(1);
                    break;
                case EMode.Brightness:
                    break;
                case EMode.Timeshift_Auto:
                case EMode.Timeshift_Manual:
                    {
                        var graph2 = CPC.Engines.GraphStatus.g_CurrentStatus;
                        if (graph2 == null || !graph2.IsPlaybackOrNone)
                            res = TimeSpan.MaxValue;
                        else res += res;
                    }
                    break;
            }
            return res;
        }
        /// <summary>
        /// Becomes true on the first playing tick. That tick only calls OnKeyEvent, and later ticks
        /// measure the idle time.
        /// </summary>
        bool _PlayInLastTime = false;
        /// <summary>
        /// Stops each later tick from queuing another hide while one is still waiting on the UI
        /// thread. The callback clears it first thing.
        /// </summary>
        bool _bWaitingSetMode = false;
        /// <summary>
        /// Every tick forwards to both panels, then checks the auto-hide modes. If a panel refuses
        /// auto-hide, OnKeyEvent is called; a locked left side does nothing. Without playback or in
        /// radio mode, _PlayInLastTime resets and OnKeyEvent is called, so nothing hides. Otherwise
        /// the panel hides once idle time reaches GetShowTimeForOSD, but only with IsVideoInApp.
        /// </summary>
        public void OnTimer(object source, EventArgs e)
        {
            lock (this)
            {
                if (_TopPanel != null)
                {
                    _TopPanel.OnTimer();
                }
                if (_BottomPanel != null)
                {
                    _BottomPanel.OnTimer();
                }

                if (_bWaitingSetMode)
                    return;

                switch (_Mode)
                {
                    case EMode.TvChannelInfo_Only:
                    case EMode.TvChannelInfo_WithToolbar:
                    case EMode.Buffering:
                    case EMode.InfoTextNetStatus:
                    case EMode.InfoTextMsg:
                    case EMode.InfoTextStartRecord:
                    case EMode.Zoom_auto:
                    case EMode.Zoom_Manual:
                    case EMode.Timeshift_Auto:
                    case EMode.Timeshift_Manual:
                    case EMode.Volume:
                    case EMode.Brightness:
                        if (_BottomPanel != null && !_BottomPanel.IsPossibleForAutoHide())
                        {
                            OwnerAppWindow.AutoHideLeftSide.OnKeyEvent();
                        }
                        else if (!OwnerAppWindow.AutoHideLeftSide.bLockMode)
                        {
                            var graph = CPC.Engines.GraphStatus.g_CurrentStatus;

                            bool bisPlay = graph != null && (graph.IsPlaybackOrNone || graph.IsBuffering);
                            if (bisPlay && !UIC.MultiChannel.PlaybackChannelTypeDetector.IsCurrentChannelInRadioMode)
                            {
                                bisPlay = graph.IsPlaybackOrNone;
                                if (!_PlayInLastTime)
                                {
                                    _PlayInLastTime = true;
                                    OwnerAppWindow.AutoHideLeftSide.OnKeyEvent();
                                }
                                else
                                {
                                    DateTime last_time = OwnerAppWindow.AutoHideLeftSide.LastEventTime;
                                    // DateTime.MinValue as the last event time skips the check for
                                    // this tick.
                                    if (last_time != DateTime.MinValue)
                                    {
                                        if (CPC.Engines.Main.IsVideoInApp)
                                        {
                                            if (DateTime.UtcNow - last_time >= GetShowTimeForOSD())
                                            {
                                                _bWaitingSetMode = true;
                                                CPC.PlatformDepended.Sync.UIRunAsync(() =>
                                                {
                                                    _bWaitingSetMode = false;
                                                    if (_bApplicationNotStopped)
                                                    {
                                                        if (IsGoodModeForAnimation(_Mode))
                                                        {
                                                            DoHideWithAnimation(Managers.AnimationManager.EEffect.Fade);
                                                        }
                                                        else
                                                        {
                                                            SetMode(new SetModeParams(EMode.None, "OnTimer"));
                                                        }
                                                    }
                                                });
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                _PlayInLastTime = false;
                                OwnerAppWindow.AutoHideLeftSide.OnKeyEvent();
                            }
                        }
                        break;
                    // Ads, guide info, equalizer, OnlyToolbar and the radio modes are not
                    // auto-hidden by the timer.
                    case EMode.Ads:

                        break;
                    default:

                        break;
                }
            }
        }
        /// <summary>
        /// For animated modes, Normal becomes Fade in mobile portrait and the hide goes to
        /// DoHideWithAnimation, which leaves _Mode for the subclass to change. Other modes drop to
        /// None at once.
        /// </summary>
        private void HideOrAnimation(Managers.AnimationManager.EEffect effect)
        {
            {
                if (IsGoodModeForAnimation(_Mode))
                {
                    if (effect == Managers.AnimationManager.EEffect.Normal && OwnerAppWindow.DisplayState.IsMobilePortraitMode)
                        effect = Managers.AnimationManager.EEffect.Fade;
                    DoHideWithAnimation(effect);
                }
                else
                {
                    SetMode(new SetModeParams(EMode.None, "HideOrAnimation"));
                }
            }
        }
        /// <summary>
        /// The base does nothing, so without an override, animated modes stay in their mode when
        /// asked to hide.
        /// </summary>
        protected virtual void DoHideWithAnimation( Managers.AnimationManager.EEffect effect)
        {

        }
        #endregion
        #region Init
        #endregion

        #region SetMode
        /// <summary>
        /// Calls only the HideInfoPanel hook. _Mode is left unchanged, so IsNoneOrSubtitles still
        /// reports the old mode afterwards.
        /// </summary>
        public bool HideInfoPanelIfPresent()
        {
            if (IsNoneOrSubtitles)
                return false;

            HideInfoPanel();
            return true;
        }
        /// <summary>
        /// Goes to None; CreateAndSetPanels then switches the top panel to TvIndicatorsBar.
        /// </summary>
        public void ToNoneOrRecordMode()
        {
            SetMode(new SetModeParams(EMode.None, "ToNoneOrRecordMode"));
        }

        /// <summary>
        /// After a panel closes, if nothing is shown, no toolbar is up and the current TV channel's
        /// graph is in error, TV channel info opens again so the error stays visible.
        /// </summary>
        private void CheckErrorAfterHideSomePanel()
        {
            if (IsNoneOrSubtitles && !IsToolBarPresent)
            {
                var c = CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel();
                if (c != null && c.ChannelType == BaseTypes.EChannelType.Tv)
                {
                    if (IsErrorMode)
                    {
                        SetMode(new SetModeParams(EMode.TvChannelInfo_Only, "CheckErrorAfterHideSomePanel"));
                    }
                }
            }
        }

        /// <summary>
        /// Request for SetMode. Effect defaults to Normal and IsManual to false. Param reaches the
        /// panel only through UpdateInformation when the mode does not change. Debug is used only
        /// in the log line.
        /// </summary>
        protected class SetModeParams
        {
            public EMode Mode;
            public string Debug;
            public Managers.AnimationManager.EEffect Effect = Managers.AnimationManager.EEffect.Normal;
            public bool IsManual = false;
            public object Param = null;
            public SetModeParams(EMode mode, string debug)
            {
                Mode = mode;
                Debug = debug;
            }
            public SetModeParams(EMode mode, string debug, Managers.AnimationManager.EEffect effect)
            {
                Mode = mode;
                Debug = debug;
                Effect = effect;
            }
        }

        /// <summary>
        /// The steps run in order: init check, PiP override, then the right description panel
        /// turning TV info into OnlyToolbar, then the lock. Example: a TvChannelInfo_Only request
        /// while that panel is visible becomes OnlyToolbar. Exceptions from CreateAndSetPanels are
        /// logged and dropped, and _Mode keeps the new value.
        /// </summary>
        protected void SetMode(SetModeParams p)
        {
            if (!IsInited)
            {
                return;
            }

            if (UIC.PlatformDepended.API.OsPictureInPicture != null && UIC.PlatformDepended.API.OsPictureInPicture.IsPipMode())
            {
                // In PiP every request, including a show, becomes None with Normal effect.
                p.Mode = OSD.OSDManager.EMode.None;
                p.Effect = Managers.AnimationManager.EEffect.Normal;
            }
            if (OwnerAppWindow.ChRightDescriptionPanelManager.IsVisible())
            {
                if (p.Mode == OSD.OSDManager.EMode.TvChannelInfo_WithToolbar || p.Mode == OSD.OSDManager.EMode.TvChannelInfo_Only)
                {
                    p.Mode = EMode.OnlyToolbar;
                }
            }

            lock (this)
            {
                if (_Mode == p.Mode)
                {
                    if (_BottomPanel != null)
                    {
                        _BottomPanel.UpdateInformation(p.Param);
                    }
                }
                else
                {
                    EMode old = _Mode;
                    _Mode = p.Mode;
                    if (OnChangeMode != null) OnChangeMode();

                    if (CPC.UILog.IsLogEnabled)
                    {
                        CPC.UILog.Log("OSD:" + p.Mode + " " + p.Debug);
                    }
                    try
                    {
                        CreateAndSetPanels(p.Mode, p.Effect, old, p.IsManual);
                    }
                    catch (Exception e)
                    {
                        if (CPC.UILog.IsLogEnabled)
                        {
                            CPC.UILog.Log("OSD: CreateAndSetPanels crash" + e.ToString());
                        }
                    }
                }
            }

        }
        /// <summary>
        /// Builds the panels for mode m; oldMode decides whether an info panel can be reused.
        /// Normal becomes Fade in mobile portrait. Transient panels override the effect: messages
        /// fade, while auto zoom, volume, brightness and auto timeshift appear without animation.
        /// bDoAnimation is set only when a bottom panel was created, and
        /// AfterCreateAndSetPanelsIfCreateNewPanel runs only then.
        /// </summary>
        void CreateAndSetPanels(EMode m, UIC.Managers.AnimationManager.EEffect effect, EMode oldMode, bool isManual)
        {
            bool bDoAnimation = false;
            if (effect == Managers.AnimationManager.EEffect.Normal && OwnerAppWindow.DisplayState.IsMobilePortraitMode)
                effect = Managers.AnimationManager.EEffect.Fade;
            switch (m)
            {
                case EMode.None:
                case EMode.NoneButHideAnimation:
                    HideInfoPanel();
                    HideToolBarToRecordingOrNode();
                    break;
                // The radio toolbar-only mode hides the info panel but keeps the full toolbar.
                case EMode.RadioChannelInfoOnlyToolBar:
                    HideInfoPanel();
                    ShowToolBar(false);
                    break;
                case EMode.TvChannelInfo_Only:
                case EMode.TvChannelInfo_WithToolbar:
                case EMode.OnlyToolbar:
                case EMode.RadioChannelInfo2:
                    {
                        try
                        {
                            // Reuse happens only between RadioChannelInfo2 and the two TV info
                            // modes while a panel exists. Example: TvChannelInfo_Only to
                            // TvChannelInfo_WithToolbar refreshes the panel; Volume or OnlyToolbar
                            // to TvChannelInfo_Only rebuilds it.
                            bool bCreate;
                            if (_BottomPanel != null)
                            {
                                switch(oldMode)
                                {
                                    case EMode.RadioChannelInfo2:
                                    case EMode.TvChannelInfo_Only:
                                    case EMode.TvChannelInfo_WithToolbar:
                                        bCreate = false;
                                        break;
                                    default:
                                        bCreate = true;
                                        break;
                                }
                            }
                            else
                                bCreate = true;

                            if (bCreate)
                            {
                                HideInfoPanel();
                                CreateBottomPanelView(m, isManual);
                                bDoAnimation = true;
                                SetInfoBarTransparency(false);
                            }
                            else
                            {
                                _BottomPanel.UpdateInformation(null);
                            }

                            if (m == EMode.TvChannelInfo_Only)
                            {
                                // Switching TvChannelInfo_Only to the indicators bar is queued
                                // through UIRunAsync rather than done inside SetMode's lock.
                                CPC.PlatformDepended.Sync.UIRunAsync(HideToolBarToRecordingOrNode);
                            }
                            else
                            {
                                bool bClockOnly = m == EMode.TvChannelInfo_Only && !UIC.Managers.InputTypeManager.bTouchPresent;
                                ShowToolBar(bClockOnly);
                            }
                        }
                        catch (Exception e)
                        {
                            CPC.UILog.Log("OSD: Error! crash2 "+e.ToString());
                        }
                    }
                    break;

                case EMode.Buffering:
                case EMode.InfoTextNetStatus:
                case EMode.InfoTextMsg:
                case EMode.InfoTextStartRecord:
                    HideInfoPanel();
                    HideToolBarToRecordingOrNode();
                    CreateBottomPanelView(m, isManual);
                    effect = Managers.AnimationManager.EEffect.Fade;
                    bDoAnimation = true;
                    SetInfoBarTransparency(false);
                    break;
                case EMode.GuideInfoForChannelList:
                    HideInfoPanel();
                    HideToolBarToRecordingOrNode();
                    CreateBottomPanelView(m, isManual);
                    bDoAnimation = true;
                    SetInfoBarTransparency(false);
                    break;
                case EMode.Zoom_Manual:
                    HideInfoPanel();
                    HideToolBarToRecordingOrNode();
                    CreateBottomPanelView(m, isManual);
                    bDoAnimation = true;
                    SetInfoBarTransparency(true);
                    break;
                case EMode.Zoom_auto:
                case EMode.Volume:
                case EMode.Brightness:
                    HideInfoPanel();
                    HideToolBarToRecordingOrNode();
                    CreateBottomPanelView(m, isManual);
                    bDoAnimation = true;
                    SetInfoBarTransparency(true);
                    effect = Managers.AnimationManager.EEffect.NoAnimation;
                    break;
                case EMode.Timeshift_Auto:
                case EMode.Timeshift_Manual:
                    HideInfoPanel();
                    HideToolBarToRecordingOrNode();
                    CreateBottomPanelView(m, isManual);
                    bDoAnimation = true;
                    if (m == EMode.Timeshift_Auto)
                        effect = Managers.AnimationManager.EEffect.NoAnimation;
                    SetInfoBarTransparency(false);
                    break;
                case EMode.Equalizer:
                        HideInfoPanel();
                        HideToolBarToRecordingOrNode();
                        CreateBottomPanelView(m, isManual);
                        bDoAnimation = true;
                        SetInfoBarTransparency(false);
                        break;
                // Ads only hides both panels and builds no view.
                case EMode.Ads:
                    HideInfoPanel();
                    HideToolBarToRecordingOrNode();
                    break;
            }
            _Mode = m;
            if (bDoAnimation)
                AfterCreateAndSetPanelsIfCreateNewPanel(effect);

        }
        protected virtual void CreateAndSetTopPanel(ETopPanelMode mode)
        {
        }
        /// <summary>
        /// With the right side in Video2 (a missing right-side manager counts as Menu), a toolbar
        /// request first asks the app header to show; if it accepts, the mode becomes
        /// ToolBarForAppHeader. Otherwise the header is hidden. Example: from TvIndicatorsBar,
        /// ToolBar2 with an accepting header is treated as the same panel and only
        /// OnChangedToolBarForAppHeader(true) runs; with a refusing header the panel is rebuilt.
        /// </summary>
        void SetTopPanelMode(ETopPanelMode mode)
        {
            var rightSide = OwnerAppWindow.RightSideManager != null ? OwnerAppWindow.RightSideManager.RightSideMode :  UIC.RightSide.ERightSideMode.Menu;
            if (rightSide == UIC.RightSide.ERightSideMode.Video2 && 
                (mode == ETopPanelMode.ToolBar2 || mode == ETopPanelMode.ToolBarForAppHeader))
            {
                if (OwnerAppWindow.AppWindowHeaderApi.FromOSD_SetVisible(true))
                {
                    mode = ETopPanelMode.ToolBarForAppHeader;
                }
            }
            else
            {
                OwnerAppWindow.AppWindowHeaderApi.FromOSD_SetVisible(false);
            }

            if (mode != _TopPanelMode)
            {
                bool sameMode = (mode == ETopPanelMode.TvIndicatorsBar
                    ||
                    mode == ETopPanelMode.ToolBarForAppHeader)
                    &&
                    (_TopPanelMode == ETopPanelMode.TvIndicatorsBar
                    || 
                    _TopPanelMode == ETopPanelMode.ToolBarForAppHeader);

                if (!sameMode)
                {
                    HideTopPanel();
                    CreateAndSetTopPanel(mode);
                }
                else
                {
                    OnChangedToolBarForAppHeader(mode == ETopPanelMode.ToolBarForAppHeader);
                }

                _TopPanelMode = mode;
            }
        }
        /// <summary>
        /// Called instead of a rebuild when moving between TvIndicatorsBar and ToolBarForAppHeader;
        /// appheader is true for the latter.
        /// </summary>
        protected virtual void OnChangedToolBarForAppHeader(bool appheader)
        {

        }
        protected virtual void HideTopPanel()
        {
        }

        protected virtual  void SetToolBarTransparency(bool transp)
        {
        }
        protected virtual void SetInfoBarTransparency(bool transp)
        {
        }

        protected void ShowToolBar(bool onlyClock)
        {
            SetTopPanelMode(onlyClock ? ETopPanelMode.TvIndicatorsBar :  ETopPanelMode.ToolBar2);
        }

        protected void HideToolBarToRecordingOrNode()
        {
            SetTopPanelMode(ETopPanelMode.TvIndicatorsBar);
        }
        #endregion
        #region IOSDPanelOwner
        /// <summary>
        /// Close request from a panel. The two radio info modes swap with each other. Any other
        /// mode hides the info panel, writes None directly without OnChangeMode, drops to the
        /// indicators bar, and may reopen TV info for an error.
        /// </summary>
        public void IOSDPanelOwner_Close()
        {
            switch (_Mode)
            {
                case EMode.RadioChannelInfoOnlyToolBar:
                    SetMode(new SetModeParams(EMode.RadioChannelInfo2, "IOSDPanelOwner_Close1"));
                    break;
                case EMode.RadioChannelInfo2:
                    SetMode(new SetModeParams(EMode.RadioChannelInfoOnlyToolBar, "IOSDPanelOwner_Close2"));
                    break;
                default:
                    HideInfoPanel();
                    _Mode = EMode.None;
                    HideToolBarToRecordingOrNode();
                    CheckErrorAfterHideSomePanel();
                    break;
            }
        }
        #endregion

        #region IMessageDispatcherHost


        #region ClockView

        /// <summary>
        /// Guards raising and clearing the three clock events so ResetClockViewEvents cannot run in
        /// the middle of an invoke.
        /// </summary>
        object _ClockEventsLock = 1;
        /// <summary>
        /// Last values given to DoClockViewSetCustomTime, stored before and outside the lock even
        /// when there are no subscribers.
        /// </summary>
        public DateTime ClockView_LastCustomTime = DateTime.MinValue;
        public bool ClockView_LastIsFileTime = false;

        public delegate void ClockViewSetCustomTimeHandler(DateTime utcTime, bool isFileTime);
        public event ClockViewSetCustomTimeHandler ClockViewSetCustomTime2 = null;
        public delegate void ClockViewSetPercentHandler(int v);
        public event ClockViewSetPercentHandler ClockViewSetPercent = null;

        // Net or traffic speed
        public delegate void ClockViewSetTrafficValueHandler(long visible);
        public event ClockViewSetTrafficValueHandler ClockViewSetTrafficValue = null;

        /// <summary>
        /// Handlers run while the lock is held, so a handler that waits on another thread taking
        /// _ClockEventsLock would deadlock.
        /// </summary>
        public void DoClockViewSetCustomTime(DateTime utcTime, bool isFileTime)
        {
            ClockView_LastCustomTime = utcTime;
            ClockView_LastIsFileTime = isFileTime;

            lock (_ClockEventsLock)
            {
                if (ClockViewSetCustomTime2 != null)
                    ClockViewSetCustomTime2(utcTime, isFileTime);
            }
        }
        public void DoClockViewSetPercent(int v)
        {
            lock (_ClockEventsLock)
            {
                if (ClockViewSetPercent != null)
                    ClockViewSetPercent(v);
            }
        }
        public void DoClockViewSetTrafficValue(long v)
        {
            lock (_ClockEventsLock)
            {
                if (ClockViewSetTrafficValue != null)
                    ClockViewSetTrafficValue(v);
            }
        }
        /// <summary>
        /// Drops every subscriber of all three clock events in one locked step.
        /// </summary>
        public void ResetClockViewEvents()
        {
            lock (_ClockEventsLock)
            {
                ClockViewSetCustomTime2 = null;
                ClockViewSetPercent = null;
                ClockViewSetTrafficValue = null;
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Static like g_LastTextInfoLine, so every OSDManager instance shares it; starts as None.
        /// </summary>
        public static ETextInfoType g_TextInfoType = ETextInfoType.None;

        #region LeftMenuVisibleChanged

        /// <summary>
        /// Stored even before init, so the latest value can be read at any time.
        /// </summary>
        public bool LeftMenuVisible_LastValue = false;

        public delegate void LeftMenuVisibleChangedHandler(bool visible);
        public event LeftMenuVisibleChangedHandler LeftMenuVisibleChanged = null;

        /// <summary>
        /// The event is raised only after init. When the menu opens over Video2, transient panels
        /// (zoom, timeshift, volume, brightness, equalizer) are hidden and _Mode is set to None
        /// directly. Info and message modes stay as they are.
        /// </summary>
        public void OnLeftMenuVisibleChanged(bool leftMenuVisible)
        {
            LeftMenuVisible_LastValue = leftMenuVisible;

            if (!IsInited)
                return;
            if (LeftMenuVisibleChanged != null)
            {
                LeftMenuVisibleChanged(leftMenuVisible);
            }

            if (!leftMenuVisible || !(OwnerAppWindow.IUIMainApi_VideoPanel_GetMode() == UIC.RightSide.ERightSideMode.Video2))
                return;

            switch (_Mode)
            {
                case EMode.Zoom_auto:
                case EMode.Zoom_Manual:
                case EMode.Timeshift_Auto:
                case EMode.Timeshift_Manual:
                case EMode.Volume:
                case EMode.Brightness:
                case EMode.Equalizer:
                    HideInfoPanel();
                    _Mode = EMode.None;
                    break;
            }
        }
        #endregion
        #endregion
    }
}
