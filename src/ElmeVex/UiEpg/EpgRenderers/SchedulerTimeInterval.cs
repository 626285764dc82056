/*
 * Value struct pairing a channel and event type with UTC start and end.
 */
using System;
using System.Runtime.CompilerServices;
using BaseTypes;

namespace ElmeVex.UiEpg.EpgRenderers;

public struct SchedulerTimeInterval
{
    public ChannelID ChannelID;
    public DateTime UtcStart;
    public DateTime UtcEnd;
    public ESchedulerEventTypes Type;
}
