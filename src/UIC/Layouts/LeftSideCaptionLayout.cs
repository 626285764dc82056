/*
 * Builds the left-side caption toolbar: a caption controller, an optional channel search panel,
 * and a set of top buttons such as update indicator, lock, description, edit mode, close and two
 * context menus. When the layout is visible in landscape, a shared expanded panel group exists and
 * the right side shows Video2 or RadioOnRight, MoveTopButtonsIfNeed creates OSD copies of the
 * search, indicator, lock and description buttons in the static
 * ExpandedButtonPanelForLeftCaptionMenu group. It marks the caption originals with
 * bUsedOtherButton while the copies exist. It runs whenever that static panel raises
 * g_ExpandedButtonPanelChanged and again during OnDestroy. OnDestroy must remove the static event
 * handler, because a static event keeps every subscribed instance reachable.
 */
using CPC.Customization;
using System.Collections.Generic;
using UIC.UIElementModels;
using UIC.UIElementModels.TopButtons;
using UIC.AppWindows;
using UIC.ChannelList.Search;
using UIC.LeftSide;
using UIC.PlatformDepended;
using UIC.RightSide;
using System;

namespace UIC.Layouts
{

    public class LeftSideCaptionLayout : ToolBarLayoutBase
    {
        /// <summary>
        /// Stays null when search is hidden or the window's left and right modes do not suit
        /// channel search; OnDestroy passes it to the search manager even then.
        /// </summary>
        private ChannelsSearchingImplementation _ChannelsSearchingImplementation;
        /// <summary>
        /// Caption buttons that get an OSD twin; MoveTopButtonsIfNeed flips their bUsedOtherButton
        /// flag together.
        /// </summary>
        private List<TopButtonBase> _SameButtonsLikeInOSD = new List<TopButtonBase>();
        private TopButtonUpdateInd _UpdatingIndicator = null;
        private TopButtonEditMode _EditModeButton = null;
        private TopButtonLock _TopButtonLock = null;
        private TopButtonRightDescription _TopButtonRightDescription = null;
        private TopButtonChannelListContextMenu _TopButtonChannelListContextMenu = null;
        private TopButtonChannelOrPlaybackContextMenu _TopButtonChannelOrPlaybackContextMenu = null;
        private TopButtonUpdateInd _OsdToolBarUpdatingIndicator = null;
        private TopButtonLock _OsdToolBarTopButtonLock = null;
        private TopButtonRightDescription _OsdToolBarTopButtonRightDescription = null;
        private TopButtonClose _TopButtonClose = null;

        public LeftSideCaptionLayout(IButtonsAndSearchLayoutOwner o, IGroup buttonsGroup, AppWindow wnd) : base(o, wnd, true, buttonsGroup)
        {
            _CaptionController = new ToolBarLayoutCaptionModelController(buttonsGroup, wnd);

            // The search panel exists only if customization does not hide channel search, so every
            // later use checks _SearchTextPanelController for null.
            if (!CPC.Customization.Manager.Current.IsHide(BaseCustom.EHideFlags.SearchChannels))
            {
                _SearchTextPanelController = new SearchTextPanelController(buttonsGroup, _ButtonBaseParams, true, true);
                _SearchTextPanelController.Panel.GetButtons(_AllButtons);
                if (wnd.AppWindowSearchManager.IsGoodLeftAndRightModesForChannelsSearch())
                {
                    _ChannelsSearchingImplementation = new ChannelsSearchingImplementation(_SearchTextPanelController, wnd);
                }
                else
                {
                    // The controller is handed to the window's search manager instead of being
                    // wired to a searching implementation.
                    wnd.AppWindowSearchManager.CreatedButNotUsedSearchTextPanelController = _SearchTextPanelController;
                }
            }

            ExpandedButtonPanelForLeftCaptionMenu.g_ExpandedButtonPanelChanged += OSDToolbar_g_LeftButtonsPanelChanged;

            _AllButtons.Add(_UpdatingIndicator = new TopButtonUpdateInd(buttonsGroup, _ButtonBaseParams, TopButtonUpdateInd.AC.OnlyChannels));
            // In mobile portrait mode the lock button is not created, so _TopButtonLock stays null
            // and the description button receives null for it.
            if (!wnd.DisplayState.IsMobilePortraitMode) _AllButtons.Add(_TopButtonLock = new TopButtonLock(buttonsGroup, _ButtonBaseParams));
            _AllButtons.Add(_TopButtonRightDescription = new TopButtonRightDescription(buttonsGroup, _ButtonBaseParams, _TopButtonLock));
            if (GlobalUI.bPossibleChListSelectMode) _AllButtons.Add(_EditModeButton = new TopButtonEditMode(buttonsGroup, _ButtonBaseParams));
            _AllButtons.Add(_TopButtonClose = new TopButtonClose(buttonsGroup, _ButtonBaseParams));
            _AllButtons.Add(_TopButtonChannelOrPlaybackContextMenu = new TopButtonChannelOrPlaybackContextMenu(buttonsGroup, _ButtonBaseParams, TopButtonMenuBase.EContextMenuPlace.LeftSide));
            _AllButtons.Add(_TopButtonChannelListContextMenu = new TopButtonChannelListContextMenu(buttonsGroup, _ButtonBaseParams));

            // The description button and updating indicator are always created above, so only the
            // search and lock entries can be missing from this list.
            if (_SearchTextPanelController != null && _SearchTextPanelController.Panel.SearchButton != null) _SameButtonsLikeInOSD.Add(_SearchTextPanelController.Panel.SearchButton);
            if (_TopButtonLock != null) _SameButtonsLikeInOSD.Add(_TopButtonLock);
            if (_TopButtonRightDescription != null) _SameButtonsLikeInOSD.Add(_TopButtonRightDescription);
            if (_UpdatingIndicator != null) _SameButtonsLikeInOSD.Add(_UpdatingIndicator);
            // A change in the indicator's visibility changes how much caption width is taken, so
            // the width or mode is recalculated.
            _UpdatingIndicator.VisibleChangedEvent += _UpdatingIndicator_VisibleChangedEvent;

            // Runs only after every caption button is in _AllButtons.
            AfterCreate(true);

            UpdateCaptionVisible();
        }

