/*
 * Hot-key action that sets the app window zoom to 100%. It returns false and does nothing while no
 * auto-fit manager instance exists.
 */
namespace UIC.Actions.MenuHotKeysActions
{
    public class AppWndSize100HotKeyAction : BaseMenuHotKeyAction
    {
        public AppWndSize100HotKeyAction()
            : base("100%", Shortcuts.AppWndZoom100)
        {
        }

        public override bool Execute()
        {
            if (Managers.AutoFitAppWindow._m == null) return false;
            Managers.AutoFitAppWindow._m.SetZoomKoof100(100, true);
            return true;
        }
    }
}
