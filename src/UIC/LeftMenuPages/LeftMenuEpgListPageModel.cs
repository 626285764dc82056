/*
 * Shows the programme guide in place of the left menu by wrapping an EpgListModel. It forwards
 * creation, teardown, simple commands and the view object to that model. OK leaves EPG mode,
 * clears the menu history and opens the TV channel list.
 */
using UIC.AppWindows;
using UIC.Epg;
using UIC.MenuModels;
using UIC.UIElementModels;
using BaseTypes;
using CPC.Loc;

namespace UIC.LeftMenuPages
{
	internal class LeftMenuEpgListPageModel : LeftMenuPageModelContext
	{
		public LeftMenuEpgListPageModel(object parentView, LeftMenuPageModelContext.ContextParams cp) : base(cp)
		{
			this._EpgListModel = new EpgListModel(this.OwnerAppWindow, cp.Creator.RootGroup, EpgListModel.EIntegrationMode.InPlaceOfLeftMenu, null);
		}

		public override void AfterCreateLeftPanel()
		{
			this._EpgListModel.AfterCreate();
		}

		public override void BeforeDestroy()
		{
			// The guide model is torn down before the base page's own teardown.
			this._EpgListModel.OnBeforeDestroy();
			base.BeforeDestroy();
		}

		public override bool SendSimpleCommand(EUICSimpleCommands cmd)
		{
			return this._EpgListModel.SendSimpleCommand(cmd);
		}

		public override string GetCaption()
		{
			return g.GetString("Guide");
		}

		public override bool IsNeedButtons()
		{
			return false;
		}

		public override object GetViewObjectForListMode()
		{
			return this._EpgListModel.GetViewObject();
		}

		public override LeftMenuPageModelContext.EResult DoSelfOK(bool isHardwareKey)
		{
			// EPG mode is turned off before the history is cleared and the channel list is opened,
			// so that list is built outside EPG mode.
			this.OwnerAppWindow.UIChListState.SetEpgMode(false);
			this.OwnerAppWindow.MenuHistory.Clear();
			MenuPanelFunctions.ShowTvChannelList(this.OwnerAppWindow);
			return LeftMenuPageModelContext.EResult.NoClose;
		}

		private EpgListModel _EpgListModel;
	}
}
