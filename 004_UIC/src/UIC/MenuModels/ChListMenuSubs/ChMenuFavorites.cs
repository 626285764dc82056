/*
 * Builds the favourites part of the channel context menu for the selected nodes. Favourites are a
 * bitmask on each channel, where bit i stands for list i, and nine lists, bits 0 to 8, are
 * offered. Create must run first, because it stores the owner window and the flattened node list
 * that every click handler reads afterwards. The main item toggles the current favourite bit for
 * all selected channels. A second entry opens either a page-mode submenu or a popup with one
 * checkable item per list plus a rename submenu.
 */
using System.Collections.Generic;
using BaseTypes;
using ChList;
using CPC.Customization;
using CPC.Helpers;
using CPC.Loc;
using CPC.PlatformDepended;
using UIC.Actions;
using UIC.AppWindows;
using UIC.ChannelList;
using UIC.DialogPanels;
using UIC.LeftSide;
using UIC.Menus.Abstract;
using UIC.MenuModels.PopupContextMenus;
using UIC.PlatformDepended.API;
using UIC.PopupDialogs;
using UIC.RightSide;
using UIC.UIElementModels.ComboBox;

namespace UIC.MenuModels.ChListMenuSubs
{
    internal class ChMenuFavorites
    {
        /// <summary>
        /// After Create this holds the selection flattened one level, so folders appear as their
        /// direct children.
        /// </summary>
        protected List<Node> _MultiFavoritesNodes = null;
        private AppWindow OwnerAppWindow;
        private bool _bPageMode;




        public void Create(UicMenuItemList list, ChannelTree tree, List<Node> nodes, EListCaps lc, bool pageMode)
        {
            _bPageMode = pageMode;
            OwnerAppWindow = list.OwnerAppWindow;
            GetMultiFavoritesNodes(tree, nodes);
            // favCh is the first channel among the flattened nodes. It decides whether the items
            // are enabled and whether the toggle is shown as checked.
            BaseTypes.Channel favCh = UpdateMultiFavoritesNodesAndGetFirstChannel();

            var it = list.AddProcItem(ChList.Helpers.PredefindedTreeCaptions._m.GetFavoritesCaption(ChListOptions._m.m_CurrentFavoriteBitIndex), delegate
            {
                // A channel in the current favourite list counts as marked, so clicking clears the current
                // bit on all nodes; otherwise it sets it.
                MarkFavorite(favCh != null && (favCh.Favorites & (1u << ChListOptions._m.m_CurrentFavoriteBitIndex)) != 0, ChListOptions._m.m_CurrentFavoriteBitIndex);
            }
            );
            // The toggle needs both a channel in the selection and the FavoritesSupport
            // capability.
            it.bEnabled = favCh != null && (lc & EListCaps.FavoritesSupport) != 0;
            it.SetChecked(favCh != null && (favCh.Favorites & (1u << ChListOptions._m.m_CurrentFavoriteBitIndex)) != 0);

            BaseAction ba = ActionsManager._m.FintByID(EAction.FavoriteStateSwitch);
            if (ba != null)
            {
                // The item only displays the key the user bound to the favourite-switch action.
                it.Hotkey = ba.BindUserKey;
            }

            if (pageMode)
            {
                //New page mode
                list.AddSubMenu(EMenuMode.MultiFavoritesList, EAction.None, null);
            }
            else
            {
                // favCh goes in as the item parameter. The popup contents are built only when the
                // item opens, through MultiFavorites_DropDownOpening.
                UicMenuItem subMenuItem = new UicMenuItem(list.OwnerAppWindow, g.GetString("Favorite") + "+", null, favCh);
                subMenuItem.bEnabled = favCh != null && (lc & EListCaps.FavoritesSupport) != 0;
                subMenuItem.OpeningEventProc += MultiFavorites_DropDownOpening;
                list.Add(subMenuItem);
            }
        }


        /// <summary>
        /// Replaces each folder by its direct children; a folder nested inside them stays as a
        /// node. The result is stored back in the field, and the first channel found is returned,
        /// or null when there is none.
        /// </summary>
        BaseTypes.Channel UpdateMultiFavoritesNodesAndGetFirstChannel()
        {
            BaseTypes.Channel favCh = null;
            List<Node> channelNodes = new List<Node>();
            if (_MultiFavoritesNodes != null)
            {
                foreach (var nd in _MultiFavoritesNodes)
                {
                    if (nd.Type == Node.EType.Folder)
                    {
                        channelNodes.AddRange(nd.Nodes);
                    }
                    else
                    {
                        channelNodes.Add(nd);
                    }
                }
            }

            foreach (var nd in channelNodes)
            {
                if (nd.Type == Node.EType.Channel)
                {
                    favCh = nd.Channel;
                    break;
                }
            }

            _MultiFavoritesNodes = channelNodes;
            return favCh;
        }

        private void GetMultiFavoritesNodes(ChannelTree tree, List<Node> nodes)
        {
            // The selection is requested from the context menu, seeded with the first given node
            // or with null.
            _MultiFavoritesNodes = ChannelListContextMenu.MainGetSelectedNodes(nodes != null && nodes.Count > 0 ? nodes[0] : null);
        }