        protected override void OnSwitchedMode(ELeftSideMode lm, ERightSideMode vm)
        {
            // && binds tighter than ||, so the header-and-main-menu test is one alternative.
            // EPG_GridTV always shows the layout. Otherwise the layout hides when the left side is
            // None or NoneButHiding, or the header shows the main menu, unless the right side is
            // EPG_GridNormal. For example, lm None with Video2 hides it, while lm None with
            // EPG_GridNormal shows it.
            SetVisible(!((lm == ELeftSideMode.None || (_ButtonBaseParams.OwnerAppWindow.AppWindowHeaderApi.IsVisible() && _ButtonBaseParams.OwnerAppWindow.IsMainMenuNow() || lm == ELeftSideMode.NoneButHiding)) && vm != ERightSideMode.EPG_GridNormal)
                || vm == ERightSideMode.EPG_GridTV);

            base.OnSwitchedMode(lm, vm);
        }

        public override void UpdateCaptionVisible()
        {
            // When the caption controller sits in another group, its visibility is left alone
            // here.
            if (!_CaptionController.bNotSameGroup)
            {
                // The caption is hidden only while the search panel is in search mode.
                _CaptionController.SetVisible(_SearchTextPanelController == null || !_SearchTextPanelController.IsSearchMode);
            }
        }

        private void _UpdatingIndicator_VisibleChangedEvent(object sender, bool v)
        {
            UpdateWidthOrMode();
        }

        public override void OnDestroy()
        {
            _ButtonBaseParams.OwnerAppWindow.AppWindowSearchManager.OnBeforeDestroySearchTextPanelModel(_ChannelsSearchingImplementation);

            // Runs before base destruction so the caption originals get their bUsedOtherButton
            // flags reset while they still exist.
            MoveTopButtonsIfNeed();
            if (_OsdToolbarButtons.Count != 0)
            {
                ExpandedButtonPanelForLeftCaptionMenu.g_TopExpandedItems.Clear();
                foreach (ITopPanelItem z in _OsdToolbarButtons)
                {
                    z.OnDestroy();
                }
                _OsdToolbarButtons.Clear();
            }

            base.OnDestroy();

            // Unsubscribed after base destruction; until then the static event can still call
            // MoveTopButtonsIfNeed.
            ExpandedButtonPanelForLeftCaptionMenu.g_ExpandedButtonPanelChanged -= OSDToolbar_g_LeftButtonsPanelChanged;

            if (ExpandedButtonPanelForLeftCaptionMenu.g_LayoutGroup != null)
            {
                ExpandedButtonPanelForLeftCaptionMenu.g_LayoutGroup.ClearChilds();
            }
        }

        private void OSDToolbar_g_LeftButtonsPanelChanged(object sender, EventArgs e)
        {
            MoveTopButtonsIfNeed();
        }

