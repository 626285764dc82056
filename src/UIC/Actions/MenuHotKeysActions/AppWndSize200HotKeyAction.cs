/*
 * Hot-key action that sets the app window zoom to 200%. It returns false and does nothing while no
 * auto-fit manager instance exists.
 */
namespace UIC.Actions.MenuHotKeysActions
{
    public class AppWndSize200HotKeyAction : BaseMenuHotKeyAction
    {
        public AppWndSize200HotKeyAction()
            : base("200%", Shortcuts.AppWndZoom200)
        {
        }

        public override bool Execute()
        {
            if (Managers.AutoFitAppWindow._m == null) return false;
            Managers.AutoFitAppWindow._m.SetZoomKoof100(200, true);
            return true;
        }
    }
}
