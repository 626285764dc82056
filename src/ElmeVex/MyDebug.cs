/*
 * Keeps debug and recovery switches in the ProgDVB_Ini store and finds or creates the logs folder.
 * It also backs up and removes the program's config files in two phases. MarkConfigsForDelete
 * copies the configs to the Backup folder and sets a flag, and a later
 * RemoveConfigsIfMarkedForDelete deletes the originals only when that flag is set. StartupLog
 * writes the command line into the startup log.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;

namespace ElmeVex
{
    public class MyDebug
    {
        public static string LOG_NAME_StartUpLog = "StartUp";
        /// <summary>
        /// The cached logs folder is set on the first successful call of
        /// GetLogsDirectoryPathAndRemoveOld.
        /// </summary>
        static string _LogsPath;

        public static void EnableLogs(bool v)
        {
            CMyOptions.ProgDVB_Ini.WriteBool("Debug", "EnableLogs", v);
        }
        /// <summary>
        /// Returns 0 when logs are off, 2 when the Log2 key is also set, and otherwise 1. Log2 on
        /// its own gives 0.
        /// </summary>
        public static int GetLogLevel()
        {
            if (!CMyOptions.ProgDVB_Ini.ReadBool("Debug", "EnableLogs", false)) return 0;
            if (CMyOptions.ProgDVB_Ini.ReadBool("Debug", "Log2", false)) return 2;
            return 1;
        }
        public static bool IsLogsEnabled()
        {
            return CMyOptions.ProgDVB_Ini.ReadBool("Debug", "EnableLogs", false);
        }
        public static string GetLogsDirectoryPathAndRemoveOld(string fname)
        {
            // The folder is resolved and the named file deleted only on the first call. Later
            // calls return the cached path and delete nothing.
            if (String.IsNullOrEmpty(_LogsPath))
            {
                string path = CMyOptions.GetApplicationDataPath() + "Logs";
                if (!Directory.Exists(path))
                {
                    try { Directory.CreateDirectory(path); } catch
                    {
                        // If creating the folder under the application data path fails, a fixed
                        // folder on drive C is tried. If that fails too, "" is returned and
                        // nothing is cached, so the next call tries again.
                        path = "c:\\ProgDVBEngineLogs";
                        try { Directory.CreateDirectory(path); }
                        catch { return ""; }
                    }
                }
                _LogsPath = path;
                // GetLogsDirectory passes an empty name, so this path names the folder itself and
                // File.Exists is false.
                string fullpath = path + "\\" + fname;
                if (File.Exists(fullpath)) File.Delete(fullpath);
            }
            return _LogsPath;
        }
        public static NoPCL.PclFolder GetLogsDirectory()
        {
            return NoPCL.API.Owner.Folder_FromPath(GetLogsDirectoryPathAndRemoveOld(""));
        }
        public static bool IsRecoveryEnabled()
        {
            return CMyOptions.ProgDVB_Ini.ReadBool("Options", "ExitCheckEnabled", true);
        }
        public static void EnableRecovery(bool v)
        {
            CMyOptions.ProgDVB_Ini.WriteBool("Options", "ExitCheckEnabled", v);
        }
        public static string GetBackupPath()
        {
            return CMyOptions.GetApplicationDataPath() + "Backup";
        }
        public static NoPCL.PclFolder GetBackupPathFolder()
        {
            return NoPCL.API.Owner.Folder_FromPath(GetBackupPath());
        }
        public static bool MarkConfigsForDelete()
        {
            // The flag is cleared before copying, so an exception during the backup leaves it
            // false and the originals are not deleted without a full backup.
            CMyOptions.ProgDVB_Ini.WriteBool("Debug", "MarkForDelete", false);
            string p = GetBackupPath();
            Directory.CreateDirectory(p);

            string[] sa = new string[] { "ProvidersEngine.ini", "DiseqTree.ini", "ProgDVB.ini", "ProgDVBEngine.ini", "controls.ini", "ProgDVBModules.ini" };

            p += "\\";

            string dir = CMyOptions.GetApplicationDataPath();
            foreach (string s in sa)
            {
                // An old backup is removed even when the config no longer exists, so Backup keeps
                // no stale copy of a missing file.
                if (File.Exists(p + s)) File.Delete(p + s);
                if (File.Exists(dir + s)) File.Copy(dir + s, p + s, true);
            }
            CMyOptions.ProgDVB_Ini.WriteBool("Debug", "MarkForDelete", true);
            return true;
        }
        public static bool RemoveConfigsIfMarkedForDelete()
        {
            if (CMyOptions.ProgDVB_Ini.ReadBool("Debug", "MarkForDelete", false))
            {
                string[] sa = new string[] { "ProvidersEngine.ini", "DiseqTree.ini", "ProgDVB.ini", "ProgDVBEngine.ini", "controls.ini", "ProgDVBModules.ini" };

                string dir = CMyOptions.GetApplicationDataPath();
                foreach (string s in sa)
                {
                    if (File.Exists(dir + s)) File.Delete(dir + s);
                }
                return true;
            }
            return false;
        }
        public static bool RegisterForRestartIfNeed()
        {
            bool isRestarted = false;
            string[] args = Environment.GetCommandLineArgs();
            foreach (string s in args)
            {
                // Any argument containing this text anywhere, with matching case, counts.
                if (s.IndexOf("RestartAfterCrash") >= 0) isRestarted = true;
            }
            if (isRestarted)
            {
                // Returns true only when the user answers Yes. Without the argument the method
                // returns true.
                return MessageBox.Show(null, "Application is crashed. Do you like restart it?", "Information",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
            }
            CMyOptions.ProgDVB_Ini.ReadBool("Debug", "RegisterForRestart", false);
            return true;
        }
        public static void UnRegisterForRestart()
        {
        }
    }//class

    public class StartupLog
    {
        public static void Start()
        {
        }

        public static void WriteCommandListRecordToLog()
        {
            if (Tools.StartupLog._m2 != null)
            {
                String sargs = "";
                String[] args = Environment.GetCommandLineArgs();
                foreach (String s in args)
                {
                    // The first argument, the program path, only sets sargs to a single space and
                    // is never appended. Each later argument is added with a trailing space, so
                    // "prog.exe -a -b" logs as " -a -b ".
                    if (sargs == "") sargs = " ";
                    else sargs += s + " ";
                }

                Tools.StartupLog.stWriteLine(String.Format("Command line -{0}", sargs));                
            }
        }
    }//class
}
