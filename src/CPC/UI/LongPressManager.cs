/*
 * Lets a screen register a one-shot action for a long OK press, and swallows OK key-downs after a
 * long press has been handled. OnAnykey consumes Enter key-downs while the skip flag is set, or
 * runs and clears the pending action on a long Enter key-down. Any other key, and any Enter event
 * that matches neither case, clears both the flag and the action.
 */
using CPC.Engines.Settings;
using UIC;
using UIC.Actions;

namespace CPC.UI
{
    public class LongPressManager
    {
        public delegate void LongPressHandler();
        private static bool g_bWaitNextKeyUp;

        public static event LongPressHandler g_LongPressAction;

        public static void OnLongPressProcess()
        {
            g_bWaitNextKeyUp = true;
        }

        public static bool OnAnykey(MyKeycode updateKey, bool isDown, bool isLong)
        {
            if (updateKey == MyKeycode.Enter)
            {
                if (g_bWaitNextKeyUp & isDown)
                {
                    UILog.Log("Skip next OK after long press");
                    return true;
                }
                else if (g_LongPressAction != null & isLong & isDown)
                {
                    g_LongPressAction();
                    g_LongPressAction = null;
                    return true;
                }
            }
            g_bWaitNextKeyUp = false;
            g_LongPressAction = null;
            return false;
        }

        public static void PossibleWaitLongPress(LongPressHandler ac)
        {
            g_LongPressAction = ac;
        }
    }
}
