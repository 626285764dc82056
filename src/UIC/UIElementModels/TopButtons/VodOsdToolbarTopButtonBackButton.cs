/*
 * Back button for the VOD OSD toolbar. It is built in non-header mode and is enabled only while
 * the left side is None or NoneButHiding, whatever the right side shows.
 */
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.LeftSide;
using UIC.Managers;
using UIC.RightSide;
using UIC.UIElementModels.List;

namespace UIC.UIElementModels.TopButtons
{
    public class VodOsdToolbarTopButtonBackButton : TopButtonBackButton
    {
		public VodOsdToolbarTopButtonBackButton(IGroup group, TopButtonsParams prms) : base(group, prms, false)
        {
			_TopButtonView.ITopButtonView_SetKeyPressEvent();
        }

        public override void OnUpdateVisible(LeftSide.ELeftSideMode p, RightSide.ERightSideMode vmp)
        {
			_bEnabled = p == LeftSide.ELeftSideMode.None || p == LeftSide.ELeftSideMode.NoneButHiding;
			ApplyVisible();
        }
    }
}
