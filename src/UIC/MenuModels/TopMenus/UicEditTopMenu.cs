/*
 * Builds the edit menu for a channel-list node from the list caps. It adds favorites, adult flag
 * and rename, then platform-specific editing (copy/paste and New on iOS, dislike and delete
 * elsewhere), grouping and sorting, numbering, undo/redo, undelete, find, and properties. Most
 * items appear only when the matching EListCaps bit is set, and several are disabled rather than
 * hidden when no node is given.
 */
using System;
using System.Collections.Generic;
using UIC.AppWindows;
using UIC.LeftSide;
using UIC.MenuModels.ChListMenuSubs;
using UIC.MenuModels.PopupContextMenus;
using UIC.RightSide;

namespace UIC.MenuModels.TopMenus
{
	public class UicEditTopMenu
	{
		public virtual UicMenuItemList Create(
			AppWindow wnd, ChList.EListCaps lc,
			ChList.Tree.EGroupType[] groups, ChList.ChannelTree tree, bool isMarkMode, ChList.Node node)
		{
			UicMenuItemList list = new UicMenuItemList(wnd);

			// Only a Data node supplies a channel; group nodes and null leave ch null, which hides
			// the adult item.
			BaseTypes.Channel ch = node != null && node.Type == ChList.Node.EType.Data ? node.Channel : null;

			var nl = new List<ChList.Node>();
			if (node != null) nl.Add(node);
			// The favorites section receives an empty node list when no node is given.
			new ChMenuFavorites().Create(list, tree, nl, lc, false);
	
			if (ch != null && ch.m_TunerType != BaseTypes.ETunerTypes.IPTV)
			{
				list.AddProcItem(CPC.Loc.g.GetString("Adult channel"),
					() => ChMenuAdult.OnAdultChannelClick(list.OwnerAppWindow, node)).SetChecked(ch.IsFlag(BaseTypes.EChFlags.AdultChannel));
			}
			if ((lc & ChList.EListCaps.Rename) != 0)
			{
				var mi = list.AddMenuHotkeyAction(Actions.MenuHotKeysActions.Shortcuts.Rename);
				// Rename stays visible but disabled without a node.
				if (mi != null)
					mi.bEnabled = (node != null);
			}

			
			
			list.AddSeparatorMark();

			bool bUseFind = false;

			if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Ios)
			{
				ChListMenuSubsFunctions.AddCopyPasteSelectAll(list, node, lc);
				list.AddSeparatorMark();


				// место для "Новый"
				if ((lc & ChList.EListCaps.Append) != 0) AddNew(list);
			}
			else
			{
				ChListMenuSubsDislike.AddDislikeItem(list, node);
				ChMenuDelete.AddDeleteItem(list, node);
				// The non-iOS path marks Find as already provided, so only FindNext is added
				// later; on iOS both Find and FindNext are added.
				bUseFind = true;
			}


			list.AddSeparatorMark();

			var ediManager = new ChannelListContextMenu(false);
			ediManager.AddGroupAndSort(list, tree, lc, groups);

			if ((lc & ChList.EListCaps.SetNum) != 0)
			{
				list.Add(new UicMenuItem(list.OwnerAppWindow, EMenuMode.ChannelList_Numbers, null));
			}


			if (tree != null)
			{
				if ((lc & ChList.EListCaps.Undo) != 0)
				{
					list.AddSeparatorMark();
					var ihotkey = list.AddMenuHotkeyAction(Actions.MenuHotKeysActions.Shortcuts.Undo);
					if (ihotkey != null)
					{
						// Redo is added only when the Undo item was created, and each is enabled
						// from the tree's history state.
						ihotkey.bEnabled = tree.m_History.IsPossibleUndo();
						list.AddMenuHotkeyAction(Actions.MenuHotKeysActions.Shortcuts.Redo).bEnabled = tree.m_History.IsPossibleRedo();
					}
				}

				// Получить список удаленных каналов
				var dchs = tree.DeletedChannels.GetDeletedChannels();

				// Если список не пустой, то появляется пункт
				if (dchs != null && dchs.Count > 0)
				{
					if ((lc & ChList.EListCaps.Undelete) != 0)
						list.AddProcItem(CPC.Loc.g.GetString("Undelete"), () => list.OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.ChannelList_Undelete,
									ERightSideMode.NoChange, new DialogPanels.DlgPanelInitParams()));
				}
				
				list.AddSeparatorMark();


				if (!bUseFind) list.AddMenuHotkeyAction(Actions.MenuHotKeysActions.Shortcuts.Find);

				list.AddMenuHotkeyAction(Actions.MenuHotKeysActions.Shortcuts.FindNext);
			}
			
			list.AddSeparatorMark();
			list.AddProcItemEnable(CPC.Loc.g.GetString("Properties"), () => ChListMenuSubsFunctions.ShowChannelPropertiesDialog(list.OwnerAppWindow, node), (lc & ChList.EListCaps.ChannelProperties) != 0);

			// In EPG mode the edit-list and list-properties items are omitted; list properties use
			// the current tree, not the tree argument.
			if (!list.OwnerAppWindow.ChannelListState.bEpgMode)
			{
				ChListMenuSubsFunctions.AddEditListItem(list);
				list.AddProcItemEnable(CPC.Loc.g.GetString("List properties"), () => UicChannelListMenu.ShowListProperties(list.OwnerAppWindow, ChList.ChannelList._m.GetCurrentTree()), (lc & ChList.EListCaps.Properties) != 0);
			}


			return list;
		}

		protected virtual void AddNew(UicMenuItemList list)
		{
			list.AddProcItem(UicHelpMenu.PLoc.GetString("MF_MM_Edit_New"), () => list.OwnerAppWindow.RaisePopupDlgPanel(ELeftSideMode.OpenURL, new DialogPanels.DlgPanelInitParams()));
		}
	}
}
