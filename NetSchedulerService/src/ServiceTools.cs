using System;
using Tools;

namespace NetSchedulerService
{
    /// <summary>
    /// The service's log: Logs/NetSchedulerService.log in the program's data folder, and the console.
    /// </summary>
    static class ServiceTools
    {
        static Tools.Log _Log;

        internal static void Log(string text)
        {
            if (_Log == null)
                _Log = new Tools.Log(MyFolders.GetLogsPath(), "NetSchedulerService.log", true);
            _Log.WriteLine(text);
            Console.WriteLine(text);
        }
    }
}
