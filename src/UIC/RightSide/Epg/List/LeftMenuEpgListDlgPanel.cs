/*
 * Dialog panel that shows the EPG list in place of the left menu, passing creation, teardown,
 * simple commands and its list view object to a single EpgListModel. It shows no buttons, and its
 * caption is the localized "Guide" string.
 */
using System.Collections.Generic;
using System.Text;
using UIC.DialogPanels;
using UIC.AppWindows;
using static CPC.Loc;
using UIC.RightSide.UicEpg;
using UIC.MenuModels;

namespace UIC.RightSide.Epg.List
{
	internal class LeftMenuEpgListDlgPanel : BaseDlgPanel
	{
		EpgListModel _EpgListModel;

		public LeftMenuEpgListDlgPanel(ContextParams cp)
			: base(cp)
		{
			_EpgListModel = new EpgListModel(this.OwnerAppWindow, cp.Creator.RootGroup, EpgListModel.EIntegrationMode.InPlaceOfLeftMenu, null);
		}

		public override void  AfterCreateLeftPanel()
		{
			 _EpgListModel.AfterCreate();
		}

		public override void  BeforeDestroy()
		{
			 _EpgListModel.OnBeforeDestroy();
 			base.BeforeDestroy();
		}

		public override bool  SendSimpleCommand(EUICSimpleCommands cmd, UICSimpleCommandsArgs args)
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
		/// Confirming leaves EPG mode, clears the menu history and opens the TV channel list, then
		/// returns NoClose so the confirm itself does not close this panel.
		/// </summary>
		public override EResult DoSelfOK(bool isHardwareKey)
		{
			this.OwnerAppWindow.ChannelListState.SetEpgMode(false);
            OwnerAppWindow.MenuHistory.Clear();
			MenuPanelFunctions.ShowTvChannelList(OwnerAppWindow);
			return EResult.NoClose;
		}
	}
}
