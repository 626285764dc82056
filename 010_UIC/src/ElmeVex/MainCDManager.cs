using System.Windows.Forms;

namespace ElmeVex
{
    /// <summary>
    /// Desktop side of the playback engines: the window they start in, and their stop before exit or power off.
    /// </summary>
    public class MainCDManager
    {
        public static readonly MainCDManager _m = new MainCDManager();

        // menus are exported with their designer texts instead of being localized (command line mode)
        public bool bExportMainFormMode;
        // the main window; the engine is started with its handle
        public Control Parent;

        public void Stop()
        {
            CPC.Engines.Main.Stop(true);
        }
    }
}
