/*
 * A top-bar button that opens or closes the VOD film description on the right side. A click while
 * the right side already shows VOD info goes back to plain VOD mode. Otherwise it opens the info
 * panel for the search page's current or first node, or plays an error sound when there is no
 * node. The button is enabled only in VOD left-side mode, and only when the window's display state
 * allows the info page on the right.
 */
using System.Text;

namespace UIC.RightSide.UicVOD
{
    public class TopButtonVodInfo : UIElementModels.TopButtons.TopButtonBase
    {
        public TopButtonVodInfo(UIElementModels.IGroup group, UIElementModels.TopButtons.TopButtonsParams prms) : base(group, prms)
        {
        }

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
            // A second click on the button closes the panel it opened.
            if (_ButtonBaseParams.OwnerAppWindow.RightSideManager.RightSideMode == ERightSideMode.VOD_Info)
            {
                _ButtonBaseParams.OwnerAppWindow.IUIMainApi_SwitchMode(UIC.LeftSide.ELeftSideMode.VOD, ERightSideMode.NoneNone, new UIC.DialogPanels.DlgPanelInitParams());
                return;
            }
            // The search page reference can be null. In that case node stays null and the click
            // ends in the error sound.
            VOD.VodNode node = UicVodPage.g_UicVodPageForSearch == null ? null : UicVodPage.g_UicVodPageForSearch.GetCurrentOfFirst();
            if (node != null)
            {
                DialogPanels.DlgPanelInitParams pInit = new DialogPanels.DlgPanelInitParams()
                {
                    ObjectParam = node
                };
                _ButtonBaseParams.OwnerAppWindow.IUIMainApi_SwitchMode(UIC.LeftSide.ELeftSideMode.VOD, ERightSideMode.VOD_Info, pInit);
                return;
            }
            PlatformDepended.API.UiSounds.PlayError();
        }

        public override void OnUpdateVisible(UIC.LeftSide.ELeftSideMode m, ERightSideMode vm)
        {
            // Both conditions must hold. ApplyVisible then pushes the new _bEnabled state to the
            // view.
            _bEnabled = m == UIC.LeftSide.ELeftSideMode.VOD && UicVodFilmInfoPage.IsPossibleInRightSize(_ButtonBaseParams.OwnerAppWindow.DisplayState);
            ApplyVisible();
        }
    }
}
