/*
 * Builds the channel list edit menu for one node, showing or enabling each entry according to the
 * capability flags in lc. Favorites come first, then the adult flag and rename. Next come copy,
 * paste and New on the internet TV platform, or dislike and delete on other platforms. Grouping,
 * numbering, undo and redo, undelete, find and properties follow. The non-internet path sets
 * only_delete, which later hides Find while keeping Find next.
 */
using System.Collections.Generic;

using AV_Tools.UnixJson.Types;

using static CPC.Loc;

using UIC.RightSide;
using UIC.LeftSide;
using UIC.DialogPanels;
using UIC.AppWindows;
using UIC.DialogPanels.NodeEditorPanels;
using UIC.MenuModels.ChListMenuSubs;
using UIC.Actions;
using UIC.Actions.MenuHotKeysActions;
using UIC.Actions.Items;
using UIC.OptionsElements;
using UIC.Managers;
using UIC.MenuModels.PopupContextMenus;
using UIC.MenuModels.TopMenus;
using UIC.Helpers;
using UIC.Search;
using static UIC.PlatformDepended.API;

using ChList;
using Channel = BaseTypes.Channel;
using static CPC.Customization.GlobalCPC;
using CPC.Customization;

namespace UIC.MenuModels.TopMenus
{
    public class UicEditTopMenu
    {//### Create
        public virtual UicMenuItemList Create(AppWindow wnd, EListCaps lc, ChList.Tree.EGroupType[] groups, ChList.ChannelTree tree, bool isMarkMode, Node node)
        {
            UicMenuItemList list = new UicMenuItemList(wnd);
            // channel is set only when the node is a channel. It gates the adult item below, which
            // is skipped for EPG data grabber channels.
            Channel channel = (node != null && node.Type == ChList.Node.EType.Channel) ? node.Channel : null;
            List<Node> nodes = new List<Node>();
            if (node != null) nodes.Add(node);

            MenuModels.ChListMenuSubs.ChMenuFavorites cmf = new MenuModels.ChListMenuSubs.ChMenuFavorites();
            // The favorites items get the node as a one-element list, or an empty list when node
            // is null.
            cmf.Create(list, tree, nodes, lc, false);

            if (channel != null && channel.m_TunerType != BaseTypes.ETunerType.EpgDataGrabber)
            {
                list.AddProcItem(g.GetString("Adult channel"), () => ChMenuAdult.OnAdultChannelClick(list.OwnerAppWindow, node)).SetChecked(channel.IsFlag(BaseTypes.EChFlags.Adult));
            }

            bool only_delete = false;
            // Rename appears only with CanRename and is enabled only when a node is given.
            if (lc.HasFlag(EListCaps.CanRename))
            {
                var renamehotkeyaction = list.AddMenuHotkeyAction(Shortcuts.Rename);
                if (renamehotkeyaction != null)
                {
                    renamehotkeyaction.bEnabled =
                        (node != null);
                }
            }
            list.AddSeparatorMark();


            if (CpcPlatform == ECpcPlatform.INTERNET_TV)
            {
                ChListMenuSubsFunctions.AddCopyPasteSelectAll(list, node, lc);
                list.AddSeparatorMark();
                if (lc.HasFlag(EListCaps.CanAdd))
                {
                    AddNew(list);
                }
            }
            else
            {
                ChListMenuSubsDislike.AddDislikeItem(list, node);

                ChMenuDelete.AddDeleteItem(list, node);

                only_delete = true;
            }

            list.AddSeparatorMark();

            ChannelListContextMenu uiclctm = new ChannelListContextMenu(false);
            uiclctm.AddGroupAndSort(list, tree, lc, groups);


            if (lc.HasFlag(EListCaps.HasNumbers))
            {
                // With HasNumbers, a numbers entry is added as a menu-mode item.
                list.Add(new UicMenuItem(list.OwnerAppWindow, EMenuMode.ChannelList_Numbers, null));
            }

            if (tree != null)
            {
                if (lc.HasFlag(EListCaps.CanDelete))
                {
                    list.AddSeparatorMark();
                    // Redo is added only when the Undo entry was created, and each is enabled by
                    // the tree's history.
                    UicMenuItem miu = list.AddMenuHotkeyAction(Shortcuts.Undo);
                    if (miu != null)
                    {
                        miu.bEnabled = tree.m_History.IsPossibleUndo();
                        list.AddMenuHotkeyAction(Shortcuts.Redo).bEnabled = tree.m_History.IsPossibleRedo();
                    }
                }

                System.Collections.Generic.List<BaseTypes.Channel> deleted = tree.DeletedChannels.GetDeletedChannels();
                // Undelete appears only when the tree has deleted channels and the caps allow
                // undeleting; it opens the undelete panel.
                if (deleted != null && deleted.Count > 0)
                {
                    if (lc.HasFlag(EListCaps.CanUndelete))
                    {
                        list.AddProcItem(g.GetString("Undelete"), () => list.OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.ChannelList_Undelete, ERightSideMode.NoChange, new DlgPanelInitParams()));
                    }
                }
                list.AddSeparatorMark();

                if (!only_delete)
                {
                    list.AddMenuHotkeyAction(Shortcuts.Find);
                }
                list.AddMenuHotkeyAction(Shortcuts.FindNext);
            }

            list.AddSeparatorMark();

            // Properties is always listed but enabled only with HasProperties.
            list.AddProcItemEnable(g.GetString("Properties"),
                () => ChListMenuSubsFunctions.ShowChannelPropertiesDialog(list.OwnerAppWindow, node),
                    lc.HasFlag(EListCaps.HasProperties));

            // In EPG mode the edit-list and list properties entries are left out. Here list
            // properties opens the tree that is current at click time.
            if (!(list.OwnerAppWindow.ChannelListState.bEpgMode))
            {
                ChListMenuSubsFunctions.AddEditListItem(list);

                list.AddProcItemEnable(g.GetString("List properties"), () => UicChannelListMenu.ShowListProperties(list.OwnerAppWindow, ChannelList._m.GetCurrentTree()), (lc.HasFlag(EListCaps.CanEdit)));

            }
            return list;
        }

        /// <summary>
        /// Overridable. In this class the New entry opens the URL panel as a popup.
        /// </summary>
        protected virtual void AddNew(UicMenuItemList list)
        {
            list.AddProcItem(UicHelpMenu.PLoc.GetString("MF_MM_Edit_New"),
                () => list.OwnerAppWindow.RaisePopupDlgPanel(ELeftSideMode.OpenURL, new DlgPanelInitParams())
                );
        }
    }
}