        protected override void MoveTopButtonsIfNeed()
        {
            AppWindow wnd = _ButtonBaseParams.OwnerAppWindow;
            // true means buttons belong in the caption. That is the case when the layout is
            // hidden, no shared OSD group exists, or the window is portrait.
            bool newMode = !bVisible || ExpandedButtonPanelForLeftCaptionMenu.g_LayoutGroup == null || wnd.DisplayState.IsPortrait;

            if (!newMode)
            {
                ERightSideMode rm = wnd.IUIMainApi_VideoPanel_GetMode();
                if (!(rm == ERightSideMode.Video2 || rm == ERightSideMode.RadioOnRight))
                {
                    // Only Video2 and RadioOnRight on the right side leave room for the OSD
                    // toolbar copies.
                    newMode = true;
                }
            }

            // Nothing to do if the wanted state already holds: caption mode with no OSD copies, or
            // OSD mode with copies present. This makes repeated calls harmless.
            if (newMode == (_OsdToolbarButtons.Count == 0)) return;

            ExpandedButtonPanelForLeftCaptionMenu.g_TopExpandedItems.Clear();

            if (newMode)
            {
                //Возвращение кнопок в левый заголовок
                if (ExpandedButtonPanelForLeftCaptionMenu.g_LayoutGroup != null)
                {
                    ExpandedButtonPanelForLeftCaptionMenu.g_LayoutGroup.ClearChilds();
                }

                foreach (ITopPanelItem z in _OsdToolbarButtons)
                {
                    z.OnDestroy();
                }
                _OsdToolbarButtons.Clear();
            }
            else
            {
                //Перемещение в OSD левый toolbar
                IGroup gr = ExpandedButtonPanelForLeftCaptionMenu.g_LayoutGroup;
                // gr is non-null here, because OSD mode requires g_LayoutGroup to exist.
                if (gr.GetChildCount() != 0)
                {
                    gr.ClearChilds();
                }

                // The search OSD buttons go before the indicator, lock and description buttons, or
                // after them when Options.RightMenuMode is set (see below).
                if (!Options.RightMenuMode && _SearchTextPanelController != null) _SearchTextPanelController.Panel.CreateOsdInstanceButtons(gr, _ButtonBaseParams);
                _OsdToolbarButtons.Add(_OsdToolBarUpdatingIndicator = new TopButtonUpdateInd(gr, _ButtonBaseParams, TopButtonUpdateInd.AC.OnlyChannels | TopButtonUpdateInd.AC.OsdToolbar));
                if (!wnd.DisplayState.IsMobilePortraitMode) _OsdToolbarButtons.Add(_OsdToolBarTopButtonLock = new TopButtonLock(gr, _ButtonBaseParams));
                _OsdToolbarButtons.Add(_OsdToolBarTopButtonRightDescription = new TopButtonRightDescription(gr, _ButtonBaseParams, _OsdToolBarTopButtonLock));
                if (Options.RightMenuMode && _SearchTextPanelController != null) _SearchTextPanelController.Panel.CreateOsdInstanceButtons(gr, _ButtonBaseParams);
                // The search OSD buttons are appended to _OsdToolbarButtons, so they are destroyed
                // together with the other copies.
                if (_SearchTextPanelController != null) _SearchTextPanelController.Panel.GetOsdButtons(_OsdToolbarButtons);

                // The width value is passed by ref and shared across all items, starting from a
                // large budget; what remains afterwards is not used.
                const double ew = 10000;
                double dummy = ew;
                foreach (ITopPanelItem z in _OsdToolbarButtons)
                {
                    z.ITopPanelItem_UpdateWidthPull(ref dummy);
                    ExpandedButtonPanelForLeftCaptionMenu.g_TopExpandedItems.Add(z);
                }
            }

            foreach (TopButtonBase b in _SameButtonsLikeInOSD)
            {
                // Originals are flagged while their OSD twins exist and unflagged when the buttons
                // return to the caption.
                b.bUsedOtherButton = !newMode;
            }

            UpdateState3();
        }

        public override void SetCaption(string s, ToolBarLayoutCaptionModelController.ECaptionSource src)
        {
            // While edit mode is on, captions coming from the channel list are ignored, so other
            // sources keep the caption.
            if (src == ToolBarLayoutCaptionModelController.ECaptionSource.ChannelList && _ButtonBaseParams.OwnerAppWindow.EditModeManager.Enabled) return;

            base.SetCaption(s, src);
        }

        protected override void GetImportantButtonsForWidthCheck(List<ITopPanelItem> items)
        {
            items.Add(_TopButtonChannelOrPlaybackContextMenu);
            items.Add(_TopButtonChannelListContextMenu);
        }

        protected override void GetButtonsForWidthCheck(List<ITopPanelItem> items)
        {
            items.Add(_TopButtonClose);
            items.Add(_EditModeButton);
            items.Add(_UpdatingIndicator);
            items.Add( _TopButtonLock);
            items.Add( _TopButtonRightDescription);
        }
    }
}
