/*
 * Toolbar button that sends the Now command to its window and plays the error sound when the
 * command is not handled. It is disabled while the linked search panel is filtering items by text;
 * without a panel it stays enabled.
 */
using UIC.AppWindows;
using UIC.LeftSide;
using UIC.PlatformDepended.API;
using UIC.UIElementModels.SearchPanel;
using UIC.UIElementModels.TopButtons;

namespace UIC.RightSide.UicEpg
{
    public class TopButtonEpgPanelNow : UIC.UIElementModels.TopButtons.TopButtonBase
	{
        UIC.UIElementModels.SearchPanel.SearchTextPanelModel2 _SearchTextPanelModel;

		public TopButtonEpgPanelNow(UIElementModels.IGroup group, TopButtonsParams prms, UIElementModels.SearchPanel.SearchTextPanelModel2 stp) : base(group, prms)
		{
            this._SearchTextPanelModel = stp;
		}

		public override string GetImageName()
		{
			return "toolbar_now";
		}

		public override string GetToolTipText()
		{
			return CPC.Loc.g.GetString("EPG_Now");
		}

		public override void OnClick()
		{
			if (!this._ButtonBaseParams.OwnerAppWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.Now))
			{
				UiSounds.PlayError();
			}
		}

        public override void OnUpdateVisible(ELeftSideMode m, ERightSideMode vm)
        {
            // For example, search mode with filter-by-text off still leaves the button enabled.
            _bEnabled = _SearchTextPanelModel == null || !_SearchTextPanelModel.IsSearchMode || !_SearchTextPanelModel.bFilterItemByTextMode;
            ApplyVisible();
        }
	}

}
