/*
 * Builds and handles the "Adult channel" toggle in channel-list menus. AddItemIfNeed checks the
 * selected nodes with IsAdultNodes. It adds a checkable item only when they hold a non-MPEG2
 * channel, and it records the shown check state in the shared static g_LastAdultValue. Clicking
 * the item inverts that stored value and applies it to every channel gathered by
 * OnAdultChannelClickSet, either at once or after OK in the parent-control dialog. The public
 * overloads toggle a single channel node, asking for the password when parent control is
 * requested, then redisplay and refresh the list.
 */
using System.Collections.Generic;
using static CPC.Loc;
using ChList;
using UIC.LeftSide;
using UIC.RightSide;
using UIC.DialogPanels;
using UIC.Helpers;
using BaseTypes;
using UIC.AppWindows;
using UIC.MenuModels.PageMenus;

namespace UIC.MenuModels.ChListMenuSubs
{
	class ChMenuAdult
	{
		/// <summary>
		/// Holds the check state of the last item built by AddItemIfNeed. The click handler inverts
		/// it, so a click applies the opposite of what the item showed.
		/// </summary>
		static bool g_LastAdultValue;
		enum EAdultNodesState
		{
			NoChannels,
			AnyAdult,
			NoAdult
		};
		/// <summary>
		/// Scans top-level nodes and the direct children of folders only, skipping MPEG2 channels.
		/// It returns AnyAdult at the first flagged channel, NoAdult if some counted channel was
		/// seen, and NoChannels otherwise, including for an empty list. Example: a folder holding
		/// one MPEG2 channel and nothing else gives NoChannels.
		/// </summary>
		static EAdultNodesState IsAdultNodes(List <ChList.Node> nodes)
		{
			bool bAny = false;
			foreach (ChList.Node node in nodes)
			{
				switch (node.Type)
				{
					case ChList.Node.EType.folder:
						foreach (ChList.Node nodeF in (List<ChList.Node>)node.Nodes)
						{	
							if (nodeF.Type == ChList.Node.EType.channel &&
								nodeF.Channel.m_TunerType != ETunerTypes.MPEG2) //no equal!
							{
								bAny = true;
								if (nodeF.Channel.IsFlag(EChFlags.AdultChannel))
									return EAdultNodesState.AnyAdult;
							}
						}
						break;
					case ChList.Node.EType.channel:
						if (node.Channel.m_TunerType != ETunerTypes.MPEG2) //no equal!
						{
							bAny = true;
							if (node.Channel.IsFlag(EChFlags.AdultChannel))
								return EAdultNodesState.AnyAdult;
						}
						break;
				}
			}
			return bAny ? EAdultNodesState.NoAdult : EAdultNodesState.NoChannels;
		}

		public static void AddItemIfNeed (UicMenuItemList list, List <ChList.Node> selectedNodes)
		{
			EAdultNodesState est = IsAdultNodes(selectedNodes);
			if (est != EAdultNodesState.NoChannels)
			{
				UicMenuItem item = new UicMenuItem(list.OwnerAppWindow, g.GetString("Adult channel"), OnAdultChannelClick, selectedNodes);
				item.IsCheckable = true;
				// A mixed selection containing one adult channel shows as checked, so a click
				// clears the flag on all of them.
				item.Checked = g_LastAdultValue = (est == EAdultNodesState.AnyAdult);
				list.Add(item);
			}
		}
		
		static void OnAdultChannelClick(AppWindow wnd, int index, object param)
		{
			// Read before any dialog, so the value is fixed at click time even if OK arrives
			// later.
			bool v = !g_LastAdultValue;

			List<ChList.Node> folder_node = param as List<ChList.Node>;
			if (folder_node == null) return;
				
			if (ChListOptions.g_ParentControl.IsParentControlRequested())
			{
				DlgPanelInitParams initParams = new DlgPanelInitParams();
				// With parent control on, the change waits for OK in the parent-control panel. The
				// edit-mode exit and list display below run straight away.
				initParams.PopupOKEvent = delegate
				{
					OnAdultChannelClickSet(folder_node, v);
				};
				wnd.RaisePopupDlgPanel(ELeftSideMode.ParentControl, initParams);
			}
			else
			{
				OnAdultChannelClickSet(folder_node, v);
			}
				
			wnd.EditModeManager.Enable(false, null);
			MenuPanelFunctions.ShowEpgOrTvChannelList(wnd);
		}
		
		/// <summary>
		/// Collects channels that are selected directly or sit one level inside a selected folder,
		/// then sets them all in a single call.
		/// </summary>
		static void OnAdultChannelClickSet(List <ChList.Node> folders, bool v)
		{
			List <BaseTypes.Channel> channels = new List<Channel>();
			foreach (ChList.Node folder in folders)
			{
				switch (folder.Type)
				{
					case ChList.Node.EType.folder:
						foreach (ChList.Node node in (List<ChList.Node>)folder.Nodes)
						{	
							if (node.Type == ChList.Node.EType.channel)
							{
								channels.Add(node.Channel);
							}
						}
						break;
					case ChList.Node.EType.channel:
						channels.Add(folder.Channel);
						break;
				}
			}
			
			ChListOptions.g_ParentControl.SetChannelAdultChannelsState(channels, v, true);	
		}
		
		public static void OnAdultChannelClick(AppWindow wnd)
		{
			Node node = wnd.ChannelListState.CurrentNode;
			OnAdultChannelClick(wnd, node);
		}
		
		public static void OnAdultChannelClick(AppWindow wnd, Node node)
		{
			if (node == null || node.Type != Node.EType.channel)
				return;
				
			// The password path reads the current state inside the OK handler, through the
			// parent-control store by channel ID, so it uses the state at confirmation time. The
			// direct path reads the channel's own flag.
			if (ChListOptions.g_ParentControl.IsParentControlRequested())
			{
				DlgPanelInitParams initParams = new DlgPanelInitParams();
				initParams.PopupOKEvent = delegate
				{
					ChListOptions.g_ParentControl.SetChannelAdultChannelState(node.Channel,
						!ChListOptions.g_ParentControl.IsAdultChannel(node.Channel.m_ID), true);
						
					MenuPanelFunctions.ShowEpgOrTvChannelList(wnd);
					if (wnd.LeftSideManager != null)
					{
						wnd.LeftSideManager.SendSimpleCommand(AppWindows.EUICSimpleCommands.RefreshChannelList, null);
					}
				};
				wnd.RaisePopupDlgPanel(ELeftSideMode.AskPassword, initParams);
			}
			else
			{
				bool b = node.Channel.IsFlag(EChFlags.AdultChannel);
				ChListOptions.g_ParentControl.SetChannelAdultChannelState(node.Channel, !b, true);
				MenuPanelFunctions.ShowEpgOrTvChannelList(wnd);
				if (wnd.LeftSideManager != null)
					wnd.LeftSideManager.SendSimpleCommand(AppWindows.EUICSimpleCommands.RefreshChannelList, null);
			}
		}
	}

}
