/*
 * A toolbar button that sends the Now simple command to the owner window and plays an error sound
 * when that command returns false. Whether it is enabled depends on the search panel passed in.
 */
using System.Text;
using UIC.UIElementModels.TopButtons;
using UIC.UIElementModels;
using static CPC.Loc;
using UIC.AppWindows;
using UIC.LeftSide;
using static UIC.PlatformDepended.API;
using UIC.UIElementModels.SearchPanel;

namespace UIC.RightSide.UicEpg
{
	public class TopButtonEpgPanelNow : TopButtonBase
	{
        private SearchTextPanelModel2 _SearchTextPanelModel;

		/// <summary>
		/// stp may be null; the button is then enabled in every mode.
		/// </summary>
		public TopButtonEpgPanelNow(IGroup group, TopButtonsParams prms, SearchTextPanelModel2 stp)
			: base(group, prms)
		{
            _SearchTextPanelModel = stp;
		}

		public override string GetImageName()
		{
			return "toolbar_now";
		}

		public override string GetToolTipText()
		{
			return Loc.g.GetString("EPG_Now");
		}

		public override void OnClick()
		{
			if (!_ButtonBaseParams.OwnerAppWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.Now))
			{
				UiSounds.PlayError();
			}
		}

		public override void OnUpdateVisible(ELeftSideMode m, ERightSideMode vm)
		{
			// Now is disabled while the search panel filters items, since the list then holds
			// matches, not a timeline.
			_bEnabled = !(_SearchTextPanelModel != null && _SearchTextPanelModel.IsSearchMode && _SearchTextPanelModel.bFilterItemByTextMode);

			// ApplyVisible comes after _bEnabled is set so the new state is shown.
			ApplyVisible();
		}
	}
}
