/*
 * Toolbar button with the "toolbar_now" image that sends the Now command to the owner window and
 * plays the error sound when that call returns false. It stays enabled unless a search text panel
 * is in search mode with filtering by text active. With no panel given, it is always enabled.
 */
using BaseTypes;
using ChList;
using UIC.AppWindows;
using UIC.LeftSide;
using UIC.OptionsElements;
using UIC.RightSide;
using UIC.PlatformDepended.API;
using UIC.UIElementModels.SearchPanel;

namespace UIC.UIElementModels.TopButtons
{
    public class TopButtonEpgPanelNow : TopButtonBase
    {
        SearchTextPanelModel2 _SearchTextPanelModel;

        public TopButtonEpgPanelNow(IGroup group, TopButtonsParams prms, SearchTextPanelModel2 stp)
            :base(group, prms)
        {
            _SearchTextPanelModel = stp;
        }
        public override string GetImageName()
        {
            return "toolbar_now";
        }
        public override void OnClick()
        {
            if (!_ButtonBaseParams.OwnerAppWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.Now))
                UiSounds.PlayError();
        }
        public override void OnUpdateVisible(ELeftSideMode m, RightSide.ERightSideMode vm)
        {
            _bEnabled = _SearchTextPanelModel == null || !_SearchTextPanelModel.IsSearchMode ||
                !_SearchTextPanelModel.bFilterItemByTextMode;

            ApplyVisible();
        }
    }
}
