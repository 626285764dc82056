/*
 * Calls a touch long when at least 700 ms of Environment.TickCount pass between OnDown and OnUp;
 * for example, down at 1000 and up at 1800 gives 800, a long touch.
 */
using System;

namespace UIC.Managers
{
    public class LongTouchDurationDetector
    {
        const int LONG_TOUCH_MIN_TIME_MS = 700;


        public bool IsPressed
        {
            get
            {
                return _PressTime != Int32.MaxValue;
            }
        }

        public void OnDown()
        {
            _PressTime = Environment.TickCount;
        }

        public bool OnUp()
        {
            var mSec = Environment.TickCount - _PressTime;
            return (mSec) >= LONG_TOUCH_MIN_TIME_MS;
        }

        public void Reset()
        {
            _PressTime = Int32.MaxValue;
        }

        /// <summary>
        /// Int32.MaxValue means no press is recorded, and only Reset restores it.
        /// </summary>
        int _PressTime = Int32.MaxValue;
    }

}
