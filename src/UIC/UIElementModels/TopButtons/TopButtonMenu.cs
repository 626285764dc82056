/*
 * Header buttons that open context menus. TopButtonMenuBase builds MenuEventParams from the
 * button's view and the toolbar button size. It then asks the owner window to show the menu mode
 * that each subclass computes. The top-menu button shows only while the window header is hidden.
 * The list-properties button picks its mode from the left side's channel list or VOD state. The
 * channel/playback variant picks from EPG right-side modes or active playback. For these last two,
 * a computed mode of None hides the button.
 */
using CPC.Loc;
using UIC.LeftSide;
using UIC.AppWindows;
using UIC.RightSide;
using ChList;
using CPC.Engines;
using UIC.DialogPanels;
using UIC.Menus;

namespace UIC.UIElementModels.TopButtons
{

    public abstract class TopButtonMenuBase : TopButtonBase
    {
        public enum EContextMenuPlace
        {
            LeftSide,
            RightSide
        }

        /// <summary>
        /// Always false, so every MenuEventParams built here has IsKeyboard false.
        /// </summary>
        public static bool IsKeyBoardEvent { get { return false; } }

        public TopButtonMenuBase(IGroup group, TopButtonsParams prms) :
            base(group, prms)
        {

        }

        public override void OnClick()
        {
            MenuEventParams pr = new MenuEventParams()
            {
                IsKeyboard = IsKeyBoardEvent,
                View = _TopButtonView.ITopButtonView_GetView(),
                ButtonSize = Dimentions.ToolBarButtonSize
            };
            // The mode is computed at click time, so it follows the current side modes rather than
            // those seen at the last visibility update.
            _ButtonBaseParams.OwnerAppWindow.IUIMainApi_DoContextMenu(pr, CalcMenuMode());
        }

        protected abstract EMenuMode CalcMenuMode();

    }

    public class TopButtonTopMenuAsContextMenu : TopButtonMenuBase
    {
        private EContextMenuPlace _Place;
        public TopButtonTopMenuAsContextMenu(IGroup group, TopButtonsParams prms, EContextMenuPlace place)
            : base(group, prms)
        {
            _Place = place;
        }

        public override string GetImageName()
        {
            return "toolbar_menu";
        }

        public override string GetToolTipText()
        {
            return g.GetString("Action_Menu");
        }

        protected override bool IsForceVisible()
        {
            return true;
        }

        protected override EMenuMode CalcMenuMode()
        {
            return EMenuMode.TopMainMenu;
        }

        public override void OnUpdateVisible(ELeftSideMode lsm, ERightSideMode rsm)
        {
            bool v = !_ButtonBaseParams.OwnerAppWindow.AppWindowHeaderApi.IsVisible();

            // When placed on the left side, the button also needs the right side in one of the
            // three None modes.
            if (v && _Place == EContextMenuPlace.LeftSide)
            {
                v = rsm == ERightSideMode.NoneNone ||
                    rsm == ERightSideMode.NoneExt2 ||
                    rsm == ERightSideMode.NoneExtOrRadio;
            }

            if (v && _ButtonBaseParams.OwnerAppWindow.AppWindowSearchManager.IsSearchModeVisible())
            {
                v = _ButtonBaseParams.OwnerAppWindow.AppWindowSearchManager.IsNeedSearchOptionsButton();
                v = false; // now not supported
            }

            _bEnabled = v;
            ApplyVisible();
        }

        public override void OnClick()
        {

            // The search manager gets the click first; if it reports the click handled, no menu
            // opens.
            if (_ButtonBaseParams.OwnerAppWindow.AppWindowSearchManager.OnMenu())
            {
                return;
            }

            base.OnClick();
        }

        
    }

    public class TopButtonChannelListContextMenu : TopButtonMenuBase
    {
        public TopButtonChannelListContextMenu(IGroup group, TopButtonsParams prms)
            : base(group, prms)
        {

        }

