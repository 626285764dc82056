/*
 * Hot-key action that fits the app window to height by passing the manager's fixed-height marker
 * instead of a percentage. It returns false when no manager instance exists.
 */
namespace UIC.Actions.MenuHotKeysActions
{
    public class AppWndSize2HeightHotKeyAction : BaseMenuHotKeyAction
    {
        public AppWndSize2HeightHotKeyAction()
            : base(CPC.Loc.g.GetString("Fit to height"), Shortcuts.AppWndZoom2Height)
        {
        }

        public override bool Execute()
        {
            if (Managers.AutoFitAppWindow._m == null) return false;
            Managers.AutoFitAppWindow._m.SetZoomKoof100(Managers.AutoFitAppWindow.ZOOM_FIX_HEIGHT, true);
            return true;
        }
    }
}
