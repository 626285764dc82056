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
    }
}
