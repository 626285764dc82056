/*
 * Adds "Move To" and "Copy To" entries whose drop-downs list channel trees and their folders as
 * destinations. The Move item is built with 1 as its parameter and the Copy item with null. The
 * drop-down builder tells them apart by whether PublicParam is null and passes that flag down to
 * every nested destination item. Picking a destination serializes the current tree's selection to
 * text. For a move, it then deletes the selection from the source without confirmation. Finally it
 * inserts the text at the chosen root or folder.
 */
using System.Collections.Generic;
using static CPC.Loc;
using static CPC.PlatformDepended;
using ChList;
using BaseTypes;
using UIC.AppWindows;
using UIC.LeftSide;
using NoPCL;
using UIC.Managers;
using UIC.PopupDialogs;
using UIC.DialogPanels;
using UIC.MenuModels.PageMenus;
using System;
using UIC.RightSide;
using Providers;
using CPC.Engines;
using UIC.Helpers;
using CPC.Helpers;
using DaldeRix.Skins;
using CPC.UI;
using UIC.MenuModels;

namespace UIC.MenuModels.ChListMenuSubs
{
	class ChMenuCopyTo
	{
		public void Create (UicMenuItemList list, ChList.Node node, EListCaps lc)
		{
			if (node != null)
			{
				if ((lc & EListCaps.Menu_Move) != 0)
				{
					UicMenuItem item = new UicMenuItem(list.OwnerAppWindow, g.GetString("Move To"), null, 1);
					item.OpeningEventProc += ChannelList_Tree_CopyTo_DropDownOpening;
					item.bEnabled = (node != null);
					list.Add(item);
				}
				
				if ((lc & EListCaps.Menu_Copy) != 0)
				{
					UicMenuItem item = new UicMenuItem(list.OwnerAppWindow, g.GetString("Copy To"), null, null);
					item.OpeningEventProc += ChannelList_Tree_CopyTo_DropDownOpening;
					item.bEnabled = (node != null);
					list.Add(item);
				}
			}
		}
		
		static UicMenuItemList ChannelList_Tree_CopyTo_DropDownOpening(UicMenuItem sr)
		{
			UicMenuItemList m = new UicMenuItemList(sr.OwnerAppWindow);

			bool bMove = (sr.PublicParam != null);

			// Only trees whose runtime type is exactly ChannelTree are offered, because subclasses
			// fail the typeof comparison. A tree gets a submenu only when it reports folders for
			// copy-to; otherwise its root is a plain leaf destination.
			for (int i = 0; i < ChList.ChannelList._m.GetTreesList().Count; i++)
			{
				ChList.ChannelTree tree = ChList.ChannelList._m.GetTreesList()[i];
				if (tree.GetType() == typeof(ChList.ChannelTree))
				{
					List<ChList.Node> folders = new List<ChList.Node>();
					tree.Enums_GetFoldersListForCopyTo(folders);
					
					MenuPanelItemCopyTo m2 = new MenuPanelItemCopyTo(sr.OwnerAppWindow, bMove, tree.RootNode);
					if (folders.Count > 0)
					{
						m2.OpeningEventProc += m2.DropDownOpening;	
					}
					m.Add(m2);
				}
			}
			
			return m;
		}
		
		class MenuPanelItemCopyTo : UicMenuItem
		{
			public bool IsMove;
			public ChList.Node DestNode
			{
				get
				{
					return (ChList.Node) this.PublicParam;
				}
				set
				{
					this.Param = value;
				}
			}
			
			public MenuPanelItemCopyTo(AppWindow wnd, bool isMove, ChList.Node node)
				: base(wnd)
			{
				this.Text = node.Text;
				this.Method += DoCopy;
				this.IsMove = isMove;
				this.DestNode = node;
			}

			
			void DoCopy()
			{
				ChList.ChannelTree tree_src = ChList.ChannelList._m.GetCurrentTree();
				// The text is taken before any delete, so a move still has the data to insert.
				string s = tree_src.CopyToText();

				// A root destination inserts at the top of its tree with no parent node. A folder
				// destination inserts under that folder, within the folder's own tree.
				if (DestNode is ChList.ChannelTreeRootNode)
				{
					ChList.ChannelTree tree_dst = ((ChList.ChannelTreeRootNode)DestNode).Tree;
					if (IsMove) tree_src.DeleteSelectedOrList(null,  ChList.ChannelTree.EDeleteChannelsMode.NoConfirmNoSyncNoDeleteReservations);
					tree_dst.InsertFromText(s, null, true);
				}
				else
				{
					ChList.ChannelTree tree_src2 = this.DestNode.ParentChannelTree;

					if (IsMove) tree_src.DeleteSelectedOrList(null,  ChList.ChannelTree.EDeleteChannelsMode.NoConfirmNoSyncNoDeleteReservations);
					tree_src2.InsertFromText(s, this.DestNode, true);
				}
			}
			
			/// <summary>
			/// Lists only the folder children of this destination. Each gets its own submenu only
			/// if it has folders beneath it, so the menu never opens an empty level.
			/// </summary>
			public UicMenuItemList DropDownOpening(UicMenuItem parent)
			{
				UicMenuItemList m = new UicMenuItemList(parent.OwnerAppWindow);

				foreach (Node node in (List<ChList.Node>)DestNode.Nodes)
				{
					if (node.Type == Node.EType.folder)
					{
						MenuPanelItemCopyTo m2 = new MenuPanelItemCopyTo(parent.OwnerAppWindow, IsMove, node);
						if (node.Nodes.Exists(n => n.Type == Node.EType.folder))
							m2.OpeningEventProc += m2.DropDownOpening;
						m.Add(m2);
					}
				}

				return m;
			}

		}
	}
}
