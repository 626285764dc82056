/*
 * Builds menu item lists for each EMenuMode value and supplies the caption for each mode.
 * CreateMenus3 creates an empty list for a window and passes it to CreateMenus2. CreateMenus2
 * first fills in a missing channel tree or node on the init params, then dispatches on the mode to
 * a builder that fills the list and may report which item is selected. GetSubList is the route by
 * which a menu item opens its submenu: it returns a list already stored on the item, or builds one
 * through CreateMenus3 and marks the reported item with the selection logo. GetMenuCaption maps
 * each mode to its title and falls back to the application name.
 */
using ChList;
using CPC.Customization;
using CPC.Engines;
using System;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.LeftSide;
using UIC.MenuModels.ChListMenuSubs;
using UIC.MenuModels.PageMenus;
using UIC.MenuModels.PlaybackMenusSubs;
using UIC.MenuModels.PopupContextMenus;
using UIC.MenuModels.TopMenus;
using UIC.RightSide.UicVOD;
using UIC.RightSide.WinVideo;

namespace UIC.MenuModels
{
	public class MenuModelsFactory
	{


		/// <summary>
		/// Returns a new list owned by wnd. current comes back as -1 unless the chosen builder
		/// reports a selected index through CreateMenus2's ref parameter. item is passed on and may
		/// be changed in place.
		/// </summary>
		public static UicMenuItemList CreateMenus3(AppWindow wnd, EMenuMode mode, UIC.DialogPanels.DlgPanelInitParams item, out int current, bool isGUImenu = false)
		{
			current = -1;

			UicMenuItemList list = new UicMenuItemList(wnd);
			CreateMenus2(mode, item, list, ref current, isGUImenu);
			return list;
		}

		/// <summary>
		/// sr is the item being opened. currentNode is used as the builder's object parameter only
		/// when sr has no PublicParam. UicMenuItem.GetSubMenuList calls this with a null
		/// currentNode.
		/// </summary>
		public static UicMenuItemList GetSubList(UicMenuItem sr, ChList.Node currentNode, BaseEngine.GraphID graphID)
		{
			UicMenuItemList ret;
			// Items made with the (text, list) constructor already carry their finished list in
			// Param, so nothing is built. The cast assumes Param really holds a UicMenuItemList.
			if (sr.ActionSubMenu == EMenuMode.RESERVED_FOR_SUBLIST_IN_PARAM2)
			{
				ret = (UicMenuItemList)sr.PublicParam;
			}
			else
			{
				int current = -1;

				DlgPanelInitParams param = new DlgPanelInitParams();
				// The item's own parameter takes priority over the node. For example, when called
				// from GetSubMenuList with no PublicParam, ObjectParam ends up null.
				param.ObjectParam = (sr.PublicParam != null) ? sr.PublicParam : currentNode;
				param.GraphID = graphID;
				// Every submenu built here is created in GUI mode, whatever the mode of the parent
				// menu.
				ret = CreateMenus3(sr.OwnerAppWindow, sr.ActionSubMenu, param, out current, isGUImenu: true); // subs as GUI menu
				// Builders that report no selection leave -1, and the upper bound check keeps an
				// index outside the list from being used. For example, current 2 in a five-item
				// list marks the third item.
				if (current >= 0 && current < ret.Count)
				{
					ret[current].MenuLogos = UicMenuItem.EMenuLogos.SelectInd;
				}
			}

			return ret;
		}



