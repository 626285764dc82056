/*
 * A toolbar button that sends the user from the EPG panel back to the channel by calling the
 * shared LastChannel helper.
 */
using UIC.LeftSide;
using UIC.RightSide;
using UIC.AppWindows;
using UIC.UIElementModels.TopButtons;
using UIC.Actions.Items;

namespace UIC.UIElementModels.TopButtons
{
	public class TopButtonEpgPanelToTV : TopButtonBase
	{
		private IEpgPanelCommands _Owenr;

		public TopButtonEpgPanelToTV(IGroup group, TopButtonsParams prms, IEpgPanelCommands owenr)
			: base(group, prms)
		{
			this._Owenr = owenr;
			// The enabled state is computed at once; Unknow is passed for both modes, and Unknow
			// never equals Video2.
			this.OnUpdateVisible(ELeftSideMode.Unknow, ERightSideMode.Unknow);
		}

		public override string GetImageName()
		{
			return "toolbar_tv";
		}

		public override void OnClick()
		{
			LastChannel.BackToChannelClick();
		}

		public override void OnUpdateVisible(ELeftSideMode m, ERightSideMode vm)
		{
			// The button is enabled only in the main window while some playback runs and the right
			// side is not showing Video2.
			_bEnabled
				 = _ButtonBaseParams.OwnerAppWindow.ID == CPC.Managers.TransponderManager.EWindowType.Main
				 && CPC.Engines.Main.IsAnyPlayback()
				 && vm != ERightSideMode.Video2;

			this.ApplyVisible();
		}
	}
}
