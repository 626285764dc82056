/*
 * A menu button for the EPG panel that passes each click to the panel's command owner. It is
 * enabled only while the linked search text panel is not in search mode.
 */
using UIC.LeftSide;
using UIC.RightSide;
using UIC.UIElementModels.SearchPanel;
using UIC.UIElementModels.TopButtons;

namespace UIC.UIElementModels.TopButtons
{
	public class TopButtonEpgPanelMenu : TopButtonBase
	{
		private IEpgPanelCommands _Owenr;
		private SearchTextPanelModel2 _SearchTextPanelModel;

		public TopButtonEpgPanelMenu(IGroup group, TopButtonsParams prms, IEpgPanelCommands owenr, SearchTextPanelModel2 stp)
			: base(group, prms)
		{
			this._Owenr = owenr;
			this._SearchTextPanelModel = stp;
		}

		public override string GetImageName()
		{
			return "toolbar_menu";
		}

		public override void OnClick()
		{
			_Owenr.IEpgPanelCommands_Menu();
		}

		public override void OnUpdateVisible(ELeftSideMode m, ERightSideMode vm)
		{
			// This is recomputed only on visibility updates, so a change of search mode takes
			// effect at the next update.
			_bEnabled = !_SearchTextPanelModel.IsSearchMode;
			this.ApplyVisible();
		}
	}
}
