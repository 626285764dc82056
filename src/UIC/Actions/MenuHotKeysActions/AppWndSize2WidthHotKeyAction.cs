/*
 * Hot-key action that fits the app window to width by passing the manager's fixed-width marker
 * instead of a percentage. It returns false when no manager instance exists.
 */
namespace UIC.Actions.MenuHotKeysActions
{
    public class AppWndSize2WidthHotKeyAction : BaseMenuHotKeyAction
    {
        public AppWndSize2WidthHotKeyAction()
            : base(CPC.Loc.g.GetString("Fit to width"), Shortcuts.AppWndZoom2Width)
        {
        }

        public override bool Execute()
        {
            if (Managers.AutoFitAppWindow._m == null) return false;
            Managers.AutoFitAppWindow._m.SetZoomKoof100(Managers.AutoFitAppWindow.ZOOM_FIX_WIDTH, true);
            return true;
        }
    }
}
