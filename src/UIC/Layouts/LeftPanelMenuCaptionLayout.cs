/*
 * Lays out the caption bar above the left menu panel: it builds the top buttons, caption and
 * search models into a button group, shows or hides the bar as the window's left and video modes
 * switch, and splits the bar's width among its items. The search, lock, right-description and
 * updating-indicator buttons also get duplicates in the shared expanded OSD toolbar group while
 * the bar is visible, the display is landscape and the video panel is in Video2 or RadioOnRight
 * mode; the duplicates are torn down otherwise. Most members rely on state that Create sets up,
 * and OnDestroy unhooks the window-mode, font-size, toolbar and back-button handlers it wired.
 */
using System;
using System.Collections.Generic;
using NoPCL;
using UIC.Managers;
using UIC.UIElementModels;
using UIC.UIElementModels.TopButtons;
using UIC.UIElementModels.TopPanel;
using UIC.Layouts;
using UIC.Types;
using UIC.AppWindows;
using static CPC.Customization.BaseCustom;



namespace UIC.Layouts
{
    public abstract class LeftPanelMenuCaptionLayout
    {
        /// <summary>
        /// Shows the bar when a left panel is open (neither None nor NoneButHiding) and either the
        /// window header is hidden or the owner is not on the main menu, or whenever the video
        /// panel shows an EPG grid. For example, lm=None with vm=EPG_GridTV still shows it. Button
        /// visibility and widths are then refreshed for the new modes.
        /// </summary>
        void OnSwitchedMode(ELeftPanelMode lm, EVideoPanelMode vm)
        {
            SetVisible(lm != ELeftPanelMode.None && ((!_ButtonBaseParams.OwnerAppWindow.AppWindowHeaderApi.IsVisible() || !_ButtonBaseParams.OwnerAppWindow.IMenuCaptionPanelOwner_IsMainMenuNow()) && lm != ELeftPanelMode.NoneButHiding) || vm == EVideoPanelMode.EPG_GridNormal || vm == EVideoPanelMode.EPG_GridTV);
            UpdateState2(lm, vm);
        }

        /// <summary>
        /// The indicator appearing or disappearing changes the space left for the caption, so
        /// widths are recomputed.
        /// </summary>
        void _UpdatingIndicator_VisibleChangedEvent(object sender, bool v)
        {
            UpdateWidthOrMode();
        }

        /// <summary>
        /// Tears the bar down: it detaches event handlers, pauses the caption, empties the shared
        /// toolbar group and destroys each button in _AllButtons.
        /// </summary>
        public virtual void OnDestroy()
        {
            Dimentions.OnUpdateFontSize -= new SimpleEventHandler(UpdateAfterScale);
            _ButtonBaseParams.OwnerAppWindow.ModeSwitched -= new AppWindow.ModeSwitchedHandler(OnSwitchedMode);
            if (_SearchTextPanelModel != null)
                _SearchTextPanelModel.OwnerAppWindow.ChannelSearchManager.OnBeforeDestroySearchTextPanelModel();

            // This must come before MoveTopButtonsIfNeed, because with _bVisible false that method
            // takes the to-menu path and destroys the OSD toolbar duplicates.
            _bVisible = false;
            MoveTopButtonsIfNeed();

            OnPause();

            ExpandedButtonPanelForLeftCaptionMenu.g_ExpandedButtonPanelChanged -= new EventHandler(OSDToolbar_g_LeftButtonsPanelChanged);
            if (ExpandedButtonPanelForLeftCaptionMenu.g_LayoutGroup != null)
                ExpandedButtonPanelForLeftCaptionMenu.g_LayoutGroup.ClearChilds();

            if (_BackButton != null)
                _BackButton.VisibleChangedEvent -= new TopButtonBase.VisibleChangedEventHandler(_BackButton_VisibleChangedEvent);

            foreach (TopButtonBase t in _AllButtons)
                t.OnDestroy();
        }

        /// <summary>
        /// Re-runs the mode-switch logic with the window's current left and video modes whenever
        /// the back button is shown or hidden.
        /// </summary>
        void _BackButton_VisibleChangedEvent(object sender, bool v)
        {
            OnSwitchedMode(_ButtonBaseParams.OwnerAppWindow.LeftMenuPanelManager.LeftPanelMode, _ButtonBaseParams.OwnerAppWindow.VideoPanelManager.VideoPanelMode);
        }

        private void OSDToolbar_g_LeftButtonsPanelChanged(object sender, EventArgs e)
        {
            MoveTopButtonsIfNeed();
        }

