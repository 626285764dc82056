/*
 * Measures the time from OnDown to OnUp against a 700 ms threshold. OnUp reports whether the touch
 * was long and keeps the start time until Reset.
 */
using System;
using UIC.Actions;

namespace UIC.Managers
{
    public class LongTouchDurationDetector
    {
        private const int LONG_TOUCH_MIN_TIME_MS = 700;
        private int _PressTime = Int32.MaxValue;

        public bool IsPressed
        {
            get { return _PressTime != Int32.MaxValue; }
        }

        public void OnDown()
        {
            _PressTime = Environment.TickCount;
        }

        public bool OnUp()
        {
            return (Environment.TickCount - _PressTime) >= LONG_TOUCH_MIN_TIME_MS;
        }

        public void Reset()
        {
            _PressTime = Int32.MaxValue;
        }
    }

}
