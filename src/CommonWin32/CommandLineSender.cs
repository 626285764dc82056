/*
 * Keeps one running instance per executable path and forwards a later launch's command line to it.
 * TryOnStartApp takes a machine-wide named mutex, and a false result means another process already
 * holds it. SendCommandLineToSecondInstance then finds another process with the same name and
 * image path and sends the text, with the marker prefix, to that process's main window via
 * WM_SETTEXT. ParseCommandLine splits such text into key/value pairs, and OnExit releases the
 * mutex.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Runtime.InteropServices;
using System.Text;

using Microsoft.Win32;


namespace CommonWin32
{
    public class CommandLineSender
    {
        public const string CMD_LINE_PREFIX = "*cMd*";

        private const int WM_SETTEXT = 0x000C;

        [DllImport("Kernel32.dll")]
        private static extern bool QueryFullProcessImageName([In] IntPtr hProcess, [In]   uint dwFlags, [Out]  StringBuilder lpExeName, [In, Out] ref uint lpdwSize);
        private static Mutex _Mutex;

        public static bool TryOnStartApp()
        {
            // prevent multiple instances in all sessions by using global mutex
            var processExe = Process.GetCurrentProcess();
            // For example, C:\App\a.exe gives Global\C__App_a.exe.
            var mutexid = @"Global\" + processExe.MainModule.FileName.Replace('\\', '_').Replace(':', '_');    // id must not contain special chars
            
            // The mutex is requested as initially owned and kept in a static field, so it is held
            // until OnExit.
            _Mutex = new Mutex(true, mutexid, out bool createdNew);
            return createdNew;
        }

        public static void OnExit()
        {
            try { if (_Mutex != null) 
                { 
                    _Mutex.ReleaseMutex(); 
                    _Mutex.Close(); 
                    _Mutex = null; 
                } 
            } catch {}
        }


        public static void SendTextOverWMSetText(IntPtr hwnd, string s)
        {
            try { WinApiWrapper.SendMessageTxt(hwnd, WM_SETTEXT, IntPtr.Zero, CMD_LINE_PREFIX + s); }
            catch { }
        }

        public static string GetMainModuleFileName(Process process, int buffer = 1024)
        {
            try
            {
                var stringBuilder = new StringBuilder(buffer);
                uint bufferLength = (uint)stringBuilder.Capacity + 1;
                // The result is null when the API call returns false and "" when an exception is
                // thrown, so neither equals a real path.
                return QueryFullProcessImageName(process.Handle, 0, stringBuilder, ref bufferLength) ? stringBuilder.ToString() : null;
            }
            catch
            {  return "";  }
        }

        public static void SendCommandLineToSecondInstance(string cmdline)
        {
            var currentProcess = Process.GetCurrentProcess();
            var me = currentProcess.MainModule.FileName;
            if (string.IsNullOrEmpty(me)) return;

            foreach (Process process in Process.GetProcesses())
            {
                if (process.ProcessName != currentProcess.ProcessName || process.Id == currentProcess.Id) continue;

                // The paths are compared with ordinal, case-sensitive equality.
                if (GetMainModuleFileName(process) == me)
                { 
                    SendTextOverWMSetText(process.MainWindowHandle, cmdline);
                    // Only the first matching process receives the text.
                    break;
                }
            }
        }

        public static List<KeyValuePair<string, string>> ParseCommandLine(string s)
        {
            List<KeyValuePair<string, string>> res = new List<KeyValuePair<string, string>>();

            // Text before the first '/' is ignored. Each segment runs to the next '/', and its
            // first ':' splits the key from the value. For example, "x /a:1:2/b" gives (a,"1:2")
            // and (b,"").
            int idx = s.IndexOf('/');
            while (idx >= 0)
            {
                s = s.Substring(idx + 1);
                idx = s.IndexOf('/');
                string seg;
                if (idx >= 0) seg = s.Substring(0, idx); else seg = s;

                int idx2 = seg.IndexOf(':');
                string k = ""; string v = "";
                if (idx2 >= 0) { v = seg.Substring(idx2 + 1); k = seg.Substring(0, idx2); } else k = seg;
                res.Add(new KeyValuePair<string, string>(k, v));
            }
            return res;
        }
    }
}
