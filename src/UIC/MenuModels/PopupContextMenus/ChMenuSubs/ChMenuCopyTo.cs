/*
 * Builds the "Move To" and "Copy To" entries of a channel-list context menu, each opening a
 * cascade of destination folders. The menu items carry the move-or-copy choice from the first
 * level down to every nested folder item. Picking a destination first captures the current tree's
 * content as text. For a move it then deletes the selection from the current tree, and finally
 * inserts the captured text into the destination tree, at its root or under the chosen folder.
 */
using System;
using System.Collections.Generic;
using UIC.Actions;
using CPC.Customization;
using UIC.Skins;
using UIC.Actions.Items;
using CPC.Loc;
using CPC.Devices;
using UIC.AppWindows;
using BaseTypes;
using CPC.Engines;
using UIC.PlatformDepended.API;
using UIC.RightSide;
using CPC.PlatformDepended;
using UIC.LeftSide;
using UIC.MenuModels.PopupContextMenus.PlaybackMenusSubs;
using ChList;

namespace UIC.MenuModels.PopupContextMenus.ChMenuSubs
{
    class ChMenuCopyTo
    {
        public void Create(UicMenuItemList list, Node node, EListCaps lc)
        {
            if (node != null)
            {
                // Each entry appears only when its capability bit is set in lc, so either, both or
                // neither entry may be added.
                if ((((int)lc) & (int)EListCaps.MainMenu_EditMenu_Move) != 0)
                {
                    // The fourth argument (1) becomes PublicParam; the dropdown handler reads a
                    // non-null PublicParam as "move", so this value is what separates Move from
                    // Copy.
                    var cm = new UicMenuItem(list.OwnerAppWindow, UIC.MenuModels.TopMenus.UicHelpMenu.PLoc.GetString("MF_MM_Edit_Move To"), null, 1);
                    cm.OpeningEventProc += ChannelList_Tree_CopyTo_DropDownOpening;
                    cm.bEnabled = (node != null);
                    list.Add(cm);
                }
                if ((((int)lc) & (int)EListCaps.MainMenu_EditMenu_CopyTo) != 0)
                {
                    // A null PublicParam makes this entry a copy.
                    var copyTo = new UicMenuItem(list.OwnerAppWindow, UIC.MenuModels.TopMenus.UicHelpMenu.PLoc.GetString("MF_MM_Edit_Copy To"), null, null);
                    copyTo.OpeningEventProc += ChannelList_Tree_CopyTo_DropDownOpening;
                    copyTo.bEnabled = (node != null);
                    list.Add(copyTo);
                }
            }
        }

        /// <summary>
        /// Shared by both entries: it lists one item per channel tree, and the move flag is taken
        /// from whichever parent item is opening.
        /// </summary>
        private static UicMenuItemList ChannelList_Tree_CopyTo_DropDownOpening(UicMenuItem sr)
        {
            UicMenuItemList lst = new UicMenuItemList(sr.OwnerAppWindow);
            bool bMove = (sr.PublicParam != null);
            for (int i = 0; i < ChannelList._m.GetTreesList().Count; ++i)
            {
                ChannelTree tree = ChannelList._m.GetTreesList()[i];
                // The exact type check skips trees whose runtime type is a subclass of
                // ChannelTree, so only plain channel trees are offered as destinations.
                if (tree.GetType() == typeof(ChannelTree))
                {
                    List<Node> folders = new List<Node>();
                    tree.Enums_GetFoldersListForCopyTo(folders);

                    MenuPanelItemCopyTo item = new MenuPanelItemCopyTo(sr.OwnerAppWindow, bMove, tree.RootNode);
                    // The root item becomes expandable only when the tree reports at least one
                    // folder; otherwise it is a leaf that copies straight into the tree root.
                    if (folders.Count > 0)
                    {
                        item.OpeningEventProc += new UicMenuItem.OpeningEventHandler(item.DropDownOpening);
                    }
                    lst.Add(item);
                }
            }
            return lst;
        }

        /// <summary>
        /// Menu item for one destination node; it passes IsMove to every child item it creates, so
        /// the whole cascade keeps the same operation.
        /// </summary>
        class MenuPanelItemCopyTo : UicMenuItem
        {
            public bool IsMove = false;
            public Node DestNode
            {
                get
                {
                    return (Node)PublicParam;
                }
                set
                {
                    Param = value;
                }
            }

            public MenuPanelItemCopyTo(AppWindow wnd, bool isMove, Node node)
                : base(wnd)
            {
                Text = node.Text;
                Method += DoCopy;
                IsMove = isMove;
                DestNode = node;
            }

            /// <summary>
            /// The text is captured before any deletion, so on a move the removed channels still
            /// exist in sCopy when they are inserted.
            /// </summary>
            void DoCopy()
            {
                ChannelTree currentTree = ChannelList._m.GetCurrentTree();
                string sCopy = currentTree.CopyToText();

                // A root node has no parent folder, so insertion goes to the tree itself with a
                // null target; any other node is used as the insertion parent inside its own tree.
                if (DestNode is ChannelTreeRootNode)
                {
                    ChannelTree destTree = (DestNode as ChannelTreeRootNode).Tree;
                    if (IsMove)
                    {
                        currentTree.DeleteSelectedOrList(null ,ChannelTree.EDeleteChannelsMode.Move);
                    }
                    destTree.InsertFromText(sCopy, null, true);
                }
                else
                {
                    ChannelTree destTree = DestNode.ParentChannelTree;
                    if (IsMove)
                    {
                        currentTree.DeleteSelectedOrList(null ,ChannelTree.EDeleteChannelsMode.Move);
                    }
                    destTree.InsertFromText(sCopy, DestNode, true);
                }
            }

            /// <summary>
            /// Lists only the folder children of DestNode; non-folder nodes are not destinations.
            /// </summary>
            public UicMenuItemList DropDownOpening(UicMenuItem parent)
            {
                UicMenuItemList lst = new UicMenuItemList(parent.OwnerAppWindow);
                foreach (Node ch in DestNode.Nodes)
                {
                    if (ch.Type == Node.EType.Folder)
                    {
                        MenuPanelItemCopyTo item = new MenuPanelItemCopyTo(parent.OwnerAppWindow, IsMove, ch);
                        // A folder item gets its own expand handler only if it has at least one
                        // sub-folder; the break stops after the first one, so the handler is
                        // attached once.
                        foreach (Node sub in ch.Nodes)
                        {
                            if (sub.Type == Node.EType.Folder)
                            {
                                item.OpeningEventProc += new UicMenuItem.OpeningEventHandler(item.DropDownOpening);
                                break;
                            }
                        }
                        lst.Add(item);
                    }
                }
                return lst;
            }

        }//MenuPanelItemCopyTo

    }//ChMenuCopyTo
}