		/// <summary>
		/// param is changed in place: ChannelTree or Node may be filled in before dispatch. current
		/// is reset to -1, and only the builders that take it by ref can set it. Only the matched
		/// builder adds items to list.
		/// </summary>
		public static void CreateMenus2(EMenuMode mode, DlgPanelInitParams param, UicMenuItemList list, ref int current, bool isGUImenu = false)
		{
			current = -1;

			// Defaults are filled in only when the caller gave neither a node nor a tree. Modes
			// that work on a whole channel list get the current tree, TVSourcesRoot needs neither,
			// and every other mode gets the window's current channel-list node.
			if (param.Node == null && param.ChannelTree == null)
			{
				switch (mode)
				{
					case EMenuMode.ChannelContext_Edit:
					case EMenuMode.ChannelListContext:
					case EMenuMode.HistoryContext:
					case EMenuMode.ChannelList_RatioForAll:
					case EMenuMode.ChannelList_SortBy:
					case EMenuMode.ChannelList_GroupBy2:
					case EMenuMode.ChannelList_Numbers:
					case EMenuMode.ChannelList_LogoStyle:
					case EMenuMode.ChannelList_DislikedFunctions:
					case EMenuMode.MultiFavoritesList:
					case EMenuMode.Fake_TvSources:
						param.ChannelTree = ChList.ChannelList._m.GetCurrentTree();
						break;
					case EMenuMode.TVSourcesRoot:
						break;
					default:
						param.Node = list.OwnerAppWindow.ChannelListState.CurrentNode;
						break;
				}
			}

			// Modes not listed here, such as None, PluginsListMenu or ListOfChannelList, add
			// nothing and leave current at -1.
			switch (mode)
			{
				case EMenuMode.MainMenu:
					UIC.MenuModels.PageMenus.PagesRootMenu.CreateMainMenu(list, isGUImenu);
					break;

				case EMenuMode.TopMainMenu:
					{
						ELeftSideMode leftMode = list.OwnerAppWindow.LeftSideManager.LeftSideMode;
						// The top menu layout depends on both the left-side and right-side modes.
						// The third argument passed to Create is true when the window is not the
						// main window.
						RootTopMainMenu.ECase e = RootTopMainMenu.GetCase(leftMode, list.OwnerAppWindow.RightSideManager.RightSideMode, list.OwnerAppWindow);
						RootTopMainMenu.Create(list, e, (AppWindowsManager.MainWindow != list.OwnerAppWindow), LeftSideMode.IsChannelList(leftMode));
					}
					break;


				case EMenuMode.ChannelContext:
					UIC.MenuModels.PageMenus.GenChannelContextMenu.CreateContextMenu(list, param.GraphID, param.BoolParam, isGUImenu);
					break;

				case EMenuMode.EpgToolsMenu_ShortList_OnlyForEvent:
					UIC.MenuModels.PageMenus.GenEpgContextMenus.CreateEpgShortListMenu(param, list, isGUImenu);
					break;

				case EMenuMode.EpgToolsMenu_List:
					UIC.MenuModels.PageMenus.GenEpgContextMenus.CreateEpgListMenu(param, list, isGUImenu);
					break;

				case EMenuMode.EpgToolsMenu_Grid:
					UIC.MenuModels.PageMenus.GenEpgContextMenus.CreateEpgGridMenu(param, list, isGUImenu);
					break;

				case EMenuMode.EpgGridZoom:
					UIC.MenuModels.PageMenus.GenEpgContextMenus.CreateEpgToolsMenu_Grid_Zoom(list, isGUImenu);
					break;

				case EMenuMode.EpgGridStyle:
					UIC.MenuModels.PageMenus.GenEpgContextMenus.CreateEpgToolsMenu_Style(list, isGUImenu);
					break;

				case EMenuMode.ChannelFolderContext:
					// The folder menu's constructor receives the inverse of isGUImenu.
					new UIC.MenuModels.PopupContextMenus.FolderContextMenu(!isGUImenu).Create(param, list);
					break;

				case EMenuMode.ChannelLongPressMenu:
					UIC.MenuModels.PageMenus.GenChannelContextMenu.CreateChannelLongPressMenu(list, param.Node, isGUImenu);
					break;


				case EMenuMode.ChannelSubStreams:
					// Playback submenus like this one receive current by ref, so they can report
					// the active stream, ratio or similar entry for GetSubList to mark.
					UIC.MenuModels.PlaybackMenusSubs.PlaybackMenusSubsFunctions.CreateChannelStreams(list, ref current);
					break;

				case EMenuMode.ChannelSubtitles:
					UIC.MenuModels.PlaybackMenusSubs.PlaybackMenusSubsFunctions.CreateChannelSubtitles(list, ref current);
					break;

				case EMenuMode.EpgLanguage:
					UIC.MenuModels.PageMenus.GenEpgContextMenus.AddEpgLanguagesIfNeed(list);
					break;

				case EMenuMode.ChannelContext_Edit:
					UIC.MenuModels.PageMenus.GenChannelContextMenu.CreateChannelContextEditFunctions(list, isGUImenu, param.Node, false);
					break;

				case EMenuMode.ChannelContext_Playback:
					UIC.MenuModels.PageMenus.GenChannelContextMenu.CreateChannelContextPlaybackFunctions(list, isGUImenu);
					break;

				case EMenuMode.WinGraphCodecList:
					UIC.MenuModels.PageMenus.GenChannelContextMenu.CreateChannelContextWinGraphCodecs(list);
					break;

				case EMenuMode.Video2:
					UIC.MenuModels.PlaybackMenusSubs.PlaybackMenusSubsFunctions.CreateVideoFunctions(list);
					break;

				case EMenuMode.Audio:
					UIC.MenuModels.PageMenus.GenChannelContextMenu.CreateAudioFunctions(list, ref current, isGUImenu);
					break;

				case EMenuMode.ChannelList_SortBy:
					UIC.MenuModels.ChListMenuSubs.ChListMenuSubsSort.ChannelList_CreateSortByMenu(param, list, ref current);
					break;

				case EMenuMode.ChannelList_GroupBy2:
					UIC.MenuModels.ChListMenuSubs.ChListMenuSubsGroup.CreateGroupByMenu(param, list, ref current, isGUImenu, param.ObjectParam);
					break;

				case EMenuMode.ChannelList_LogoStyle:
					UIC.MenuModels.ChListMenuSubs.ChListMenuSubsFunctions.CreateLogoStyleMenu(list, ref current, isGUImenu);
					break;

				case EMenuMode.ChannelList_Numbers:
					UIC.MenuModels.ChListMenuSubs.ChListMenuSubsNumbers.CreateNumbersMenu(param, list, isGUImenu);
					break;

				case EMenuMode.ChannelList_RatioForAll:
					UIC.MenuModels.PlaybackMenusSubs.PlaybackMenusSubsFunctions.Channelist_RatioForAlll(param, list, ref current);
					break;

				case EMenuMode.Fake_TvSources:
					UIC.MenuModels.PopupContextMenus.ChannelListContextMenu.CreateListOfListsContext(list);
					break;

				case EMenuMode.ChannelListContext:
				case EMenuMode.HistoryContext:
					// At the root of the channel list, the list-of-lists menu is shown. Below the
					// root, a tree is taken from param or from the current list; if none is found,
					// nothing is added.
					if (list.OwnerAppWindow.ChannelListState.IsRoot)
					{
						UIC.MenuModels.PopupContextMenus.ChannelListContextMenu.CreateListOfListsContext(list);
					}
					else
					{
						ChList.ChannelTree tree = ChListMenuSubsFunctions.GetParamOrCurrentTree(param);
						if (tree != null)
						{
							// The context menu builds its own list, which is then appended to the
							// caller's list. Like the folder menu, it receives the inverse of
							// isGUImenu.
							UicMenuItemList inst = new UIC.MenuModels.PopupContextMenus.ChannelListContextMenu(!isGUImenu).Create(list.OwnerAppWindow, tree);
							list.AddList(inst);
						}
					}
					break;

				case EMenuMode.ChannelList_DislikedFunctions:
					UIC.MenuModels.ChListMenuSubs.ChListMenuSubsDislike.DislikedMenu(param, list, isGUImenu, param.ObjectParam);
					break;


				case EMenuMode.Ratio:
					UIC.MenuModels.PlaybackMenusSubs.PlaybackMenusSubsFunctions.CreatoratioListOne(list, ref current);
					break;

				case EMenuMode.LetterBox:
					UIC.MenuModels.PlaybackMenusSubs.PlaybackMenusSubsFunctions.CreateLetterBox(list, ref current);
					break;

				case EMenuMode.AudioStreams:
					// The extra arguments are passed as null and -1 for this top-level use.
					UIC.MenuModels.PlaybackMenusSubs.PlaybackMenusSubsFunctions.CreateAudioStreamsList(list, ref current, null, -1);
					break;

				case EMenuMode.OptionsRoot2:
					UIC.MenuModels.PageMenus.PagesRootMenu.CreateOptionsRoot(list, isGUImenu);
					break;

				case EMenuMode.TVSourcesRoot:
					UIC.DialogPanels.TVSourcesDlgPanel.TvSourcesRootMenu.Create(list, isGUImenu);
					break;

				case EMenuMode.CustomSubMenu1:
				case EMenuMode.CustomSubMenu2:
				case EMenuMode.CustomSubMenu3:
					// The three custom slots are built by Manager.Current, which also supplies
					// their captions in GetMenuCaption.
					Manager.Current.CreateCustomMenu(list, mode);
					break;

				case EMenuMode.MultiFavoritesList:
					{
						GenChannelContextMenu.CreateMultiFavoritesList(list, param.Node);
					}
					break;

				case EMenuMode.MultiFavoritesRenameList:
					{
						ChMenuFavorites.AddRenameFavoritesList(list, false);
					}
					break;

				case EMenuMode.TeletextLanguages:
					UIC.Teletext.TeletextMenu.CreateTeletextLanguagesMenu(list);
					break;

				case EMenuMode.RESERVED_FOR_SUBLIST_IN_PARAM2:
					// This requires param.ParentItem, which UicMenuItem.RaiseAction sets for this
					// mode. The item's stored SubList is copied into the list.
					list.AddList(param.ParentItem.SubList);
					break;

				case EMenuMode.VodMenu:
					{
						VodMenu.Create(list, true, null, VodMenu.EMenuType.AppHeaderMenu, null);
					}
					break;
			}
		}



