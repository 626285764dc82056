/*
 * Builds and lays out the header bar above the left-side panel. It holds a back button, an
 * optional caption, an optional search panel, an update indicator and lock and description
 * buttons, EPG buttons when an EPG owner is given, an options menu and window buttons. Create must
 * run before any other member; it subscribes to window mode switches, font size updates, search
 * mode changes and a static expanded-panel event, and OnDestroy removes the mode, font and
 * expanded-panel subscriptions. The visibility flag drives the rest: SetVisible stores it and
 * calls MoveTopButtonsIfNeed, which places second instances of some buttons in a shared expanded
 * toolbar group or removes them. UpdateState2 refreshes each button's visibility, and
 * UpdateWidthOrMode splits the width from the abstract GetWidth among the items and publishes
 * LastRealWidth.
 */
using System.Collections.Generic;
using UIC.Layouts;
using UIC.RightSide;
using UIC.UIElementModels;
using UIC.UIElementModels.List;
using UIC.UIElementModels.SearchPanel;
using UIC.UIElementModels.TopButtons;
using UIC.UIElementModels.TopPanel;

namespace UIC.LeftSide.Caption
{
    public abstract class LeftSideCaptionLayout
    {
        /// <summary>
        /// True only when an EPG owner was passed and reports that it needs no left caption. In
        /// that mode no caption model is built, the options menu is told about it, and the update
        /// indicator pulls its width last.
        /// </summary>
        bool _bNoCaptionMode;

        /// <summary>
        /// Stays null in no-caption mode, so every use checks it.
        /// </summary>
        protected LeftMenuCaptionModel _CaptionModel;

        /// <summary>
        /// Stays null when customization hides channel search. UpdateState3 does nothing while it
        /// is null, and the search buttons are then left out of layout.
        /// </summary>
        SearchTextPanelController _SearchTextPanelController;

        #region Top buttons

        /// <summary>
        /// Shared sizing and owner parameters created in Create. OnDestroy, MoveTopButtonsIfNeed
        /// and UpdateState2 read them, so they assume Create has already run.
        /// </summary>
        protected TopButtonsParams _ButtonBaseParams;

        TopButtonBackButton _BackButton;

        TopButtonUpdateInd _UpdatingIndicator;

        TopButtonLock _TopButtonLock;

        TopButtonRightDescription _TopButtonRightDescription;

        TopButtonOptionsMenu _TopButtonOptionsMenu;

        /// <summary>
        /// The three OSD toolbar fields hold second instances built inside the shared expanded
        /// panel group by MoveTopButtonsIfNeed.
        /// </summary>
        TopButtonUpdateInd _OsdToolBarUpdatingIndicator;

        TopButtonLock _OsdToolBarTopButtonLock;

        TopButtonRightDescription _OsdToolBarTopButtonRightDescription;

        TopButtonEpgPanelToTV _TopButtonEpgPanelToTV;

        TopButtonEpgTimelineToggle _TopButtonEpgTimelineToggle;

        TopButtonEpgSwitchDescription _TopButtonEpgSwitchDescription;

        TopButtonEpgPanelNow _TopButtonEpgPanelNow;

        TopButtonClose _TopButtonClose;

        /// <summary>
        /// Every header button in creation order. Each one gets visibility updates, rescaling after
        /// font changes, and destruction in OnDestroy.
        /// </summary>
        List<ITopPanelItem> _AllButtons = new List<ITopPanelItem>();

        /// <summary>
        /// Buttons currently placed in the shared expanded group. An empty list means the header
        /// keeps them, and MoveTopButtonsIfNeed compares its target state against this emptiness.
        /// </summary>
        List<ITopPanelItem> _OsdToolbarButtons = new List<ITopPanelItem>();

        /// <summary>
        /// Header buttons that have twins in the expanded group. Their bUsedOtherButton flag is
        /// true while those twins exist.
        /// </summary>
        List<TopButtonBase> _SameButtonsLikeInOSD = new List<TopButtonBase>();

        List<ITopPanelItem> _TopPanelItems = new List<ITopPanelItem>();

        WindowButtonsHelper _WindowButtonsHelper = new WindowButtonsHelper();

        #endregion Top buttons

