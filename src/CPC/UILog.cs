/*
 * A static front for the UI log: Log does nothing and IsLogEnabled is false until LogsManager.Init
 * sets _m.
 */
using Tools;

namespace CPC
{
    public class UILog
    {
        internal static Tools.Log _m;

        public static void Log(string s)
        {
            if (_m != null)
                _m.WriteLine(s);
        }

        public static bool IsLogEnabled
        {
            get { return _m != null && _m.IsLogEnabled; }
        }
    }
}
