/*
 * Flips the adult flag of a channel in the parental-control settings. Execute applies it to the
 * node of the channel currently shown. SwitchAdultStateAndSave is static, so other code can call
 * it with any node.
 */
using System;
using System.Text;
using BaseTypes;
using static CPC.PlatformDepended;
using BaseEngine;
using CPC.Engines.Settings;
using UIC.LeftSide;
using UIC.DialogPanels;
using static CPC.Loc;
using ChList;
using UIC.AppWindows;
using UIC.RightSide;
using UIC.PlatformDepended;
using NoPCL;

namespace UIC.Actions.Items
{
	public class ToggleAdultFlag : BaseAction
	{
		public ToggleAdultFlag()
		{
		}

		public override string GetCaption()
		{
			return g.GetString("Adult");
		}

		public override EAction GetID()
		{
			return EAction.ToggleAdult;
		}

		public override EActionType GetActionType()
		{
			return EActionType.ChangeChannel;
		}

		public override string GetECommandString()
		{
			return "ToggleAdult";
		}

		public override void Execute(ExecuteParam prm)
		{
			BaseTypes.Channel ch = CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel();
			SwitchAdultStateAndSave(ch == null ? null : TreesManager.FindChannelNodeByChannel(ch), true);
		}

		/// <summary>
		/// Returns false only for a null or non-channel node. It returns true even when the toggle
		/// waits behind the password popup and may never run.
		/// </summary>
		public static bool SwitchAdultStateAndSave(ChList.Node node, bool needUpdateChListView)
		{
			if (node == null || node.Type != ChList.Node.EType.Channel)
				return false;

			// With parental control requested, the toggle happens in the popup's OK callback after
			// the password is accepted. The current state is read at that moment from
			// g_ParentControl by channel ID.
			if (ChListOptions.g_ParentControl.IsParentControlRequested())
			{
                DlgPanelInitParams p = new DlgPanelInitParams();
                p.PopupOKEvent = () =>
                {
                    ChListOptions.g_ParentControl.SetChannelAdultChannelState(node.Channel, !ChListOptions.g_ParentControl.IsAdultChannel(node.Channel.m_ID), true);
                    if (needUpdateChListView)
                    {
                        if (ActionsWindow.LeftSideManager != null)
                        {
                            ActionsWindow.LeftSideManager.SendSimpleCommand(UIC.AppWindows.EUICSimpleCommands.RefreshChannelList);
                        }
                    }
                };
				ActionsWindow.RaisePopupDlgPanel(ELeftSideMode.AskPassword, p);
            }
            else//No parent control
            {
                // Without parental control, the current state is read from the channel's own
                // AdultChannel flag, and the inverted value is written at once.
                bool isAdult = node.Channel.IsFlag(EChFlags.AdultChannel);
                ChListOptions.g_ParentControl.SetChannelAdultChannelState(node.Channel, !isAdult, true);
                // The channel list is refreshed only when the caller asks for it and a left-side
                // manager exists.
                if (needUpdateChListView)
                {
                    if (ActionsWindow.LeftSideManager != null)
                        ActionsWindow.LeftSideManager.SendSimpleCommand(EUICSimpleCommands.RefreshChannelList);
                }
            }
			return true;
		}
	}
}
