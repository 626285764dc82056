/*
 * Declares a channel comparer whose constructor starts it with an empty m_Channels list.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Core;

namespace Hotkeys
{
    public partial class ChannelComparer : IComparer<Channel>
    {
        public ChannelComparer()
        {
            m_Channels = new System.Collections.Generic.List<Channel>();
        }

    }
}
