/*
 * Supplies the current list of channel nodes, and also returns a current node and a current
 * channel tree.
 */
using ChList;
using System.Collections.Generic;

namespace UIC.LeftSide.ChListModel
{
    public interface IChNodesSource
    {
        List<Node> GetCurrentItems(out Node current, out ChannelTree currentTree);
    }
}
