/*
 * Builds the non-channel entries of a channel list: a node type tagged with one of five menu
 * kinds, plus two helpers that append such nodes. Each node keeps its kind in the base node's
 * object slot. It chooses its text, logo, description and click action by switching on that kind.
 * When clicked, it acts on the playback window.
 */
using ChList;
using ChList.Storage;
using CPC.Customization;
using CPC.Engines.Storage;
using CPC.Loc;
using CPC.PlatformDepended;
using CPC.Settings;
using System.Collections.Generic;
using UIC.AppWindows;
using UIC.Helpers;
using UIC.PlatformDepended.API;
using UIC.PlatformDepended.VLC;
using UIC.PopupDialogs;

namespace UIC.LeftMenuPages
{
	public class MenuItemChListNode : ChList.Node
	{
		/// <summary>
		/// The kind lives in the base _Object set through the constructor, so this cast holds only
		/// while nothing else writes _Object.
		/// </summary>
		public MenuItemChListNode.EMenu MenuTag
		{
			get
			{
				return (MenuItemChListNode.EMenu)this._Object;
			}
			set
			{
				this._Object = value;
			}
		}

		/// <summary>
		/// Created as an info node with empty text; the switch then sets the text for the tag, and
		/// any other value keeps the empty text.
		/// </summary>
		public MenuItemChListNode(MenuItemChListNode.EMenu menu) : base("", ChList.Node.EType.InfoNode, menu)
		{
			switch (menu)
			{
			case MenuItemChListNode.EMenu.OpenUrl:
				this._Text = g.GetString("OpenURL");
				return;
			case MenuItemChListNode.EMenu.History:
				this._Text = g.GetString("History");
				return;
			case MenuItemChListNode.EMenu.EmptyToolTip:
				this._Text = "www.tvapp.example/pam";
				return;
			case MenuItemChListNode.EMenu.AllChannels:
				this._Text = g.GetString("All channels");
				return;
			case MenuItemChListNode.EMenu.UpLevel:
				this._Text = "...";
				return;
			default:
				return;
			}
		}

		/// <summary>
		/// Only the manual entry has no logo, matching the empty ID that GetCustomLogoID returns
		/// for it.
		/// </summary>
		public override bool IsLogoPresent()
		{
			return this.MenuTag != MenuItemChListNode.EMenu.EmptyToolTip;
		}

		/// <summary>
		/// Every kind acts on the playback window, not on the window that built the list, and the
		/// method reports true in all cases, including an unknown tag.
		/// </summary>
		public override bool OnCustomClick()
		{
			AppWindow playbackWindow = AppWindowsManager.PlaybackWindow;
			switch (this.MenuTag)
			{
			case MenuItemChListNode.EMenu.OpenUrl:
				PlatformDialogs.PopupBaseUIElemetsDlg(PopupDialogs.EUIElementsDialogID.OpenURL, new DialogParams(playbackWindow));
				break;
			case MenuItemChListNode.EMenu.History:
				playbackWindow.IUIMainApi_SwitchMode(ELeftPanelMode.ChannelList_History, EVideoPanelMode.NoChange);
				break;
			case MenuItemChListNode.EMenu.EmptyToolTip:
				SystemFunctions.OpenURL(StartUrls.MeldaTra_Com_Manual);
				break;
			case MenuItemChListNode.EMenu.AllChannels:
				// The mode is switched first so the refresh and the caption lookup that follow
				// both see the all-channels state.
				playbackWindow.UIChListState.SetAllChannelsMode();
				playbackWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.RefreshChannelList);
                playbackWindow.IUIMainApi_SetMenuCaption((playbackWindow.UIChListState.GetFolderCaption("")));
				break;
			case MenuItemChListNode.EMenu.UpLevel:
				playbackWindow.IUIMainApi_Back(EBackType.UpToNextMenuLevel);
				break;
			}
			return true;
		}

		/// <summary>
		/// Always answers true; the out flag marks whether a description exists, and it is set only
		/// for the open-address, history and manual entries, the cases GetCustomDescription fills.
		/// </summary>
		public override bool IsHaveCustomDescription(ref bool pressent)
		{
			MenuItemChListNode.EMenu menuTag = this.MenuTag;
			pressent = (menuTag == MenuItemChListNode.EMenu.OpenUrl || menuTag == MenuItemChListNode.EMenu.History || menuTag == MenuItemChListNode.EMenu.EmptyToolTip);
			return true;
		}

		public override string GetCustomDescription()
		{
			switch (this.MenuTag)
			{
			case MenuItemChListNode.EMenu.OpenUrl:
				return g.GetString("OpenChannel_ToolTip");
			case MenuItemChListNode.EMenu.History:
				// The history size followed by the files label, e.g. 7 stored entries give "7" and
				// then that label.
				return string.Format("{0} {1}", ChannelsHistory._m.GetHistorySize(), g.GetString("FolderInfo_files"));
			case MenuItemChListNode.EMenu.EmptyToolTip:
				return g.GetString("Short manual");
			}
			return "";
		}

		public override string GetCustomLogoID()
		{
			switch (this.MenuTag)
			{
			case MenuItemChListNode.EMenu.OpenUrl:
				return "list_openurl";
			case MenuItemChListNode.EMenu.History:
				return "list_folder_history";
			case MenuItemChListNode.EMenu.EmptyToolTip:
				return "";
			case MenuItemChListNode.EMenu.AllChannels:
				return "list_folder";
			case MenuItemChListNode.EMenu.UpLevel:
				return "menu_back";
			default:
				return "";
			}
		}

		public enum EMenu
		{
			OpenUrl,
			History,
			EmptyToolTip,
			AllChannels,
			UpLevel
		}
	}

	public class ChListMenus
	{
		public static void AddMenusToList(List<ChList.Node> list, AppWindow wnd)
		{
			bool isHelpEnabled = true;
			// In EPG mode nothing is added; otherwise each entry is added unless the current
			// customization hides it, with open-address placed before the manual.
			if (!wnd.UIChListState.bEpgMode)
			{
				if (!CPC.Customization.Manager.Current.IsHide(BaseCustom.EHideFlags.OpenURL))
				{
					list.Add(new MenuItemChListNode(MenuItemChListNode.EMenu.OpenUrl));
				}
				if (isHelpEnabled && !CPC.Customization.Manager.Current.IsHide(BaseCustom.EHideFlags.ChListManual_PAM))
				{
					list.Add(new MenuItemChListNode(MenuItemChListNode.EMenu.EmptyToolTip));
				}
			}
		}

		public static void AddAllChannelMenu(List<ChList.Node> list)
		{
			// Needs at least two nodes already in the list: a list of 2 gets the entry, a list of
			// 0 or 1 does not.
			if (list.Count > 1)
			{
				list.Add(new MenuItemChListNode(MenuItemChListNode.EMenu.AllChannels));
			}
		}
	}
}
