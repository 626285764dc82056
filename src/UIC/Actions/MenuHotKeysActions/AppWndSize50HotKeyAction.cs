namespace UIC.Actions.MenuHotKeysActions
{
    /// <summary>
    /// Sizes the app window to the video times the zoom.
    /// </summary>
    public class AppWndSize50HotKeyAction : BaseMenuHotKeyAction
    {
        public AppWndSize50HotKeyAction()
            : base("50%", Shortcuts.AppWndZoom50)
        {
        }

        public override bool Execute()
        {
            if (Managers.AutoFitAppWindow._m == null) return false;
            Managers.AutoFitAppWindow._m.SetZoomKoof100(50, true);
            return true;
        }
    }
}
