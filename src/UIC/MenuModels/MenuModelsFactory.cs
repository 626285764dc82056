/*
 * Builds the item lists for each menu mode and picks their captions. A caller asks CreateMenus3 or
 * GetSubList for a mode. CreateMenus2 first fills in a missing channel node or tree from the
 * current channel list. It then hands the list to that mode's builder, which adds items and may
 * report a selected index through the ref current argument. GetSubList is how a menu item opens
 * its submenu: a stored list is returned as is, otherwise a fresh list is built and the reported
 * index gets the selection logo. GetMenuCaption returns the title for a mode and falls back to the
 * application name.
 */
using BaseEngine;
using BaseTypes;
using ChList;
using CPC;
using CPC.Customization;
using CPC.Engines;
using static CPC.Loc;
using DaldeRix;
using System;
using System.Linq;
using System.Text;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.DialogPanels.TVSourcesDlgPanel;
using UIC.LeftSide;
using UIC.MenuModels.ChListMenuSubs;
using UIC.MenuModels.PageMenus;
using UIC.MenuModels.PlaybackMenusSubs;
using UIC.MenuModels.PopupContextMenus;
using UIC.MenuModels.TopMenus;
using UIC.RightSide.UicVOD;
using UIC.Teletext;
using EMenuMode = UIC.LeftSide.EMenuMode;

namespace UIC.MenuModels {
	public class MenuModelsFactory {

		/// <summary>
		/// The new list is bound to the window, so builders that read list.OwnerAppWindow see that
		/// window. current stays -1 unless the mode's builder reports a selected item.
		/// </summary>
		public static UicMenuItemList CreateMenus3(AppWindow wnd, EMenuMode mode, DlgPanelInitParams item, out int current, bool isGUImenu = false) {
			current = -1;
			UicMenuItemList uicMenuItemList = new UicMenuItemList(wnd);
			CreateMenus2(mode, item, uicMenuItemList, ref current, isGUImenu);
			return uicMenuItemList;
		}

		public static UicMenuItemList GetSubList(UicMenuItem sr, Node currentNode, GraphID graphID) {
            // Items built around a ready list keep it in PublicParam under this mode, so the list
            // is returned without rebuilding and without a selection mark.
            if (sr.ActionSubMenu == EMenuMode.RESERVED_FOR_SUBLIST_IN_PARAM2) {
				return (UicMenuItemList)sr.PublicParam;
			} else {
				int currentIndex = -1;
				DlgPanelInitParams dlgPanelInitParams = new DlgPanelInitParams();
				// The item's own parameter wins and the passed node is only a fallback.
				// UicMenuItem.GetSubMenuList passes null here, so ObjectParam stays null for an
				// item without a parameter.
				dlgPanelInitParams.ObjectParam = ((sr.PublicParam == null) ? currentNode : sr.PublicParam);
				dlgPanelInitParams.GraphID = graphID;
				// Submenus are always built with isGUImenu true, which goes to every builder that
				// takes that flag.
				UicMenuItemList result = MenuModelsFactory.CreateMenus3(sr.OwnerAppWindow, sr.ActionSubMenu, dlgPanelInitParams, out currentIndex, true);
				// Builders that do not track a selection leave currentIndex at -1, so the bounds check
				// keeps the selection mark off in that case and guards against an index past the
				// end.
				if (currentIndex >= 0 && currentIndex < result.Count) {
					result[currentIndex].MenuLogos = UicMenuItem.EMenuLogos.SelectInd;
				}
				return result;
			}
		}

