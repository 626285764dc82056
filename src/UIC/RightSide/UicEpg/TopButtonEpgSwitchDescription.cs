/*
 * A toolbar button that flips the shared EpgGridSettings.ShowDescription flag and then sends
 * Epg_UpdateDescription to the owner window. It is enabled in every right-side mode except
 * EPG_GridTV.
 */
using UIC.UIElementModels.TopButtons;
using UIC.UIElementModels;
using static CPC.Loc;
using UIC.AppWindows;
using UIC.LeftSide;
using static UIC.PlatformDepended.API;
using UIC.OptionsElements;

namespace UIC.RightSide.UicEpg
{
	public class TopButtonEpgSwitchDescription : TopButtonBase
	{
		public TopButtonEpgSwitchDescription(IGroup group, TopButtonsParams prms)
			: base(group, prms)
		{
		}

		public override string GetImageName()
		{
			return "toolbar_subtitles";
		}

		public override string GetToolTipText()
		{
			return Loc.g.GetString("Guide");
		}

		public override void OnClick()
		{
			// Toggles the shared setting, then asks the window to redraw the description.
			EpgGridSettings.ShowDescription = !EpgGridSettings.ShowDescription;
			// The result is not checked, so unlike the Now button no error sound plays when the
			// command returns false.
			_ButtonBaseParams.OwnerAppWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.Epg_UpdateDescription);
		}

		public override void OnUpdateVisible(ELeftSideMode m, ERightSideMode vm)
		{
			// Hidden in the TV grid view.
			_bEnabled = (vm != ERightSideMode.EPG_GridTV);
			ApplyVisible();
		}
	}
}
