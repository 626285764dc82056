/*
 * A toolbar button that opens or closes the film description panel on the right side of the VOD
 * screen. A click closes a description that is already shown, or opens one for the node the VOD
 * search page reports as current or first. The button is enabled only in VOD mode and when the
 * display state allows the film info page.
 */
using UIC.UIElementModels;
using UIC.UIElementModels.TopButtons;
using static UIC.PlatformDepended.API;

namespace UIC.RightSide.UicVOD
{
    public class TopButtonVodInfo : TopButtonBase
    {
        public TopButtonVodInfo(IGroup group, TopButtonsParams prms) : base(group, prms) { }
        
        public override void OnDestroy()
        {
        }

        public override string GetImageName() 
        {
            return "menu_guide";
        }

        public override string GetToolTipText()
        {
            return CPC.Loc.g.GetString("Full description");
        }

        public override void OnClick()
        {
            // This is the second click on the button: the window returns to plain VOD with no
            // right-side panel.
            if (_ButtonBaseParams.OwnerAppWindow.RightSideManager.RightSideMode == ERightSideMode.VOD_Info)
            {
                _ButtonBaseParams.OwnerAppWindow.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.VOD, ERightSideMode.NoneNone, new DialogPanels.DlgPanelInitParams());
            }
            else
            {
                // The static search page can be null; then there is no node to describe and the
                // error sound plays instead.
                VOD.VodNode item = UicVodPage.g_UicVodPageForSearch != null ? UicVodPage.g_UicVodPageForSearch.GetCurrentOfFirst() : null;
                if (item != null)
                {
                    var p = new DialogPanels.DlgPanelInitParams();
                    p.ObjectParam = item;
                    _ButtonBaseParams.OwnerAppWindow.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.VOD, ERightSideMode.VOD_Info, p);
                }
                else
                {
                    UIC.PlatformDepended.API.UiSounds.PlayError();
                }
            }
        }
        

        public override void OnUpdateVisible(LeftSide.ELeftSideMode m, ERightSideMode vm)
        {
            _bEnabled = m == LeftSide.ELeftSideMode.VOD && UicVodFilmInfoPage.IsPossibleInRightSize(_ButtonBaseParams.OwnerAppWindow.DisplayState);
            ApplyVisible();
        }
    }
}
