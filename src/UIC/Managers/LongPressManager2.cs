/*
 * Sends downs of the LONG_PRESS_KEY key marked as long presses to registered handlers. After
 * OnLongPressProcess, it swallows further downs of that key until another event arrives.
 */
namespace UIC.Managers
{
    public class LongPressManager2
    {
        public delegate void LongPressHandler();
        public static event LongPressHandler OnceLongPressAction;
        public static event LongPressHandler StaticLongPressAction;
        private static bool g_bWaitNextKeyUp = false;

        public static bool IsPressed = false;

        public static void OnLongPressProcess()
        {
            // Makes OnAnyKey skip downs of the long-press key until some other key event reaches
            // it.
            g_bWaitNextKeyUp = true;
        }

        public static bool OnAnyKey(Actions.MyKeycode updatedKey, bool isDown, bool isLongPress)
        {
            if (CPC.UILog.IsLogEnabled)
            { CPC.UILog.Log(string.Format("longpress: key{0} down={1} isLong={2}", updatedKey, isDown, isLongPress)); }

            IsPressed = isDown;

            if (updatedKey == Managers.LongKeyPressDetector3.LONG_PRESS_KEY)
            {
                // Returns without clearing the flag, so every down is skipped until a release or
                // another key falls through to the code below.
                if (g_bWaitNextKeyUp && isDown)
                {
                    CPC.UILog.Log("longpress: Skip next OK after long press");
                    return true;
                }

                if (isLongPress && isDown)
                {
                    bool result = false;

                    // The one-shot handler runs once and is cleared, while the static one stays.
                    // The result is true if either ran.
                    if (OnceLongPressAction != null)
                    {
                        OnceLongPressAction();
                        OnceLongPressAction = null;
                        result = true;
                    }
                    if (StaticLongPressAction != null)
                    {
                        StaticLongPressAction();
                        result = true;
                    }

                    return result;
                }
            }
            // Any other event, including the key's release, ends the skipping and drops a pending
            // one-shot handler.
            g_bWaitNextKeyUp = false;

            OnceLongPressAction = null;
            return false;
        }
    }
}
