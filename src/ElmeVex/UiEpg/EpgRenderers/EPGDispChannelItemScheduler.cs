/*
 * Describes a scheduled interval: a channel, a UTC start and end, and whether it is a record,
 * command or reminder.
 */
using System;
using BaseTypes;

namespace ElmeVex.UiEpg.EpgRenderers
{
    public enum ESchedulerEventTypes
    {
        Record,
        Command,
        Reminder
    }

    public struct SchedulerTimeInterval
    {
        public ChannelID ChannelID;
        public DateTime UtcStart;
        public DateTime UtcEnd;
        public ESchedulerEventTypes Type;
    }

}
