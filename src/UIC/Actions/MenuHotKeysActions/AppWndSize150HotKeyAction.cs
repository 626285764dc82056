/*
 * Hot-key action that sets the app window zoom to 150%. It returns false and does nothing while no
 * auto-fit manager instance exists.
 */
namespace UIC.Actions.MenuHotKeysActions
{
    public class AppWndSize150HotKeyAction : BaseMenuHotKeyAction
    {
        public AppWndSize150HotKeyAction()
            : base("150%", Shortcuts.AppWndZoom150)
        {
        }

        public override bool Execute()
        {
            if (Managers.AutoFitAppWindow._m == null) return false;
            Managers.AutoFitAppWindow._m.SetZoomKoof100(150, true);
            return true;
        }
    }
}
