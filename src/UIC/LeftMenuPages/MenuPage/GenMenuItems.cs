using UIC.MenuModels;
using UIC.AppWindows;
#if !STATIC_PCL_CPC
using CPC.Customization;

#endif
using UIC.MenuModels.PageMenus;
using UIC.MenuModels.PopupContextMenus;
using BaseTypes;
using CultureItems = UIC.MenuModels.PopupContextMenus.ChListMenuSubs.ChListMenuSubsSort.CultureItems;
using ChList;
using UIC.Teletext;
using UIC.MenuModels.PopupContextMenus.ChMenuSubs;
using UIC.MenuModels.PopupContextMenus.ChListMenuSubs;
using UIC.MenuModels.PopupContextMenus.PlaybackMenusSubs;
using UIC.UIElementModels;
using Loc = CPC.Loc.g;
using System.IO;
using BaseEngine;

namespace UIC.LeftMenuPages.MenuPage
{
	public class GenMenuItems
	{
		public static UicMenuItemList CreateMenus3(AppWindow wnd, EMenuMode mode, MenuPanelInitParams item, out int current, bool isGUImenu = false)
		{
			current = -1;
			UicMenuItemList result = new UicMenuItemList(wnd);
			CreateMenus2(mode, item, result, ref current, isGUImenu);

			return result;
		}

		public static UicMenuItemList GetSubList(UicMenuItem sr, Node currentNode, BaseEngine.GraphID graphID)
		{

			UicMenuItemList list;
			if (sr.ActionSubMenu == EMenuMode.RESERVED_FOR_SUBLIST_IN_PARAM2)
			{
				list = (UicMenuItemList)sr.PublicParam;
			}
			else
			{
				int current = -1;

				MenuPanelInitParams panelParams = new MenuPanelInitParams();
				panelParams.ObjectParam = sr.PublicParam ?? currentNode;
				panelParams.GraphID = graphID;

				list = CreateMenus3(sr.OwnerAppWindow, sr.ActionSubMenu, panelParams, out current, true);
				if (current >= 0 && current < list.Count)
				{
					list[current].MenuLogos = UicMenuItem.EMenuLogos.SelectInd;
				}
			}

			return list;
		}