        public SearchTextPanelController SearchTextPanel { get { return _SearchTextPanelController; } }

        /// <summary>
        /// Changed only by SetVisible and by OnDestroy, which clears it. While false, UpdateState2
        /// returns at once, the width stays 0 and the toolbar twins are removed.
        /// </summary>
        bool _bVisible;

        protected ILeftSideCaptionPanelOwner _Owner;

        /// <summary>
        /// The owner passed here is stored in _Owner. Create takes its own owner argument, which
        /// goes into the button parameters.
        /// </summary>
        public LeftSideCaptionLayout(ILeftSideCaptionPanelOwner o)
        {
            _Owner = o;
        }

        /// <summary>
        /// Adds each button to buttonsGroup in display order and records it in _AllButtons, then
        /// attaches events and applies the current window modes once. For example, with an EPG
        /// owner and right mode EPG_GridNormal or EPG_GridTV, the timeline toggle and
        /// switch-description buttons are skipped and no close button is made. The update indicator
        /// is always created, so its event is subscribed without a null check.
        /// </summary>
        public void Create(IGroup buttonsGroup, ILeftSideCaptionPanelOwner own, bool smallheader, IEpgPanelCommands epgOwner, AppWindows.AppWindow wnd, bool filterModeSearch)
        {
            _ButtonBaseParams = new TopButtonsParams(own, smallheader, wnd);

            _AllButtons.Add((_BackButton = new TopButtonBackButton(buttonsGroup, _ButtonBaseParams, false)));

            // A null epgOwner always yields a caption.
            _bNoCaptionMode = epgOwner != null && !epgOwner.IsNeedLeftPanelCaption();

            if (!_bNoCaptionMode)
            {
                _CaptionModel = new LeftMenuCaptionModel(wnd, buttonsGroup);
            }

            if (!CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.SearchChannels))
            {
                _SearchTextPanelController = new SearchTextPanelController(buttonsGroup, _ButtonBaseParams, true, filterModeSearch);
                wnd.ChannelSearchManager.InitSearchTextPanelModel(_SearchTextPanelController);

                _SearchTextPanelController.SearchModeChanged += _SearchTextPanelModel_OnSearchModeChange;

                // The search panel appends its own buttons so they also receive visibility, scale
                // and destroy calls.
                _SearchTextPanelController.Panel.GetButtons(_AllButtons);
            }

            ExpandedButtonPanelForLeftCaptionMenu.g_ExpandedButtonPanelChanged += OSDToolbar_g_LeftButtonsPanelChanged;

            _AllButtons.Add((_UpdatingIndicator = new TopButtonUpdateInd(buttonsGroup, _ButtonBaseParams, 1)));

            if (!wnd.DisplayState.IsMobilePortraitMode)
            {
                // The lock button is skipped in mobile portrait mode, so _TopButtonLock may be
                // null when it is handed to the description button.
                _AllButtons.Add((_TopButtonLock = new TopButtonLock(buttonsGroup, _ButtonBaseParams)));
            }

            _AllButtons.Add((_TopButtonRightDescription = new TopButtonRightDescription(buttonsGroup, _ButtonBaseParams, _TopButtonLock)));

            if (epgOwner == null)
            {
                _AllButtons.Add((_TopButtonClose = new TopButtonClose(buttonsGroup, _ButtonBaseParams)));
            }

            if (epgOwner != null)
            {
                ERightSideMode sideMode = _ButtonBaseParams.OwnerAppWindow.RightSideManager.RightSideMode;
                bool isGridMode = sideMode == ERightSideMode.EPG_GridNormal || sideMode == ERightSideMode.EPG_GridTV;

                _AllButtons.Add((_TopButtonEpgPanelNow = new TopButtonEpgPanelNow(buttonsGroup, _ButtonBaseParams, _SearchTextPanelController!=null?_SearchTextPanelController.Panel:null)));
                if (!isGridMode)
                {
                    _AllButtons.Add((_TopButtonEpgTimelineToggle = new TopButtonEpgTimelineToggle(buttonsGroup, _ButtonBaseParams)));
                }
                _AllButtons.Add((_TopButtonEpgPanelToTV = new TopButtonEpgPanelToTV(buttonsGroup, _ButtonBaseParams, epgOwner)));
                if (!isGridMode)
                {
                    _AllButtons.Add((_TopButtonEpgSwitchDescription = new TopButtonEpgSwitchDescription(buttonsGroup, _ButtonBaseParams)));
                }
            }

