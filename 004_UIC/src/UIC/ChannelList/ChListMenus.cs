/*
 * Builds menu entries that sit in the channel list next to channels: VOD sources, open-URL, a
 * manual entry, all-channels and up-level. Each MenuItemChListNode keeps its EMenu value in the
 * base node's object slot. Its text, description, logo ID and click action all switch on that
 * value. ChListMenus decides when these entries are appended to a node list. It looks at EPG mode,
 * search state, customization hide flags and how many VOD sources exist.
 */
using ChList;
using System.Collections.Generic;
using UIC.AppWindows;
using UIC.Helpers;

namespace UIC.ChannelList
{
	public class MenuItemChListNode : Node
	{
		public enum EMenu
		{
			OpenUrl,
			EmptyToolTip,
			AllChannels,
			UpLevel,
			VOD
		}

		/// <summary>
		/// Holds the VOD source for EMenu.VOD entries; the other constructor leaves it null.
		/// </summary>
		private object Parameter;

		public EMenu MenuTag
		{
			get
			{
				// Casts the base object slot back to EMenu, which holds because both constructors
				// pass an EMenu value to the base.
				return (EMenu)(object)_Object;
			}
			set
			{
				_Object = value;
			}
		}

		public MenuItemChListNode(VOD.IVodSource vod)
			: base("", Node.EType.Menu, EMenu.VOD)
		{
			Parameter = vod;
			// The caption comes from the source itself rather than from localization.
			_Text = vod.IVodSource_GetCaption();
		}

		public MenuItemChListNode(EMenu menu)
			: base("", Node.EType.Menu, menu)
		{
			// VOD has no case here because its own constructor sets the text.
			switch (menu)
			{
			case EMenu.OpenUrl:
				_Text = CPC.Loc.g.GetString("OpenURL");
				break;
			case EMenu.EmptyToolTip:
				_Text = "www.player-app.example/pam";
				break;
			case EMenu.AllChannels:
				_Text = CPC.Loc.g.GetString("All channels");
				break;
			case EMenu.UpLevel:
				_Text = "...";
				break;
			}
		}

		public override bool IsLogoPresent()
		{
			// Every entry except EmptyToolTip shows a logo, which matches GetCustomLogoID
			// returning an empty ID for it.
			return MenuTag != EMenu.EmptyToolTip;
		}

		public override bool OnCustomClick()
		{
			// Every action targets the playback window, whichever window shows the list.
			AppWindow playbackWindow = AppWindowsManager.PlaybackWindow;
			switch (MenuTag)
			{
			case EMenu.OpenUrl:
				playbackWindow.RaisePopupDlgPanel(UIC.LeftSide.ELeftSideMode.OpenURL, new DialogPanels.DlgPanelInitParams());
				break;
			case EMenu.EmptyToolTip:
				CPC.PlatformDepended.SystemFunctions.OpenURL(Helpers.StartUrls.MeldaTra_Com_Manual);
				break;
			case EMenu.AllChannels:
				// Switches state to all channels first, then refreshes the list, then sets the
				// caption from the updated folder state.
				playbackWindow.ChannelListState.SetAllChannelsMode();
				playbackWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.RefreshChannelList);
				playbackWindow.IUIMainApi_SetMenuCaption(playbackWindow.ChannelListState.GetFolderCaption(""), UIC.Layouts.ToolBarLayoutCaptionModelController.ECaptionSource.ChannelList);
				break;
			case EMenu.VOD:
				playbackWindow.IUIMainApi_SwitchMode(UIC.LeftSide.ELeftSideMode.VOD, UIC.RightSide.ERightSideMode.NoneNone, new DialogPanels.DlgPanelInitParams
				{
					ObjectParam = Parameter
				});
				break;
			case EMenu.UpLevel:
				playbackWindow.IUIMainApi_Back(EBackType.UpToNextMenuLevel);
				break;
			}
			// Reports the click as handled even for a tag with no case.
			return true;
		}

		/// <summary>
		/// Always reports a description, so IsDescriptionPresentInList treats any list that holds a
		/// menu entry as having descriptions.
		/// </summary>
		public override bool IsHaveCustomDescription(ref bool present)
		{
			present = true;
			return true;
		}

		public override string GetCustomDescription()
		{
			switch (MenuTag)
			{
			case EMenu.OpenUrl:
				return CPC.Loc.g.GetString("OpenChannel_ToolTip");
			case EMenu.EmptyToolTip:
				return CPC.Loc.g.GetString("Short manual");
			default:
				return "";
			}
		}

		public override string GetCustomLogoID()
		{
			switch (MenuTag)
			{
			case EMenu.AllChannels:
				return "list_folder";
			case EMenu.UpLevel:
				return "menu_back";
			case EMenu.OpenUrl:
				return "list_openurl";
			case EMenu.VOD:
				return "vod";
			case EMenu.EmptyToolTip:
				return "";
			default:
				return "";
			}
		}
	}

	public class ChListMenus
	{
		public static void AddMenusToList(List<Node> list, AppWindow wnd, bool hideRootListIfPossible)
		{
			// flag is never changed, so the manual entry depends only on its hide flag.
			bool flag = true;
			// Nothing is added in EPG mode or while the current search panel is in search mode.
			if (!wnd.ChannelListState.bEpgMode && (wnd.CurrentSearchPanel == null || !wnd.CurrentSearchPanel.IsSearchMode))
			{
				List<VOD.IVodSource> vodSourceList = Providers.ProvidersManager._m.GetVodSourceList();
				// With hideRootListIfPossible set and no VOD sources, the open-URL and manual
				// entries are skipped as well.
				if (!hideRootListIfPossible || vodSourceList.Count > 0)
				{
					foreach (VOD.IVodSource item in vodSourceList)
					{
						list.Add(new MenuItemChListNode(item));
					}
					if (!CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.OpenURL))
					{
						list.Add(new MenuItemChListNode(MenuItemChListNode.EMenu.OpenUrl));
					}
					if (flag && !CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.ChListManual_PAM))
					{
						list.Add(new MenuItemChListNode(MenuItemChListNode.EMenu.EmptyToolTip));
					}
				}
			}
		}

		public static void AddAllChannelMenu(List<Node> list)
		{
			// Added only when the list already holds two or more nodes; with zero or one, nothing
			// is added.
			if (list.Count > 1)
			{
				list.Add(new MenuItemChListNode(MenuItemChListNode.EMenu.AllChannels));
			}
		}
	}
}
