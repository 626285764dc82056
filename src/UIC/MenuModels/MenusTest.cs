/*
 * Builds each top menu variant, the channel list and channel context menus, and the EPG list and
 * grid menus on the main window. It then walks every item's submenu recursively, so each reachable
 * submenu builder runs.
 */
using BaseEngine;
using BaseTypes;
using ChList;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.LeftSide;
using UIC.MenuModels.PageMenus;
using UIC.MenuModels.PopupContextMenus;
using UIC.MenuModels.TopMenus;
using UIC.RightSide.UicVOD;

namespace UIC.MenuModels {
	class MenusTest {
		public void CreateAll() {
			AppWindow wnd = AppWindowsManager.MainWindow;
			UicMenuItemList list = new UicMenuItemList(wnd);
			RootTopMainMenu.Create(list, RootTopMainMenu.ECase.Guide, false, true);
			CreateSubMenus(list);
			RootTopMainMenu.Create(list, RootTopMainMenu.ECase.Teletext, false, true);
			CreateSubMenus(list);
			RootTopMainMenu.Create(list, RootTopMainMenu.ECase.Options, false, true);
			CreateSubMenus(list);
			RootTopMainMenu.Create(list, RootTopMainMenu.ECase.VOD, false, true);
			CreateSubMenus(list);
			RootTopMainMenu.Create(list, RootTopMainMenu.ECase.Playback, false, true);
			CreateSubMenus(list);
			list = (new ChannelListContextMenu(true)).Create(wnd, ChList.ChannelList._m.GetCurrentTree ());
			CreateSubMenus(list);
			list = (new ChannelListContextMenu(false)).Create(wnd, ChList.ChannelList._m.GetCurrentTree ());
			CreateSubMenus(list);
			// A null tree here, and a null node below, run the context menu builders without a
			// channel selection.
			list = (new ChannelListContextMenu(false)).Create(wnd, null);
			CreateSubMenus(list);

			list = (new ChannelContextMenu(false)).Create(wnd, (Node)null);
			CreateSubMenus(list);

			list = (new ChannelContextMenu(true)).Create(wnd, wnd.ChannelListState.CurrentNode);
			CreateSubMenus(list);
			list = (new ChannelContextMenu(false)).Create(wnd, wnd.ChannelListState.CurrentNode);
			CreateSubMenus(list);
			// The EPG builders fill the list passed to them, so it is cleared first and the walk
			// covers only their items.
			list.Clear();
			GenEpgContextMenus.CreateEpgListMenu(new DlgPanelInitParams(), list, false);
			CreateSubMenus(list);
			list.Clear();
			GenEpgContextMenus.CreateEpgListMenu(new DlgPanelInitParams(), list, true);
			CreateSubMenus(list);
			list.Clear();
			GenEpgContextMenus.CreateEpgGridMenu(new DlgPanelInitParams(), list, false);
			CreateSubMenus(list);
			list.Clear();
			GenEpgContextMenus.CreateEpgGridMenu(new DlgPanelInitParams(), list, true);
			CreateSubMenus(list);
		}

		private void CreateSubMenus(UicMenuItemList list) {
			foreach (UicMenuItem item in list) {
				// Recursion ends only where GetSubMenuList returns null, meaning items with
				// neither an opening handler nor a submenu mode. Stored sublists and factory-built
				// lists are walked alike.
				UicMenuItemList subList = item.GetSubMenuList(GraphID.Current(), true);
				if (subList != null) CreateSubMenus(subList);
			}
		}
	}
}
