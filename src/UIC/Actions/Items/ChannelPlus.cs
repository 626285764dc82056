using System.Collections.Generic;
using ChList;
using CPC.Engines;
using static CPC.Loc;
using static UIC.PlatformDepended.API;

namespace UIC.Actions.Items
{
    /// <summary>
    /// Plays the next channel after the remote-control position; folders are skipped.
    /// </summary>
    public class ChannelPlus : BaseAction
    {
        public ChannelPlus()
        {
            _BindKey_User = MyKeycode.ChannelPlus;
            _RcKey = "CH+";
        }

        public override string GetCaption() { return g.GetString("Action_ChannelUp"); }
        public override EAction GetID() { return EAction.ChannelPlus; }
        public override EActionType GetActionType() { return EActionType.ChangeChannel; }
        public override string GetECommandString() { return ECommandStrings.ChPlus; }

        public static bool IsChannelNode(Node n)
        {
            return n.Type == Node.EType.Channel || n.Type == Node.EType.ChannelProxy;
        }

        /// <summary>
        /// Null for history nodes or without a tree; a proxy is resolved to its node in the source
        /// tree when found.
        /// </summary>
        static Node GetCurrentNode()
        {
            IUIChannelTree mui = ChList.ChannelList._m.m_UiChannelTree;
            ChannelTree tree = mui == null ? null : mui.GetSourceTree();
            if (tree == null) return null;
            bool allChannels;
            Node curr = CPC.Engines.Storage.RemoteControlPosition.GetNode(out allChannels);
            if (curr == null || curr.Type == Node.EType.History) return null;
            if (curr.Type == Node.EType.ChannelProxy)
            {
                Node n = tree.FindChannel(curr.Channel);
                if (n != null) return n;
            }
            return curr;
        }

        /// <summary>
        /// The siblings of the current node, or the search result or all-channels list when that
        /// view is active.
        /// </summary>
        public static List<Node> GetNodesListForUpDownNavigation(out Node current)
        {
            current = GetCurrentNode();
            if (current == null || current.Parent == null) return null;
            List<Node> nodes = current.Parent.Nodes;
            var st = ActionsWindow.ChannelListState;
            if (st.IsSearching)
            {
                Node cur;
                nodes = st.GetCurrentItems(out cur);
            }
            else if (st.IsAllChannels)
                nodes = st.GetAllChannelList();
            return nodes;
        }

        public override void Execute(ExecuteParam prm)
        {
            Node current;
            List<Node> nodes = GetNodesListForUpDownNavigation(out current);
            if (nodes != null)
            {
                int count = nodes.Count;
                int index = nodes.IndexOf(current);
                if (index >= 0)
                {
                    index++;
                    // Cyclic mode visits every other node once; otherwise only the nodes after
                    // the current one.
                    int n = Options.bCyclicMoving ? count : count - index;
                    for (; n > 0; n--, index++)
                    {
                        Node node = nodes[index % count];
                        if (IsChannelNode(node))
                        {
                            Main.SetCurrentChannel(new SetChannelParams(node, false));
                            return;
                        }
                    }
                }
            }
            UiSounds.PlayError();
        }
    }
}