            _AllButtons.Add((_TopButtonOptionsMenu = new TopButtonOptionsMenu(buttonsGroup, _ButtonBaseParams, _bNoCaptionMode)));

            // Only the buttons collected here get twins in the expanded toolbar.
            if (_SearchTextPanelController != null && _SearchTextPanelController.Panel.SearchButton != null)
            {
                _SameButtonsLikeInOSD.Add(_SearchTextPanelController.Panel.SearchButton);
            }

            if (_TopButtonLock != null)
            {
                _SameButtonsLikeInOSD.Add(_TopButtonLock);
            }

            if (_TopButtonRightDescription != null)
            {
                _SameButtonsLikeInOSD.Add(_TopButtonRightDescription);
            }

            if (_UpdatingIndicator != null)
            {
                _SameButtonsLikeInOSD.Add(_UpdatingIndicator);
            }

            _WindowButtonsHelper.Create(_AllButtons, buttonsGroup, _ButtonBaseParams, WindowButtonsHelper.EOwner.LeftMenuCaption, true);

            _UpdatingIndicator.VisibleChangedEvent += _UpdatingIndicator_VisibleChangedEvent;

            if (_BackButton != null)
            {
                _BackButton.VisibleChangedEvent += _BackButton_VisibleChangedEvent;
            }

            _ButtonBaseParams.OwnerAppWindow.ModeSwitched += OnSwitchedMode;
            // Applies the current left and right modes at once so the first visibility and layout
            // match the window.
            OnSwitchedMode(wnd.LeftSideManager.LeftSideMode, wnd.RightSideManager.RightSideMode);

            Dimentions.OnUpdateFontSize += UpdateAfterScale;
        }

        /// <summary>
        /// Search mode changes which items are visible, so state is refreshed first and the width
        /// is then split again.
        /// </summary>
        private void _SearchTextPanelModel_OnSearchModeChange(bool isSearch)
        {
            UpdateState3();

            UpdateWidthOrMode();
        }

        /// <summary>
        /// Visible when the right side shows an EPG grid (EPG_GridNormal or EPG_GridTV), or when
        /// the left mode is neither None nor NoneButHiding and either the window header is hidden
        /// or the main menu is not shown. For example, a list mode with a visible header while the
        /// main menu is shown hides the bar unless a grid is on the right.
        /// </summary>
        private void OnSwitchedMode(ELeftSideMode lm, ERightSideMode vm)
        {
            SetVisible(lm != ELeftSideMode.None
                && ((_ButtonBaseParams.OwnerAppWindow.AppWindowHeaderApi.IsVisible() == false
                    || _ButtonBaseParams.OwnerAppWindow.ILeftSideCaptionPanelOwner_IsMainMenuNow() == false)
                        && lm != ELeftSideMode.NoneButHiding
                        )
                    || vm == ERightSideMode.EPG_GridNormal
                    || vm == ERightSideMode.EPG_GridTV
                    );
            // Runs after SetVisible because UpdateState2 does nothing while the bar is hidden.
            UpdateState2(lm, vm);
        }

        private void _UpdatingIndicator_VisibleChangedEvent(object sender, bool v)
        {
            UpdateWidthOrMode();
        }

        /// <summary>
        /// OnPause is called before the shared group is cleared and every header button is
        /// destroyed.
        /// </summary>
        public virtual void OnDestroy()
        {
            Dimentions.OnUpdateFontSize -= UpdateAfterScale;

            _ButtonBaseParams.OwnerAppWindow.ModeSwitched -= OnSwitchedMode;

            if (_SearchTextPanelController != null)
            {
                _ButtonBaseParams.OwnerAppWindow.ChannelSearchManager.OnBeforeDestroySearchTextPanelModel();
            }

            // Clearing visibility first makes MoveTopButtonsIfNeed treat the buttons as belonging
            // to the header, so it destroys the toolbar twins.
            _bVisible = false;
            MoveTopButtonsIfNeed();

            OnPause();

            ExpandedButtonPanelForLeftCaptionMenu.g_ExpandedButtonPanelChanged -= OSDToolbar_g_LeftButtonsPanelChanged;
            if (ExpandedButtonPanelForLeftCaptionMenu.g_LayoutGroup != null)
            {
                ExpandedButtonPanelForLeftCaptionMenu.g_LayoutGroup.ClearChilds();
            }

            if (_BackButton != null)
            {
                _BackButton.VisibleChangedEvent -= _BackButton_VisibleChangedEvent;
            }

            foreach (var b in _AllButtons)
            {
                b.OnDestroy();
            }
        }

