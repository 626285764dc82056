/*
 * Toolbar button with the "toolbar_subtitles" image that flips the shared
 * EpgGridSettings.ShowDescription flag and then sends Epg_UpdateDescription to the owner window.
 * It is disabled while the right side is in EPG_GridTV mode and enabled in every other mode.
 */
using BaseTypes;
using ChList;
using UIC.AppWindows;
using UIC.LeftSide;
using UIC.OptionsElements;
using UIC.RightSide;
using UIC.PlatformDepended.API;


namespace UIC.UIElementModels.TopButtons
{
    public class TopButtonEpgSwitchDescription : TopButtonBase
    {
        public TopButtonEpgSwitchDescription(IGroup group, TopButtonsParams prms)
            :base(group, prms)
        {
        }
        public override string GetImageName()
        {
            return "toolbar_subtitles";
        }
        public override void OnClick()
        {
            EpgGridSettings.ShowDescription = !EpgGridSettings.ShowDescription;
            _ButtonBaseParams.OwnerAppWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.Epg_UpdateDescription);
        }
        public override void OnUpdateVisible(ELeftSideMode m, RightSide.ERightSideMode vm)
        {
            _bEnabled = vm != ERightSideMode.EPG_GridTV;
            ApplyVisible();
        }
    }
}
