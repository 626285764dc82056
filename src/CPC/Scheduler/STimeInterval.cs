/*
 * Holds one span a task covers on a channel, filled by SchedulerItem.GetIntervals and tested by
 * IsRecordIntersection.
 */
using System;
using BaseTypes;

namespace CPC.Scheduler
{
    public struct STimeInterval
    {
        public ChannelID m_ChannelID;
        public DateTime m_UtcStart, m_UtcEnd;
        public EType m_Type;
        public int m_ItemID;
    }
}
