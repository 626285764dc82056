/*
 * Finds the provider behind the current channel tree from the device ID of the tree's first
 * channel. It then asks that provider for update tasks that include a channel list and queues them
 * with TaskManager. A missing or empty tree, or a device with no provider, ends in the error sound
 * and nothing is queued.
 */
using ChList;
using ExchangeHub;
using Providers;
using static CPC.Loc;
using static UIC.PlatformDepended.API;

namespace UIC.Actions.Items
{
    /// <summary>
    /// Queues a channel list update for the source of the current list.
    /// </summary>
    public class UpdateCurrentChannelList : BaseAction
    {
        public override string GetCaption() { return g.GetString("Action_UpdateCurrentChannelList"); }
        public override EAction GetID() { return EAction.UpdateCurrentChannelList; }
        public override EActionType GetActionType() { return EActionType.ChangeChannel; }
        public override string GetECommandString() { return ECommandStrings.UpdateCurrentChannelList; }

        public override void Execute(ExecuteParam prm)
        {
            ChannelTree ct = ChList.ChannelList._m.GetCurrentTree();
            BaseTypes.Channel channel = null;
            // The first channel of the list selects the source to update.
            if (ct != null)
            {
                // The loop stops after the first node, so an empty enumeration leaves channel
                // null.
                foreach (Node node in ct.Enums_GetAllChannelsNodes())
                {
                    channel = node.Channel;
                    break;
                }
            }
            // Only the first channel's m_ID.m_DevID picks the provider, so a mixed tree updates
            // just that device's provider.
            Provider provider = channel == null ? null : ProvidersManager._m.FindProviderForDeviceID(channel.m_ID.m_DevID);
            if (provider == null)
            {
                UiSounds.PlayError();
                return;
            }
            // GetTaskListForProviderUpdate fills rp.Result, which is queued next. bNeedChannelList
            // asks for the channel list as part of the update, and the default force mode is used.
            UpdateProviderRequestParams rp = new UpdateProviderRequestParams(Task.EForceMode.Default);
            rp.bNeedChannelList = true;
            provider.GetTaskListForProviderUpdate(rp);
            TaskManager._m.AddTasks(rp.Result);
        }
    }
}
