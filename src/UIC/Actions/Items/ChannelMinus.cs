using System.Collections.Generic;
using ChList;
using CPC.Engines;
using static CPC.Loc;
using static UIC.PlatformDepended.API;

namespace UIC.Actions.Items
{
    /// <summary>
    /// Plays the channel before the remote-control position; folders are skipped.
    /// </summary>
    public class ChannelMinus : BaseAction
    {
        public ChannelMinus()
        {
            _BindKey_User = MyKeycode.ChannelMinus;
            _RcKey = "CH-";
        }

        public override string GetCaption() { return g.GetString("Action_ChannelDown"); }
        public override EAction GetID() { return EAction.ChannelMinus; }
        public override EActionType GetActionType() { return EActionType.ChangeChannel; }
        public override string GetECommandString() { return ECommandStrings.ChMinus; }

        public override void Execute(ExecuteParam prm)
        {
            Node current;
            List<Node> nodes = ChannelPlus.GetNodesListForUpDownNavigation(out current);
            if (nodes != null && nodes.Count > 0)
            {
                int count = nodes.Count;
                int index = nodes.IndexOf(current);
                // Non-cyclic mode stops at the first node instead of wrapping.
                int n = Options.bCyclicMoving ? count : index;
                index = index >= 0 ? index - 1 : -1;
                for (; n > 0; n--, index--)
                {
                    Node node = nodes[((index % count) + count) % count];
                    if (ChannelPlus.IsChannelNode(node))
                    {
                        Main.SetCurrentChannel(new SetChannelParams(node, false));
                        return;
                    }
                }
            }
            UiSounds.PlayError();
        }
    }
}
