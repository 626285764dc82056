/*
 * Passes each message to the shared static _m log when set.
 */
using Tools;

namespace ElmeVex
{
    public class UILog
    {
        internal static Log _m;
        public static void Log(string s)
        {
            // Messages are silently dropped while _m is null.
            if (_m != null)
                _m.WriteLine(s);
        }
    }
}