		public static void CreateMenus2(EMenuMode mode, MenuPanelInitParams param, UicMenuItemList list, ref int current, bool isGUImenu = false)
		{
			current = -1;

			if (param.Node == null && param.ChannelTree == null)
				param.Node = list.OwnerAppWindow.UIChListState.CurrentNode;

			switch (mode)
			{
				case EMenuMode.MainMenu:
					PagesRootMenu.CreateMainMenu(list, isGUImenu);
					break;
				case EMenuMode.ChannelContext:
					GenChannelContextMenu.CreateContextMenu(list, param.GraphID, param.BoolParam, isGUImenu);
					break;
				case EMenuMode.EpgToolsMenu_ShortList_OnlyForEvent:
					GenEpgContextMenus.CreateEpgShortListMenu(param, list, isGUImenu);
					break;
				case EMenuMode.EpgToolsMenu_List:
					GenEpgContextMenus.CreateEpgListMenu(param, list, isGUImenu);
					break;
				case EMenuMode.EpgToolsMenu_Grid:
					GenEpgContextMenus.CreateEpgGridMenu(param, list, isGUImenu);
					break;
				case EMenuMode.EpgGridZoom:
					GenEpgContextMenus.CreateEpgToolsMenu_Grid_Zoom(list, isGUImenu);
					break;
				case EMenuMode.EpgGridStyle:
					GenEpgContextMenus.CreateEpgToolsMenu_Style(list, isGUImenu);
					break;
				case EMenuMode.ChannelFolderContext:
					new FolderContextMenu(!isGUImenu).Create(param, list);
					break;
				case EMenuMode.HistoryContext:
					PagesRootMenu.CreateHistoryContext(list);
					break;
				case EMenuMode.ChannelLongPressMenu:
					GenChannelContextMenu.CreateChannelLongPressMenu(list, param.Node, isGUImenu);
					break;
				case EMenuMode.ChannelSubStreams:
					PlaybackMenusSubsFunctions.CreateChannelStreams(list, ref current);
					break;
				case EMenuMode.ChannelSubtitles:
					PlaybackMenusSubsFunctions.CreateChannelSubtitles(list, ref current);
					break;
				case EMenuMode.EpgLanguage:
					GenEpgContextMenus.AddEpgLanguagesIfNeed(list);
					break;
				case EMenuMode.ChannelContext_Edit:
					GenChannelContextMenu.CreateChannelContextEditFunctions(list, isGUImenu, param.Node, isFromTool: false);
					break;
				case EMenuMode.ChannelContext_Playback:
					GenChannelContextMenu.CreateChannelContextPlaybackFunctions(list, isGUImenu);
					break;
				case EMenuMode.WinGraphCodecList:
					GenChannelContextMenu.CreateChannelContextWinGraphCodecs(list);
					break;
				case EMenuMode.Video2:
					PlaybackMenusSubsFunctions.CreateVideoFunctions(list);
					break;
				case EMenuMode.Audio:
					GenChannelContextMenu.CreateAudioFunctions(list, ref current, isGUImenu);
					break;
				case EMenuMode.ChannelList_SortBy:
					ChListMenuSubsSort.ChannelList_CreateSortByMenu(param, list, ref current);
					break;
				case EMenuMode.ChannelList_GroupBy2:
					ChListMenuSubsGroup.CreateGroupByMenu(param, list, ref current, isGUImenu, param.ObjectParam);
					break;
				case EMenuMode.ChannelList_LogoStyle:
					ChListMenuSubsFunctions.CreateLogoStyleMenu(list, ref current, isGUImenu);
					break;
				case EMenuMode.ChannelList_Numbers:
					ChListMenuSubsNumbers.CreateNumbersMenu(param, list, isGUImenu);
					break;
				case EMenuMode.ChannelList_RatioForAll:
					PlaybackMenusSubsFunctions.Channelist_RatioForAlll(param, list, ref current);
					break;
				case EMenuMode.ChannelListContext:
					{
						ChannelTree tree = ChListMenuSubsFunctions.GetParamOrCurrentTree(param);
						if (tree == null)
							break;

						var listForAdd = new ChannelListContextMenu(isFromToolBar: true).Create(list.OwnerAppWindow, tree);
						list.AddList(listForAdd);
					}
					break;
				case EMenuMode.ChannelList_DislikedFunctions:
					GenListContextMenu.ChannelList_DislikedMenu(param, list, isGUImenu, param.ObjectParam);
					break;
				case EMenuMode.Ratio:
					PlaybackMenusSubsFunctions.CreatoratioListOne(list, ref current);
					break;
				case EMenuMode.LetterBox:
					PlaybackMenusSubsFunctions.CreateLetterBox(list, ref current);
					break;
				case EMenuMode.AudioStreams:
					PlaybackMenusSubsFunctions.CreateAudioStreamsList(list, ref current, null, -1);
					break;
				case EMenuMode.OptionsRoot:
					PagesRootMenu.CreateOptionsRoot(list, isGUImenu);
					break;
				case EMenuMode.CustomSubMenu1:
				case EMenuMode.CustomSubMenu2:
				case EMenuMode.CustomSubMenu3:
					{
						Manager.Current.CreateCustomMenu(list, mode);
						break;
					}
				case EMenuMode.MultiFavoritesList:
					GenChannelContextMenu.CreateMultiFavoritesList(list, param.Node);
					break;
				case EMenuMode.MultiFavoritesRenameList:
					ChMenuFavorites.AddRenameFavoritesList(list, false);
					break;
				case EMenuMode.TeletextLanguages:
					TeletextMenu.CreateTeletextLanguagesMenu(list);
					break;
				case EMenuMode.RESERVED_FOR_SUBLIST_IN_PARAM2:
					list.AddList(param.ParentItem.SubList);
					break;
				case EMenuMode.PluginsListMenu:
					break;
			}
		}


