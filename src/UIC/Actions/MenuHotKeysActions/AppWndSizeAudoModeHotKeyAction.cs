namespace UIC.Actions.MenuHotKeysActions
{
    /// <summary>
    /// Turns fitting the app window to each new video size on or off.
    /// </summary>
    public class AppWndSizeAudoModeHotKeyAction : BaseMenuHotKeyAction
    {
        public AppWndSizeAudoModeHotKeyAction()
            : base(CPC.Loc.g.GetString("Auto fit"), Shortcuts.AppWndAutoZoom)
        {
        }

        public override bool Execute()
        {
            if (Managers.AutoFitAppWindow._m == null) return false;
            Managers.AutoFitAppWindow._m.bAutoSizeAppWindow = !Managers.AutoFitAppWindow._m.bAutoSizeAppWindow;
            return true;
        }
    }
}
