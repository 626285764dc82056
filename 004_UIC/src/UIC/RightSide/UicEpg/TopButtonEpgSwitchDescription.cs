/*
 * Toolbar button that flips the global EPG description setting and asks the window to refresh
 * descriptions. It is disabled only in the TV grid mode.
 */
using UIC.AppWindows;
using UIC.LeftSide;
using UIC.OptionsElements;
using UIC.PlatformDepended.API;
using UIC.UIElementModels;
using UIC.UIElementModels.TopButtons;

namespace UIC.RightSide.UicEpg
{
    public class TopButtonEpgSwitchDescription : UIC.UIElementModels.TopButtons.TopButtonBase
	{
        public TopButtonEpgSwitchDescription(UIElementModels.IGroup group, TopButtonsParams prms) : base(group, prms)
		{
		}

		public override string GetImageName()
		{
			return "toolbar_subtitles";
		}

		public override string GetToolTipText()
		{
			return CPC.Loc.g.GetString("Guide");
		}

		public override void OnClick()
		{
			// The setting is read through the type, so the change applies to every EPG view. The
			// command follows so the refresh sees the new value.
			EpgGridSettings.ShowDescription = !EpgGridSettings.ShowDescription;
			_ButtonBaseParams.OwnerAppWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.Epg_UpdateDescription);
		}

        public override void OnUpdateVisible(ELeftSideMode m, ERightSideMode vm)
        {
            _bEnabled = vm != ERightSideMode.EPG_GridTV;
            ApplyVisible();
        }
	}
}