        /// <summary>
        /// Decides whether the duplicated buttons live only in this bar (to_menu) or also in the
        /// shared OSD toolbar group, and rebuilds that group only when this choice changes.
        /// </summary>
        protected void MoveTopButtonsIfNeed()
        {
            var w = _ButtonBaseParams.OwnerAppWindow;
            
                
            bool to_menu = !_bVisible || ExpandedButtonPanelForLeftCaptionMenu.g_LayoutGroup == null || w.DisplayState.IsPortrait;

            if (!to_menu)
            {
                EVideoPanelMode m = w.IUIMainApi_VideoPanel_GetMode();
                if (m != EVideoPanelMode.Video2 && m != EVideoPanelMode.RadioOnRight)
                    to_menu = true;
            }

            // An empty _OsdToolbarButtons list stands for menu placement. For example, to_menu
            // true with zero OSD buttons means nothing has changed, so the method returns.
            if (to_menu == (_OsdToolbarButtons.Count == 0))
                return;

            // The shared item list is rebuilt from scratch in both branches.
            ExpandedButtonPanelForLeftCaptionMenu.g_TopExpandedItems.Clear();


            if (to_menu)
            {
                if (ExpandedButtonPanelForLeftCaptionMenu.g_LayoutGroup != null)
                    ExpandedButtonPanelForLeftCaptionMenu.g_LayoutGroup.ClearChilds();
                foreach (var item in _OsdToolbarButtons)
                    item.OnDestroy();
                _OsdToolbarButtons.Clear();
            }
            else
            {
                // The group is not null here, because a null g_LayoutGroup makes to_menu true
                // above.
                var parentGrp = ExpandedButtonPanelForLeftCaptionMenu.g_LayoutGroup;

                if (parentGrp.GetChildCount() != 0)
                {
                    parentGrp.ClearChilds();
                }

                // Search is added first unless RightMenuMode is on; in that mode it is added last,
                // so its position in the toolbar depends on the mode.
                if (!Options.RightMenuMode)
                    _OsdToolbarButtons.Add(_OsdToolBarTopButtonSearch = new TopButtonSearch(parentGrp, _ButtonBaseParams, this._SearchTextPanelModel, null));

                _OsdToolbarButtons.Add(_OsdToolBarUpdatingIndicator = new TopButtonUpdateInd(parentGrp, _ButtonBaseParams, TopButtonT.EType.UpdatingIndOSD));
                // The lock duplicate is left out in mobile portrait mode.
                if (!w.DisplayState.IsMobilePortraitMode)
                    _OsdToolbarButtons.Add(_OsdToolBarTopButtonLock = new TopButtonLock(parentGrp, _ButtonBaseParams));
                _OsdToolbarButtons.Add(_OsdToolBarTopButtonRightDescription = new TopButtonRightDescription(parentGrp, _ButtonBaseParams, _OsdToolBarTopButtonLock));


                if (Options.RightMenuMode)
                    _OsdToolbarButtons.Add(_OsdToolBarTopButtonSearch = new TopButtonSearch(parentGrp, _ButtonBaseParams, this._SearchTextPanelModel, null));

                // A large starting width lets each OSD button take its full size; the remainder is
                // not used.
                double parentWidth = 10000;
                foreach (var tb in this._OsdToolbarButtons)
                {
                    tb.ITopPanelItem_UpdateWidthPull(ref parentWidth);
                    ExpandedButtonPanelForLeftCaptionMenu.g_TopExpandedItems.Add(tb);
                }
            }

            // Marks this bar's own copies according to whether duplicates now exist in the OSD
            // toolbar.
            foreach (var item in this._SameButtonsLikeInOSD)
            {
                item.bUsedOtherButton = !to_menu;
            }
            UpdateState3();
        }


        public virtual void OnResume()
        {
            if (_CaptionModel != null)
                _CaptionModel.OnResume();
        }

        public virtual void OnPause()
        {
            if (_CaptionModel != null)
                _CaptionModel.OnPause();
        }





