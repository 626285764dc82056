/*
 * Supplies the channel nodes to list and, through out parameters, the current node and its tree.
 */
using System.Collections.Generic;

namespace UIC.LeftMenuPages.ChListModel
{
  public interface IChNodesSource
  {
    List<ChList.Node> GetCurrentItems(out ChList.Node current, out ChList.ChannelTree currentTree);
  }
}
