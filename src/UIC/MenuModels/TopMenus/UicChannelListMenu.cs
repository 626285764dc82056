/*
 * Builds the channel-list top menu: a lazily filled channel-search submenu, one entry per channel
 * list with the current one marked, and list properties. The search submenu is built on opening,
 * by walking the provider menu tree recursively into nested sub-lists whose leaf items scan a
 * single provider. Selecting a list switches the channel list and shows the TV channel list panel.
 */
using System.Collections.Generic;
using ChList;
using static CPC.PlatformDepended;
using Providers;
using UIC.AppWindows;
using UIC.Managers;
using UIC.MenuModels.ChListMenuSubs;
using UIC.MenuModels.PopupContextMenus;
using UIC.RightSide;

namespace UIC.MenuModels.TopMenus
{
	public partial class UicChannelListMenu
	{
		public virtual UicMenuItemList CreateUicTopMenu(AppWindow wnd)
		{
			var mi = new UicMenuItemList(wnd);

			AddSearch(mi);
			mi.AddSeparatorMark();
			AddListOfLists(mi);
			mi.AddSeparatorMark();
			AddChannelListProperties(mi);
			return mi;
		}

		/// <summary>
		/// Opens a multi-file OS dialog; the chosen names go to OpenFilesManager with a dialog
		/// owner wrapping null.
		/// </summary>
		void OpenFiles()
		{
			PlatformDepended.API.PlatformDialogs.OsOpenMultiFiles("", fnames =>
			{
					OpenFilesManager.Do(new CPC.PEWrapper.DialogOwner(null), fnames);
			});

		}
		

		protected void AddSearch(UicMenuItemList list)
		{
			var mi = new UicMenuItem(list.OwnerAppWindow, CPC.Loc.g.GetString("Channel search"));
			
			// The search submenu is not built here; the handler creates it each time the item
			// opens, from the current provider tree.
			mi.OpeningEventProc += SearchChannelsOpeningEventProc;

			list.Add(mi);
		}

		protected void AddListOfLists(UicMenuItemList list)
		{
			var trees = ChList.ChannelList._m.GetTreesList();
			var ch_tree = ChList.ChannelList._m.GetCurrentTree();

			foreach (ChannelTree tree in trees)
			{
				var mi1 = list.AddProcItem(tree.GetTreeCaption(), () => SelectTree(list.OwnerAppWindow, tree));
				if (tree == ch_tree) mi1.MenuLogos = UicMenuItem.EMenuLogos.SelectInd;
			}
		}



		UicMenuItemList SearchChannelsOpeningEventProc(UicMenuItem parent)
		{
			return SearchChannelsOpeningHelper(parent.OwnerAppWindow, Providers.TvSourcesManager._m.GetMenuTree(Providers.MenuTree.EMode.All, true));
		}

		/// <summary>
		/// Nodes with children become nested sub-lists through recursion, leaves become scan items,
		/// and a separator is placed before each node flagged IsAll.
		/// </summary>
		UicMenuItemList SearchChannelsOpeningHelper(AppWindow wnd, Providers.MenuTree.Item item)
		{
			var list = new UicMenuItemList(wnd);
			
			foreach (Providers.MenuTree.Item ditem in item.Nodes)
			{
				if (ditem.IsAll) list.AddSeparatorMark();
				if (ditem.Nodes.Count > 0)
				{
					list.AddSubList(ditem.GetText(), SearchChannelsOpeningHelper(wnd, ditem));
				}
				else
				{
					var mi1 = list.AddProcItem(ditem.GetText(), () => ScanProvider(ditem.Tag));
				}
			}

			return list;
		}
		
		// A scan-menu item holds the provider to scan.
		void ScanProvider(object tag)
		{
			Provider p = tag as Provider;
			// A tag that is not a Provider is ignored; otherwise a one-element provider list is
			// scanned.
			if (p != null) CPC.CpcApi2.Owner.DoScanProviders(new List<Provider> { p });
		}

		void SelectTree(AppWindow wnd, ChannelTree tree)
		{
			// The tree is selected by its parameter file name before the channel list panel is
			// shown.
			ChList.ChannelList._m.SelectList(tree.Parameters.m_FileName, false);
			MenuPanelFunctions.ShowTvChannelList(wnd);
		}

		public static void AddChannelListProperties(UicMenuItemList list)
		{
			// Свойства
			var itree = ChList.ChannelList._m.GetCurrentTree();
			var itm = list.AddProcItem(CPC.Loc.g.GetString("List properties"), () => ShowListProperties(list.OwnerAppWindow, itree));
			ChList.Tree.EGroupType[] groups;
			// With no current tree the caps are 0, so the properties item is disabled.
			ChList.EListCaps lc = (itree == null) ? 0 : itree.Info_GetCaps(null, false, out groups);
			itm.bEnabled = (lc & ChList.EListCaps.Properties) != 0;
		}
		internal static void ShowListProperties(AppWindow wnd, ChannelTree tree)
		{
			DialogPanels.DlgPanelInitParams args =
				new DialogPanels.DlgPanelInitParams() { ObjectParam = tree };
			
			// The tree is handed to the properties panel through ObjectParam; the right side is
			// left unchanged.
			wnd.IUIMainApi_SwitchMode(UIC.LeftSide.ELeftSideMode.ChannelList_Properties,
				UIC.RightSide.ERightSideMode.NoChange, args);
		}


		protected virtual void AddEditorItem(UicMenuItemList list)
		{
		}

	}
}
