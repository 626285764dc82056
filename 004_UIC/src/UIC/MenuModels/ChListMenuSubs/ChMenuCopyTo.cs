/*
 * Builds the "Move To" and "Copy To" submenus of the channel list. Both items share one drop-down
 * handler, which tells them apart by the item parameter: 1 for move, null for copy. The handler
 * offers one entry per plain ChannelTree, and each entry can open a submenu of that tree's
 * folders. Choosing an entry serializes the current tree's selection to text, deletes the
 * selection from the source first when moving, and inserts the text into the chosen root or
 * folder.
 */
using System;
using System.Collections.Generic;

using CPC.PlatformDepended;
using CPC.Customization;
using CPC.Engines;
using CPC.Epg;
using CPC.Loc;
using CPC.Tuners;

using UIC;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.MenuModels;
using UIC.Providers;
using UIC.MenuCommon;
using UIC.LeftSide;
using UIC.RightSide;
using UIC.Actions;

using ChList;

using BaseTypes;

namespace UIC.MenuModels.ChListMenuSubs
{
    class ChMenuCopyTo
    {
        /// <summary>
        /// Menu entry for one destination node. IsMove is passed down to the folder entries it
        /// creates.
        /// </summary>
        class MenuPanelItemCopyTo : UicMenuItem
        {
            public Node DestNode { get { return (Node)PublicParam; } set { Param = value; } }

            public bool IsMove;

            public MenuPanelItemCopyTo(AppWindow wnd, bool isMove, Node node)
                : base(wnd)
            {
                Text = node.Text;
                Method += DoCopy;
                IsMove = isMove;
                DestNode = node;
            }

            void DoCopy()
            {
                // The selection becomes text before any deletion, so a move still has the data to
                // insert after the source items are removed physically.
                ChannelTree srcTree = ChannelList._m.GetCurrentTree();
                string textliststyle = srcTree.CopyToText();
                // Into a tree root, the text is inserted with a null position in that tree. Any
                // other node serves as the insert position within its parent tree.
                if (DestNode is ChannelTreeRootNode)
                {
                    ChannelTree destTree = ((ChannelTreeRootNode)DestNode).Tree;
                    if (IsMove)
                    {
                        srcTree.DeleteSelectedOrList(null, ChannelTree.EDeleteChannelsMode.remove_physicaly);
                    }
                    destTree.InsertFromText(textliststyle, null, true);

                }
                else
                {
                    ChannelTree destTree = DestNode.ParentChannelTree;
                    if (IsMove)
                    {
                        srcTree.DeleteSelectedOrList(null, ChannelTree.EDeleteChannelsMode.remove_physicaly);
                    }
                    destTree.InsertFromText(textliststyle, DestNode, true);
                }
            }

            /// <summary>
            /// Lists only the Folder children of DestNode. Those entries get no drop-down handler,
            /// so the menu reaches one folder level below each tree root.
            /// </summary>
            public UicMenuItemList DropDownOpening(UicMenuItem parent)
            {
                UicMenuItemList list = new UicMenuItemList(parent.OwnerAppWindow);
                foreach (Node node in DestNode.Nodes)
                {
                    if (node.Type == Node.EType.Folder)
                    {
                        list.Add(new MenuPanelItemCopyTo(parent.OwnerAppWindow, IsMove, node));
                    }
                }
                return list;
            }


        }

        public void Create(UicMenuItemList list, ChList.Node node, EListCaps lc)
        {
            if (node != null)
            {
                // Each item is added only when the list caps allow it. The Move item's parameter 1
                // is what the drop-down handler reads as a move.
                if ((lc & EListCaps.can_move) != 0)
                {
                    UicMenuItem item = new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Move To"),
                        null, 1);
                    item.OpeningEventProc += ChannelList_Tree_CopyTo_DropDownOpening;
                    item.bEnabled = node != null;
                    list.Add(item);
                }
                if ((lc & EListCaps.can_copy) != 0)
                {
                    UicMenuItem item = new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Copy To"),
                        null, null);
                    item.OpeningEventProc += ChannelList_Tree_CopyTo_DropDownOpening;
                    item.bEnabled = node != null;
                    list.Add(item);
                }
            }
        }

        static UicMenuItemList ChannelList_Tree_CopyTo_DropDownOpening(UicMenuItem sr)
        {
            UicMenuItemList listForCopyTo = new UicMenuItemList(sr.OwnerAppWindow);
            // Example: "Move To" was built with parameter 1, so PublicParam is non-null and isMove
            // is true. "Copy To" passed null, so isMove is false.
            bool isMove = sr.PublicParam != null;
            for (int i = 0; i < ChannelList._m.GetTreesList().Count; i++)
            {
                ChannelTree tr = ChannelList._m.GetTreesList()[i];
                // The type must match exactly, so trees of derived types are not offered as
                // destinations.
                if (tr.GetType() == typeof(ChannelTree))
                {
                    List<Node> folders = new List<Node>();
                    tr.Enums_GetFoldersListForCopyTo(folders);
                    MenuPanelItemCopyTo t = new MenuPanelItemCopyTo(sr.OwnerAppWindow, isMove, tr.RootNode);
                    // A tree without copy-to folders is still a target through its root, just with
                    // no submenu.
                    if (folders.Count > 0)
                    {
                        t.OpeningEventProc += t.DropDownOpening;
                    }
                    listForCopyTo.Add(t);
                }
            }

            return listForCopyTo;
        }

    }

}
