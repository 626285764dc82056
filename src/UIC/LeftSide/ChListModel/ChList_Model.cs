/*
 * Defines synthetic channel-list entries and the helper that adds them to a node list. Each
 * MenuItemChListNode keeps its EMenu kind in the base node's object slot and switches on that kind
 * for its text, logo, description and click action. ChListMenus decides which entries to add,
 * based on EPG mode, customization hide flags and list size.
 */
#region

using System.Collections.Generic;

using UIC.AppWindows;
using UIC.Helpers.Images.Library;
using UIC.LeftSide.Menu;
using UIC.PlatformDepended.API;
using UIC.RightSide;

#endregion

namespace UIC.LeftSide.ChListModel
{
    public class MenuItemChListNode : ChList.Node
    {
        public enum EMenu
        {
            OpenUrl,
            History,
            EmptyToolTip,
            AllChannels,
            UpLevel
        }

        /// <summary>
        /// The value lives in the base node's _Object, so setting any other type there would make
        /// this cast fail.
        /// </summary>
        public EMenu MenuTag
        {
            get
            {
                return (EMenu)_Object;
            }
            set
            {
                _Object = value;
            }
        }

        /// <summary>
        /// The kind is passed to the base as the node's object, which is what MenuTag later reads.
        /// The text is then chosen per kind.
        /// </summary>
        public MenuItemChListNode(EMenu menu) : base("", EType.InfoLine, menu)
        {
            switch (menu)
            {
                case EMenu.OpenUrl: _Text = g.GetString("OpenURL"); break;
                case EMenu.History: _Text = g.GetString("History"); break;
                case EMenu.EmptyToolTip: _Text = "www.vendor.example/pam"; break;
                case EMenu.AllChannels: _Text = g.GetString("All channels"); break;
                case EMenu.UpLevel: _Text = "..."; break;
            }
        }

        /// <summary>
        /// Only the manual tooltip entry is shown without a logo. This matches GetCustomLogoID,
        /// which returns an empty ID for it.
        /// </summary>
        public override bool IsLogoPresent()
        {
            return MenuTag != EMenu.EmptyToolTip;
        }
        
        /// <summary>
        /// Acts on the playback window from AppWindowsManager, not on a window tied to the node,
        /// and always reports the click as handled. History selects the history tree before
        /// switching the left side to the channel list. All channels resets the list state,
        /// refreshes the list and then sets the caption with an empty root.
        /// </summary>
        public override bool OnCustomClick()
        {
            var wnd = AppWindows.AppWindowsManager.PlaybackWindow;
            
            switch (MenuTag)
            {
                case EMenu.OpenUrl:
                    PlatformDialogs.PopupBaseUIElemetsDlg(PopupDialogs.EUIElementsDialogID.OpenURL, new PopupDialogs.DialogParams(wnd));
                    break;

                case EMenu.History:
                    ChList.ChListHistoryTree.Select();
                    wnd.IUIMainApi_SwitchMode(ELeftSideMode.ChannelList_TvRadio, ERightSideMode.NoChange, null);
                    break;

                case EMenu.EmptyToolTip:
                    CPC.PlatformDepended.SystemFunctions.OpenURL(Helpers.StartUrls.MeldaTra_Com_Manual);
                    break;

                case EMenu.AllChannels:
                    wnd.UIChListState.SetAllChannelsMode();
                    wnd.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.RefreshChannelList);
                    wnd.IUIMainApi_SetMenuCaption(wnd.UIChListState.GetFolderCaption(""));
                    break;

                case EMenu.UpLevel:
                    wnd.IUIMainApi_Back(EBackType.UpToNextMenuLevel, ELeftSideDialogButton.Unknow, false);
                    break;
            }

            return true;
        }
        
        /// <summary>
        /// Always returns true. pressent is set only for the three kinds that GetCustomDescription
        /// gives text for: OpenUrl, History and EmptyToolTip.
        /// </summary>
        public override bool IsHaveCustomDescription(ref bool pressent)
        {
            EMenu eMenu = MenuTag;

            pressent = eMenu == EMenu.OpenUrl || eMenu == EMenu.History || eMenu == EMenu.EmptyToolTip;

            // Да - значит можно вызывать GetCustomDescription
            return true;
        }
        
        public override string GetCustomDescription()
        {
            switch (MenuTag)
            {
                case EMenu.OpenUrl:
                    return g.GetString("OpenChannel_ToolTip");

                case EMenu.History:
                    // The history entry shows the current history size, read each time the
                    // description is asked for.
                    return string.Format("{0} {1}", CPC.Engines.Storage.ChannelsHistory._m.GetHistorySize(), g.GetString("FolderInfo_files"));

                case EMenu.EmptyToolTip:
                    return g.GetString("Short manual");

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

                case EMenu.History:
                    return "list_folder_history";

                case EMenu.EmptyToolTip:
                    return "";

                default:
                    return "";
            }
        }
    }

    public class ChListMenus
    {
        /// <summary>
        /// Adds nothing in EPG mode. Otherwise it appends the open-URL entry and the manual entry,
        /// each unless its customization flag hides it.
        /// </summary>
        public static void AddMenusToList(List<ChList.Node> list, AppWindow wnd)
        {
            bool b = true;

            if (wnd.UIChListState.bEpgMode)
            {
                return;
            }

            if (!CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.OpenURL))
            {
                list.Add(new MenuItemChListNode(MenuItemChListNode.EMenu.OpenUrl));
            }

            if (b && !CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.ChListManual_PAM))
            {
                list.Add(new MenuItemChListNode(MenuItemChListNode.EMenu.EmptyToolTip));
            }
        }

        /// <summary>
        /// The all-channels entry is added only when the list already holds more than one node. An
        /// empty list or a single-node list gets no entry.
        /// </summary>
        public static void AddAllChannelMenu(List<ChList.Node> list)
        {
            if (list.Count > 1)
            {
                list.Add(new MenuItemChListNode(MenuItemChListNode.EMenu.AllChannels));
            }
        }
    }
}
