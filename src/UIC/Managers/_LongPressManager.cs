/*
 * Classifies OK-key presses as short or long and routes long presses to registered handlers.
 * LongKeyPressDetector3 times an OK press from its first down to its up against a 700 ms
 * threshold. LongPressManager2 receives key events already flagged as long and runs a one-shot
 * handler and a standing handler. After OnLongPressProcess it swallows OK downs until another
 * event clears the flag.
 */
using CPC.Engines;
using CPC.PlatformDepended;
using BaseTypes;
using Tools;
using NoPCL;
using NoPCL.Bridges;
using System;


namespace UIC.Managers {
    using UIC.Actions;


    public class LongKeyPressDetector3 {
        public enum EUpResult {
            Normal,
            ShortOK,
            LongOK
        }
        

        public static MyKeycode LONG_PRESS_KEY = MyKeycode.Enter;
        const int LONG_TOUCH_MIN_TIME_MS = 700;

        /// <summary>
        /// int.MaxValue marks that no press is in progress. An up without a recorded down makes the
        /// elapsed time hugely negative, so it is reported as ShortOK.
        /// </summary>
        long _PressTime = int.MaxValue;

        public bool IsPressed {
            get {
                return _PressTime != int.MaxValue;
            }
        }

        /// <summary>
        /// Only the first OK down is timed, so key repeats do not restart the clock, and OK returns
        /// false. Any other key cancels the press and returns true.
        /// </summary>
        public bool OnDown(MyKeycode key) {
            if (key.IsOKKey()) {
                if (!IsPressed) {
                    _PressTime = Environment.TickCount;
                }
                return false;
            } else {
                _PressTime = int.MaxValue;
                return true;
            }
        }

        public EUpResult OnUp(MyKeycode key) {
            long oldPressTime = _PressTime;
            _PressTime = int.MaxValue;
            if (key.IsOKKey()) {
                // For example, a press held 650 ms is ShortOK, and one held 700 ms or more is
                // LongOK.
                if (Environment.TickCount - oldPressTime < LONG_TOUCH_MIN_TIME_MS) {
                    return EUpResult.ShortOK;
                }
                return EUpResult.LongOK;
            } else {
                return EUpResult.Normal;
            }

        }


        public void Reset() {
            _PressTime = int.MaxValue;
        }
    }


    public class LongPressManager2 {

        public delegate void LongPressHandler();

        public static event LongPressHandler OnceLongPressAction;
        public static event LongPressHandler StaticLongPressAction;

        static bool g_bWaitNextKeyUp;

        public static bool IsPressed = false;
        
        public static void OnLongPressProcess() {
            g_bWaitNextKeyUp = true;
        }

        /// <summary>
        /// Returns true when the event was consumed: either an OK down swallowed after a long
        /// press, or a long OK down that ran at least one handler.
        /// </summary>
        public static bool OnAnyKey(MyKeycode updatedKey, bool isDown, bool isLongPress) {
            if (CPC.UILog.IsLogEnabled) {
                CPC.UILog.Log(string.Format("longpress: key{0} down={1} isLong={2}", updatedKey, isDown, isLongPress));
            }
            IsPressed = isDown;

            if (updatedKey == LongKeyPressDetector3.LONG_PRESS_KEY) {

                if (g_bWaitNextKeyUp && isDown) {
                    CPC.UILog.Log("longpress: Skip next OK after long press");
                    return true;
                }
                if (isLongPress && isDown) {

                    bool isOk = false;
                    // возможно показывается сразу диалог, до выполения отпускании OK
                    if (OnceLongPressAction != null) {
                        OnceLongPressAction();
                        // The one-shot handler is cleared after it runs, while
                        // StaticLongPressAction stays registered.
                        OnceLongPressAction = null;
                        isOk = true;
                    }
                    if (StaticLongPressAction != null) {
                        StaticLongPressAction();
                        isOk = true;
                    }

                    return isOk;
                }
            }
            
            // Any other event, including the OK key up, ends the swallowing and drops a one-shot
            // handler that did not fire.
            g_bWaitNextKeyUp = false;
            OnceLongPressAction = null;
            return false;
        }
    }
}
