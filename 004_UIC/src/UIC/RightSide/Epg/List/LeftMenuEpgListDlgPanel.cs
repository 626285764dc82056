/*
 * Shows the EPG list in place of the left menu and hands creation, teardown, commands and the list
 * view to one EpgListModel built in the constructor. Confirming with OK does not close the panel.
 * Instead it turns EPG mode off, clears the menu history and opens the TV channel list.
 */
using System.Collections.Generic;
using BaseCustomControlsLib.DView.LayoutManagers;
using CPC.Customization;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.Layouts;
using UIC.MenuModels;
using UIC.RightSide.UicEpg;

namespace UIC.RightSide.Epg.List
{
	class LeftMenuEpgListDlgPanel : BaseDlgPanel
	{

		EpgListModel _EpgListModel;

		public LeftMenuEpgListDlgPanel(ContextParams cp) : base(cp)
		{
			_EpgListModel = new EpgListModel(this.OwnerAppWindow, cp.Creator.RootGroup, EpgListModel.EIntegrationMode.InPlaceOfLeftMenu, null);
		}

		public override void AfterCreateLeftPanel()
		{
			_EpgListModel.AfterCreate();
		}

		public override void BeforeDestroy()
		{
			// The model is torn down before the base panel, while the panel it belongs to still
			// exists.
			_EpgListModel.OnBeforeDestroy();
			base.BeforeDestroy();
		}

		public override bool SendSimpleCommand(EUICSimpleCommands cmd, UICSimpleCommandsArgs args)
		{
			// The command arguments are not passed on; the model sees only the command itself.
			return _EpgListModel.SendSimpleCommand(cmd);
		}

		public override bool IsNeedButtons()
		{
			return false;
		}

		public override string GetCaption()
		{
			return CPC.Loc.g.GetString("Guide");
		}

		public override object GetViewObjectForListMode()
		{
			return _EpgListModel.GetViewObject();
		}

		public override EResult DoSelfOK(bool isHardwareKey)
		{
			// EPG mode is switched off and the history is cleared before the channel list is
			// shown, so the list opens out of EPG mode.
			OwnerAppWindow.ChannelListState.SetEpgMode(false);
			OwnerAppWindow.MenuHistory.Clear();
            MenuPanelFunctions.ShowTvChannelList(this.OwnerAppWindow);
			return EResult.NoClose;
		}
	}
}
