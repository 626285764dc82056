/*
 * Toggles the dislike mark on a channel through ChannelsCountersManager. Execute passes null, so
 * the current UI channel is used.
 */
using System;
using System.Text;
using UIC.PlatformDepended;
using static CPC.Loc;
using CPC.Engines;
using CPC.Engines.Storage;
using CPC.Scheduler;
using ChList;

namespace UIC.Actions.Items
{
    public class ToggleDislike : BaseAction
    {
        public ToggleDislike()
        {
        }

        public override string GetCaption()
        {
            return g.GetString("Dislike");
        }

        public override EAction GetID()
        {
            return EAction.ToggleDislike;
        }

        public override EActionType GetActionType()
        {
            return EActionType.ChangeChannel;
        }

        public override string GetECommandString()
        {
            return "ToggleDislike";
        }

        public override void Execute(ExecuteParam prm)
        {
            SwitchDislikeStateAndSave(null);
        }



        /// <summary>
        /// A null or non-channel node is replaced by the node of the current UI channel. False is
        /// returned when there is no current channel, when no node matches it, or when the switch
        /// reports failure.
        /// </summary>
        public static bool SwitchDislikeStateAndSave(ChList.Node node)
        {

            if (node == null || node.Type != ChList.Node.EType.Channel)
            {
                BaseTypes.Channel ch = CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel();
                if (ch == null) return false;
                node = TreesManager.FindChannelNodeByChannel(ch);
                if (node == null) return false;
            }

            if (!ChannelsCountersManager.SwitchDislikeChannel(node.Channel))
                return false;

            // The channel tree, if one exists, refreshes the node so the new mark is visible.
            IUIChannelTree tr = ChList.ChannelList._m.m_UiChannelTree;
            if (tr != null)
                tr.RefreshDataInNodes(node);

            // When the channel is disliked after the switch, ChannelPlus is executed. Un-disliking
            // a channel does not trigger it.
            if (ChannelsCountersManager.IsDislikeChannel(node.Channel))
            {
                ActionsManager._m.Execute(EAction.ChannelPlus);
            }
            
            return true;
        }
    }
}
