/*
 * Builds the favorites part of a channel context menu: a single toggle for the currently chosen
 * favorites group and a multi-group submenu with rename options. Create first stores the selected
 * nodes in _MultiFavoritesNodes, then replaces them with a flattened list in which folders become
 * their direct children. The first channel in that list decides the enabled and checked state. The
 * click handlers later work on the same stored list, so Create must run before any of them.
 * Favorites membership is a bit mask on each channel, one bit per group index.
 */
using System;
using System.Collections.Generic;
using BaseTypes;
using ChList;
using CPC.PlatformDepended;
using CPC.Loc;
using UIC.PopupDialogs;
using UIC.PlatformDepended.API;
using UIC.Actions;
using UIC.AppWindows;
using UIC.LeftSide;


namespace UIC.MenuModels.PopupContextMenus.ChMenuSubs
{
    class ChMenuFavorites
    {
        /// <summary>
        /// Nodes the menu acts on, shared between Create and the later click handlers; MarkFavorite
        /// removes non-channel entries from it in place.
        /// </summary>
        protected List<Node> _MultiFavoritesNodes;

        public void Create(UicMenuItemList list, ChannelTree tree, Node node, EListCaps lc, bool pageMode)
        {
            GetMultiFavoritesNodes(tree, node);

            Channel ch = UpdateMultiFavoritesNodesAndGetFirstChannel();

            // Toggles the current group bit on every stored channel. oldValue is the first
            // channel's bit, so all channels are set to its inverse. Example: with index 2 and a
            // first channel whose Favorites is 0b101, bit 4 is set, oldValue is true, and every
            // channel gets bit 2 cleared.
            var f1 = list.AddProcItem(Helpers.PredefindedTreeCaptions._m.GetFavoritesCaption(ChList.ChListOptions._m.m_CurrentFavoriteBitIndex), delegate()
                {
                    MarkFavorite(node, (ch != null && (ch.Favorites & (1u << ChList.ChListOptions._m.m_CurrentFavoriteBitIndex)) != 0u), ChList.ChListOptions._m.m_CurrentFavoriteBitIndex);
                });
            // Disabled when no channel was found among the nodes or the list lacks the favorites
            // capability.
            f1.bEnabled = (ch != null && ((lc & EListCaps.MainMenu_Favorites) != 0));
            f1.SetChecked(ch != null && (ch.Favorites & (1u << ChList.ChListOptions._m.m_CurrentFavoriteBitIndex)) != 0u);
            var act = ActionsManager._m.FintByID(UIC.Actions.EAction.FavoriteStateSwitch);
            if (act != null)
            {
                f1.Hotkey = act.BindUserKey;
            }
            // In page mode the groups are reached through a separate submenu page; otherwise they
            // are shown as a dropdown item built on demand.
            if (pageMode)
            {
                list.AddSubMenu(EMenuMode.MultiFavoritesList, EAction.None);               
            }
            else
            {
                var favs = new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Favorite") + "+", null, ch);
                favs.bEnabled = (ch != null && ((lc & EListCaps.MainMenu_Favorites) != 0));
                favs.OpeningEventProc += new UicMenuItem.OpeningEventHandler(MultiFavorites_DropDownOpening);
                list.Add(favs);
            }
        }

        /// <summary>
        /// Folders are expanded by one level only, so channels inside nested sub-folders are not
        /// included. An empty or null stored list yields a null channel.
        /// </summary>
        protected Channel UpdateMultiFavoritesNodesAndGetFirstChannel()
        {
            Channel ch = null;
            List<Node> l = new List<Node>();
            if (_MultiFavoritesNodes != null)
            {
                foreach (Node n in _MultiFavoritesNodes)
                {
                    if (n.Type == Node.EType.Folder)
                    {
                        l.AddRange(n.Nodes);
                    }
                    else
                    {
                        l.Add(n);
                    }
                }
            }
            foreach (Node n in l)
            {
                if (n.Type == Node.EType.Channel)
                {
                    ch = n.Channel;
                    break;
                }
            }
            _MultiFavoritesNodes = l;
            return ch;
        }

        #region Multi

        #region GetMultiFavoritesNodes, UpdateMultiFavoritesNodesAndGetFirstChannel

        
        /// <summary>
        /// Selection is read only when the tree is the one currently shown in the UI; otherwise the
        /// stored list stays empty and all items end up disabled.
        /// </summary>
        void GetMultiFavoritesNodes(ChannelTree tree, Node currentNode)
        {
            _MultiFavoritesNodes = new List<Node>();
            
            IUIChannelTree itr = ChannelList._m.GetUiChannelTreeIfCurrent(tree);
            if (itr != null)
            {
                List<Node> list = itr.GetSelectedNodes(currentNode);
                if (list != null)
                {
                    _MultiFavoritesNodes.AddRange(list);
                }
            }
        }
        #endregion GetMultiFavoritesNodes, UpdateMultiFavoritesNodesAndGetFirstChannel


