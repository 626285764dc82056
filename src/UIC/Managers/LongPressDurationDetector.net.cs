/*
 * Measures how long a key was held using Environment.TickCount. OnDown records the press time,
 * OnUp reports whether at least 700 ms have passed, and Reset returns to the int.MaxValue marker
 * that means not pressed.
 */
namespace UIC.Managers
{
    using System;

    public class LongPressDurationDetector
    {
        private int _PressTime = int.MaxValue;
        private const int LONG_TOUCH_MIN_TIME_MS = 700;


        // enter pressed
        public bool IsPressed
        {
            get
            {
                return _PressTime != int.MaxValue;
            }
        }

        // key up
        public bool OnUp()
        {
            return Environment.TickCount - _PressTime >= LONG_TOUCH_MIN_TIME_MS;
        }

        //key down
        public void OnDown()
        {
            _PressTime = Environment.TickCount;
        }

        public void Reset()
        {
            _PressTime = int.MaxValue;
        }
    }
}