		public static void CreateMenus2(EMenuMode mode, DlgPanelInitParams param, UicMenuItemList list, ref int current, bool isGUImenu = false) {
			// Reset here as well, so a value left from an earlier call never survives into a mode
			// whose builder ignores current.
			current = -1;
			// Context is filled in only when the caller gave neither a node nor a tree. The
			// channel-list modes below get the current tree and TVSourcesRoot gets nothing. Every
			// other mode gets the current node of the owning window's channel list, which builders
			// such as ChannelLongPressMenu and MultiFavoritesList read as param.Node.
			if (param.Node == null && param.ChannelTree == null) {
				switch (mode) {
					case EMenuMode.TVSourcesRoot: break;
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
					default: param.Node = list.OwnerAppWindow.ChannelListState.CurrentNode; break;
				}
			}
			
			// Each case fills the passed list. Modes with no case, and PluginsListMenu, leave it
			// unchanged, and only the cases that pass ref current can move the selection off -1.
			switch (mode) {
				case EMenuMode.MainMenu: PagesRootMenu.CreateMainMenu(list, isGUImenu); break;
				case EMenuMode.TopMainMenu: {
					ELeftSideMode leftSideMode = list.OwnerAppWindow.LeftSideManager.LeftSideMode;
					// The top menu variant depends on both the left and right side modes. The
					// third argument is true for a window other than the main one, and the fourth
					// is true when the left side shows a channel list.
					RootTopMainMenu.ECase @case = RootTopMainMenu.GetCase(leftSideMode, list.OwnerAppWindow.RightSideManager.RightSideMode, list.OwnerAppWindow);
					RootTopMainMenu.Create(list, @case, AppWindowsManager.MainWindow != list.OwnerAppWindow, LeftSideMode.IsChannelList(leftSideMode));
					break;
				}
				case EMenuMode.ChannelContext: GenChannelContextMenu.CreateContextMenu(list, param.GraphID, param.BoolParam, isGUImenu); break;
				case EMenuMode.PluginsListMenu: break;
				case EMenuMode.EpgToolsMenu_ShortList_OnlyForEvent: GenEpgContextMenus.CreateEpgShortListMenu(param, list, isGUImenu); break;
				case EMenuMode.EpgToolsMenu_List: GenEpgContextMenus.CreateEpgListMenu(param, list, isGUImenu); break;
				case EMenuMode.EpgToolsMenu_Grid: GenEpgContextMenus.CreateEpgGridMenu  (param, list, isGUImenu); break;
				case EMenuMode.EpgGridZoom			: GenEpgContextMenus.CreateEpgToolsMenu_Grid_Zoom		(list, isGUImenu); break;
				case EMenuMode.EpgGridStyle			: GenEpgContextMenus.CreateEpgToolsMenu_Style			(list, isGUImenu); break;
				case EMenuMode.ChannelFolderContext				: new FolderContextMenu(!isGUImenu).Create(param, list); break;
				
				case EMenuMode.ChannelLongPressMenu	: GenChannelContextMenu.CreateChannelLongPressMenu(list, param.Node, isGUImenu); break;
				case EMenuMode.ChannelSubStreams	: PlaybackMenusSubsFunctions.CreateChannelStreams	(list, ref current); break;
				case EMenuMode.ChannelSubtitles		: PlaybackMenusSubsFunctions.CreateChannelSubtitles	(list, ref current); break;
				case EMenuMode.EpgLanguage: GenEpgContextMenus.AddEpgLanguagesIfNeed(list); break;
				case EMenuMode.ChannelContext_Edit					: GenChannelContextMenu.CreateChannelContextEditFunctions		(list, isGUImenu, param.Node); break;
				case EMenuMode.ChannelContext_Playback				: GenChannelContextMenu.CreateChannelContextPlaybackFunctions	(list, isGUImenu); break;
				case EMenuMode.WinGraphCodecList					: GenChannelContextMenu.CreateChannelContextWinGraphCodecs		(list); break;
				case EMenuMode.Video2								: PlaybackMenusSubsFunctions.CreateVideoFunctions				(list); break;
				case EMenuMode.Audio								: GenChannelContextMenu.CreateAudioFunctions					(list, ref current, isGUImenu); break;
				case EMenuMode.ChannelList_SortBy				: ChListMenuSubsSort.ChannelList_CreateSortByMenu	(param, list, ref current); break;
				case EMenuMode.ChannelList_GroupBy2				: ChListMenuSubsGroup.CreateGroupByMenu				(param, list, ref current, isGUImenu, param.ObjectParam); break;
				case EMenuMode.ChannelList_LogoStyle			: ChListMenuSubsFunctions.CreateLogoStyleMenu (list, ref current, isGUImenu); break;
				case EMenuMode.ChannelList_Numbers				: ChListMenuSubsNumbers.CreateNumbersMenu				(param, list, isGUImenu); break;
				case EMenuMode.ChannelList_RatioForAll			: PlaybackMenusSubsFunctions.ChannelList_RatioForAll	(param, list, ref current); break;
				case EMenuMode.Fake_TvSources					: ChannelListContextMenu.CreateListOfListsContext (list); break;
				case EMenuMode.ChannelListContext:
				case EMenuMode.HistoryContext:
					// At the channel list root the list-of-lists menu is shown. Otherwise the tree
					// comes from the parameters or the current list, and nothing is added when no
					// tree is found.
					if (list.OwnerAppWindow.ChannelListState.IsRoot) {
						ChannelListContextMenu.CreateListOfListsContext (list);
					} else {
						ChannelTree currentTree = ChListMenuSubsFunctions.GetParamOrCurrentTree(param);
						if (currentTree != null) {
							// This builder returns its own list, whose items are then added to the
							// caller's list.
							UicMenuItemList theList = new ChannelListContextMenu(!isGUImenu).Create(list.OwnerAppWindow, currentTree);
							list.AddList(theList);
						}
					}
				break;
				case EMenuMode.ChannelList_DislikedFunctions	: ChListMenuSubsDislike.DislikedMenu	(param, list, isGUImenu, param.ObjectParam); break;
				case EMenuMode.Ratio				: PlaybackMenusSubsFunctions.CreatoratioListOne		(list, ref current); break;
				case EMenuMode.LetterBox			: PlaybackMenusSubsFunctions.CreateLetterBox		(list, ref current); break;
				case EMenuMode.AudioStreams		: PlaybackMenusSubsFunctions.CreateAudioStreamsList(list, ref current, null, -1); break;
				case EMenuMode.OptionsRoot2			: PagesRootMenu.CreateOptionsRoot(list, isGUImenu); break;
				case EMenuMode.TVSourcesRoot		: TvSourcesRootMenu.Create(list, isGUImenu); break;

				case EMenuMode.CustomSubMenu1: Manager.Current.CreateCustomMenu(list, EMenuMode.CustomSubMenu1); break;
				case EMenuMode.CustomSubMenu2: Manager.Current.CreateCustomMenu(list, EMenuMode.CustomSubMenu2); break;
				case EMenuMode.CustomSubMenu3: Manager.Current.CreateCustomMenu(list, EMenuMode.CustomSubMenu3); break;
				case EMenuMode.MultiFavoritesList: GenChannelContextMenu.CreateMultiFavoritesList(list, param.Node); break;
				case EMenuMode.MultiFavoritesRenameList: ChListMenuSubs.ChMenuFavorites.AddRenameFavoritesList(list, false);break;
				case EMenuMode.TeletextLanguages: TeletextMenu.CreateTeletextLanguagesMenu(list); break;
				// RaiseAction puts the opening item into ParentItem for this mode, so the items
				// stored in its SubList become the new menu.
				case EMenuMode.RESERVED_FOR_SUBLIST_IN_PARAM2: list.AddList(param.ParentItem.SubList); break;

				case EMenuMode.VodMenu: VodMenu.Create(list, true, null, VodMenu.EMenuType.AppHeaderMenu); break;
			}
		}

