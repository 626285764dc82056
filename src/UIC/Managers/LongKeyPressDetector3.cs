/*
 * Times how long an OK key is held and classifies its release as a short or long OK press.
 */
using System;
using UIC.Actions;

namespace UIC.Managers
{
    public class LongKeyPressDetector3
    {
        public static MyKeycode LONG_PRESS_KEY = MyKeycode.Enter;
        private const int LONG_TOUCH_MIN_TIME_MS = 700;
        /// <summary>
        /// Int32.MaxValue marks "not pressed"; IsPressed tests for it.
        /// </summary>
        private long _PressTime = Int32.MaxValue;

        public bool IsPressed
        {
            get { return _PressTime != Int32.MaxValue; }
        }

        public bool OnDown(MyKeycode key)
        {
            if (MyKeycodes.IsOKKey(key))
            {
                // Repeated downs of a held key keep the first press time.
                if (!IsPressed)
                {
                    _PressTime = Environment.TickCount;
                }
                return false;
            }
            else
            {
                // Any other key cancels timing, and true signals a non-OK key.
                _PressTime = Int32.MaxValue;
                return true;
            }
        }

        public enum EUpResult { Normal, ShortOK, LongOK }
        public EUpResult OnUp(MyKeycode key)
        {
            long time2 = _PressTime;
            _PressTime = Int32.MaxValue;
            if (MyKeycodes.IsOKKey(key))
            {
                // 700 ms or more between down and up gives LongOK. Without a prior OnDown, time2
                // is the marker, so a positive tick count gives a negative difference and ShortOK.
                return (Environment.TickCount - time2) >= LONG_TOUCH_MIN_TIME_MS ? EUpResult.LongOK : EUpResult.ShortOK;
            }
            else return EUpResult.Normal;
        }

        public void Reset()
        {
            _PressTime = Int32.MaxValue;
        }
    }
}
