/*
 * Toolbar menu button for the channel list, history, VOD and EPG views. OnUpdateVisible combines
 * the left and right panel modes, search state, full-screen state and a customization flag into
 * the enabled state. OnClick opens a different menu depending on the current mode, checked in a
 * fixed order of priority. A grid flag given at construction picks the icon and widens visibility
 * to the EPG table.
 */
using System;

namespace UIC.UIElementModels.TopButtons
{
    public class TopButtonChannelListMenu : TopButtonBase
    {
        bool _bIsGridMode;
        public TopButtonChannelListMenu(IGroup group, TopButtonsParams prms, bool isEpgGridMode) : base(group, prms) {
            // Fixed for the button's lifetime; it selects both the icon and the extra EPG-table
            // visibility case.
            _bIsGridMode = isEpgGridMode;
            if(isEpgGridMode) {
                _TopButtonView.ITopButtonView_UpdateImage(false);
            }
        }

        public override string GetImageName() {
            return _bIsGridMode == false ? "toolbar_menu_list" : "toolbar_menu";
        }
        protected override bool IsForceVisible() {
            return true;
        }
        public override void OnUpdateVisible(LeftSide.ELeftSideMode p, RightSide.ERightSideMode vmp) {
            // Base rule: any subgroup of the TV/radio list, history, VOD, or the EPG grid with no
            // header of its own.
            bool bVisible = 
                (p == LeftSide.ELeftSideMode.ChannelList_TvRadio && _ButtonBaseParams.OwnerAppWindow.UIChListState.IsRoot == false) || //любая подгруппа в списке каналов
                (p == LeftSide.ELeftSideMode.ChannelList_History) || //история выбранных каналов

                (_bIsGridMode && p == LeftSide.ELeftSideMode.None && _ButtonBaseParams.OwnerAppWindow.AppWindowHeaderApi.IsPossible() == false) || //епг-таблица без изменения высоты шапки (когда нет своей шапки)
                
                (p == LeftSide.ELeftSideMode.VOD) //VOD

                ;

            // The root TV/radio list is forced visible below only when the right side is NoneNone
            // or NoneExt2, or in all-screen mode; any other right mode jumps past that step.
            // Example: root TV list with EPG_GridTV outside all-screen mode stays hidden.
            switch (vmp) { 
                case RightSide.ERightSideMode.NoneNone:
                    break;
                case RightSide.ERightSideMode.NoneExt2:
                    break;
                default:
                    if (_ButtonBaseParams.OwnerAppWindow.DisplayState.bAllScreenMode == false)
                        goto default_skip;
                    break;
            
            }
            if (p == LeftSide.ELeftSideMode.ChannelList_TvRadio || p == LeftSide.ELeftSideMode.ChannelList_History)
                bVisible = true;
        // In search mode the button survives only if the search manager wants an options button.
        default_skip:
            if (_ButtonBaseParams._Owner.ILeftSideCaptionPanelOwner_IsSearchMode())
                bVisible = bVisible &&_ButtonBaseParams.OwnerAppWindow.ChannelSearchManager.IsNeedSearchOptionsButton();

            // The EPG list view hides the button after all other rules.
            if (vmp == RightSide.ERightSideMode.EPG_List) {
                bVisible = false;
            }
            // The customization hide flag overrides every earlier result.
            _bEnabled = bVisible && !CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.HideChannelListsOption);
            ApplyVisible();
        }

        /// <summary>
        /// The search manager gets the click first; if it consumes it, no menu opens.
        /// </summary>
        public override void OnClick() {
            AppWindows.AppWindow w = _ButtonBaseParams.OwnerAppWindow;

            //Action owners highest state
            if (w.ChannelSearchManager.OnMenu())
                return;

            // VOD hands the click to the left side manager rather than opening a menu itself.
            if (w.IUIMainApi_GetMenuMode() == LeftSide.ELeftSideMode.VOD) {
                w.LeftSideManager.OnMenuButton();
                return;
            }
            else if (w.IUIMainApi_GetMenuMode()== LeftSide.ELeftSideMode.ChannelList_History) {
                w.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.Menu, RightSide.ERightSideMode.NoChange, new LeftSide.LeftSideInitParams(LeftSide.EMenuMode.HistoryContext));
                return;
            }
            // EPG and teletext views open their own tool menus before the channel list rules
            // apply.
            switch(w.IUIMainApi_VideoPanel_GetMode()) {
                case RightSide.ERightSideMode.EPG_GridNormal:
                case RightSide.ERightSideMode.EPG_GridTV:
                    w.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.Menu, RightSide.ERightSideMode.NoChange, new LeftSide.LeftSideInitParams(LeftSide.EMenuMode.EpgToolsMenu_Grid));
                    return;
                case RightSide.ERightSideMode.EPG_List:
                    w.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.Menu, RightSide.ERightSideMode.NoChange, new LeftSide.LeftSideInitParams(LeftSide.EMenuMode.EpgToolsMenu_List));
                    return;
                case RightSide.ERightSideMode.Teletext:
                    w.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.TeletextMenu, RightSide.ERightSideMode.NoChange, new LeftSide.LeftSideInitParams());
                    return;
            }

            //channel list
            if (w.UIChListState.IsRoot) {
                // At the list root the click opens the TV source picker and also changes the right
                // side; inside a group it opens the context menu.
                w.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.TvSources, RightSide.ERightSideMode.NoneExtOrRadio, new LeftSide.LeftSideInitParams());
            } else {
                w.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.Menu, RightSide.ERightSideMode.NoChange, new LeftSide.LeftSideInitParams(LeftSide.EMenuMode.ChannelListContext));
            }
        }

    }
}