        /// <summary>
        /// Shares the bar's width among items in a fixed order: each item pulls its width from
        /// widthMenu, and each item that takes space also costs a divider gap. The caption gets
        /// whatever remains. Nothing happens while the bar is hidden or when GetWidth gives zero or
        /// less.
        /// </summary>
        protected void UpdateWidthOrMode()
        {
            if (!_bVisible)
                return;

            double widthMenu = GetWidth();
            if (widthMenu <= 0)
                return;

            // Reserves room for the window-buttons divider and, when no back button is showing,
            // half a button size as padding. For example: width 800, divider 20, button size 48,
            // back hidden gives 800 - (20 + 24) = 756.
            widthMenu -= _WindowButtonsHelper.CurrentHorizontalDivModelWidth + (_BackButton != null && _BackButton.IsVisible ? 0 : _ButtonBaseParams._LocalToolBarButtonSize / 2);

            // In search mode the search text and voice button take the caption's slot; otherwise
            // the caption stands there. Null entries are skipped in the loop below.
            List<ITopPanelItem> imi = (new List<ITopPanelItem>
            {
_BackButton,
_TopButtonChannelListMenu,
                this._SearchTextPanelModel != null ? (this._SearchTextPanelModel.bSearchMode ? null : _CaptionModel) : null,
                this._SearchTextPanelModel != null ? (this._SearchTextPanelModel.bSearchMode ? this._SearchTextPanelModel : null) : null,
                this._SearchTextPanelModel != null ? (this._SearchTextPanelModel.bSearchMode ? this._SearchTextPanelModel._VoiceButton : null) : null,
                _TopButtonSearch,
            }
            );
            
            
            _WindowButtonsHelper.AddTopPanelItems(imi);

            imi.Add(_TopButtonEpgPanelToTV);
            imi.Add(_TopButtonClose);

            // With a caption, the updating indicator is sized before the lock button; in
            // no-caption mode it is appended last instead.
            if (!_bNoCaptionMode)
                imi.Add(_UpdatingIndicator);
            imi.Add(_TopButtonLock);
            imi.Add(_TopButtonRightDescription);
            imi.Add(_TopButtonEpgTimelineToggle);
            imi.Add(_TopButtonEpgSwitchDescription);
            imi.Add(_TopButtonEpgPanelNow);

            if (_bNoCaptionMode)
                imi.Add(_UpdatingIndicator);
            
            foreach (var ben in imi)
            {
                if (ben != null)
                   if (ben.ITopPanelItem_UpdateWidthPull(ref widthMenu))
                      widthMenu -= _ButtonBaseParams._LocalToolBarButtonDiv;
            }


            // The caption width is applied only when a search model exists and is not in search
            // mode.
            if (_SearchTextPanelModel != null && !this._SearchTextPanelModel.bSearchMode && _CaptionModel != null)
                _CaptionModel.ApplyWidth(widthMenu);
        }

        /// <summary>
        /// Re-runs UpdateState2 with the window's current modes, read through the search model's
        /// window. It does nothing when no search model was created.
        /// </summary>
        public void UpdateState3()
        {
            if (_SearchTextPanelModel != null)
                UpdateState2(_SearchTextPanelModel.OwnerAppWindow.LeftMenuPanelManager.LeftPanelMode, _SearchTextPanelModel.OwnerAppWindow.VideoPanelManager.VideoPanelMode);
        }

        /// <summary>
        /// Refreshes visibility of both button sets for the given modes, then recomputes widths. It
        /// is skipped while the bar is hidden.
        /// </summary>
        public virtual void UpdateState2(ELeftPanelMode p, EVideoPanelMode vmp)
        {
            if (!_bVisible)
                return;

            // Window buttons switch to their other-button mode while any video panel mode is
            // active and the window is not in all-screen mode.
            bool use_other_but_in_osd = vmp != EVideoPanelMode.NoneNone && !_ButtonBaseParams.OwnerAppWindow.DisplayState.bAllScreenMode;
            _WindowButtonsHelper.SetUseOtherButtons(use_other_but_in_osd);

            foreach (TopButtonBase b in _AllButtons)
                b.OnUpdateVisible(p, vmp);

            foreach (TopButtonBase b in _OsdToolbarButtons)
                b.OnUpdateVisible(p, vmp);

            UpdateWidthOrMode();
        }

        /// <summary>
        /// Runs on each font-size change. The shared button params are reset first, before the
        /// caption and buttons resize.
        /// </summary>
        void UpdateAfterScale()
        {
            _ButtonBaseParams.Set();

            if (_CaptionModel != null)
                _CaptionModel.UpdateAfterScale();


            foreach (var item in this._AllButtons)
                item.SetSizeAndMargin();
        }

        /// <summary>
        /// Caption text is ignored in no-caption mode, but widths are still recomputed.
        /// </summary>
        public void SetCaption(string s)
        {
            if (!_bNoCaptionMode && _CaptionModel != null)
                _CaptionModel.SetCaption(s);

            UpdateWidthOrMode();
        }

