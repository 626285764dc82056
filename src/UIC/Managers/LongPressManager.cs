/*
 * Coordinates a one-shot long-press action for the Enter key through static, app-wide state. A
 * caller arms an action with PossibleWaitLongPress, and OnAnykey fires it on a long Enter
 * key-down. After OnLongPressProcess, Enter key-downs are swallowed. Any other key, or an Enter
 * event not handled above, clears both the armed action and the skip flag.
 */
namespace UIC.Managers
{
    using UIC.Actions;
    using CPC;

    public class LongPressManager
    {
        public delegate void LongPressHandler();
        public static event LongPressHandler g_LongPressAction;
        static bool g_bWaitNextKeyUp;

        public static void OnLongPressProcess()
        {
            g_bWaitNextKeyUp = true;
        }

        // return true if hanled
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
                    // Cleared after firing so one arming runs the action at most once.
                    g_LongPressAction = null;
                    return true;
                }
            }
            g_bWaitNextKeyUp = false;
            g_LongPressAction = null;
            return false;
        }

        public static void PossibleWaitLongPress(LongPressManager.LongPressHandler ac)
        {
            g_LongPressAction = ac;
        }
    }
}