        /// <summary>
        /// Reruns the mode logic with the window's current modes, so visibility and widths follow
        /// the back button.
        /// </summary>
        private void _BackButton_VisibleChangedEvent(object sender, bool v)
        {
            OnSwitchedMode(_ButtonBaseParams.OwnerAppWindow.LeftSideManager.LeftSideMode, _ButtonBaseParams.OwnerAppWindow.RightSideManager.RightSideMode);
        }

        private void OSDToolbar_g_LeftButtonsPanelChanged(object sender, System.EventArgs e)
        {
            MoveTopButtonsIfNeed();
        }

        /// <summary>
        /// The buttons stay in the header (fromOSD) when the bar is hidden, the shared group is
        /// null, the display is portrait, or the video panel mode is neither Video2 nor
        /// RadioOnRight. It returns early when the state already matches: fromOSD with an empty
        /// twin list, or not fromOSD with a non-empty one. For example, a visible bar in landscape
        /// with a group and mode Video2 and an empty list builds the twins.
        /// </summary>
        protected void MoveTopButtonsIfNeed()
        {
            AppWindows.AppWindow wnd = _ButtonBaseParams.OwnerAppWindow;

            bool fromOSD = !_bVisible || ExpandedButtonPanelForLeftCaptionMenu.g_LayoutGroup == null || wnd.DisplayState.IsPortrait;
            if (!fromOSD)
            {
                ERightSideMode mode = wnd.IUIMainApi_VideoPanel_GetMode();
                if (mode != ERightSideMode.Video2 && mode != ERightSideMode.RadioOnRight)
                {
                    fromOSD = true;
                }
            }
            if (fromOSD == (_OsdToolbarButtons.Count == 0))
            {
                return;
            }
            // g_TopExpandedItems is rebuilt from scratch whichever way the buttons move.
            ExpandedButtonPanelForLeftCaptionMenu.g_TopExpandedItems.Clear();
            if (fromOSD)
            {
                if (ExpandedButtonPanelForLeftCaptionMenu.g_LayoutGroup != null)
                {
                    ExpandedButtonPanelForLeftCaptionMenu.g_LayoutGroup.ClearChilds();
                }
                foreach (var b in _OsdToolbarButtons)
                {
                    b.OnDestroy();
                }
                _OsdToolbarButtons.Clear();
            }
            else
            {
                IGroup group = ExpandedButtonPanelForLeftCaptionMenu.g_LayoutGroup;
                if (group.GetChildCount() != 0)
                {
                    group.ClearChilds();
                }

                // The search panel's OSD buttons go before the indicator normally and after the
                // description button in right-menu mode, so the order in the group follows
                // Options.RightMenuMode.
                if (!Options.RightMenuMode && _SearchTextPanelController != null)
                {
                    _SearchTextPanelController.Panel.CreateOsdInstanceButtons(group, _ButtonBaseParams);
                }
                _OsdToolbarButtons.Add((_OsdToolBarUpdatingIndicator = new TopButtonUpdateInd(group, _ButtonBaseParams, 5)));

                if (!wnd.DisplayState.IsMobilePortraitMode)
                {
                    _OsdToolbarButtons.Add((_OsdToolBarTopButtonLock = new TopButtonLock(group, _ButtonBaseParams)));
                }
                _OsdToolbarButtons.Add((_OsdToolBarTopButtonRightDescription = new TopButtonRightDescription(group, _ButtonBaseParams, _OsdToolBarTopButtonLock)));

                if (Options.RightMenuMode && _SearchTextPanelController != null)
                {
                    _SearchTextPanelController.Panel.CreateOsdInstanceButtons(group, _ButtonBaseParams);
                }

                if (_SearchTextPanelController != null)
                {
                    _SearchTextPanelController.Panel.GetOsdButtons(_OsdToolbarButtons);
                }

                // Each twin computes its width against one 10000 budget passed by reference, then
                // is listed in g_TopExpandedItems.
                double width = 10000;
                foreach (ITopPanelItem b in _OsdToolbarButtons)
                {
                    b.ITopPanelItem_UpdateWidthPull(ref width);
                    ExpandedButtonPanelForLeftCaptionMenu.g_TopExpandedItems.Add(b);
                }
            }

            // The header originals are flagged while their twins live in the expanded group.
            foreach (TopButtonBase b in _SameButtonsLikeInOSD)
            {
                b.bUsedOtherButton = !fromOSD;
            }

            UpdateState3();
        }

