/*
 * Reports a held or repeated Back key as an exit request by keeping the times of the last five
 * consecutive Back key-downs. Any other key-down clears the count, and key-ups are ignored.
 */
using UIC.Actions;
using System;

namespace UIC.Managers
{
    class LongBackToExitDetection
    {
        class HistroyItem
        {
            public Actions.MyKeycode Key;
            public DateTime PressTime;
        }

        const int STACK_SIZE = 5;

        HistroyItem[] _History = new HistroyItem[STACK_SIZE];
        int _HistoryUsed = 0;

        public bool Detect( MyKeycode key, bool down )
        {
            if( !down )
                return false;

            {
                if( key != MyKeycode.Back )
                {
                    _HistoryUsed = 0;
                }
                else
                {
                    var now = DateTime.UtcNow;

                    if( _History[ 0 ] == null )
                        for( int i = 0; i < STACK_SIZE; i++ )
                            _History[ i ] = new HistroyItem();

                    // Fires on the sixth consecutive press if the oldest stored press, the first
                    // of the previous five, was less than 2.5 s ago. Otherwise the oldest entry is
                    // shifted out, and the next press is compared with a later one.
                    if( _HistoryUsed >= STACK_SIZE && now - _History[ STACK_SIZE - 1 ].PressTime < TimeSpan.FromSeconds( 2.5 ) )
                    {
                        _HistoryUsed = 0;
                        return true;
                    }

                    for( int i = STACK_SIZE - 1; i > 0; i-- )
                        _History[ i ] = _History[ i - 1 ];

                    _History[ 0 ] = new HistroyItem() { Key = key, PressTime = now };
                    _HistoryUsed++;
                }
            }
            return false;
        }
    }
}
