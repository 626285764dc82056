/*
 * Orders channel records by handing each comparison to the first record's own deleted-channel
 * ordering, and starts with an empty deleted list.
 */
using System.Collections.Generic;
using Data;

namespace ChannelGuide
{
    internal partial class DeletedChannelComparer : IComparer<ChannelRecord>
    {
        public int Compare(ChannelRecord ch1, ChannelRecord ch2)
        {
            return ch1.CompareToAsDeletedChannel(ch2);
        }
        public DeletedChannelComparer()
        {
            m_DeletedChannels = new List<ChannelRecord>();
        }
    }
}