        public void UpdateAfterCaptionInit()
        {
            UpdateWidthOrMode();
        }


        /// <summary>
        /// Only resizes started by touch recompute widths at their start.
        /// </summary>
        public void OnResizeBegin(bool fromTouch)
        {
            if (fromTouch)
                UpdateWidthOrMode();
        }

        public void OnResizeEnd()
        {
        }

        /// <summary>
        /// A visibility change can move the duplicates into or out of the OSD toolbar, so their
        /// placement is re-evaluated at once.
        /// </summary>
        public virtual void SetVisible(bool visible)
        {
            _bVisible = visible;
            MoveTopButtonsIfNeed();
        }


        /// <summary>
        /// Buttons owned by this bar; each one receives visibility updates, rescaling and
        /// OnDestroy.
        /// </summary>
        readonly List<TopButtonBase> _AllButtons = new List<TopButtonBase>();
        /// <summary>
        /// Duplicates currently built in the shared OSD toolbar group; the list is empty while
        /// those buttons live only in this bar.
        /// </summary>
        readonly List<TopButtonBase> _OsdToolbarButtons = new List<TopButtonBase>();
        /// <summary>
        /// This bar's buttons that have OSD duplicates; their bUsedOtherButton flag follows the
        /// current placement.
        /// </summary>
        readonly List<TopButtonBase> _SameButtonsLikeInOSD = new List<TopButtonBase>();

        /// <summary>
        /// True when an EPG owner needs no caption; in that case no caption or search model is
        /// created.
        /// </summary>
        bool _bNoCaptionMode;

        protected LeftMenuCaptionModel _CaptionModel;
        SearchTextPanelModel _SearchTextPanelModel;


        protected TopButtonsParams _ButtonBaseParams;

        TopButtonBackButton _BackButton;
        TopButtonUpdateInd _UpdatingIndicator;
        TopButtonSearch     _TopButtonSearch;
        TopButtonLock       _TopButtonLock;
        TopButtonRightDescription _TopButtonRightDescription;

        TopButtonChannelListMenu _TopButtonChannelListMenu;

        TopButtonUpdateInd      _OsdToolBarUpdatingIndicator;
        TopButtonSearch         _OsdToolBarTopButtonSearch;
        TopButtonLock           _OsdToolBarTopButtonLock;
        TopButtonRightDescription _OsdToolBarTopButtonRightDescription;

        TopButtonEpgPanelToTV _TopButtonEpgPanelToTV;
        TopButtonEpgTimelineToggle _TopButtonEpgTimelineToggle;
        TopButtonEpgSwitchDescription _TopButtonEpgSwitchDescription;
        TopButtonEpgPanelNow _TopButtonEpgPanelNow;

        TopButtonClose _TopButtonClose;


        readonly List<ITopPanelItem> _TopPanelItems = new List<ITopPanelItem>();
        readonly WindowButtonsHelper _WindowButtonsHelper = new WindowButtonsHelper();




        /// <summary>
        /// Whether the bar is shown. Only SetVisible and OnDestroy set it, and it gates all layout
        /// work.
        /// </summary>
        bool _bVisible;

        protected IMenuCaptionPanelOwner _Owner;

        /// <summary>
        /// Width available to the bar; a value of zero or less skips layout.
        /// </summary>
        protected abstract double GetWidth();

        public SearchTextPanelModel SearchTextPanelModel
        {
            get { return _SearchTextPanelModel; }
        }

        public LeftPanelMenuCaptionLayout(IMenuCaptionPanelOwner o)
        {
            _Owner = o;
        }