        public override string GetImageName()
        {
            return "toolbar_menu_list";
        }

        public override string GetToolTipText()
        {
            return g.GetString("List properties");
        }

        protected override bool IsForceVisible()
        {
            return true;
        }

        public override void OnUpdateVisible(ELeftSideMode p, ERightSideMode rsm)
        {
            _bEnabled = CalcMenuMode() != EMenuMode.None;
            ApplyVisible();
        }

        protected override EMenuMode CalcMenuMode()
        {
            ELeftSideMode m = _ButtonBaseParams.OwnerAppWindow.LeftSideManager.LeftSideMode;

            // Channel lists require the list-options hide flag to be off. Root level gives
            // Fake_TvSources, a selected history tree gives HistoryContext, and any other list
            // gives ChannelListContext. A VOD or VODInfo left side gives VodMenu; every other mode
            // gives None.
            if (LeftSideMode.IsChannelList(m) && !CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.HideChannelListsOption))
            {
                if (_ButtonBaseParams.OwnerAppWindow.ChannelListState.IsRoot)
                    return EMenuMode.Fake_TvSources;

                if (ChList.ChListHistoryTree.IsSelected())
                    return EMenuMode.HistoryContext;

                return EMenuMode.ChannelListContext;
            }
            else if (m == ELeftSideMode.VOD || m == ELeftSideMode.VODInfo)
            {
                return EMenuMode.VodMenu;
            }

            return EMenuMode.None;
        }
    }

    public class TopButtonChannelOrPlaybackContextMenu : TopButtonChannelListContextMenu
    {
        private EContextMenuPlace _Place;
        public TopButtonChannelOrPlaybackContextMenu(IGroup group, TopButtonsParams prms, EContextMenuPlace place)
            : base(group, prms)
        {
            _Place = place;

        }

        public override string GetImageName()
        {
            return "toolbar_menu";
        }

        /// <summary>
        /// This replaces the parent's left-side logic completely. EPG grid modes take priority,
        /// then the EPG list, then any playback; e.g. an EPG_List right side during playback gives
        /// EpgToolsMenu_List, not ChannelContext.
        /// </summary>
        protected override EMenuMode CalcMenuMode()
        {
            ELeftSideMode m = _ButtonBaseParams.OwnerAppWindow.LeftSideManager.LeftSideMode;
            ERightSideMode r = _ButtonBaseParams.OwnerAppWindow.RightSideManager.RightSideMode;



            if (r == ERightSideMode.EPG_GridNormal || r == ERightSideMode.EPG_GridTV)
            {
                return EMenuMode.EpgToolsMenu_Grid;
            }
            else if (r == ERightSideMode.EPG_List)
            {
                return EMenuMode.EpgToolsMenu_List;
            }
            else if (Main.IsAnyPlayback())
            {
                return EMenuMode.ChannelContext;
            }
            else
            {
                return EMenuMode.None;
            }
        }

        public override void OnUpdateVisible(ELeftSideMode p, ERightSideMode rsm)
        {
            _bEnabled = CalcMenuMode() != EMenuMode.None;

            // The same None check as the parent, then a left-side placement narrows the result to
            // the three None right-side modes.
            if (_bEnabled && _Place == EContextMenuPlace.LeftSide)
            {
                _bEnabled = rsm == ERightSideMode.NoneNone ||
                    rsm == ERightSideMode.NoneExt2 ||
                    rsm == ERightSideMode.NoneExtOrRadio;
            }

            if (_bEnabled && _ButtonBaseParams.OwnerAppWindow.AppWindowSearchManager.IsSearchModeVisible())
            {
                _bEnabled = _ButtonBaseParams.OwnerAppWindow.AppWindowSearchManager.IsNeedSearchOptionsButton();
                _bEnabled = false; // now not supported
            }

            ApplyVisible();
        }

        public override string GetToolTipText()
        {
            return g.GetString("Properties");
        }

    }

}