		/// <summary>
		/// param is read only for the stored-sublist mode. wnd is read only for the folder and
		/// long-press cases, so the other modes do not touch either argument.
		/// </summary>
		public static string GetMenuCaption(EMenuMode menu, UicMenuItem param, AppWindow wnd) {
			switch (menu) {
				// The main menu uses its caption key only on the WPF_WinForms platform and carries
				// the application name elsewhere.
				case EMenuMode.MainMenu			: return (GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.WPF_WinForms) ? g.GetString("Main menu") : Manager.OriginalAppName;
				case EMenuMode.TopMainMenu		: return g.GetString("Main menu");
				case EMenuMode.Ratio: case EMenuMode.ChannelList_RatioForAll: return g.GetString("Ratio");
				case EMenuMode.EpgGridZoom		: return g.GetString("Zoom");
				case EMenuMode.EpgGridStyle		: return g.GetString("StyleOfChannelsWithLogoShort");
				case EMenuMode.LetterBox		: return g.GetString("LetterBox");
				case EMenuMode.OptionsRoot2		: return g.GetString("UI Options");
				case EMenuMode.Fake_TvSources	: return g.GetString("TV Sources");
				case EMenuMode.TVSourcesRoot	: return g.GetString("TV Sources");
				case EMenuMode.ChannelList_SortBy				: return g.GetString("Sort By");
				case EMenuMode.ChannelList_GroupBy2				: return g.GetString("GroupBy");
				case EMenuMode.ChannelList_LogoStyle			: return g.GetString("StyleOfChannelsWithLogo");
				case EMenuMode.ChannelList_Numbers				: return g.GetString("Channel numbers");
				case EMenuMode.ChannelSubStreams				: return g.GetString("Streams");
				case EMenuMode.ChannelSubtitles					: return g.GetString("Subtitles");
				case EMenuMode.EpgLanguage						: return g.GetString("Language");
				case EMenuMode.ChannelContext_Edit				: return g.GetString("Edit");
				case EMenuMode.ChannelContext_Playback			: return g.GetString("Options_Playback");
				case EMenuMode.Video2							: return g.GetString("Options_Video");
				case EMenuMode.Audio							: return g.GetString("Options_Audio");
				case EMenuMode.AudioStreams						: return g.GetString("Audio streams");
				// Win32 platforms show a fixed DirectShow label, others the caption for the media
				// codec list.
				case EMenuMode.WinGraphCodecList				: return GlobalCPC.IsWin32WindowsCpcPlatform? "DirectShow codecs": g.GetString("Media Codec list");
				case EMenuMode.MultiFavoritesList				: return g.GetString("Favorite") + "+";
				case EMenuMode.MultiFavoritesRenameList			: return g.GetString("ListName");

				case EMenuMode.CustomSubMenu1		: 
				case EMenuMode.CustomSubMenu2		: 
				case EMenuMode.CustomSubMenu3		: return Manager.Current.GetCustomMenuCaption(menu);
				
				case EMenuMode.PluginsListMenu		: return g.GetString("Plugins");

				case EMenuMode.ChannelContext: {
					// In screenshot mode the title comes from ScreenShotSamples for the current
					// channel instead of from the channel itself.
					if (GlobalCPC.bScreenShortModeHideCaptions) {
						return ScreenShotSamples.GetChannelName(1, CurrentChannelStore.UI_GetCurrent_Channel ());
					}
					Channel c = CurrentChannelStore.UI_GetCurrent_Channel();
					// Falls back in order to the channel caption, then the playing URI's file name
					// without extension, then the Properties caption. For example, with no channel
					// caption, a URI ending in /clips/news.ts gives news.
					if (c != null && !string.IsNullOrEmpty(c.m_Caption)) return c.m_Caption;
						string uri = CurrentChannelStore.GetUriIfUriMode();

						if (!string.IsNullOrEmpty(uri)) {
						uri = System.IO.Path.GetFileNameWithoutExtension(uri);
						if (!string.IsNullOrEmpty(uri)) {
							return uri;
						}
					}
					return g.GetString("Properties");
				}
				case EMenuMode.EpgToolsMenu_ShortList_OnlyForEvent	: return g.GetString("EPG_Menu");
				case EMenuMode.EpgToolsMenu_List					: return g.GetString("EPG_Menu");
				case EMenuMode.EpgToolsMenu_Grid					: return g.GetString("EPG_Menu");
				case EMenuMode.ChannelListContext:
				case EMenuMode.ListOfChannelList					: return g.GetString("Properties");
				case EMenuMode.ChannelList_DislikedFunctions		: return g.GetString("Disliked files");
				case EMenuMode.TeletextLanguages					: return g.GetString("Language");
				case EMenuMode.ChannelFolderContext: {
					// Titles the folder menu with the nearest tree. That is the current node's
					// text when the node is a tree, else its parent's text when the parent is a
					// tree. It is an empty string otherwise, including when there is no current
					// node.
					Node node = wnd.ChannelListState.CurrentNode;
					if (node == null) return "";
					if (node.Type == Node.EType.Tree) return node.Text;
					if (node.Parent == null) return "";
					return node.Parent.Type == Node.EType.Tree ? node.Parent.Text : "";
				}
				
				case EMenuMode.HistoryContext						: return g.GetString("Properties");
				case EMenuMode.ChannelLongPressMenu					: return wnd.ChannelListState.CurrentNode == null ? "" : wnd.ChannelListState.CurrentNode.Text;
				case EMenuMode.RESERVED_FOR_SUBLIST_IN_PARAM2		: return param.Text;
			}
			// Modes with no case here, such as VodMenu, get the application name.
			return Manager.OriginalAppName;
		}
	}
}