        /// <summary>
        /// Check marks are shown only when all selected channels hold identical Favorites. For
        /// example, 5 and 5 check lists 0 and 2, while 5 and 4 reset saved to 0 and disable every
        /// item. With no channel selected the items are disabled too.
        /// </summary>
        protected UicMenuItemList MultiFavorites_DropDownOpening(UicMenuItem it)
        {
            uint saved = 0;
            UicMenuItemList pop = new UicMenuItemList(it.OwnerAppWindow);
            bool enabled = false;
            int nCh = 0;
            foreach (var nd in _MultiFavoritesNodes)
            {
                if (nd.Type == Node.EType.Channel)
                {
                    enabled = true;
                    if (nCh == 0)
                    {
                        saved = nd.Channel.Favorites;
                    }
                    else if (saved != nd.Channel.Favorites)
                    {
                        saved = 0;
                        enabled = false;
                        break;
                    }

                    nCh++;
                }
            }

            for (int i = 0; i != 9; ++i)
            {
                UicMenuItem mi = new UicMenuItem(pop.OwnerAppWindow, ChList.Helpers.PredefindedTreeCaptions._m.GetFavoritesCaption(i), this.MultiFavoritesToolStripMenuItemClick, i);
                pop.Add(mi);
                mi.IsCheckable = true;
                mi.Checked = (saved & (1 << i)) != 0;
                mi.bEnabled = enabled;
            }

            pop.AddSeparatorMark();
            {
                UicMenuItemList listForSubmenu = new UicMenuItemList(pop.OwnerAppWindow);
                AddRenameFavoritesList(listForSubmenu, true);
                pop.Add(new UicMenuItem(g.GetString("Rename"), listForSubmenu));
            }
            return pop;
        }

        public static void AddRenameFavoritesList(UicMenuItemList list, bool fromPopup)
        {
            for (int i = 0; i != 9; ++i)
            {
                // The list is passed as the parameter only when the submenu is not built from the
                // popup, and the rename callback uses that to choose whether to go back.
                UicMenuItem mi = new UicMenuItem(list.OwnerAppWindow, ChList.Helpers.PredefindedTreeCaptions._m.GetFavoritesCaption(i), OnMultiFavoriteRenameClick, fromPopup ? null : list);
                list.Add(mi);
            }
        }

        static void OnMultiFavoriteRenameClick(AppWindow wnd, int index, object param)
        {
            // The rename panel receives the list index as its tag, and the new caption is stored
            // under that index. A null param, meaning it was opened from the popup, steps back one
            // menu level after renaming.
            Sync.UIRunAsync(delegate
            {
                DlgPanelInitParams imps = new DlgPanelInitParams();
                imps.Caption = ChList.Helpers.PredefindedTreeCaptions._m.GetFavoritesCaption(index);
                imps.ObjectParam = index;
                imps.RenameEvent = delegate (string newName, object tag)
                {
                    ChList.Helpers.PredefindedTreeCaptions._m.SetFavoritesCaption((int)tag, newName);
                    if (param == null)
                    {
                        wnd.IUIMainApi_Back(EBackType.UpToNextMenuLevel);
                    }
                };
                wnd.RaisePopupDlgPanel(ELeftSideMode.Rename, imps);
            }
            );
        }


        protected void MultiFavoritesToolStripMenuItemClick(AppWindow wnd, int index, object param)
        {
            // Each channel's bit is flipped on its own, so mixed selections flip in both
            // directions. For index 3 the mask is 8 and the inverse is 65527, which keeps every
            // other bit among the low 16. The clicked list then becomes the current favourite and
            // is saved.
            uint mask = (uint)(1 << index);
            uint inv_mask = 65535 - mask;
            foreach (var nd in _MultiFavoritesNodes)
            {
                if (nd.Type == Node.EType.Channel)
                {
                    uint cur = nd.Channel.Favorites;
                    if ((cur & mask) == 0)
                    {
                        nd.Channel.Favorites = cur | mask;
                    }
                    else
                    {
                        nd.Channel.Favorites = cur & (inv_mask);
                    }
                }
            }

            ChList.FavoritesTree.stAfterChangeAttr(_MultiFavoritesNodes, index);
            ChListOptions._m.m_CurrentFavoriteBitIndex = index;
            ChListOptions._m.Save();
        }


        protected void MarkFavorite(bool oldValue, int bit_index)
        {
            // Non-channel entries are removed from the shared list in place, and i-- keeps the
            // next element from being skipped. Each channel's bit is set to the opposite of
            // oldValue, and an empty result plays the error sound. On success edit mode is
            // switched off before the list is shown.
            List<Node> ls = _MultiFavoritesNodes;
            for (int i = 0; i < ls.Count; i++)
            {
                if (ls[i].Type != Node.EType.Channel)
                {
                    ls.RemoveAt(i--);
                }
                else
                {
                    ls[i].Channel.SetFavorites(bit_index, !oldValue);
                }
            }

            if (ls.Count < 1)
            {
                UiSounds.PlayError();
                return;
            }

            ChList.FavoritesTree.stAfterChangeAttr(ls, bit_index);
            if (OwnerAppWindow.EditModeManager.Enabled)
            {
                OwnerAppWindow.EditModeManager.Enable(false);
            }

            MenuPanelFunctions.ShowEpgOrTvChannelList(OwnerAppWindow);
        }
    }
}
