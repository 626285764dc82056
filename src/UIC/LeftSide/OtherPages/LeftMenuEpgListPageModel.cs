/*
 * Places the guide list model in place of the left menu and forwards creation, destruction, simple
 * commands and the list-mode view object to it. Pressing OK leaves guide mode and returns to the
 * TV channel list.
 */
using CPC;
using UIC.AppWindows;
using UIC.Epg;
using UIC.MenuModels;
namespace UIC.LeftSide.OtherPages
{
    internal class LeftMenuEpgListPageModel : LeftSideBasePage
    {
        EpgListModel _EpgListModel;

        public LeftMenuEpgListPageModel(object parentView, ContextParams cp)
            : base(cp)
        {
            _EpgListModel = new EpgListModel(OwnerAppWindow, cp.Creator.RootGroup, EpgListModel.EIntegrationMode.InPlaceOfLeftMenu, null);
        }

        public override void AfterCreateLeftPanel()
        {
            _EpgListModel.AfterCreate();
        }

        public override void BeforeDestroy()
        {
            _EpgListModel.OnBeforeDestroy();
            base.BeforeDestroy();
        }

        public override bool SendSimpleCommand( UIC.AppWindows.EUICSimpleCommands cmd )
        {
            return _EpgListModel.SendSimpleCommand(cmd);

        }

        public override string GetCaption()
        {
            return Loc.g.GetString("Guide");
        }

        public override bool IsNeedButtons()
        {
            return false;
        }

        public override object GetViewObjectForListMode()
        {
            return _EpgListModel.GetViewObject();
        }

        /// <summary>
        /// Clears guide mode and the menu history before showing the channel list, and returns
        /// NoClose.
        /// </summary>
        public override EResult DoSelfOK( bool isHardwareKey)
        {
            OwnerAppWindow.UIChListState.SetEpgMode( false );
            OwnerAppWindow.MenuHistory.Clear();
            MenuPanelFunctions.ShowTvChannelList(OwnerAppWindow);

            return EResult.NoClose;
        }
    }
}