        /// <summary>
        /// Finds a mask common to all stored channels. The group items are enabled and checked from
        /// it only when every channel has the same Favorites value. Example: masks 0b11 and 0b01
        /// differ, so f becomes 0 and all nine items are unchecked and disabled. When there are no
        /// channels at all, the items are also disabled.
        /// </summary>
        protected UicMenuItemList MultiFavorites_DropDownOpening(UicMenuItem it)
        {
            UInt32 f = 0;
            UicMenuItemList lst = new UicMenuItemList(it.OwnerAppWindow);

            bool bEnabled = false;
            int snlistLen = 0;
            foreach (Node node in _MultiFavoritesNodes)
            {
                if (node.Type == Node.EType.Channel)
                {
                    bEnabled = true;
                    if (snlistLen == 0)
                    {
                        f = node.Channel.Favorites;
                    }
                    else if (f != node.Channel.Favorites)
                    {
                        f = 0;
                        bEnabled = false;
                        break;
                    }
                    ++snlistLen;
                }
            }
            // Nine groups, bits 0 to 8; each item passes its index as the parameter to the click
            // handler.
            for (int i = 0; i < 9; i++)
            {
                UicMenuItem item = new UicMenuItem(lst.OwnerAppWindow, Helpers.PredefindedTreeCaptions._m.GetFavoritesCaption(i), MultiFavoritesToolStripMenuItemClick, i);
                lst.Add(item);
                item.IsCheckable = true;
                item.Checked = ((f & (1 << i)) != 0);
                item.bEnabled = bEnabled;
            }
            lst.AddSeparatorMark();
            var renList = new UicMenuItemList(lst.OwnerAppWindow);
            AddRenameFavoritesList(renList, true);
            lst.Add(new UicMenuItem(Loc.g.GetString("Rename"), renList));
            return lst;
        }



        /// <summary>
        /// When built from the popup the parameter is null; the rename handler uses that to step
        /// back one menu level after renaming. Any other caller passes the list, and no navigation
        /// follows.
        /// </summary>
        public static void AddRenameFavoritesList(UicMenuItemList list, bool fromPopup)
        {
            for (int i = 0; i < 9; ++i)
            {
                var item = new UicMenuItem(list.OwnerAppWindow, Helpers.PredefindedTreeCaptions._m.GetFavoritesCaption(i), OnMultiFavoriteRenameClick, fromPopup?null:list);
                list.Add(item);
            }
        }

        /// <summary>
        /// The dialog is opened asynchronously on the UI thread; the group index travels in the
        /// dialog Tag and comes back in the rename callback.
        /// </summary>
        static void OnMultiFavoriteRenameClick(AppWindow wnd, int index, object param)
        {
            Sync.UIRunAsync(delegate()
            {
                DialogParams dp = new DialogParams(wnd);
                dp.Text = Helpers.PredefindedTreeCaptions._m.GetFavoritesCaption(index);
                dp.Tag = index;
                dp.RenameEvent = delegate(string newName, object tag)
                {
                    Helpers.PredefindedTreeCaptions._m.SetFavoritesCaption((int)tag, newName);
                    if (param == null)
                        wnd.IUIMainApi_Back(AppWindows.EBackType.UpToNextMenuLevel, AppWindows.ELeftSideDialogButton.Unknow);
                };

                API.PlatformDialogs.PopupBaseUIElemetsDlg(EUIElementsDialogID.Rename, dp);
            });
        }


        /// <summary>
        /// Toggles the chosen bit separately on each channel, so channels that had it lose it and
        /// the others gain it. Example: index 3 gives f = 8 and mask = 0xFFF7, which clears bit 3
        /// and keeps the other low 16 bits. The index then becomes the current group and the
        /// options are saved.
        /// </summary>
        protected void MultiFavoritesToolStripMenuItemClick(AppWindow wnd, int index, object param)
        {
            UInt32 f = (UInt32)(1 << index);
            UInt32 mask = (UInt32)(0xFFFF - f);
            foreach (Node node in _MultiFavoritesNodes)
            {
                if (node.Type == Node.EType.Channel)
                {
                    UInt32 oldVal = node.Channel.Favorites;
                    if ((oldVal & f) == 0)
                    {
                        node.Channel.Favorites = oldVal | f;
                    }
                    else
                    {
                        node.Channel.Favorites = oldVal & mask;
                    }
                }
            }
            FavoritesTree.stAfterChangeAttr(_MultiFavoritesNodes, index);
            ChListOptions._m.m_CurrentFavoriteBitIndex = index;
            ChListOptions._m.Save();
        }
        #endregion Multi
        #region Single

        /// <summary>
        /// Non-channel nodes are removed while iterating; the i-- makes the loop recheck the slot
        /// the next element shifts into. If no channel remains, an error sound plays and no change
        /// notification is sent.
        /// </summary>
        protected void MarkFavorite(Node currentNode, bool oldValue, int bit_index)
        {
            List<Node> selNodes = _MultiFavoritesNodes;
            for (int i = 0; i < selNodes.Count; ++i)
            {
                if (selNodes[i].Type != Node.EType.Channel)
                {
                    selNodes.RemoveAt(i--);
                }
                else
                {
                    selNodes[i].Channel.SetFavorites(bit_index, !oldValue);
                }
            }
            if (selNodes.Count < 1)
            {
                API.UiSounds.PlayError();
                return;
            }
            ChList.FavoritesTree.stAfterChangeAttr(selNodes, bit_index);
        }

        #endregion Single
    }//class ChMenuFavorites

}
