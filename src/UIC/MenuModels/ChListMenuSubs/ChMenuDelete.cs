/*
 * Adds a "Delete" menu item for a selection of channel-list nodes and runs the delete once the
 * user confirms. MPEG2 channels, selected directly or inside a selected folder, first go to the
 * local-file delete hook. If any hook refuses, nothing is deleted and an error beep sounds.
 * Otherwise, nodes that mirror a source node are swapped for their sources. The owning tree then
 * deletes and saves them, the list is refreshed, and the view either goes back or leaves edit
 * mode.
 */
using System.Collections.Generic;
using ChList;
using BaseTypes;
using UIC.AppWindows;
using UIC.PopupDialogs;
using UIC.LeftSide;
using UIC.RightSide;
using NoPCL;
using UIC.MenuModels.PageMenus;
using System.Text;
using static CPC.Loc;
using CPC.Customization;

namespace UIC.MenuModels.ChListMenuSubs
{
	class ChMenuDelete
	{
		/// <summary>
		/// Names at most four nodes, then appends the total count. Example with six nodes A to F:
		/// A, B, C and D are added while i runs from 0 to 3. At E, i is 4, so the result is "A, B,
		/// C, D, ... 6". An empty list gives an empty string.
		/// </summary>
		static string GetCaption (List <ChList.Node> nodes)
		{
			if (nodes.Count == 0)
				return "";
			
			StringBuilder sb = new StringBuilder();
			int i = 0;
			foreach (ChList.Node node in nodes)
			{
				if (i > 3)
				{
					sb.Append(", ... ");
					sb.Append(nodes.Count);
					break;
				}
				else
				{
					if (sb.Length > 0)
						sb.Append(", ");
					sb.Append(node.Text);
					i++;
				}
			}
			return sb.ToString();
		}

		public static void AddItemIfNeed (UicMenuItemList list, List <ChList.Node> selectedNodes, bool bPage)
		{
			if (Manager.Current.IsHide(BaseCustom.EHideFlags.Menu_DeleteOrProperites))
				return;
			
			if (selectedNodes.Count == 0)
				return;
				
			list.Add(new UicMenuItem(list.OwnerAppWindow, g.GetString("Delete"), () => RaiseMessageBoxForDelete(selectedNodes, list.OwnerAppWindow, bPage)));
		}
		
		public static void RaiseMessageBoxForDelete (List <ChList.Node> selectedNodes, AppWindow OwnerAppWindow, bool bPage)
		{
			string text = string.Format("{0}\n{1}",
			                            g.GetString("Confirmation_Delete"), 
			                            GetCaption(selectedNodes));
			
			MessageBox.ShowMessageBox(g.GetString("Caption_Confirmation"), text,
				delegate
				{
					{
						// Each FILE channel's delete hook can set this false; any false result
						// cancels the whole delete with a beep.
						bool bProca = true, bDone;

						// Reads the first node, so the list must be non-empty; AddItemIfNeed
						// ensures that.
						ChList.ChannelTree currentTreeAndDevice_src = selectedNodes[0].ParentChannelTree;
						foreach (ChList.Node node in selectedNodes)
						{
							switch (node.Type)
							{
								case ChList.Node.EType.channel:
									if (node.Channel.m_TunerType == ETunerTypes.MPEG2)
									{
										Providers.LocalFiles.FileSyncModifier.OnDelete(node.Channel, out bDone);
										bProca &= bDone;
									}
									break;
									
								case ChList.Node.EType.folder:
									foreach (ChList.Node cnode in (List<ChList.Node>)node.Nodes)
									{
										if (cnode.Type == ChList.Node.EType.channel &&
											cnode.Channel.m_TunerType == ETunerTypes.MPEG2)
										{
											Providers.LocalFiles.FileSyncModifier.OnDelete(cnode.Channel, out bDone);
											bProca &= bDone;
										}
									}
									break;
							}
						}
						
						if (bProca && currentTreeAndDevice_src != null)
						{
							// When the first node has a source, the delete targets the source's
							// tree instead. Each node is replaced by its source, and nodes without
							// one are removed, stepping i back so the next node isn't skipped.
							// This edits the caller's list in place.
							Node sel_node = selectedNodes[0].SourceNode;
							
							if (sel_node != null)
							{
								ChList.ChannelTree tree_ch_from = sel_node.ParentChannelTree;
								if (tree_ch_from != null)
								{
									currentTreeAndDevice_src = tree_ch_from;
									for (int i = 0; i < selectedNodes.Count; i++)
									{
										Node srcNode = selectedNodes[i].SourceNode;
										if (srcNode != null)
										{
											selectedNodes [i] = srcNode;
										}
										else
										{
											selectedNodes.RemoveAt(i);
											i--;
										}
									}		
								}
							}
							
							
							currentTreeAndDevice_src.DeleteSelectedOrList(selectedNodes,
								ChList.ChannelTree.EDeleteChannelsMode.NoSync);
							OwnerAppWindow.IUIMainApi_SendSimpleCommand(AppWindows.EUICSimpleCommands.RefreshChannelList);
							currentTreeAndDevice_src.Save(null);
							// Page menus go back a level; other callers just leave edit mode.
							if (bPage)
								OwnerAppWindow.IUIMainApi_Back(AppWindows.EBackType.NormalAndNoCloseMessageBox, ELeftSideDialogButton.OK, false);
							else
								OwnerAppWindow.EditModeManager.Enable(false, null);
						}
						else
						{
							CPC.PlatformDepended.SystemFunctions.ErrorBeep();
						}
					}
				}, OwnerAppWindow);
		}
		
		/// <summary>
		/// Wraps a single node in a list so it passes through the same hide-flag check and
		/// confirmation.
		/// </summary>
		public static void AddDeleteItem (UicMenuItemList list, ChList.Node node)
		{
			if (node == null)
				return;
				
			List <ChList.Node> list2 = new List<ChList.Node>();
			list2.Add(node);
			AddItemIfNeed (list, list2, false);
		}
	}
}
