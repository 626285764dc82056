/*
 * Starts each comparer with an empty channel list.
 */
using System.Collections.Generic;
namespace InputHooks
{
    public partial class ChannelComparer : IComparer<Channel>
    {
        public ChannelComparer()
        {
            m_Channels = new List<Channel>();
        }
    }
}
