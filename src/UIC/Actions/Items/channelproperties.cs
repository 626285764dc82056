/*
 * Opens the channel properties popup for the channel the UI currently shows. The user key defaults
 * to C, and the action does nothing when there is no current channel.
 */
using BaseEngine;
using ChList;
using CPC.Engines;
using System.Windows.Forms;
using static CPC.PlatformDepended;
using CPC.Engines.Storage;
using UIC.PlatformDepended;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.LeftSide;

namespace UIC.Actions.Items
{
    public class ChannelProperties : BaseAction
    {
        public ChannelProperties()
        {
            _BindKey_User = MyKeycode.C;
        }

        public override string GetCaption()
        {
            return CPC.Loc.g.GetString("Properties");
        }

        public override EAction GetID()
        {
            return EAction.ChannelProperties;
        }

        public override EActionType GetActionType()
        {
            return EActionType.ChangeChannel;
        }

        public override string GetECommandString()
        {
            return "PIP";
        }

        public override void Execute(ExecuteParam prm)
        {
            DlgPanelInitParams p = new DlgPanelInitParams();
            BaseTypes.Channel channel = CurrentChannelStore.UI_GetCurrent_Channel();
            if (channel == null)
                return;
                // The channel-list entry with the same ID is preferred, and the current channel
                // object is the fallback when the list has no match. ObjectParam can therefore
                // hold either type, and the dialog has to accept both.
                var chSet = ChList.ChannelList._m.FindChannel(channel.m_ID);
            p.ObjectParam = (chSet != null) ? (object)chSet : channel;
            p.BoolParam = false;
            ActionsWindow.RaisePopupDlgPanel(ELeftSideMode.ChannelProperties, p);
         }
    }
}
