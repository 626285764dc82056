/*
 * Starts each tree comparer with an empty tree-view list, and a static constructor creates the
 * shared Instance once.
 */
using System.Collections.Generic;

namespace InputHooks
{
    public partial class TreeChannelComparer : ChannelComparer
    {
        public TreeChannelComparer ()
        {
            m_TreeList = new List<TreeViewHost>();
        }
        static TreeChannelComparer ()
        {
            Instance = new TreeChannelComparer();
        }
    }
}
