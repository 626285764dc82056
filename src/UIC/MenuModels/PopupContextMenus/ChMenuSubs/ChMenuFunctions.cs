/*
 * Static helpers that add clipboard, selection and delete entries to a channel-list context menu,
 * and act on a channel: toggling its adult state or opening its properties. Menu building reads
 * capability flags, customization hide flags and the window's EPG state to decide which items
 * appear. The adult toggle asks for a password when parental control requires one, then refreshes
 * the channel list.
 */
using System;
using UIC.Actions;
using CPC.Customization;
using UIC.Skins;
using UIC.Actions.Items;
using CPC.Loc;
using CPC.Devices;
using UIC.AppWindows;
using BaseTypes;
using CPC.Engines;
using CPC.Engines.Storage;
using UIC.PlatformDepended.API;
using UIC.PopupDialogs;
using UIC.RightSide;
using CPC.PlatformDepended;
using UIC.LeftSide;
using UIC.MenuModels.PopupContextMenus.PlaybackMenusSubs;
using ChList;
using UIC.Actions.MenuHotKeysActions;
using UIC.MenuModels.TopMenus;

namespace UIC.MenuModels.PopupContextMenus.ChMenuSubs
{
    public class ChMenuFunctions
    {
        public static void AddCopyPasteSelectAll(UicMenuItemList list, Node node, EListCaps lc)
        {
            // The whole group is offered if any one of the copy, cut or paste capabilities is
            // present.
            if ((lc & (EListCaps.KB_Copy | EListCaps.KB_Cut | EListCaps.KB_Paste)) != 0)
            {
                // cut, copy, paste
                var ch = list.AddMenuHotkeyAction(MenuHotKeysActions.Shortcuts.Copy);
                // Cut, Paste and Delete are added only when the Copy action could be added, and
                // all four are enabled only for a real node.
                if (ch!=null)
                {
                    ch.bEnabled = (node != null);
                    var pi = list.AddMenuHotkeyAction(MenuHotKeysActions.Shortcuts.Cut);
                    pi.bEnabled = (node != null);
                    var cp = list.AddMenuHotkeyAction(MenuHotKeysActions.Shortcuts.Paste);
                    cp.bEnabled = (node != null);
                    var del = list.AddMenuHotkeyAction(MenuHotKeysActions.Shortcuts.Delete);
                    del.bEnabled = (node != null);
                }
            }
            if ((lc & (EListCaps.MainMenu_Selection|EListCaps.MainMenu_NoOnlyInTop)) != 0)
            {
                list.AddMenuHotkeyAction(MenuHotKeysActions.Shortcuts.SelectAll);
            }
        }
        /// <summary>
        /// Only channel nodes get an entry. Hidden customization or EPG mode yields nothing.
        /// </summary>
        public static void AddDeleteItem(UicMenuItemList list, Node node)
        {
            if ((node != null) && (node.Type == Node.EType.Channel))
            {
                // delete
                if (CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.Menu_DeleteOrProperites))
                    if (node.Type == Node.EType.Channel)
                        return;
                if (list.OwnerAppWindow.UIChListState.bEpgMode)
                    return;
                // Internal-tuner channels on devices flagged for counter skipping get a Dislike
                // toggle instead of Delete, and no Delete item is added for them even when Dislike
                // is hidden.
                if (node.Type == Node.EType.Channel && node.Channel.m_TunerType == ETunerType.EInternal && Providers.Devices.NetProviders.IsNeedSkipCounter(node.Channel.m_ID.m_DevID))
                {
                    if (!CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.Dislike))
                    {
                        list.AddActionItem(EAction.ToggleDislike).SetChecked(ChannelsCountersManager.IsDislikeChannel(node.Channel));
                    }
                    return;
                }

                // The delete action raises a confirmation box and then steps back in a mode that
                // leaves that message box open.
                list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Delete"), delegate()
                {
                    DeleteChannelInListMenuHotKeyAction.RaiseMessageBoxForDelete(node, list.OwnerAppWindow);
                    list.OwnerAppWindow.IUIMainApi_Back(EBackType.NormalAndNoCloseMessageBox, ELeftSideDialogButton.OK);
                }));
            }
        }

        /// <summary>
        /// Uses the node the window currently marks as current in its channel-list state.
        /// </summary>
        public static void OnAdultChannelClick(AppWindow wnd)
        {
            Node node = wnd.UIChListState.CurrentNode;
            OnAdultChannelClick(wnd, node);
        }

        public static void OnAdultChannelClick(AppWindow wnd, Node node)
        { 
            if (node == null || node.Type != Node.EType.Channel)
            {
                return;
            }

            // With parental control requested, the change runs only after the password dialog
            // returns OK, and the new state is the inverse of the ID-based adult check. Without
            // it, the inverse of the channel's own Adult flag is used.
            if (ChList.ChListOptions.g_ParentControl.IsParentControlRequested())
            {
                DialogParams dp = new DialogParams(wnd);
                dp.OKEvent = delegate()
                {
                    ChList.ChListOptions.g_ParentControl.SetChannelAdultChannelState(node.Channel, !ChList.ChListOptions.g_ParentControl.IsAdultChannel(node.Channel.m_ID), true);
                    MenuPanelFunctions.ShowEpgOrTvChannelList(wnd);
                    if(wnd.LeftSideManager!= null)
                        wnd.LeftSideManager.SendSimpleCommand(EUICSimpleCommands.RefreshChannelList);
                };

                API.PlatformDialogs.PopupBaseUIElemetsDlg(EUIElementsDialogID.AskPassword, dp);
            }
            else
            {
                bool isAdult = node.Channel.IsFlag(EChFlags.Adult);
                ChListOptions.g_ParentControl.SetChannelAdultChannelState(node.Channel, !isAdult, true);
                MenuPanelFunctions.ShowEpgOrTvChannelList(wnd);
                if (wnd.LeftSideManager != null)
                    wnd.LeftSideManager.SendSimpleCommand(EUICSimpleCommands.RefreshChannelList);
            }
        }

        /// <summary>
        /// Opens channel properties in the left panel with the node as its object parameter; the
        /// right panel is left unchanged.
        /// </summary>
        public static void ShowChannelPropertiesDialog(AppWindow wnd, Node current)
        {
            var ctx = new LeftSideInitParams() { ObjectParam = current };
            wnd.IUIMainApi_SwitchMode(ELeftSideMode.ChannelProperties, ERightSideMode.NoChange, ctx);
        }
    }
}
