/*
 * Drives the on-screen display shown over video. A single current mode (_Mode) decides which
 * bottom panel and which top-panel variant are visible, and every change goes through SetMode.
 * SetMode applies the picture-in-picture and description-panel overrides, then lets
 * CreateAndSetPanels hide the old panel and ask the subclass to build the new one. Input comes
 * from public calls (keys, back, zoom, brightness, timeshift, channel-list selection) and from
 * engine events that OnInitParentPanel subscribes and OnDoneParentPanel removes. A 500 ms timer,
 * or an external caller of OnTimer, hides auto-hide modes once the last user event is older than
 * GetShowTimeForOSD. Most entry points do nothing before init, and deferred UI work checks
 * m_bApplicationNotStopped, which OnAppPause clears and OnResume sets.
 */
namespace UIC.OSD
{
    using CPC;
    using CPC.Engines;
    using CPC.Loc;
    using CPC.PlatformDepended;
    using System;
    using System.Text;
    using BaseEngine;
    using BaseTypes;
    using System.Timers;
    using UIC.MultiChannel;
    using UIC.AppWindows;
    using Customization = CPC.Customization.GlobalCPC;
    using UIC.Helpers;
    using UIC.LeftSide;
    using UIC.RightSide;
    using UIC.DialogPanels;
    using UIC.Managers;
    using Tools;

    // интерфейс для показа собственно каких-либо контролов OSD.
    public abstract class OSDManager
    {
        /// <summary>
        /// Each value selects what CreateAndSetPanels builds. None and NoneButHideAnimation both
        /// count as an empty screen for IsNoneOrSubtitles. OnTimer auto-hides only the modes listed
        /// in its switch, so OnlyToolbar, the radio modes, Equalizer, Ads and
        /// GuideInfoForChannelList are never hidden by the timer and stay until another call
        /// changes the mode.
        /// </summary>
        protected enum EMode
        {
            None,
            /// <summary>
            /// Set by OnManualShowInfoPanel when it toggles a shown TV info panel off.
            /// CreateAndSetPanels handles it exactly like None.
            /// </summary>
            NoneButHideAnimation,
            TvChannelInfo_Only,  
            TvChannelInfo_WithToolbar,                  // Программа телевидения
            OnlyToolbar,            // только с экранными кнопками (без инфы о канале)
            RadioChannelInfo2,
            RadioChannelInfoOnlyToolBar,                // радио-инфо
            Buffering,
            InfoTextNetStatus,      // сетевая операция
            InfoTextMsg,            // инфо о скриншоте или субтитры. уходит сам через некоторое время
            InfoTextStartRecord,    // интерфейс записи. текст: с инфо об окончании записи и о состоянии
            Zoom_auto,
            Zoom_Manual,            // выбор зума
            Timeshift_Auto,         // таймшифт - инфо, что идет пауза
            Timeshift_Manual,       // управление (выбор) таймшифта 
            Volume,                 // управление громкостью
            Brightness,             // управление яркостью
            Equalizer,              // equalizer
            /// <summary>
            /// CreateAndSetPanels only clears the OSD for this mode and builds no bottom panel.
            /// </summary>
            Ads,                    // balloons, advertisement at bottom, on video, leftside
            GuideInfoForChannelList// окно информации о канале(для предпросмотра). Прототип - TvChannelInfo_WithToolbar
        }
        /// <summary>
        /// The timeshift time window is created here, before init, so it exists whether or not
        /// OnInitParentPanel is ever called.
        /// </summary>
        public OSDManager(AppWindow wnd)
        {
            this.OwnerAppWindow = wnd;
            TimeShiftTimeWindow = new UIC.OSD.Timeshift.TimeShiftTimeWindow(wnd);
        }
        public AppWindow OwnerAppWindow;
        public UIC.OSD.Timeshift.TimeShiftTimeWindow TimeShiftTimeWindow;

        /// <summary>
        /// Prefixed to recording file names that are passed to ShowMsgInfoTextIfPossible with
        /// ETextInfoType.Recording.
        /// </summary>
        public const string RECORD_TEXT_ID = "[REC*]";

        /// <summary>
        /// OnAppPause clears it and OnResume sets it again. Callbacks posted to the UI thread
        /// recheck it when they run, so work queued before a pause does nothing.
        /// </summary>
        private bool m_bApplicationNotStopped = true;

        /// <summary>
        /// Modes whose hiding is handed to the subclass's DoHideWithAnimation instead of a plain
        /// SetMode(None). Both HideOrAnimation and the auto-hide branch of OnTimer use this test.
        /// </summary>
        protected virtual bool IsGoodModeForAnimation(EMode m)
        {
            switch (m)
            {
                case EMode.TvChannelInfo_Only:
                case EMode.Equalizer:
                case EMode.InfoTextMsg:
                case EMode.InfoTextStartRecord:
                case EMode.TvChannelInfo_WithToolbar:
                case EMode.Timeshift_Auto:
                case EMode.Timeshift_Manual:
                    return true;
            }

            return false;
        }


        protected EMode __Mode = EMode.None;
        /// <summary>
        /// Besides SetMode and CreateAndSetPanels, OnAppPause, IOSDPanelOwner_Close,
        /// OnLeftMenuVisibleChanged and OnDoneParentPanel assign it directly. A direct assignment
        /// skips panel building and does not raise OnChangeMode.
        /// </summary>
        protected EMode _Mode
        {
            get { return this.__Mode; }
            set
            {
                this.__Mode = value;
            }
        }

        /// <summary>
        /// Unknow appears only before the first SetTopPanelMode and after OnDoneParentPanel. No
        /// caller ever requests it, so the first request after a reset always rebuilds the top
        /// panel.
        /// </summary>
        protected enum ETopPanelMode
        {
            Unknow,
            TvIndicatorsBar,
            ToolBar2,
            ToolBarForAppHeader,
        }
        protected ETopPanelMode _TopPanelMode = ETopPanelMode.Unknow;

        /// <summary>
        /// Neither panel is assigned here except to null in OnDoneParentPanel. This class only
        /// forwards timer ticks, key presses, updates and queries to them, and destroys them on
        /// tear-down.
        /// </summary>
        protected IBaseOSDPanel _TopPanel;
        protected IBaseBottomPanel _BottomPanel;


        /// <summary>
        /// Both None modes mean no OSD panel. Many entry points act only when this holds, so they
        /// don't replace a panel that is already shown.
        /// </summary>
        public bool IsNoneOrSubtitles
        {
            get
            {
                return this._Mode == EMode.NoneButHideAnimation || this._Mode == EMode.None;
            }
        }

        /// <summary>
        /// Reads the global graph status at each call. When no status exists yet, it reports no
        /// error.
        /// </summary>
        public bool IsErrorMode
        {
            get
            {
                GraphStatus s = GraphStatus.g_CurrentStatus;
                return s != null ? s.IsError : false;
            }
        }

        public bool IsToolBarForAdditionButtons { get { return this._TopPanelMode == ETopPanelMode.ToolBar2; } }

        /// <summary>
        /// True for both full toolbar variants but not for TvIndicatorsBar. Back handling, volume
        /// changes and CheckErrorAfterHideSomePanel test it.
        /// </summary>
        protected virtual bool IsToolBarPresent
        {
            get
            {
                return this._TopPanelMode == ETopPanelMode.ToolBar2 || this._TopPanelMode == ETopPanelMode.ToolBarForAppHeader;
            }
        }

        /// <summary>
        /// Created only when OnInitParentPanel is told there is no external timer. Otherwise it
        /// stays null, and OnTimer must be driven from outside.
        /// </summary>
        private Timer _Timer;
        private bool m_bInited = false;
        /// <summary>
        /// Set when init runs with an external timer, and by OnDoneParentPanel. Either way, the
        /// next pass through OnInitParentPanel replays OnUpdateCurrentGraph once and clears the
        /// flag.
        /// </summary>
        private bool m_bNeedSetChannelAfterInit;
        public bool IsInited
        {
            get
            {
                return this.m_bInited;
            }
        }
        /// <summary>
        /// Static, so the text and its type are shared by every OSDManager. Both are written
        /// together, just before a switch to InfoTextMsg.
        /// </summary>
        public static string g_LastTextInfoLine;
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

