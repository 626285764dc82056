/*
 * Holds two helpers. SearchEpgPanelHelper builds a search text panel plus search and EPG buttons
 * for an EPG list panel, adds them to a caller's button list and layout order, and hands width
 * requests on to the search panel. AutoHideMenuPanel polls once per second while started. When
 * video plays in Video2 or NoneExt2 mode, nothing locks the menu and no key input arrived within
 * the configured delay, it closes search or switches the left panel to None with a fade on the UI
 * thread. Each tick also feeds the sleep timer manager.
 */
using System;
using System.Collections.Generic;

using CPC.Customization;

using NoPCL;
using CPC.PlatformDepended;

using UIC.PlatformDepended;
using UIC.UIElementModels;
using UIC.UIElementModels.TopButtons;
using UIC.Layouts;

using UIC.Managers;


using UIC.Actions;
using UIC.AppWindows;
using UIC.Types;
using UIC.MultiChannel;
using static CPC.Customization.BaseCustom;

namespace UIC.Layouts
{
    public class SearchEpgPanelHelper : ITopPanelItem
    {

        public SearchTextPanelModel SearchTextPanelModel;
        TopButtonSearch _TopButtonSearch;
        TopButtonEpgPanelNow _TopButtonEpgPanelNow;
        TopButtonEpgSwitchDescription _TopButtonEpgSwitchDescription;
        TopButtonEpgTimelineToggle _TopButtonEpgTimelineToggle;

        /// <summary>
        /// The buttons get their own params with no caption owner and no small header; only the
        /// owner window is shared. The voice button (if any), then search and the three EPG
        /// buttons, are appended to topButtons in that order.
        /// </summary>
        public void Create(List<TopButtonBase> topButtons, IGroup buttonsGroup, TopButtonsParams btnParams, ISearchTextPanelOwner epgListPanel)
        {
            var OnlyButtonBaseParams = new TopButtonsParams(null, false, btnParams.OwnerAppWindow);

            SearchTextPanelModel = new SearchTextPanelModel(buttonsGroup, OnlyButtonBaseParams, false, btnParams.OwnerAppWindow);
            SearchTextPanelModel.SetOwner(epgListPanel);
            // The virtual keyboard is suppressed when text input comes from a hardware keyboard.
            SearchTextPanelModel.SetNotShowVirtualKeyboard(InputTypeManager.RcKeyboardMode == InputTypeManager.ETextInputType.HardwareKeyboard);

            if (SearchTextPanelModel._VoiceButton != null)
                topButtons.Add(SearchTextPanelModel._VoiceButton);

            topButtons.Add(_TopButtonSearch =
              new TopButtonSearch(buttonsGroup, OnlyButtonBaseParams, SearchTextPanelModel, epgListPanel));

            topButtons.Add(_TopButtonEpgPanelNow =
              new TopButtonEpgPanelNow(buttonsGroup, OnlyButtonBaseParams));

            topButtons.Add(_TopButtonEpgSwitchDescription =
               new TopButtonEpgSwitchDescription(buttonsGroup, OnlyButtonBaseParams));

            topButtons.Add(_TopButtonEpgTimelineToggle =
                new TopButtonEpgTimelineToggle(buttonsGroup, OnlyButtonBaseParams));
        }

        /// <summary>
        /// Search text and voice button go in only in search mode.
        /// </summary>
        public void AddTopPanelItems(System.Collections.Generic.List<UIC.UIElementModels.TopButtons.ITopPanelItem> items)
        {
            if (SearchTextPanelModel.bSearchMode)
            {
                items.Add(SearchTextPanelModel);

                if (SearchTextPanelModel._VoiceButton != null)
                    items.Add(SearchTextPanelModel._VoiceButton);
            }

            // The search and EPG buttons follow in every mode, after any search items.
            items.Add(_TopButtonSearch);
            items.Add(_TopButtonEpgPanelNow);
            items.Add(_TopButtonEpgSwitchDescription);
            items.Add(_TopButtonEpgTimelineToggle);
        }

        /// <summary>
        /// Sizing as a panel item is delegated entirely to the search text panel.
        /// </summary>
        public bool ITopPanelItem_UpdateWidthPull(ref double parentWidth)
        {
            return SearchTextPanelModel.ITopPanelItem_UpdateWidthPull(ref parentWidth);
        }
        public bool ApplyWidth(double parentWidth)
        {
            return SearchTextPanelModel.ApplyWidth(parentWidth);
        }
    }
}
namespace UIC.AppWindows
{
    /// <summary>
    /// Auto Hide Menu when video playback.
    /// </summary>
    public class AutoHideMenuPanel
    {
        /// <summary>
        /// Polling timer; it is non-null only between Start and Stop.
        /// </summary>
        Timer _Timer;
        /// <summary>
        /// UTC time of the last key input; it can be pushed into the future to delay hiding.
        /// </summary>
        DateTime _LastEventTime;
        public bool bLockButtonValue;
        /// <summary>
        /// Static, so an open context menu in any window blocks auto hide in all of them.
        /// </summary>
        public static bool bAnyContextMenu;

        /// <summary>
        /// Auto hide is blocked while the lock button is on, a context menu is open or the right
        /// description panel is visible.
        /// </summary>
        public bool bLockMode
        {
            get { return this.bLockButtonValue || bAnyContextMenu || this.OwnerAppWindow.ChRightDescriptionPanelManager.IsVisible(); }
        }

        public DateTime LastEventTime { get { return _LastEventTime; } }

        AppWindow OwnerAppWindow;

