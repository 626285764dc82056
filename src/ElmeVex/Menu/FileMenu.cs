using UIC.Actions.MenuHotKeysActions;
using UIC.MenuModels.TopMenus;

namespace ElmeVex.Menu
{
    /// <summary>
    /// The File menu of the main window (the UIC file menu) and its commands used by the toolbar and the navigation bar.
    /// </summary>
    internal class FileMenu : UicFileMenu
    {
        public static void DoOpenFile()
        {
            new OpenFileMenuHotKeyAction().Execute();
        }

        public static void ShowTimeShiftStatus()
        {
            NotModalForms.TimeShiftBufferStatus.InvertShow(MainForm._m);
        }

        /// <summary>Opens the channel format and traffic information panel.</summary>
        public static void ShowInputTrafficInformation()
        {
            UIC.AppWindows.AppWindowsManager.CurrentWindow.IUIMainApi_SwitchMode(UIC.LeftSide.ELeftSideMode.ChFormatInfo,
                UIC.RightSide.ERightSideMode.NoChange, new UIC.DialogPanels.DlgPanelInitParams());
        }
    }
}
