/*
 * Creates the UI log files in a given folder after rotating earlier runs' logs into history
 * subfolders. Init sets Log.bEnabledLogs first because rotation skips itself when logging is off.
 * It then builds the startup log and the UI log, and shares the UI log with ElmeVex.UILog.
 */
using System.Resources;
using Tools;
using NoPCL;

namespace CPC
{
    public class LogsManager
    {
        static PclFolder m_LogPath = NoPCL.API.Owner.Folder_Empty();

        public static PclFolder LogPath
        {
            get { return m_LogPath; }
        }

        public static bool Init(PclFolder path, bool en)
        {
            Tools.Log.bEnabledLogs = en;
            // Rotation errors are swallowed, so a failing move or delete does not stop the log
            // files below from being created.
            try
            {
                m_LogPath = path;
                StepLogsHistory();
            }
            catch { }


            StartupLog._mWR = new StartupLog(path, "UI_Startup.txt", en);
            UILog._m = new Log(path, "UI.txt", en);
            // the desktop's own UILog (ElmeVex namespace) writes to the same UI.txt
            ElmeVex.UILog._m = UILog._m;

            return true;
        }

        static void StepLogsHistory()
        {
            if (false == Log.bEnabledLogs)
                return;
            PclFolder path = m_LogPath;

            // Up to three older runs are kept, in prev1 to prev3. The oldest folder is emptied and
            // deleted first.
            int historyCount = 3;
            try
            {
                var last = path.OpenDirInfo("prev" + historyCount);
                if (last != null && last.DirectoryExists())
                {
                    MyFileFunctions.RemoveAllFilesInDirectory(last);
                    last.DeleteDirectory();
                }
            }
            catch { }

            // The loop runs from the highest index down, so each rename targets a name already
            // freed: prev2 becomes prev3, then prev1 becomes prev2. Each rename has its own catch.
            for (int i = historyCount - 1; i > 0; i--)
            {
                try
                {
                    var refold = path.OpenDirInfo("prev" + i);
                    if (refold.DirectoryExists())
                    {
                        refold.RenameFolder("prev" + (i + 1));
                    }
                }
                catch { }
            }

            try
            {
                // prev1 is emptied, then every file left in the log folder moves into it.
                var newdir = path.OpenOrCreateFolder("prev1");
                if (newdir != null)
                {
                    MyFileFunctions.RemoveAllFilesInDirectory(newdir);
                    var list = path.GetShortFileNames("*.*");
                    foreach (var p in list)
                    {
                        var file = path.OpenFileInfo(p);
                        file.MoveTo(newdir.OpenFileInfo(p));
                    }
                }
            }
            catch { }
        }
    }
}