        /// <summary>
        /// Builds every button into buttonsGroup and wires the events, then applies the window's
        /// current modes once. With an EPG owner, the EPG buttons are created and the close button
        /// is not.
        /// </summary>
        public void Create(IGroup buttonsGroup, IMenuCaptionPanelOwner own, bool smallheader, IEpgPanelCommands epgOwner, AppWindows.AppWindow wnd)
        {
            _ButtonBaseParams = new TopButtonsParams(own, smallheader, wnd);
            _AllButtons.Add(_BackButton = new TopButtonBackButton(buttonsGroup, _ButtonBaseParams, false));


            // Caption and search models exist only when a caption is needed and customization does
            // not hide channel search; many later null checks depend on this.
            _bNoCaptionMode = epgOwner != null && !epgOwner.IsNeedLeftPanelCaption();

            if (!_bNoCaptionMode && !CPC.Customization.Manager.Current.IsHide(EHideFlags.SearchChannels))
            {
                _CaptionModel = new LeftMenuCaptionModel(wnd, buttonsGroup);
                _SearchTextPanelModel = new SearchTextPanelModel(buttonsGroup, _ButtonBaseParams, true, wnd);
                _SearchTextPanelModel.OwnerAppWindow.ChannelSearchManager.InitSearchTextPanelModel(_SearchTextPanelModel);
            }

            ExpandedButtonPanelForLeftCaptionMenu.g_ExpandedButtonPanelChanged += new EventHandler(OSDToolbar_g_LeftButtonsPanelChanged);

            if (_SearchTextPanelModel != null && _SearchTextPanelModel._VoiceButton != null)
                _AllButtons.Add(_SearchTextPanelModel._VoiceButton);
            _AllButtons.Add(_UpdatingIndicator = new TopButtonUpdateInd(buttonsGroup, _ButtonBaseParams, TopButtonT.EType.UpdatingInd));
            _AllButtons.Add(_TopButtonSearch = new TopButtonSearch(buttonsGroup, _ButtonBaseParams, this._SearchTextPanelModel, null));

            if (!wnd.DisplayState.IsMobilePortraitMode)
                _AllButtons.Add(_TopButtonLock = new TopButtonLock(buttonsGroup, _ButtonBaseParams));
            _AllButtons.Add(_TopButtonRightDescription = new TopButtonRightDescription(buttonsGroup, _ButtonBaseParams, _TopButtonLock));

            if (epgOwner == null)
                _AllButtons.Add(_TopButtonClose = new TopButtonClose(buttonsGroup, _ButtonBaseParams));




            if (epgOwner != null)
            {
                _AllButtons.Add(_TopButtonEpgPanelNow = new TopButtonEpgPanelNow(buttonsGroup, _ButtonBaseParams));
                _AllButtons.Add(_TopButtonEpgTimelineToggle = new TopButtonEpgTimelineToggle(buttonsGroup, _ButtonBaseParams));
                _AllButtons.Add(_TopButtonEpgPanelToTV = new TopButtonEpgPanelToTV(buttonsGroup, _ButtonBaseParams, epgOwner));
                _AllButtons.Add(_TopButtonEpgSwitchDescription = new TopButtonEpgSwitchDescription(buttonsGroup, _ButtonBaseParams));
            }

            _AllButtons.Add(_TopButtonChannelListMenu = new TopButtonChannelListMenu(buttonsGroup, _ButtonBaseParams, _bNoCaptionMode));


            // Collects the buttons that MoveTopButtonsIfNeed may duplicate into the OSD toolbar;
            // the lock button is absent in mobile portrait mode.
            if (_TopButtonSearch != null)
                _SameButtonsLikeInOSD.Add(_TopButtonSearch);
            if (_TopButtonLock != null)
                _SameButtonsLikeInOSD.Add(_TopButtonLock);
            if (_TopButtonRightDescription != null)
                _SameButtonsLikeInOSD.Add(_TopButtonRightDescription);
            if (_UpdatingIndicator != null)
                _SameButtonsLikeInOSD.Add(_UpdatingIndicator);
            _WindowButtonsHelper.Create(this._AllButtons, buttonsGroup, this._ButtonBaseParams, WindowButtonsHelper.EOwner.LeftMenuCaption, true);

            if (_SearchTextPanelModel != null && _SearchTextPanelModel._VoiceButton != null)
                _AllButtons.Add(_SearchTextPanelModel._VoiceButton);
            
            _UpdatingIndicator.VisibleChangedEvent += new TopButtonBase.VisibleChangedEventHandler(_UpdatingIndicator_VisibleChangedEvent);

            if (_BackButton != null)
                _BackButton.VisibleChangedEvent += new TopButtonBase.VisibleChangedEventHandler(_BackButton_VisibleChangedEvent);

            _ButtonBaseParams.OwnerAppWindow.ModeSwitched += new AppWindow.ModeSwitchedHandler(OnSwitchedMode);
            // Applies the window's current modes right away, so visibility is set without waiting
            // for a ModeSwitched event.
            OnSwitchedMode(wnd.LeftMenuPanelManager.LeftPanelMode, wnd.VideoPanelManager.VideoPanelMode);

            Dimentions.OnUpdateFontSize += new SimpleEventHandler(UpdateAfterScale);
        }
    }
}
