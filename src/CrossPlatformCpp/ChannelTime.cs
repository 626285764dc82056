/*
 * Holds a process-wide clock offset as two static deltas: one set by live-channel time-shift and
 * one by VOD position. UtcNow adds both to the system clock, and each update method overwrites
 * only its own delta.
 */
using System;


namespace CrossPlatformCpp
{
    public class ChannelTime
    {
        static TimeSpan m_ChannelStartDeltaTime = TimeSpan.Zero;
        static TimeSpan m_TimeShiftDeltaTime = TimeSpan.Zero;

        public static DateTime UtcNow()
        {
            return DateTime.UtcNow + m_ChannelStartDeltaTime + m_TimeShiftDeltaTime;
        }

        public static TimeSpan GetDeltaTime()
        {
            return m_ChannelStartDeltaTime + m_TimeShiftDeltaTime;
        }

        public static DateTime GetTimeForOtt()
        {
            // A zero channel delta also means "not set", so this returns DateTime.MinValue rather
            // than the plain current time.
            if (m_ChannelStartDeltaTime == TimeSpan.Zero)
            { 
                return DateTime.MinValue;
            }

            return DateTime.UtcNow + m_ChannelStartDeltaTime;
        }

        public static void OnTimeShiftUpdate(DateTime utcViewTime, DateTime utcEngineStart, DateTime utcProviderStart)
        {
            TimeSpan td = TimeSpan.Zero;

            if (utcViewTime != DateTime.MinValue)
            {
                DateTime utcNow = DateTime.UtcNow;

                td = utcViewTime - utcNow;
            }

            if (utcProviderStart != DateTime.MinValue)
            {
                // Example: viewing 10 minutes behind now gives -10 min, and a provider start 2 s
                // after engine start adds 2 s, for -9:58.
                td += utcProviderStart - utcEngineStart;
            }

            m_ChannelStartDeltaTime = td;
        }

        public static void OnVodTimeShiftUpdate(TimeSpan startTime, DateTime utcStartTime)
        {
            DateTime utcNow = DateTime.UtcNow;
            DateTime midnight = DateTime.Today;

            // At the moment of the call, this makes UtcNow read as local midnight plus startTime,
            // and from then on it advances with the system clock.
            m_TimeShiftDeltaTime = midnight.ToUniversalTime() - utcNow + startTime;
        }
    }
}