        public virtual void OnResume()
        {
            if (_CaptionModel != null)
            {
                _CaptionModel.OnResume();
            }
        }

        public virtual void OnPause()
        {
            if (_CaptionModel != null)
            {
                _CaptionModel.OnPause();
            }
        }

        /// <summary>
        /// Resets LastRealWidth to 0. When the bar is visible and GetWidth is positive, it
        /// subtracts the window-button spacer, and also half a toolbar button if the back button is
        /// missing or hidden. Each non-null item then pulls its width in list order, and every item
        /// that returns true costs one _LocalToolBarButtonDiv more. The remainder goes to the
        /// search text in search mode, otherwise to the caption. Example: width 300, padding 8,
        /// spacer 40, back visible, items taking 150 plus three dividers of 4 leaves 98 for the
        /// caption, so LastRealWidth = 300 - 98 + 8 = 210.
        /// </summary>
        protected void UpdateWidthOrMode()
        {
            float oldWidthForChange = LastRealWidth;
            LastRealWidth = 0;
            if (_bVisible)
            {
                double addWidth;
                double panelWidth = GetWidth(out addWidth);
                if (panelWidth > 0)
                {
                    double fullPanelWidth = panelWidth;
                    panelWidth -= _WindowButtonsHelper.CurrentHorizontalDivModelWidth;
                    panelWidth -= (_BackButton != null && _BackButton.IsVisible) ? 0 : _ButtonBaseParams._LocalToolBarButtonSize / 2;
                    List<ITopPanelItem> items = new List<ITopPanelItem>()
                    {
                         _BackButton,
                         _TopButtonOptionsMenu
                    };
                    // The caption and search buttons enter the pull list only when a search panel
                    // exists. The window helper inserts its items after them, ahead of the buttons
                    // added below.
                    if (_SearchTextPanelController != null)
                    {
                        items.Add(_CaptionModel);
                        if (_SearchTextPanelController.IsSearchMode)
                        {
                            items.Add(_SearchTextPanelController.Panel.SearchText);
                        }
                        items.Add(_SearchTextPanelController.Panel.VoiceButton);
                        items.Add(_SearchTextPanelController.Panel.ClearOrCloseButton);
                        items.Add(_SearchTextPanelController.Panel.SearchButton);
                    }
                    _WindowButtonsHelper.AddTopPanelItems(items);

                    items.Add(_TopButtonEpgPanelToTV);
                    items.Add(_TopButtonClose);
                    if (!_bNoCaptionMode)
                    {
                        items.Add(_UpdatingIndicator);
                    }
                    items.Add(_TopButtonLock);
                    items.Add(_TopButtonRightDescription);
                    items.Add(_TopButtonEpgTimelineToggle);
                    items.Add(_TopButtonEpgSwitchDescription);
                    items.Add(_TopButtonEpgPanelNow);
                    // In no-caption mode the update indicator moves to the end, so it gets width
                    // last.
                    if(_bNoCaptionMode)
                    {
                        items.Add(_UpdatingIndicator);
                    }

                    foreach (ITopPanelItem item in items)
                    {
                        if (item != null && item.ITopPanelItem_UpdateWidthPull(ref panelWidth))
                        {
                            panelWidth -= _ButtonBaseParams._LocalToolBarButtonDiv;
                        }
                    }

                    if (_SearchTextPanelController != null && _SearchTextPanelController.IsSearchMode)
                    {
                        _SearchTextPanelController.Panel.SearchText.ApplyWidth(ref panelWidth);
                    }
                    else if (_CaptionModel != null && (_SearchTextPanelController == null || !_SearchTextPanelController.IsSearchMode) && _CaptionModel != null)
                    {
                        _CaptionModel.ApplyWidth(panelWidth);
                    }

                    LastRealWidth = (float)(System.Math.Max(0, fullPanelWidth - panelWidth) + addWidth);
                }
            }

            // Raised only when the value actually changed, including a drop to 0 when the bar
            // becomes hidden.
            if (LastRealWidthChanged != null && oldWidthForChange != LastRealWidth)
            {
                LastRealWidthChanged(this, new System.EventArgs());
            }
        }