        public AutoHideMenuPanel(AppWindow o)
        {
            OwnerAppWindow = o;
        }

        /// <summary>
        /// A second Start keeps the running timer and leaves its idle clock as it is.
        /// </summary>
        public void Start()
        {
            if (_Timer == null)
            {
                _LastEventTime = DateTime.UtcNow;
                _Timer = NoPCL.API.Owner.Timer_Create((int)TimeSpan.FromSeconds(1).TotalMilliseconds, new SimpleEventHandler(OnTimer), 0);
            }
        }

        public void Stop()
        {
            if (_Timer != null)
            {
                NoPCL.API.Owner.Timer_Destroy(_Timer);
                _Timer = null;
            }
        }

        /// <summary>
        /// Restarts the idle clock. Mouse movement below only feeds the sleep timer and does not
        /// postpone auto hide.
        /// </summary>
        public void OnKeyEvent()
        {
            _LastEventTime = DateTime.UtcNow;
            this._SleepTimerManager.OnAnyEvent();
        }

        public void OnMouseMove()
        {
            this._SleepTimerManager.OnAnyEvent();
        }

        private UIC.Managers.SleepTimerManager _SleepTimerManager = new UIC.Managers.SleepTimerManager();


        void OnTimer()
        {
            DateTime dtNow;
            EVideoPanelMode curVideoMode;

            lock (this)
            {
                // The delay applies only while video is in the app; otherwise MaxValue means the
                // elapsed time can never exceed it.
                var t1 = CPC.Engines.Main.IsVideoInApp == true ? Options.MenuAutoHideDelay : TimeSpan.MaxValue;
                dtNow = DateTime.UtcNow;

                // While voice blocks auto hide, each tick sets the clock 3 seconds ahead, so
                // hiding waits at least MenuAutoHideDelay plus 3 s after the block ends.
                if (VoiceManager.IsNotPossibleAutoHideLeftMenu())
                    this._LastEventTime = dtNow + TimeSpan.FromSeconds(3);

                this._SleepTimerManager.OnTimer(_LastEventTime, dtNow);



                if (this.OwnerAppWindow.VideoPanelManager != null)
                {
                    // A visible virtual keyboard keeps restarting the idle clock, so the menu does
                    // not hide while the user types.
                    if (UIC.PlatformDepended.API.VirtKeyboard.IsVisible())
                    {
                        _LastEventTime = dtNow;
                        return;
                    }

                    // For example, with a 5 s delay and the last input 6 s ago, 6 > 5 and the hide
                    // checks run.
                    if (dtNow - _LastEventTime > t1)
                    {
                        curVideoMode = OwnerAppWindow.IUIMainApi_VideoPanel_GetMode();

                        // Hiding needs active playback in Video2 or NoneExt2 mode and no lock; a
                        // channel in radio mode cancels it below.
                        bool bNeedAutoHideLeftMenu = !bLockMode && CPC.Engines.Main.IsAnyPlayback() && (curVideoMode == EVideoPanelMode.Video2 || curVideoMode == EVideoPanelMode.NoneExt2);

                        if (UIC.MultiChannel.PlaybackChannelTypeDetector.IsCurrentChannelInRadioMode)
                            bNeedAutoHideLeftMenu = false;

                        if (bNeedAutoHideLeftMenu)
                        {
                            var curMenuMode = OwnerAppWindow.IUIMainApi_GetMenuMode();

                            // Only the channel-list, menu and updating-status panels are eligible
                            // to hide.
                            bNeedAutoHideLeftMenu = curMenuMode == ELeftPanelMode.ChannelList_TvRadio
                                             || curMenuMode == ELeftPanelMode.ChannelList_History
                                             || curMenuMode == ELeftPanelMode.ChannelList_Undelete
                                             || curMenuMode == ELeftPanelMode.Menu
                                             || curMenuMode == ELeftPanelMode.UpdatingStatus;
                        }

                        // A mouse pointer over the menu panel keeps it open.
                        if (bNeedAutoHideLeftMenu && OwnerAppWindow.PanelsLayout.IsMouseInMenuPanel())
                        {
                            bNeedAutoHideLeftMenu = false;
                        }

                        if (bNeedAutoHideLeftMenu)
                        {
                            // Restarts the idle clock before hiding, so the next ticks do not hide
                            // again within the delay.
                            OnKeyEvent();
                            // The mode change runs on the UI thread and uses the curVideoMode and
                            // dtNow captured on this tick.
                            Sync.UIRunAsync(() =>
                            {
                                // In search mode the search is closed instead and the clock is
                                // restarted; the panel stays open.
                                if (OwnerAppWindow.IUIMainApi_IsSearchMode())
                                {
                                    OwnerAppWindow.ChannelSearchManager.OnCloseByTimer();
                                    _LastEventTime = dtNow;
                                    return;
                                }

                                var menu = OwnerAppWindow.IUIMainApi_GetMenuMode();

                                // Switches to no left panel with full video, unless a radio mode
                                // is showing or the panel is already none.
                                if (curVideoMode != EVideoPanelMode.RadioOnRight
                                    && curVideoMode != EVideoPanelMode.RadioOnTop2
                                    && menu != ELeftPanelMode.None
                                    && !LeftPanelMode.IsNone(menu))
                                {
                                    OwnerAppWindow.IUIMainApi_SwitchMode(ELeftPanelMode.None, EVideoPanelMode.Video2, new MenuPanelInitParams(AnimationManager.EEffect.Fade));
                                }
                            });
                        }
                    }
                }
            }// lock
        }
    }
}
