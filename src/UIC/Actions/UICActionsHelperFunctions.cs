/*
 * Handles the end of a played file when HybridTimeShift reports IsFile2. It closes that file's
 * graph and moves playback to the channel-tree node after the one the playback window shows. If
 * there is no next node, it stops everything. The return value tells the caller whether this path
 * took over.
 */
using BaseEngine;
using CPC;
using CPC.Engines;
using UIC.UIManager;

namespace UIC.Actions
{
    public class UICActionsHelperFunctions
    {
        public static bool DoAfterFinishFile(GraphID graphID)
        {
            if (HybridTimeShift._m.IsFile2)
            {
                var graph = Main.GetGraph(graphID);
                if (graph != null)
                {
                    // Any manual recording bound to the graph is stopped before the graph is
                    // closed.
                    var recId = graph.GetManualRecordProcessID();
                    if (recId != null) recId.Stop();
                    graph.Close();
                }
                ChList.ChannelTree tree = ChList.ChannelList._m.GetCurrentTree();
                var node = UIC.AppWindows.AppWindowsManager.PlaybackWindow.ChannelListState.CurrentNode;
                // The next node is looked up in the current tree. A null current node skips the
                // lookup, and the code falls through to stop-all.
                if (node != null) node = tree.GetGlobalNextNode(node);
                if (node != null)
                {
                    // The channel switch is queued on the UI thread rather than run inline. True
                    // is returned at once, before the switch happens.
                    CpcApi2.Owner.Threads_AlwaysAsyncUIRun(() => Main.SetCurrentChannel(new SetChannelParams(node, false)));
                    return true;
                }
                Main.SetCurrentChannel(SetChannelParams.ParamsForStopAll());
                return true;
            }
            return false;
        }

    }
}