        /// <summary>
        /// Reapplies the window's current modes, but only when a search panel exists; otherwise it
        /// does nothing.
        /// </summary>
        public void UpdateState3()
        {
            if (_SearchTextPanelController != null)
            {
                UpdateState2(_ButtonBaseParams.OwnerAppWindow.LeftSideManager.LeftSideMode, _ButtonBaseParams.OwnerAppWindow.RightSideManager.RightSideMode);
            }
        }

        /// <summary>
        /// Right-side window buttons are used only when the right mode is not NoneNone and the
        /// display is not in all-screen mode. Only TopButtonBase items in both lists get
        /// OnUpdateVisible, and the width is recomputed after them.
        /// </summary>
        public virtual void UpdateState2(ELeftSideMode p, ERightSideMode vmp)
        {
            if (!_bVisible)
            {
                return;
            }
            bool addRight = vmp != ERightSideMode.NoneNone && !_ButtonBaseParams.OwnerAppWindow.DisplayState.bAllScreenMode;
            _WindowButtonsHelper.SetUseOtherButtons(addRight);
            foreach (var b in _AllButtons)
            {
                TopButtonBase bb = b as TopButtonBase;
                if (bb != null)
                {
                    bb.OnUpdateVisible(p, vmp);
                }
            }
            foreach (var b in _OsdToolbarButtons)
            {
                TopButtonBase bb = b as TopButtonBase;
                if (bb != null)
                {
                    bb.OnUpdateVisible(p, vmp);
                }
            }
            UpdateWidthOrMode();
        }

        /// <summary>
        /// Refreshes the shared size parameters first so that each header button rescales from the
        /// new values.
        /// </summary>
        private void UpdateAfterScale()
        {
            _ButtonBaseParams.Set();
            foreach (ITopPanelItem it in _AllButtons)
            {
                it.ITopPanelItem_UpdateAfterScale();
            }
        }

        /// <summary>
        /// The caption text is ignored in no-caption mode, but the width is still recomputed.
        /// </summary>
        public void SetCaption(string s)
        {
            if (!_bNoCaptionMode && _CaptionModel != null)
            {
                _CaptionModel.SetCaption(s);
            }
            UpdateWidthOrMode();
        }

        /// <summary>
        /// Subclasses return the total width available to the bar and a horizontal padding that is
        /// added to LastRealWidth. A result of 0 or less leaves LastRealWidth at 0.
        /// </summary>
        protected abstract double GetWidth(out double horizontalPadding);

        public void UpdateAfterCaptionInit()
        {
            UpdateWidthOrMode();
        }

        /// <summary>
        /// Width the bar actually occupies, as computed by UpdateWidthOrMode; 0 while hidden.
        /// </summary>
        public float LastRealWidth;

        public event System.EventHandler LastRealWidthChanged;

        /// <summary>
        /// Only a touch-started resize triggers a recompute here.
        /// </summary>
        public void OnResizeBegin(bool fromTouch)
        {
            if (fromTouch)
            {
                UpdateWidthOrMode();
            }
        }

        public void OnResizeEnd()
        {

        }

        /// <summary>
        /// Only the flag and the twin placement change here. Visibility and width refresh through
        /// the UpdateState3 call at the end of MoveTopButtonsIfNeed, when that method does not
        /// return early.
        /// </summary>
        public virtual void SetVisible(bool visible)
        {
            _bVisible = visible;
            MoveTopButtonsIfNeed();
        }
    }
}