        public static ETextInfoType g_TextInfoType = ETextInfoType.None;

        public bool IsZoom()
        {
            return this._Mode == EMode.Zoom_auto || this._Mode == EMode.Zoom_Manual;
        }
        /// <summary>
        /// Signatures of the clock-view events raised by the DoClockView methods near the end of
        /// the class.
        /// </summary>
        public delegate void ClockViewSetCustomTimeHandler(DateTime utcTime, bool isFileTime);
        public delegate void ClockViewSetPercentHandler(int v);
        public delegate void ClockViewSetTrafficValueHandler(long visible);

        /// <summary>
        /// Maps the current mode to the video-tap state. TV info with toolbar, both radio panels
        /// and the equalizer count as OSD, or as OsdError while the graph reports an error. Every
        /// other mode, including TvChannelInfo_Only, reports None.
        /// </summary>
        public UIC.Managers.VideoTapMode.EVideoTapModeOSD GetCurrentTapMode()
        {
            switch (_Mode)
            {
                case EMode.TvChannelInfo_WithToolbar:
                case EMode.RadioChannelInfo2:
                case EMode.RadioChannelInfoOnlyToolBar:
				case EMode.Equalizer:
                    return this.IsErrorMode ? UIC.Managers.VideoTapMode.EVideoTapModeOSD.OsdError : UIC.Managers.VideoTapMode.EVideoTapModeOSD.OSD;
            }

            return Managers.VideoTapMode.EVideoTapModeOSD.None;
        }

        /// <summary>
        /// Inverse of GetCurrentTapMode. OsdError and OSD both go through OnManualShowInfoPanel and
        /// differ only in the manual flag. None hides the OSD, but is refused with false while the
        /// graph is in error or the channel is in radio mode. Unknown states also return false.
        /// </summary>
        public bool SwitchTapMode(UIC.Managers.VideoTapMode.EVideoTapModeOSD mode)
        {
            switch (mode)
            {
                case Managers.VideoTapMode.EVideoTapModeOSD.OsdError:
                    this.OnManualShowInfoPanel(true);
                    return true;

                case Managers.VideoTapMode.EVideoTapModeOSD.OSD:
                    this.OnManualShowInfoPanel(false);
                    return true;

                case Managers.VideoTapMode.EVideoTapModeOSD.None:
                    if (IsErrorMode || MultiChannel.PlaybackChannelTypeDetector.IsCurrentChannelInRadioMode)
                        return false;

                    this.HideOrAnimation(AnimationManager.EEffect.Normal);
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Entering picture-in-picture clears the OSD without animation, and leaving it changes
        /// nothing here. While PiP is active, SetMode also forces None for every request.
        /// </summary>
        public virtual void OnPictureInPictureModeChanged(bool pipmode)
        {
            if (pipmode)
            {
                this.SetMode(new SetModeParams(EMode.None, "pip", AnimationManager.EEffect.NoAnimation));
            }
        }

        #region Public API
        /// <summary>
        /// Works as a toggle. When TV info is shown, it hides it, but only if a bottom panel
        /// exists. Otherwise it shows TvChannelInfo_WithToolbar, marked manual or not as the caller
        /// asks. Radio panels are left alone. Returns false only before init or in a radio mode.
        /// </summary>
        public bool OnManualShowInfoPanel(bool isManualMode = true)
        {
            if (!this.IsInited)
                return false;

            if (_Mode == EMode.RadioChannelInfo2 || _Mode == EMode.RadioChannelInfoOnlyToolBar)   // EMode.RadioChannelInfo showing only by animation
                return false;

            if ((this._Mode == EMode.TvChannelInfo_WithToolbar || this._Mode == EMode.TvChannelInfo_Only))
            {
                if (this._BottomPanel != null)
                {
                    SetMode(new SetModeParams(EMode.NoneButHideAnimation, "OnManualShowInfoPanel"));
                    // Reports user activity to AutoHideLeftSide, whose LastEventTime is the point
                    // OnTimer measures the show time from.
                    OwnerAppWindow.AutoHideLeftSide.OnKeyEvent();
                }
            }
            else
            {
                bool withoutTB = this.OwnerAppWindow.DisplayState.bAllScreenMode && InputTypeManager.bTouchPressent && 
                    Customization.CpcPlatform != BaseTypes.ECommonPlatform.WEB;
                SetMode(new SetModeParams(withoutTB ? EMode.TvChannelInfo_WithToolbar : EMode.TvChannelInfo_WithToolbar, "OnManualShowInfoPanel", AnimationManager.EEffect.Normal) { IsManual = isManualMode });
                OwnerAppWindow.AutoHideLeftSide.OnKeyEvent();
            }

            return true;
        }

        /// <summary>
        /// Shows text only when the screen is empty, a text or network message is already up, or
        /// force is set, so it doesn't cover info, zoom or timeshift panels. Empty text while a
        /// text mode is shown hides it without animation instead. Example: in Volume mode with
        /// force false the call is ignored. In None with "x", it stores the text and type and
        /// switches to InfoTextMsg.
        /// </summary>
        public void ShowMsgInfoTextIfPossible(string text, ETextInfoType infoType, bool needAnimation, bool force)
        {
            if (IsNoneOrSubtitles || _Mode == EMode.InfoTextMsg || _Mode == EMode.InfoTextNetStatus || force)
            {
                if (string.IsNullOrEmpty(text) && (_Mode == EMode.InfoTextNetStatus || _Mode == EMode.InfoTextMsg || _Mode == EMode.InfoTextStartRecord))
                {
                    HideOrAnimation(AnimationManager.EEffect.NoAnimation);
                }
                else
                {
                    g_LastTextInfoLine = text;
                    g_TextInfoType = infoType;

                    OwnerAppWindow.AutoHideLeftSide.OnKeyEvent();
                    SetMode(new SetModeParams(EMode.InfoTextMsg, "ShowMsgInfoTextIfPossible", needAnimation ? AnimationManager.EEffect.Normal : AnimationManager.EEffect.NoAnimation));
                }
            }
        }

        /// <summary>
        /// Variant without the screen check: any non-empty text replaces the current panel with
        /// InfoTextMsg. For empty text in a text mode, the inner test returns early only for
        /// InfoTextStartRecord, so InfoTextMsg and InfoTextNetStatus are hidden.
        /// </summary>
        public void ShowMsgInfoText(string text, ETextInfoType infoType, bool needAnimation)
        {
            if (string.IsNullOrEmpty(text) && (_Mode == EMode.InfoTextNetStatus || _Mode == EMode.InfoTextMsg || _Mode == EMode.InfoTextStartRecord))
            {
                if (!IsNoneOrSubtitles && _Mode != EMode.InfoTextMsg && _Mode != EMode.InfoTextNetStatus)
                    return;

                HideOrAnimation(AnimationManager.EEffect.NoAnimation);
            }
            else
            {
                g_LastTextInfoLine = text;
                g_TextInfoType = infoType;

                OwnerAppWindow.AutoHideLeftSide.OnKeyEvent();
                SetMode(new SetModeParams(EMode.InfoTextMsg, "ShowMsgInfoTextIfPossible", needAnimation ? AnimationManager.EEffect.Normal : AnimationManager.EEffect.NoAnimation));
            }
        }

        /// <summary>
        /// Fades in and is marked manual. Each of the three Show methods here then switches the
        /// left side to None and leaves the right side unchanged.
        /// </summary>
        public void ShowBrightnessPanel()
        {
            if (!this.IsInited)
                return;

            SetMode(new SetModeParams(EMode.Brightness, "ShowBrightnessPanel", AnimationManager.EEffect.Fade) { IsManual = true});
            OwnerAppWindow.AutoHideLeftSide.OnKeyEvent();
            OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.None, ERightSideMode.NoChange, new DlgPanelInitParams(AnimationManager.EEffect.NoAnimation));
        }

        public void ShowZoomInfoPanel(bool manual)
        {
            if (!this.IsInited)
                return;

            // Zoom_auto is capped at 1 s by GetShowTimeForOSD and is built with no animation.
            // Zoom_Manual keeps the normal delay and the caller's effect.
            SetMode(new SetModeParams(manual ? EMode.Zoom_Manual : EMode.Zoom_auto, "ShowZoomInfoPanel"));
            OwnerAppWindow.AutoHideLeftSide.OnKeyEvent();
            OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.None, ERightSideMode.NoChange, new DlgPanelInitParams(AnimationManager.EEffect.NoAnimation));
        }

