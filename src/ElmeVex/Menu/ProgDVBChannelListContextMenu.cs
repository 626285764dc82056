using UIC.AppWindows;
using UIC.LeftSide;

namespace ElmeVex.Menu
{
    internal static class ProgDVBChannelListContextMenu
    {
        /// <summary>
        /// A new channel with a bare http:// address, opened in the properties panel as new.
        /// </summary>
        public static void DoNewChannel()
        {
            var prm = new UIC.DialogPanels.DlgPanelInitParams();
            prm.ObjectParam = Tools.ItvFunctions.GetChannelForCustomUrl("http://", "");
            prm.BoolParam = true;
            AppWindowsManager.CurrentWindow.RaisePopupDlgPanel(ELeftSideMode.ChannelProperties, prm);
        }
    }
}