		/// <summary>
		/// param is read only for the sublist mode, and wnd only for the folder and long-press
		/// modes.
		/// </summary>
		public static string GetMenuCaption(EMenuMode menu, UicMenuItem param, AppWindow wnd)
		{
			switch( menu )
			{
				case EMenuMode.MainMenu:
					// The main menu is titled with the application name, except on the BooxApp
					// platform, where a translated "Main menu" is used.
					if (GlobalCPC.CpcPlatform != CPCPlatform.BooxApp)
						return Manager.OrigenalAppName;
					else
					return CPC.Loc.g.GetString("Main menu");

				case EMenuMode.TopMainMenu:
					return CPC.Loc.g.GetString("Main menu");

				case EMenuMode.Ratio:
				case EMenuMode.ChannelList_RatioForAll:
					return CPC.Loc.g.GetString("Ratio");

				case EMenuMode.EpgGridZoom:
					return CPC.Loc.g.GetString("Zoom");

				case EMenuMode.EpgGridStyle:
					return CPC.Loc.g.GetString("StyleOfChannelsWithLogoShort");

				case EMenuMode.LetterBox:
					return CPC.Loc.g.GetString("LetterBox");

				case EMenuMode.OptionsRoot2:
					return CPC.Loc.g.GetString("UI Options");

				case EMenuMode.Fake_TvSources:
					return CPC.Loc.g.GetString("TV Sources");

				case EMenuMode.TVSourcesRoot:
					return CPC.Loc.g.GetString("TV Sources");

				case EMenuMode.ChannelList_SortBy:
					return CPC.Loc.g.GetString("Sort By");

				case EMenuMode.ChannelList_GroupBy2:
					return CPC.Loc.g.GetString("GroupBy");

				case EMenuMode.ChannelList_LogoStyle:
					return CPC.Loc.g.GetString("StyleOfChannelsWithLogo");

				case EMenuMode.ChannelList_Numbers:
					return CPC.Loc.g.GetString("Channel numbers");

				case EMenuMode.ChannelSubStreams:
					return CPC.Loc.g.GetString("Streams");

				case EMenuMode.ChannelSubtitles:
					return CPC.Loc.g.GetString("Subtitles");

				case EMenuMode.EpgLanguage:
					return CPC.Loc.g.GetString("Language");

				case EMenuMode.ChannelContext_Edit:
					return CPC.Loc.g.GetString("Edit");

				case EMenuMode.ChannelContext_Playback:
					return CPC.Loc.g.GetString("Options_Playback");

				case EMenuMode.Video2:
					return CPC.Loc.g.GetString("Options_Video");

				case EMenuMode.Audio:
					return CPC.Loc.g.GetString("Options_Audio");

				case EMenuMode.AudioStreams:
					return CPC.Loc.g.GetString("Audio streams");

				case EMenuMode.WinGraphCodecList:
					// On Win32 platforms the caption is a fixed, untranslated string.
					return GlobalCPC.IsWin32WindowsCpcPlatform ? "DirectShow codecs" : CPC.Loc.g.GetString("Media Codec list");
				case EMenuMode.MultiFavoritesList:
					// For example, the translation of "Favorite" followed by "+".
					return CPC.Loc.g.GetString("Favorite") + "+";
				case EMenuMode.MultiFavoritesRenameList:
					return CPC.Loc.g.GetString("ListName");

				case EMenuMode.CustomSubMenu1:
				case EMenuMode.CustomSubMenu2:
				case EMenuMode.CustomSubMenu3:
					return Manager.Current.GetCustomMenuCaption(menu);

				case EMenuMode.PluginsListMenu:
					return CPC.Loc.g.GetString("Plugins");

				case EMenuMode.ChannelContext:
					// In screenshot mode a sample channel name replaces the real one.
					if(GlobalCPC.bScreenShortModeHideCaptions)
					{
						return ScreenShotSamples.GetChannelName(1, CurrentChannelStore.UI_GetCurrent_Channel());	
					}
					// The fallback order is: the channel's caption, then the file name of the URI
					// without its extension (for example "/media/clip.ts" gives "clip"), then
					// "Properties".
					BaseTypes.Channel channel = CurrentChannelStore.UI_GetCurrent_Channel();
					if(channel != null && !string.IsNullOrEmpty(channel.m_Caption))
					{
						return channel.m_Caption;
					}
					string str = CurrentChannelStore.GetUriIfUriMode();
					if(!string.IsNullOrEmpty(str))
					{
						str = System.IO.Path.GetFileNameWithoutExtension(str);
						if(!string.IsNullOrEmpty(str))
						{
							return str;
						}
					}
					return CPC.Loc.g.GetString("Properties");

				case EMenuMode.EpgToolsMenu_ShortList_OnlyForEvent:
					return CPC.Loc.g.GetString("EPG_Menu");

				case EMenuMode.EpgToolsMenu_List:
					return CPC.Loc.g.GetString("EPG_Menu");

				case EMenuMode.EpgToolsMenu_Grid:
					return CPC.Loc.g.GetString("EPG_Menu");

				case EMenuMode.ChannelListContext:
				case EMenuMode.ListOfChannelList:
					return CPC.Loc.g.GetString("Properties");

				case EMenuMode.ChannelList_DislikedFunctions:
					return CPC.Loc.g.GetString("Disliked files");

				case EMenuMode.TeletextLanguages:
					return CPC.Loc.g.GetString("Language");

				case EMenuMode.ChannelFolderContext:
					// If the current node is a category folder, its own text is used; otherwise
					// its parent's text is used if the parent is a category folder; otherwise the
					// caption is empty. For example, a channel inside folder "News" gives "News".
					ChList.Node n = wnd.ChannelListState.CurrentNode;
					if (n == null)
						return "";
					if (n.Type == ChList.Node.EType.CatFolder)
						return n.Text;
					if (n.Parent == null)
						return "";
					if (n.Parent.Type != ChList.Node.EType.CatFolder)
						return "";
					return n.Parent.Text;

				case EMenuMode.HistoryContext:
					return CPC.Loc.g.GetString("Properties");

				case EMenuMode.ChannelLongPressMenu:
					// The caption is the text of the node that was long-pressed, taken from the
					// window's current node.
					if (wnd.ChannelListState.CurrentNode != null)
						return wnd.ChannelListState.CurrentNode.Text;
					return "";

				case EMenuMode.RESERVED_FOR_SUBLIST_IN_PARAM2:
					return param.Text;
			}

			// Modes without a case here, such as None, VodMenu or ChannelLongPressMenu when no
			// node exists, get the application name.
			return Manager.OrigenalAppName;
		}

	}
}
