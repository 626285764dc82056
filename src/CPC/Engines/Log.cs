namespace CPC.Engines
{
    /// <summary>
    /// The engine log (Engine.txt in the logs folder); Main.StartLogsIfNeed opens it.
    /// Writes are dropped while it is not open.
    /// </summary>
    public static class Log
    {
        public static Tools.Log g_EngineLog;

        public static bool bEnabledLogs
        {
            get { return g_EngineLog != null && g_EngineLog.IsLogEnabled; }
        }

        public static void WriteLine(string s)
        {
            if (g_EngineLog != null)
                g_EngineLog.WriteLine(s);
        }

        /// <summary> the log is line based: same as WriteLine </summary>
        public static void Write(string s)
        {
            WriteLine(s);
        }
    }
}
