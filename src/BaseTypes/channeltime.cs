/*
 * Keeps a shifted clock: UtcNow adds two static offsets to the system UTC time, and GetTimeForOtt
 * adds only the channel-start offset, returning DateTime.MinValue while that offset is zero.
 */
using System;

namespace BaseTypes
{
    public class ChannelTime
    {
        static private TimeSpan m_ChannelStartDeltaTime = TimeSpan.Zero;
        static private TimeSpan m_TimeShiftDeltaTime = TimeSpan.Zero;

        static public DateTime UtcNow()
        {
            return DateTime.UtcNow + m_ChannelStartDeltaTime + m_TimeShiftDeltaTime;
        }

        static public TimeSpan GetDeltaTime()
        {
            return m_ChannelStartDeltaTime + m_TimeShiftDeltaTime;
        }

        static public DateTime GetTimeForOtt()
        {
            if (m_ChannelStartDeltaTime == TimeSpan.Zero)
            {
                return DateTime.MinValue;
            }
            return DateTime.UtcNow + m_ChannelStartDeltaTime;
        }

        static public void OnVodTimeShiftUpdate(TimeSpan startTime, DateTime utcStartTime)
        {
            DateTime utcNow = DateTime.UtcNow;
            DateTime midnight = DateTime.Today;
            // Right after this call, UtcNow reads today's local midnight in UTC plus startTime
            // plus the channel-start offset, then advances in real time.
            m_TimeShiftDeltaTime = midnight.ToUniversalTime() - utcNow + startTime;
        }
    }
}