		public static string GetMenuCaption(EMenuMode menu, UicMenuItem param, AppWindow wnd)
		{
			switch (menu)
			{
				case EMenuMode.MainMenu:
					if (GlobalCPC.CpcPlatform != ClientPlatform.MagicBoxs)
						return Manager.OrigenalAppName;
					else
						return Loc.GetString("Main menu");

				case EMenuMode.Ratio:
				case EMenuMode.ChannelList_RatioForAll:
					return Loc.GetString("Ratio");

				case EMenuMode.EpgGridZoom:
					return Loc.GetString("Zoom");

				case EMenuMode.EpgGridStyle:
					return Loc.GetString("StyleOfChannelsWithLogoShort");

				case EMenuMode.LetterBox:
					return Loc.GetString("LetterBox");

				case EMenuMode.OptionsRoot:
					return Loc.GetString("UI Options");

				case EMenuMode.ChannelList_SortBy:
					return Loc.GetString("Sort By");

				case EMenuMode.ChannelList_GroupBy2:
					return Loc.GetString("GroupBy");

				case EMenuMode.ChannelList_LogoStyle:
					return Loc.GetString("StyleOfChannelsWithLogo");

				case EMenuMode.ChannelList_Numbers:
					return Loc.GetString("Channel numbers");

				case EMenuMode.ChannelSubStreams:
					return Loc.GetString("Streams");

				case EMenuMode.ChannelSubtitles:
					return Loc.GetString("Subtitles");

				case EMenuMode.EpgLanguage:
					return Loc.GetString("Language");

				case EMenuMode.ChannelContext_Edit:
					return Loc.GetString("Edit");

				case EMenuMode.ChannelContext_Playback:
					return Loc.GetString("Options_Playback");

				case EMenuMode.Video2:
					return Loc.GetString("Options_Video");

				case EMenuMode.Audio:
					return Loc.GetString("Options_Audio");

				case EMenuMode.AudioStreams:
					return Loc.GetString("Audio streams");

				case EMenuMode.WinGraphCodecList:
					if (GlobalCPC.IsWin32WindowsCpcPlatform)
						return "DirectShow codecs";
					else
						return Loc.GetString("Media Codec list");

				case EMenuMode.MultiFavoritesList:
					return Loc.GetString("Favorite") + "+";

				case EMenuMode.MultiFavoritesRenameList:
					return Loc.GetString("ListName");

				case EMenuMode.CustomSubMenu1:
				case EMenuMode.CustomSubMenu2:
				case EMenuMode.CustomSubMenu3:
					return Manager.Current.GetCustomMenuCaption(menu);

				case EMenuMode.PluginsListMenu:
					return Loc.GetString("Plugins");

				case EMenuMode.ChannelContext:
					if (GlobalCPC.bScreenShortModeHideCaptions)
						return ScreenShotSamples.GetChannelName(1, CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel());
					else
					{
						Channel ch = CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel();

						if (ch != null)
						{
							if (!string.IsNullOrEmpty(ch.m_Caption))
								return ch.m_Caption;
						}

						string s = CPC.Engines.CurrentChannelStore.GetUriIfUriMode();
						if (!string.IsNullOrEmpty(s))
						{
							s = System.IO.Path.GetFileNameWithoutExtension(s);
							if (!string.IsNullOrEmpty(s))
								return  s;
						}
					}
					return Loc.GetString("Properties");

				case EMenuMode.EpgToolsMenu_ShortList_OnlyForEvent:
					return Loc.GetString("EPG_Menu");
				case EMenuMode.EpgToolsMenu_List:
					return Loc.GetString("EPG_Menu");
				case EMenuMode.EpgToolsMenu_Grid:
					return Loc.GetString("EPG_Menu");
				case EMenuMode.ChannelListContext:
					return Loc.GetString("Properties");
				case EMenuMode.ChannelList_DislikedFunctions:
					return Loc.GetString("Disliked files");
				case EMenuMode.TeletextLanguages:
					return Loc.GetString("Language");

				case EMenuMode.ChannelFolderContext:
					{
						Node node = wnd.UIChListState.CurrentNode;

						if (node == null)
							return "";

						if (node.Type == Node.EType.ChannelList)
							return node.Text;

						if (node.Parent == null)
							return "";

						if (node.Parent.Type == Node.EType.ChannelList)
							return node.Parent.Text;

						return "";
					}

				case EMenuMode.HistoryContext:
					return Loc.GetString("Properties");

				case EMenuMode.ChannelLongPressMenu:
					{
						if (wnd.UIChListState.CurrentNode != null)
							return wnd.UIChListState.CurrentNode.Text;
						else
							return "";
					}
				case EMenuMode.RESERVED_FOR_SUBLIST_IN_PARAM2:
					return param.Text;

				default:
					return Manager.OrigenalAppName;
			}
		}
	}

}