        public void ShowEqualizarPanel()
        {
            if (!this.IsInited)
                return;

            this.SetMode(new OSDManager.SetModeParams(OSDManager.EMode.Equalizer, "ShowEqualizarPanel"));
            OwnerAppWindow.AutoHideLeftSide.OnKeyEvent();
            // Unlike the two panels above, it passes null instead of init params.
            OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.None, ERightSideMode.NoChange, null);
        }

        /// <summary>
        /// Consumes Back only when all of these hold: the channel is not in radio mode, something
        /// is shown or a toolbar is up, and the graph reports playback, none or buffering. Under an
        /// external player it still reports the key as handled but hides nothing. Transient panels
        /// fade out, and the rest use the normal effect.
        /// </summary>
        public bool OnBackPressed()
        {
            if (!MultiChannel.PlaybackChannelTypeDetector.IsCurrentChannelInRadioMode && (!this.IsNoneOrSubtitles || this.IsToolBarPresent))
            {
                GraphStatus gs = GraphStatus.g_CurrentStatus;
                if (gs != null && (gs.IsPlaybackOrNone || gs.IsBuffering))
                {
                    if (!Main.IsExternalPlayer)
                    {
                        AnimationManager.EEffect eff = AnimationManager.EEffect.Normal;

                        switch (_Mode)
                        {
                            case EMode.Timeshift_Manual:
                            case EMode.Timeshift_Auto:
                            case EMode.InfoTextMsg:
                            case EMode.InfoTextNetStatus:
                            case EMode.InfoTextStartRecord:
                            case EMode.Zoom_Manual:
                            case EMode.Zoom_auto:
                            case EMode.Buffering:
                                eff = AnimationManager.EEffect.Fade;
                                break;
                        }

                        HideOrAnimation(eff);
                    }

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Keys go to the bottom panel. If it handles one, that counts as user activity. With no
        /// bottom panel, nothing is handled and ProcessByGui is left untouched.
        /// </summary>
        public bool OsdOnKeypress(UICKeyEventArgs args, ref bool ProcessByGui)
        {
            if (this._BottomPanel != null)
            {
                bool rr = this._BottomPanel.OsdOnKeypress(args, ref ProcessByGui);
                if (rr)
                    OwnerAppWindow.AutoHideLeftSide.OnKeyEvent();
                return rr;
            }
            return false;
        }

        /// <summary>
        /// A swipe dismisses every mode except the two TV info panels.
        /// </summary>
        public void AfterSwipe()
        {
            if (this._Mode != EMode.TvChannelInfo_Only && this._Mode != EMode.TvChannelInfo_WithToolbar)
            {
                this.SetMode(new SetModeParams(EMode.None, "afterswipe"));
            }
        }

        #endregion

        #region Base
        public virtual void ApplySafeArea() { }

        /// <summary>
        /// Shows a preview of the selected list node in GuideInfoForChannelList. It skips this when
        /// the radio info panel is up, or when TV info already shows the node's channel. From an
        /// empty screen the preview slides in; it fades when it replaces another panel. If the
        /// guide is already shown, SetMode passes Param to UpdateInformation, and the node is then
        /// pushed once more below.
        /// </summary>
        public virtual void OnSelectChannelInChannelList(ChList.Node node)
        {
            if (this._Mode == EMode.RadioChannelInfo2)
                return;

            if (this._Mode == EMode.TvChannelInfo_WithToolbar || this._Mode == EMode.TvChannelInfo_Only)
            {
                Channel c = CurrentChannelStore.UI_GetCurrent_Channel();
                if (c != null && node != null && node.Type == ChList.Node.EType.Channel && node.Channel.m_ID.CompareIDes(c.m_ID) == 0)
                    return;
            }

            // Cleared so that closing the list removes the preview. OnUpdateCurrentGraph sets it
            // again, after which OnDestroyChannelList leaves the mode alone.
            this._bSkipOnDestroyChannelList = false;

            bool needAnimation = this._Mode == EMode.None || this._Mode == EMode.NoneButHideAnimation;
            this.SetMode(new SetModeParams(EMode.GuideInfoForChannelList, "OnSelect", needAnimation ? AnimationManager.EEffect.Normal : AnimationManager.EEffect.Fade) { Param = node });

            if (this.m_bApplicationNotStopped && this._BottomPanel != null)
            {
                this._BottomPanel.UpdateInformation(node);
            }
        }

        public virtual void OnDestroyChannelList()
        {
            if (!_bSkipOnDestroyChannelList && this._Mode == EMode.GuideInfoForChannelList)
            {
                this.SetMode(new SetModeParams(EMode.None, "OnDestroyChannelList"));
            }
        }

        /// <summary>
        /// File playback shows TV info when the video panel is in Video2 and radio info otherwise.
        /// If the toolbar-only radio variant is already showing, it is kept.
        /// </summary>
        public void OnFilePlayback()
        {
            if (!this.IsInited)
                return;

            EMode m = OwnerAppWindow.IUIMainApi_VideoPanel_GetMode() == ERightSideMode.Video2 ? EMode.TvChannelInfo_Only : EMode.RadioChannelInfo2;

            if (m == EMode.RadioChannelInfo2 && _Mode == EMode.RadioChannelInfoOnlyToolBar)
                m = EMode.RadioChannelInfoOnlyToolBar;

            SetMode(new SetModeParams(m, "OnFilePlayback", AnimationManager.EEffect.Fade));
            OwnerAppWindow.AutoHideLeftSide.OnKeyEvent();
        }

        private bool _bSkipOnDestroyChannelList = false;
        private Channel _LastChannel = null;
        private string _LastFileName = null;
        /// <summary>
        /// Runs on each graph change, and with null from init and resume. With neither a channel
        /// nor a URI it clears the OSD. In timeshift modes, a repeat for the same channel or file
        /// returns early so the timeshift panel stays. Otherwise it shows channel info when radio
        /// info applies, the force flag is set or the show-after-select option is on; if none
        /// holds, it refreshes an open TV info panel. The force flag is always consumed at the end.
        /// </summary>
        private void OnUpdateCurrentGraph(GraphDescription graphDescr2)
        {
            // Set before the init check, so a graph change arriving before init still stops
            // OnDestroyChannelList from clearing the mode.
            this._bSkipOnDestroyChannelList = true;
            if (!this.IsInited)
                return;

            Channel ch = CurrentChannelStore.UI_GetCurrent_Channel();
            string fname = CurrentChannelStore.GetUriIfUriMode();
            if (ch == null && string.IsNullOrEmpty(fname))
            {
                _LastChannel = null;
                this.SetMode(new SetModeParams(EMode.None, "OnSetChannel none"));
                return;
            }

            if (_Mode == EMode.Timeshift_Auto || _Mode == EMode.Timeshift_Manual)
            {
                if (ch != null)
                {
                    if (_LastChannel != null && ch.m_ID.CompareIDes(_LastChannel.m_ID) == 0)
                        return;
                }
                else if (!string.IsNullOrEmpty(fname))
                {
                    if (_LastFileName != null && _LastFileName == fname)
                        return;
                }
            }

            _LastFileName = fname; //количество loadgraph может быть разное, без них - тоже
            _LastChannel = ch;
            // Radio info is chosen whenever the video panel is not Video2. Without a right-side
            // manager, the channel type decides instead, using the graph's channel when only a URI
            // is playing.
            bool showchannelinfo = OwnerAppWindow.IUIMainApi_VideoPanel_GetMode() != ERightSideMode.Video2;

            if (OwnerAppWindow.RightSideManager == null)
            {
                Channel0 ch2 = ch;
                if (ch == null && !String.IsNullOrEmpty(fname) && Main.GetCurrentGraph() != null)
                    ch2 = Main.GetCurrentGraph().GetCurrentChannel();

                if (ch2 != null)
                {
                    showchannelinfo = ch2.ChannelType == EChannelType.tvradio;
                }
            }

            if (showchannelinfo || Main.bForceShowChannelInfoModeInLastSetChannel || Options.bShowChannelInfoAfterSelectFromList)
            {
                //переходить на панель информации о программе, только если прозрачный режим выключен
                //если прозрачный режим включен - оставляем старый
                if (!OwnerAppWindow.AutoHideLeftSide.bLockMode || showchannelinfo)
                {
                    // Example: Video2 active, IsVideoInApp true and the top panel not ToolBar2
                    // gives TvChannelInfo_Only. With ToolBar2 already up it gives
                    // TvChannelInfo_WithToolbar, and with showchannelinfo it gives
                    // RadioChannelInfo2, or the toolbar-only radio variant if that is current.
                    OSDManager.EMode m = showchannelinfo ? EMode.RadioChannelInfo2 : (Main.IsVideoInApp && _TopPanelMode != ETopPanelMode.ToolBar2 ? EMode.TvChannelInfo_Only : EMode.TvChannelInfo_WithToolbar);
                    if (m == EMode.RadioChannelInfo2 && _Mode == EMode.RadioChannelInfoOnlyToolBar)
                        m = EMode.RadioChannelInfoOnlyToolBar;
                    // Runs synchronously on the UI thread and waits, so the mode is set before the
                    // activity report and before the force flag is cleared.
                    Sync.UIRunSyncAndWait(() =>
                    {
                        this.SetMode(new SetModeParams(m, "OnSetChannel ch", AnimationManager.EEffect.Fade));
                    });
                    OwnerAppWindow.AutoHideLeftSide.OnKeyEvent();
                }
            }
            else if (this.m_bApplicationNotStopped)
            {
                switch (_Mode)
                {
                    case OSDManager.EMode.TvChannelInfo_Only:
                    case OSDManager.EMode.TvChannelInfo_WithToolbar:
                        // TV info is already shown, so only its contents are refreshed,
                        // asynchronously. The pause flag and the panel are rechecked inside the
                        // callback because either can change before it runs.
                        Sync.UIRunAsync(() =>
                        {
                            if (this.m_bApplicationNotStopped && this._BottomPanel != null)
                            {
                                this._BottomPanel.UpdateInformation(null);
                            }
                        });
                        break;
                    default:
                        if (Options.bShowChannelInfoAfterSelectFromList)
                        {
                            this.SetMode(new SetModeParams(OSDManager.EMode.TvChannelInfo_Only, "OnSetChannel ch2", AnimationManager.EEffect.Fade));
                        }
                        else
                        {
                            break;
                        }
                        break;
                }
            }

            Main.bForceShowChannelInfoModeInLastSetChannel = false;
        }

        /// <summary>
        /// Switching to radio upgrades a bare TV info panel to the variant with toolbar, on the UI
        /// thread. Other modes are left alone.
        /// </summary>
        public void OnSwitchToRadioChannel()
        {
            Sync.UIRunAsync(() =>
            {
                if (_Mode == EMode.TvChannelInfo_Only)
                {
                    SetMode(new SetModeParams(EMode.TvChannelInfo_WithToolbar, "ToRadio", AnimationManager.EEffect.Fade));
                }
            });
        }
        /// <summary>
        /// The last status seen. Every status is stored, so a negative status opens the info panel
        /// only the first time it arrives in a row.
        /// </summary>
        private ENetworkConnectionStatus _lastError = ENetworkConnectionStatus.StoppedByUser;
        /// <summary>
        /// Mode changes are posted with Sync.UIRunAsync and rechecked under lock when they run,
        /// because the pause flag and the mode may have changed by then. Connection, server-ok and
        /// data statuses show Buffering only from an empty screen. ServerPass and BadRequest set
        /// None, also only while the screen is already empty.
        /// </summary>
        private void OnPlaybackStatusChanged(ENetworkConnectionStatus status)
        {
            if (this.m_bApplicationNotStopped)
            {
                switch (status)
                {
                    case ENetworkConnectionStatus.ReadData:
                        // ReadData shows Buffering unless Options.bDisableOfBufferingOSDMessage is
                        // set.
                        if (this.IsNoneOrSubtitles && !Options.bDisableOfBufferingOSDMessage)
                        {
                            Sync.UIRunAsync(() =>
                            {
                                lock (this)
                                {
                                    if (this.m_bApplicationNotStopped)
                                    {
                                        if (this.IsNoneOrSubtitles)
                                            this.SetMode(new SetModeParams(EMode.Buffering, "OnPlaybackStatusB2"));
                                    }
                                }
                            });
                        }

                        break;
                    case ENetworkConnectionStatus.CreateFilter:
                    case ENetworkConnectionStatus.ConnectToServer:
                        if (this.IsNoneOrSubtitles)
                        {
                            Sync.UIRunAsync(() =>
                            {
                                lock (this)
                                {
                                    if (this.m_bApplicationNotStopped)
                                    {
                                        if (this.IsNoneOrSubtitles)
                                            this.SetMode(new SetModeParams(EMode.Buffering, "OnPlaybackStatusW2"));
                                    }
                                }
                            });
                        }
                        break;
                    case ENetworkConnectionStatus.ServerPass:
                    case ENetworkConnectionStatus.BadRequest:
                        if (this.IsNoneOrSubtitles)
                        {
                            Sync.UIRunAsync(() =>
                            {
                                lock (this)
                                {
                                    if (this.m_bApplicationNotStopped)
                                    {
                                        if (this.IsNoneOrSubtitles)
                                            this.SetMode(new SetModeParams(EMode.None, "OnPlaybackStatusPO2"));
                                    }
                                }
                            });
                        }
                        break;
                    case ENetworkConnectionStatus.ServerOk:
                        if (this.IsNoneOrSubtitles)
                        {
                            Sync.UIRunAsync(() =>
                            {
                                lock (this)
                                {
                                    if (this.m_bApplicationNotStopped)
                                    {
                                        if (this.IsNoneOrSubtitles)
                                            this.SetMode(new SetModeParams(EMode.Buffering, "OnPlaybackStatusA2"));
                                    }
                                }
                            });
                        }
                        break;
                    default:
                        // Example: two consecutive events with the same negative status open the
                        // info panel once. A different negative status, or the same one after any
                        // other status, opens it again. Nothing is opened while TV info is already
                        // up.
                        if (status < 0)
                        {
                            if (this._lastError != status)
                            {
                                this._lastError = status;
                                Sync.UIRunAsync(() =>
                                {
                                    if (this.m_bApplicationNotStopped && this._Mode != EMode.TvChannelInfo_Only && this._Mode != EMode.TvChannelInfo_WithToolbar)
                                    {
                                        this.OnManualShowInfoPanel();
                                    }
                                });
                            }
                        }
                        break;
                }
                this._lastError = status;
            }
        }
        /// <summary>
        /// Hook for the subclass to remove the bottom panel. CreateAndSetPanels calls it before
        /// building a new one.
        /// </summary>
        protected virtual void HideInfoPanel()
        {
        }

        /// <summary>
        /// A second call only logs. Each of the five subscriptions made here is removed in
        /// OnDoneParentPanel, so init and done must be paired. An external timer means no own timer
        /// and an immediate graph replay at the end.
        /// </summary>
        public virtual void OnInitParentPanel(bool externalTimer)
        {
            UILog.Log("OSD: Init");
            if (m_bInited)
                return;
            m_bInited = true;

            if (!externalTimer)
            {
                this._Timer = new Timer();
                // System.Timers raises Elapsed on a thread-pool thread. That is why OnTimer locks
                // and posts its hide work to the UI thread.
                this._Timer.Interval = 500;
                this._Timer.Elapsed += new ElapsedEventHandler(OnTimer);
                this._Timer.Start();
            }
            else
            {
                m_bNeedSetChannelAfterInit = true;
            }

            CPC.Engines.GraphStatus.OnPlaybackStatusChanged += OnPlaybackStatusChanged;
            MultiChannelManagerBase._mBase.OnUpdateCurrentGraph0 += new MultiChannelManagerBase.OnUpdateCurrentGraphHandler(OnUpdateCurrentGraph);
            Audio._m.VolumeManualChanging += Audio_VolumeManualChanging;

            StaticEngineEvents.UpdateRecordState += BackAPI_OnRecordUpdate;
			
            VideoColorsController.ColorParameter bb = VideoColorsController.GetBrightnessColorParameter();
            if (bb != null)
                bb.OnChanged += new NoPCL.SimpleEventHandler(this.OnBrightnessChanged);


            if (m_bNeedSetChannelAfterInit)
            {
                m_bNeedSetChannelAfterInit = false;
                // Replays the current graph, so the OSD reflects a channel that was already
                // playing when init ran.
                OnUpdateCurrentGraph(null);
            }
        }

        /// <summary>
        /// For recordings of another graph, or with no current graph, Start and Error drop any TV
        /// info panel. Start then shows the recording file name, and Error shows the name followed
        /// by the localized "Completed". Exceptions inside that callback are swallowed. For the
        /// current graph, Start shows the recording text and Update clears a text panel.
        /// </summary>
        private void BackAPI_OnRecordUpdate(RecordProcessID recID, ERecordUpdateType state, string fname, CPC.Scheduler.ESchedulerCommand finishComand)
        {
            Graph g = Main.GetCurrentGraph();
            if (g == null || !g.ID.Equals(recID.GetGraphID()))
            {
                if (state == ERecordUpdateType.Start || state == ERecordUpdateType.Error)
                {
                    Sync.UIRunAsync(() =>
                    {
                        //выгнать из режима мелкого окна если кто-то стартует запись 
                        try
                        {
                            RecordStatus rs = recID.GetStatus();
                            if (_Mode == EMode.TvChannelInfo_Only || _Mode == EMode.TvChannelInfo_WithToolbar)
                            {
                                SetMode(new SetModeParams(EMode.None, "before rec", AnimationManager.EEffect.NoAnimation));
                            }

                            string fna = rs.m_FileName;
                            fna = Tools.MyFolders.RemoveRecordPathIfNeed(fna);

                            if (state == ERecordUpdateType.Start)
                            {
                                this.ShowMsgInfoTextIfPossible(RECORD_TEXT_ID + fna, ETextInfoType.Recording, true, false);
                            }
                            else
                            {
                                this.ShowMsgInfoTextIfPossible(fna + " " + CPC.Loc.g.GetString("Completed"), ETextInfoType.None, true, false);
                            }
                        }
                        catch { }
                    });
                }
                return;
            }

            // True only for Start and Update. Any other state does nothing for the current graph.
            bool en = state == ERecordUpdateType.Start || state == ERecordUpdateType.Update;

            Sync.UIRunAsync(() =>
            {
                if (this.m_bApplicationNotStopped)
                {
                    if (en && !String.IsNullOrEmpty(fname))
                    {
                        if (state == ERecordUpdateType.Start)
                        {
                            fname = Tools.MyFolders.RemoveRecordPathIfNeed(fname);
                            ShowMsgInfoTextIfPossible(RECORD_TEXT_ID + RECORD_TEXT_ID + fname, ETextInfoType.Recording, true, false);
                        }
                        else if (_Mode == EMode.InfoTextMsg ||
											_Mode == EMode.InfoTextNetStatus ||
											_Mode == EMode.InfoTextStartRecord )
                            this.ShowMsgInfoTextIfPossible("", ETextInfoType.None, false, false);
                    }
                }
            });
        }

        /// <summary>
        /// The initial volume set-up is ignored. Any other change shows the Volume panel, unless a
        /// toolbar is up or the channel is in radio mode, and always counts as user activity.
        /// </summary>
        protected void Audio_VolumeManualChanging(Audio.EVolumeChangingSource vcs)
        {
            if (this.OwnerAppWindow.RightSideManager != null)
            {
                ERightSideMode rsm = this.OwnerAppWindow.RightSideManager.RightSideMode;
            }

            if (vcs != Audio.EVolumeChangingSource.FirstInit)
            {
                if (!IsToolBarPresent && !UIC.MultiChannel.PlaybackChannelTypeDetector.IsCurrentChannelInRadioMode)
                {
                    this.SetMode(new SetModeParams(EMode.Volume, "VolumeManualChanging"));
                }

                OwnerAppWindow.AutoHideLeftSide.OnKeyEvent();
            }

        }
        #endregion

        #region Application

        /// <summary>
        /// Sets None directly, without SetMode, so no OnChangeMode fires and no panel is rebuilt.
        /// It then hides both panels and stops the timer, which is kept so OnResume can restart it.
        /// </summary>
        public void OnAppPause()
        {
            m_bApplicationNotStopped = false;

            _Mode = EMode.None;
            HideInfoPanel();
            HideTopPanel();
            if (_Timer != null)
            {
                this._Timer.Stop();
            }
        }

        /// <summary>
        /// Forcing channel info before the replay makes the panel come back after a pause, even
        /// when showchannelinfo alone would be false. Lock mode can still keep the TV panel hidden.
        /// </summary>
        public void OnResume()
        {
            m_bApplicationNotStopped = true;
            Main.bForceShowChannelInfoModeInLastSetChannel = true;
            this.OnUpdateCurrentGraph(null);

            if (_Timer != null)
                this._Timer.Start();
        }

        public void OnRotate()
        {
        }

        #endregion
        /// <summary>
        /// Tear-down counterpart to OnInitParentPanel, under the same lock as OnTimer so a tick
        /// can't touch panels being destroyed. It arms the graph replay for the next init and
        /// unsubscribes only if init had run. The panels are destroyed and both modes reset in
        /// every case.
        /// </summary>
        public virtual void OnDoneParentPanel()
        {
            lock (this)
            {
				UILog.Log("OSD: Done");
				m_bNeedSetChannelAfterInit = true;				
                if (this.m_bInited)
                {
                    this.m_bInited = false;
					
					if (_Timer != null)
                    {
						
                        this._Timer.Stop();
                        this._Timer.Dispose();
                        this._Timer = null;
                    }						

                    VideoColorsController.ColorParameter bb = VideoColorsController.GetBrightnessColorParameter();
                    if (bb != null)
                        bb.OnChanged -= this.OnBrightnessChanged;
                    Audio._m.VolumeManualChanging -= this.Audio_VolumeManualChanging;
                    GraphStatus.OnPlaybackStatusChanged -= this.OnPlaybackStatusChanged;
                    MultiChannelManagerBase._mBase.OnUpdateCurrentGraph0 -= this.OnUpdateCurrentGraph;
                    StaticEngineEvents.UpdateRecordState -= this.BackAPI_OnRecordUpdate;
                }
				
                DisposeAnimationPanels();
                if (this._TopPanel != null)
                {
                    this._TopPanel.OnDestroy();
                    this._TopPanel = null;
                }
                if (this._BottomPanel != null)
                {
                    this._BottomPanel.OnDestroy();
                    this._BottomPanel = null;
                }
                this._TopPanelMode = ETopPanelMode.Unknow;
                this._Mode = EMode.None;
            }
        }
        /// <summary>
        /// Hook for the subclass to release animation resources. It is called on every tear-down,
        /// initialized or not.
        /// </summary>
        protected virtual void DisposeAnimationPanels()
        {
        }

        /// <summary>
        /// Any zoom change shows the auto zoom panel. If auto zoom is already shown, SetMode only
        /// refreshes it.
        /// </summary>
        public void OnZoomChanged()
        {
            this.SetMode(new SetModeParams(EMode.Zoom_auto, "OnZoomChanged"));
            OwnerAppWindow.AutoHideLeftSide.OnKeyEvent();
        }

        /// <summary>
        /// If Brightness is already shown, only its values are refreshed. Otherwise it is opened,
        /// and unlike ShowBrightnessPanel it is not marked manual and uses the default effect.
        /// </summary>
        private void OnBrightnessChanged()
        {
            if (this._Mode == EMode.Brightness)
            {
                if (this._BottomPanel != null)
                    this._BottomPanel.UpdateInformation(null);
            }
            else
            {
                this.SetMode(new SetModeParams(EMode.Brightness, "OnBrightnessChanged"));
            }
            OwnerAppWindow.AutoHideLeftSide.OnKeyEvent();
        }

        /// <summary>
        /// Pausing shows the automatic timeshift panel, except while TV info is up.
        /// </summary>
        public void OnPauseButton()
        {
            if (this._Mode == EMode.TvChannelInfo_Only || this._Mode == EMode.TvChannelInfo_WithToolbar)
            {
                return;
            }

            this.ShowTimeshift(false);
        }

        /// <summary>
        /// Acts only in the Video2 right-side mode, or when there is no right-side manager. A
        /// bottom panel already showing timeshift is just refreshed. When HybridTimeShift reports a
        /// limited duration, TV info is shown instead of the timeshift panel.
        /// </summary>
        public void ShowTimeshift(bool manual)
        {
            if (OwnerAppWindow.RightSideManager != null && OwnerAppWindow.RightSideManager.RightSideMode != UIC.RightSide.ERightSideMode.Video2)
            {
                return;
            }
            this.OwnerAppWindow.AutoHideLeftSide.OnKeyEvent();

            lock (this)
            {
                if (this._BottomPanel != null)
                {
                    if (this._BottomPanel.IsTimeShiftVisible())
                    {
                        this._BottomPanel.UpdateInformation(null);
                        return;
                    }
                }
            }

            if (HybridTimeShift._m.IsLimitedDuration)
            {
                this.SetMode(new SetModeParams(EMode.TvChannelInfo_Only, "ShowTimeshift"));
                return;
            }
            this.SetMode(new SetModeParams(manual ? EMode.Timeshift_Manual : EMode.Timeshift_Auto, "ShowTimeshift"));
        }

        /// <summary>
        /// How long a mode may stay after the last user event, starting from
        /// Options.ChannelInfoAutoHideDelay. Example with a 5 s delay: Volume and auto zoom are
        /// capped at 1 s. Timeshift stays 10 s while playing and, as MaxValue, never times out
        /// otherwise. Buffering hides on the next tick once playback or none is reported.
        /// Brightness and the rest keep 5 s.
        /// </summary>
        private TimeSpan GetShowTimeForOSD()
        {
            TimeSpan sh = Options.ChannelInfoAutoHideDelay;
            switch (_Mode)
            {
                case EMode.Buffering:
                    GraphStatus gs = GraphStatus.g_CurrentStatus;
                    if (gs != null && gs.IsPlaybackOrNone)
                    {
                        sh = TimeSpan.Zero; //показывать буфферинг дольше, чем пауза - глупо. пауза - статус, который может продлиться большое время
                    }
                    break;
                case EMode.Zoom_auto:
                case EMode.Volume:
                    if (sh > TimeSpan.FromSeconds(1))
                        sh = TimeSpan.FromSeconds(1);
                    break;
                case EMode.Timeshift_Manual:
                case EMode.Timeshift_Auto:
                    gs = GraphStatus.g_CurrentStatus;
                    if (gs == null || !gs.IsPlaybackOrNone)
                    {
                        sh = TimeSpan.MaxValue; //означает, что таймшифт всегда показывается
                    }
                    else
                    {
                        sh = sh + sh;
                    }
                    break;
                case EMode.Brightness:
                    break;
            }

            return sh;
        }

        /// <summary>
        /// Forwards every tick to both panels, then decides whether an auto-hide mode should go. A
        /// bottom panel that forbids auto-hide keeps refreshing the activity time. In lock mode
        /// nothing is hidden. When the graph is not playing or buffering, or the channel is in
        /// radio mode, activity is refreshed so the OSD stays up while stopped or in error.
        /// </summary>
        public void OnTimer(object source, EventArgs e)
        {
            lock (this)
            {
                if (this._TopPanel != null)
                {
                    this._TopPanel.OnTimer();
                }
                if (this._BottomPanel != null)
                {
                    this._BottomPanel.OnTimer();
                }
                // A hide is already queued to the UI thread, so this tick skips the decision and
                // doesn't queue another.
                if (_bWaitingSetMode)
                    return;

                switch (_Mode)
                {
                    case EMode.None:
                        break;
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
                            break;
                        }

                        else if (!OwnerAppWindow.AutoHideLeftSide.bLockMode)
                        {
                            GraphStatus gs = GraphStatus.g_CurrentStatus;
                            if (gs != null && (gs.IsPlaybackOrNone || gs.IsBuffering) && !MultiChannel.PlaybackChannelTypeDetector.IsCurrentChannelInRadioMode)
                            {
                                // The first tick after playback starts only records it and
                                // refreshes activity, so the full show time counts from playback
                                // start rather than from an older event.
                                if (!_PlayInLastTime)
                                {
                                    _PlayInLastTime = true;
                                    OwnerAppWindow.AutoHideLeftSide.OnKeyEvent();
                                    break;
                                }

                                DateTime lastEventTime = OwnerAppWindow.AutoHideLeftSide.LastEventTime;
                                // Without any recorded event, or when video is not in the app,
                                // nothing is hidden.
                                if (lastEventTime != DateTime.MinValue && Main.IsVideoInApp)
                                {
                                    if (DateTime.UtcNow - lastEventTime >= GetShowTimeForOSD())
                                    {
                                        // The hide runs on the UI thread. The flag is cleared
                                        // there first, so the next tick can decide again even if
                                        // the hide does nothing.
                                        _bWaitingSetMode = true;
                                        Sync.UIRunAsync(() =>
                                        {
                                            _bWaitingSetMode = false;
                                            if (m_bApplicationNotStopped)
                                            {
                                                if (IsGoodModeForAnimation(_Mode))
                                                {
                                                    this.DoHideWithAnimation(AnimationManager.EEffect.Fade);
                                                }
                                                else
                                                {
                                                    SetMode(new SetModeParams(EMode.None, "OnTimer"));
                                                }
                                            }
                                        });
                                    }
                                }
                                break;
                            }

                            // Not playing: forget the playback state so the next start restarts
                            // the count.
                            _PlayInLastTime = false;
                            OwnerAppWindow.AutoHideLeftSide.OnKeyEvent();
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Whether the previous auto-hide tick saw playback or buffering.
        /// </summary>
        private bool _PlayInLastTime = false;
        /// <summary>
        /// Set while a hide is queued to the UI thread.
        /// </summary>
        private bool _bWaitingSetMode;

        /// <summary>
        /// Portrait mobile swaps Normal for Fade, the same rule that CreateAndSetPanels applies.
        /// </summary>
        private void HideOrAnimation(AnimationManager.EEffect effect)
        {
            if (IsGoodModeForAnimation(_Mode))
            {
                if (effect == AnimationManager.EEffect.Normal && OwnerAppWindow.DisplayState.IsMobilePortraitMode)
                    effect = AnimationManager.EEffect.Fade;
                this.DoHideWithAnimation(effect);
            }
            else
            {
                SetMode(new SetModeParams(EMode.None, "HideOrAnimation"));
            }
        }

        /// <summary>
        /// The base version does nothing. HideOrAnimation and OnTimer call only this for animation
        /// modes and do not change _Mode themselves.
        /// </summary>
        protected virtual void DoHideWithAnimation(AnimationManager.EEffect effect)
        {
        }

        /// <summary>
        /// Returns whether something was shown. It hides the bottom panel but leaves _Mode and the
        /// top panel unchanged.
        /// </summary>
        public bool HideInfoPanelIfPresent()
        {
            if (this.IsNoneOrSubtitles)
                return false;

            this.HideInfoPanel();
            return true;
        }
        /// <summary>
        /// Sets None, after which CreateAndSetPanels returns the top panel to TvIndicatorsBar.
        /// </summary>
        public void ToNoneOrRecordMode()
        {
            this.SetMode(new SetModeParams(EMode.None, "ToNoneOrRecordMode"));
        }

        /// <summary>
        /// Runs after a panel is closed. If nothing is shown, no toolbar is up, and the current TV
        /// channel is in error, TV info is shown again.
        /// </summary>
        private void CheckErrorAfterHideSomePanel()
        {
            if (this.IsNoneOrSubtitles)
            {
                if (!this.IsToolBarPresent)
                {
                    Channel ch = CurrentChannelStore.UI_GetCurrent_Channel();
                    if (ch != null && ch.ChannelType == EChannelType.tv && this.IsErrorMode)
                    {
                        this.SetMode(new SetModeParams(EMode.TvChannelInfo_Only, "CheckErrorAfterHideSomePanel"));
                    }
                }
            }
        }

        /// <summary>
        /// Requests before init are dropped. PiP forces None with the Normal effect, and a visible
        /// channel description panel turns TV info into OnlyToolbar. These overrides change the
        /// caller's object. Asking for the current mode only refreshes the bottom panel with Param.
        /// Otherwise _Mode is set before OnChangeMode fires and before panels are built. Exceptions
        /// from building are logged, not rethrown, and _Mode keeps the new value.
        /// </summary>
        protected void SetMode(SetModeParams p)
        {
            if (!this.IsInited)
                return;

            if (UIC.PlatformDepended.API.OsPictureInPicture != null)
            {
                if (UIC.PlatformDepended.API.OsPictureInPicture.IsPipMode())
                {
                    p.Mode = EMode.None;
                    p.Effect = AnimationManager.EEffect.Normal;
                }
            }

            if (OwnerAppWindow.ChRightDescriptionPanelManager.IsVisible())
            {
                if (p.Mode == EMode.TvChannelInfo_WithToolbar || p.Mode == EMode.TvChannelInfo_Only)
                {
                    p.Mode = EMode.OnlyToolbar;
                }
            }

            // Monitor locks are re-entrant, so callers that already hold lock(this), such as the
            // playback-status callbacks, can call in. Ticks and tear-down wait on the same lock.
            lock (this)
            {
                if (_Mode == p.Mode)
                {
                    if (this._BottomPanel != null)
                    {
                        this._BottomPanel.UpdateInformation(p.Param);
                    }
                    return;
                }

                OSDManager.EMode oldm = _Mode;
                this._Mode = p.Mode;

                if (OnChangeMode != null)
                {
                    OnChangeMode();
                }


                if (CPC.UILog.IsLogEnabled)
                    CPC.UILog.Log("OSD:" + p.Mode.ToString() + " " + p.Debug);
                try
                {
                    this.CreateAndSetPanels(p.Mode, p.Effect, oldm, p.IsManual);
				}
				catch (Exception ex)
				{
					if (CPC.UILog.IsLogEnabled)
                        CPC.UILog.Log("OSD: CreateAndSetPanels crash" + ex.ToString());
				}
                
            }
        }

        /// <summary>
        /// Raised inside the lock after _Mode changes and before any panel is rebuilt.
        /// </summary>
        public event NoPCL.SimpleEventHandler OnChangeMode;

        /// <summary>
        /// With the two-argument constructor, Effect keeps the enum's default value. IsManual and
        /// Param are set through object initializers. Param reaches UpdateInformation only when the
        /// mode does not change.
        /// </summary>
        protected class SetModeParams
        {
            public SetModeParams(OSDManager.EMode mode, string debug)
            {
                this.Mode = mode;
                this.Debug = debug;
            }
            public SetModeParams(OSDManager.EMode mode, string debug, AnimationManager.EEffect effect)
            {
                this.Mode = mode;
                this.Debug = debug;
                this.Effect = effect;
            }
            public OSDManager.EMode Mode;
            public string Debug;
            public AnimationManager.EEffect Effect;
            public bool IsManual;
            public Object Param;
        }

        /// <summary>
        /// For each mode it hides the old bottom panel, builds the new one through
        /// CreateBottomPanelView, sets info-bar transparency and picks the top panel. The effect is
        /// overridden to Fade for text and buffering, and to NoAnimation for volume, brightness,
        /// auto zoom and auto timeshift. Example: going from TvChannelInfo_Only to
        /// TvChannelInfo_WithToolbar with a panel present only refreshes it and shows ToolBar2, so
        /// no animation runs.
        /// </summary>
        private void CreateAndSetPanels(EMode m, AnimationManager.EEffect effect, OSDManager.EMode oldMode, bool isManual)
        {
            bool otherAnimationFasterThenCreatePanel = false;

            // Portrait mobile never uses Normal. It becomes Fade before any case below can
            // override the effect again.
            if (effect == AnimationManager.EEffect.Normal && OwnerAppWindow.DisplayState.IsMobilePortraitMode)
                effect = AnimationManager.EEffect.Fade;

            switch (m)
            {
                case EMode.None:
                case EMode.NoneButHideAnimation:
                    this.HideInfoPanel();
                    this.HideToolBarToRecordingOrNode();
                    break;
                // The toolbar-only radio variant removes the info panel and shows the full
                // toolbar.
                case EMode.RadioChannelInfoOnlyToolBar:
                    this.HideInfoPanel();
                    this.ShowToolBar(false);
                    break;
                case EMode.TvChannelInfo_Only:
                case EMode.TvChannelInfo_WithToolbar:
                case EMode.OnlyToolbar:
                case EMode.RadioChannelInfo2:
                    try
                    {
                        // A new panel is built when none exists, or when coming from any mode
                        // other than the two TV info modes and RadioChannelInfo2. Coming from
                        // OnlyToolbar therefore rebuilds it.
                        if (this._BottomPanel == null || (oldMode != EMode.RadioChannelInfo2 && oldMode != EMode.TvChannelInfo_Only && oldMode != EMode.TvChannelInfo_WithToolbar))
                        {
                            this.HideInfoPanel();
                            this.CreateBottomPanelView(m, isManual);
                            otherAnimationFasterThenCreatePanel = true;
                            this.SetInfoBarTranserency(false);
                        }
                        else
                        {
                            this._BottomPanel.UpdateInformation(null);
                        }

                        // The indicators-bar switch is posted to the UI queue, so it runs after
                        // this call returns.
                        if (m == EMode.TvChannelInfo_Only)  // в этом случае только временно показывать нижнюю панель, потом спрятать.
                            Sync.UIRunAsync(this.HideToolBarToRecordingOrNode);
                        else
                        {
                            bool gkc = m == EMode.TvChannelInfo_Only && !InputTypeManager.bTouchPressent;
                            this.ShowToolBar(gkc);
                        }
                    }
                    catch (Exception e)
                    {
                        UILog.Log("OSD: Error! crash2 " + e.ToString());
                    }
                    break;
                case EMode.Buffering:
                case EMode.InfoTextNetStatus:
                case EMode.InfoTextMsg:
                case EMode.InfoTextStartRecord:
                    this.HideInfoPanel();
                    this.HideToolBarToRecordingOrNode();
                    this.CreateBottomPanelView(m, isManual);

                    // Text and buffering panels always fade in, whatever the caller asked.
                    effect = AnimationManager.EEffect.Fade;
                    otherAnimationFasterThenCreatePanel = true;
                    this.SetInfoBarTranserency(false);
                    break;

                case EMode.GuideInfoForChannelList:
                    this.HideInfoPanel();
                    this.HideToolBarToRecordingOrNode();
                    this.CreateBottomPanelView(m, isManual);

                    otherAnimationFasterThenCreatePanel = true;
                    this.SetInfoBarTranserency(false);
                    break;
                case EMode.Zoom_Manual:
                    this.HideInfoPanel();
                    this.HideToolBarToRecordingOrNode();
                    this.CreateBottomPanelView(m, isManual);

                    otherAnimationFasterThenCreatePanel = true;

                    this.SetInfoBarTranserency(true);
                    break;

                case EMode.Zoom_auto:
                case EMode.Volume:
                case EMode.Brightness:
                    this.HideInfoPanel();
                    this.HideToolBarToRecordingOrNode();
                    this.CreateBottomPanelView(m, isManual);

                    otherAnimationFasterThenCreatePanel = true;
                    this.SetInfoBarTranserency(true);
                    effect = AnimationManager.EEffect.NoAnimation;
                    break;

                case EMode.Timeshift_Auto:
                case EMode.Timeshift_Manual:
                    this.HideInfoPanel();
                    this.HideToolBarToRecordingOrNode();
                    this.CreateBottomPanelView(m, isManual);

                    otherAnimationFasterThenCreatePanel = true;
                    if (m == EMode.Timeshift_Auto)
                    {
                        effect = AnimationManager.EEffect.NoAnimation;
                    }
                    this.SetInfoBarTranserency(false);
                    break;

                case EMode.Equalizer:
                    this.HideInfoPanel();
                    this.HideToolBarToRecordingOrNode();

                    this.CreateBottomPanelView(m, isManual);
                    otherAnimationFasterThenCreatePanel = true;
                    this.SetInfoBarTranserency(false);
                    break;

                case EMode.Ads:
                    this.HideInfoPanel();
                    this.HideToolBarToRecordingOrNode();
                    break;
            }
            this._Mode = m;

            if (otherAnimationFasterThenCreatePanel)
            {
                this.AfterCreateAndSetPanelsIfCreateNewPanel(effect);
            }
        }

        /// <summary>
        /// Called only when a new bottom panel was built, with the effect chosen above.
        /// </summary>
        protected abstract void AfterCreateAndSetPanelsIfCreateNewPanel(AnimationManager.EEffect effect);

        /// <summary>
        /// Must create the bottom panel for the mode. isManual comes from SetModeParams.IsManual.
        /// </summary>
        protected abstract void CreateBottomPanelView(EMode m, bool isManual);

        protected virtual void CreateAndSetTopPanel(ETopPanelMode mode)
        {
        }

        /// <summary>
        /// In the Settings right-side mode, a toolbar request becomes ToolBarForAppHeader if the
        /// header agrees to become visible. In every other case the header is hidden. Moving
        /// between TvIndicatorsBar and ToolBarForAppHeader keeps the panel and only notifies
        /// OnChangedToolBarForAppHeader; any other change hides and recreates it. Example: ToolBar2
        /// requested in Settings with the header shown becomes ToolBarForAppHeader, and from
        /// TvIndicatorsBar only the notification runs.
        /// </summary>
        private void SetTopPanelMode(ETopPanelMode mode)
        {
            if ((OwnerAppWindow.RightSideManager != null ? OwnerAppWindow.RightSideManager.RightSideMode : ERightSideMode.Video1) == ERightSideMode.Settings &&
                (mode == ETopPanelMode.ToolBar2 || mode == OSDManager.ETopPanelMode.ToolBarForAppHeader))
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

            if (mode == _TopPanelMode)
                return;

            if ((mode == OSDManager.ETopPanelMode.TvIndicatorsBar || mode == OSDManager.ETopPanelMode.ToolBarForAppHeader) &&
              (_TopPanelMode == OSDManager.ETopPanelMode.TvIndicatorsBar || _TopPanelMode == OSDManager.ETopPanelMode.ToolBarForAppHeader)
                )
            {
                OnChangedToolBarForAppHeader(mode == ETopPanelMode.ToolBarForAppHeader);
            }
            else
            {
                this.HideTopPanel();
                this.CreateAndSetTopPanel(mode);
            }

            this._TopPanelMode = mode;
        }

        protected virtual void OnChangedToolBarForAppHeader(bool appheader) { }

        protected virtual void HideTopPanel()
        {
        }

        protected virtual void SetToolBarTranserency(bool transp)
        {
        }

        protected virtual void SetInfoBarTranserency(bool transp)
        {
        }

        /// <summary>
        /// onlyClock picks the indicators bar instead of the full toolbar.
        /// </summary>
        protected void ShowToolBar(bool onlyClock)
        {
            this.SetTopPanelMode(onlyClock ? ETopPanelMode.TvIndicatorsBar : ETopPanelMode.ToolBar2);
        }

        /// <summary>
        /// The indicators bar is where the top panel rests whenever no toolbar mode is active.
        /// </summary>
        protected void HideToolBarToRecordingOrNode()
        {
            SetTopPanelMode(ETopPanelMode.TvIndicatorsBar);
        }

        /// <summary>
        /// A close request from a panel toggles between the two radio variants. For other modes it
        /// hides the panel, sets None directly without SetMode, and returns the top panel to
        /// indicators. CheckErrorAfterHideSomePanel may then bring TV info back on error.
        /// </summary>
        public void IOSDPanelOwner_Close()
        {
            if (_Mode == EMode.RadioChannelInfo2)
            {
                SetMode(new SetModeParams(EMode.RadioChannelInfoOnlyToolBar, "IOSDPanelOwner_Close2"));
            }
            else if (_Mode == EMode.RadioChannelInfoOnlyToolBar)
            {
                this.SetMode(new SetModeParams(EMode.RadioChannelInfo2, "IOSDPanelOwner_Close1"));
            }
            else
            {
                this.HideInfoPanel();
                _Mode = EMode.None;
                this.HideToolBarToRecordingOrNode();
                this.CheckErrorAfterHideSomePanel();
            }
        }

        #region Memory Leak Prevention

        /// <summary>
        /// These events are raised under _ClockEventsLock, so ResetClockViewEvents cannot clear
        /// them mid-call. The last custom time and file flag are kept in public fields.
        /// </summary>
        public event ClockViewSetCustomTimeHandler ClockViewSetCustomTime2;
        public event ClockViewSetPercentHandler ClockViewSetPercent;
        public event ClockViewSetTrafficValueHandler ClockViewSetTrafficValue;
        public DateTime ClockView_LastCustomTime = DateTime.MinValue;
        public bool ClockView_LastIsFileTime = false;


        /// <summary>
        /// Used only as the lock object for the clock events.
        /// </summary>
        private Object _ClockEventsLock = 1;
        public void DoClockViewSetCustomTime(DateTime utcTime, bool isFileTime)
        {
            // Stored before locking, so the values are recorded even with no subscriber.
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
        /// Drops every clock subscriber at once.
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



        #region LeftMenuVisibleChanged
        public event LeftMenuVisibleChangedHandler LeftMenuVisibleChanged;
        public delegate void LeftMenuVisibleChangedHandler(bool visible);
        public bool LeftMenuVisible_LastValue = false;
        /// <summary>
        /// The last value is stored even before init, while notifying and hiding wait for init.
        /// When the left menu opens over Video2, the zoom, volume, brightness, timeshift and
        /// equalizer panels are hidden and the mode is set to None directly. Info and text panels
        /// stay.
        /// </summary>
        public void OnLeftMenuVisibleChanged(bool leftMenuVisible)
        {
            LeftMenuVisible_LastValue = leftMenuVisible;
            if (!IsInited)
                return;

            if (LeftMenuVisibleChanged != null)
                LeftMenuVisibleChanged(leftMenuVisible);

            if (leftMenuVisible)
            {
                if (OwnerAppWindow.IUIMainApi_VideoPanel_GetMode() != ERightSideMode.Video2)
                    return;

                switch (_Mode)
                {
                    case OSDManager.EMode.Zoom_Manual:
                    case OSDManager.EMode.Zoom_auto:
                    case OSDManager.EMode.Volume:
                    case OSDManager.EMode.Brightness:
                    case OSDManager.EMode.Timeshift_Auto:
                    case OSDManager.EMode.Timeshift_Manual:
                    case OSDManager.EMode.Equalizer:
                        HideInfoPanel();
                        _Mode = OSDManager.EMode.None;
                        break;
                }
                return;
            }
        }

        #endregion
    }
}
