/*
 * Detects a burst of Back presses by keeping the times of recent presses, newest first; any other
 * key resets the count.
 */
using System;
using UIC.Actions;

namespace UIC.Managers
{
    class LongBackToExitDetection
    {
        private HistroyItem[] _History = new HistroyItem[STACK_SIZE];
        private int _HistoryUsed = 0;
        private const int STACK_SIZE = 5;

        /// <summary>
        /// Repeated Back presses within 2.5 seconds -> return true;
        /// </summary>
        public bool Detect(MyKeycode key, bool down)
        {
            // Key-up events neither count nor reset.
            if (!down) return false;

            if (key != MyKeycode.Back)
            {_HistoryUsed = 0;}
            else
            {
                DateTime now = DateTime.UtcNow;
                
                // Items are created on the first Back press, so the last slot is never null below.
                if (_History[0] == null)
                {for (int i=0; i<STACK_SIZE; i++)_History[i] = new HistroyItem();}

                if (_HistoryUsed >= STACK_SIZE)
                {
                    // E.g. presses at 0, 0.4, 0.8, 1.2 and 1.6 s, then one at 2.0 s: 2.0 - 0 <
                    // 2.5, so this sixth press returns true and the count restarts.
                    if (now - _History[STACK_SIZE - 1].PressTime < TimeSpan.FromSeconds(2.5))
                    {
                        _HistoryUsed = 0;
                        return true;
                    }
                }

                // Shifts entries right, dropping the oldest.
                for (int i = STACK_SIZE - 1; i > 0; i--) _History[i] = _History[i - 1]; 

                _History[0] = new HistroyItem()
                {
                    Key = key,
                    PressTime = now
                };
                _HistoryUsed++;
            }

            return false;
        }

        class HistroyItem
        {
            public MyKeycode Key;
            public DateTime PressTime;
        }
    }
}
