/*
 * Layout view contract exposing left and right panel groups, left panel visibility, and an untyped
 * list-mode view object.
 */
namespace UIC.UIElementModels.Scanner
{
    public interface IScannerLayoutView
    {

        IGroup IScannerLayoutView_GetLeftPanelGroup();
        IGroup IScannerLayoutView_GetRightPanelGroup();

        void IScannerLayoutView_SetLeftVisible(bool v);

        object GetViewObjectForListMode();

    }
}
