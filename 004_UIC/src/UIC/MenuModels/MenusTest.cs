/*
 * Exercises the menu builders by creating each top-menu case and several context menus for the
 * main window, then recursively opening every submenu. The built lists are not inspected
 * afterwards.
 */
using ChList;
using UIC.AppWindows;
using UIC.MenuModels.PageMenus;
using UIC.MenuModels.PopupContextMenus;
using UIC.MenuModels.TopMenus;


namespace UIC.MenuModels
{
	class MenusTest
	{
		public void CreateAll()
		{
			AppWindow wnd = AppWindowsManager.MainWindow;
			UicMenuItemList list = new UicMenuItemList(wnd);

			// The same list is passed to each RootTopMainMenu case before it is walked.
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
			
			// The context menus are built with both flag values and with null trees and nodes, to
			// cover those branches.
			list = new ChannelListContextMenu(true).Create(wnd, ChannelList._m.GetCurrentTree());
			CreateSubMenus(list);
			
			list = new ChannelListContextMenu(false).Create(wnd, ChannelList._m.GetCurrentTree());
			CreateSubMenus(list);
			
			list = new ChannelListContextMenu(false).Create(wnd, null);
			CreateSubMenus(list);
			
			list = new ChannelContextMenu(false).Create(wnd, (Node)null);
			CreateSubMenus(list);
			
			list = new ChannelContextMenu(true).Create(wnd, wnd.ChannelListState.CurrentNode);
			CreateSubMenus(list);
			
			list = new ChannelContextMenu(false).Create(wnd, wnd.ChannelListState.CurrentNode);
			CreateSubMenus(list);
			
			// The list from the last context menu is reused here, so it is cleared before the EPG
			// builders fill it.
			list.Clear();
			GenEpgContextMenus.CreateEpgListMenu(new UIC.DialogPanels.DlgPanelInitParams(), list, false);
			CreateSubMenus(list);

			list.Clear();
			GenEpgContextMenus.CreateEpgListMenu(new UIC.DialogPanels.DlgPanelInitParams(), list, true);
			CreateSubMenus(list);

			list.Clear();
			GenEpgContextMenus.CreateEpgGridMenu(new UIC.DialogPanels.DlgPanelInitParams(), list, false);
			CreateSubMenus(list);
			
			list.Clear();
			GenEpgContextMenus.CreateEpgGridMenu(new UIC.DialogPanels.DlgPanelInitParams(), list, true);
			CreateSubMenus(list);
		}
		
		/// <summary>
		/// Walks the tree depth-first and stops at items whose GetSubMenuList returns null.
		/// </summary>
		private void CreateSubMenus(UicMenuItemList list)
		{
			foreach(UicMenuItem item in list)
			{
				UicMenuItemList sublist = item.GetSubMenuList(BaseEngine.GraphID.Current());
				if (sublist != null)
				{
					CreateSubMenus(sublist);
				}
			}
		}
	}
}
