/*
 * Starts the comparer with an empty list of channels to compare against.
 */
using System.Collections.Generic;
using Data;

namespace ChannelGuide
{
    public partial class ChannelComparer : IComparer<Channel>
    {
        public ChannelComparer()
        {
            m_Channels = new List<Channel>();
        }
    }
}
