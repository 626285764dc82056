/*
 * Extends the channel comparer with an initially empty list of channel trees and one shared
 * instance.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Hotkeys
{
    public partial class TreeComparer : ChannelComparer
    {
        public TreeComparer()
        {
            m_TreeList = new System.Collections.Generic.List<ChannelTree>();
        }

        static TreeComparer()
        {
            // The static constructor runs once before first use, so _m is set before any access to
            // it.
            _m = new TreeComparer();
        }
    }
}
