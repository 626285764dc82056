/*
 * Builds the favorites entries of a channel context menu and applies them to the selected
 * channels. Create must run first: it stores the window and page mode and fills
 * _MultiFavoritesNodes from the current selection, flattening folders, and every later handler
 * works on that list. The main item toggles the current favorites list for all selected channels.
 * The Favorite+ dropdown, or a submenu in page mode, toggles any of the nine lists and offers
 * renaming them. Favorites are a per-channel bitmask in which list i is bit i.
 */
using BaseTypes;
using ChList;
using ChList.Helpers;
using ChList.Tree;
using UIC.Actions;
using UIC.AppWindows;
using UIC.LeftSide;
using UIC.PlatformDepended;
using UIC.DialogPanels;
using static CPC.PlatformDepended;
using static CPC.Loc;
using System.Collections.Generic;
using UIC.PopupDialogs;
using UIC.MenuModels.PopupContextMenus;

namespace UIC.MenuModels.ChListMenuSubs
{
    internal class ChMenuFavorites
    {
        /// <summary>
        /// The window the menu was built for, kept so MarkFavorite can reach its edit mode and
        /// channel list.
        /// </summary>
        private AppWindow OwnerAppWindow;

        private bool _bPageMode;

        public void Create(UicMenuItemList list, ChList.ChannelTree tree, List<Node> nodes, ChList.EListCaps lc, bool pageMode)
        {
            _bPageMode = pageMode;
            OwnerAppWindow = list.OwnerAppWindow;

            GetMultiFavoritesNodes(tree, nodes);
            var firstChannel = UpdateMultiFavoritesNodesAndGetFirstChannel();

            // The old value is captured when the menu is built, so clicking sets every selected
            // channel to the opposite of the first channel's state in the current favourites list.
            int bit = ChListOptions._m.m_CurrentFavoriteBitIndex;
            bool inList = firstChannel != null && FavoritesTree.IsFavorite(firstChannel, bit);
            UicMenuItem it = list.AddProcItem(PredefindedTreeCaptions._m.GetFavoritesCaption(bit), () => MarkFavorite(inList, bit));
            // The item is disabled when no channel is selected or the list caps do not allow
            // marking favorites. The hotkey shown is the user key bound to FavoriteStateSwitch.
            it.bEnabled = firstChannel != null && (lc & EListCaps.MarkFavorite) != 0;

            it.SetChecked(inList);
            var action = ActionsManager._m.FindByID(EAction.FavoriteStateSwitch);
            if (action != null) it.Hotkey = action.BindUserKey;

            // In page mode the nine lists come as a separate submenu. Otherwise a Favorite+ item
            // builds its dropdown on opening, through MultiFavorites_DropDownOpening.
            if (pageMode) list.AddSubMenu(EMenuMode.MultiFavoritesList, EAction.None, null);
            else
            {
                var multiFavItem = new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Favorite") + "+", null, firstChannel);
                multiFavItem.bEnabled = firstChannel != null && (lc & EListCaps.MarkFavorite) != 0;
                multiFavItem.OpeningEventProc += new UicMenuItem.OpeningEventHandler(MultiFavorites_DropDownOpening);
                list.Add(multiFavItem);
            }
        }

        /// <summary>
        /// Folder nodes are replaced by their direct children, one level deep, and the first
        /// channel in the result is returned. For example, [Folder{A, B}, C] with A and B as
        /// channels becomes [A, B, C] and returns A's channel.
        /// </summary>
        private Channel UpdateMultiFavoritesNodesAndGetFirstChannel()
        {
            Channel firstChannel = null;

            List<Node> nodes = new();
            if (_MultiFavoritesNodes != null)
            {
                foreach (var node in _MultiFavoritesNodes)
                {
                    if (node.Type is Node.EType.Folder) nodes.AddRange(node.Nodes);
                    else nodes.Add(node);
                }
            }
            foreach (var node in nodes) if (node.Type is Node.EType.Channel) { firstChannel = node.Channel; break; }
            _MultiFavoritesNodes = nodes;

            return firstChannel;
        }


        private void GetMultiFavoritesNodes(ChList.ChannelTree tree, List<Node> nodes)
        {
            // The selection comes from the context menu helper, seeded with the first passed node,
            // or with null when the list is null or empty.
            _MultiFavoritesNodes = ChannelListContextMenu.MainGetSelectedNodes(nodes?.Count > 0 ? nodes[0] : null);
        }

        protected UicMenuItemList MultiFavorites_DropDownOpening(UicMenuItem it)
        {
            uint favoritesAll = 0;
            var menu = new UicMenuItemList(it.OwnerAppWindow);
            bool bExistsChannel = false;
            int nChannelIndex = 0;
            // The lists are checked only when every selected channel has the same Favorites mask.
            // For example, masks 5 and 5 check lists 0 and 2, while masks 5 and 4 reset the mask
            // to 0 and disable all nine items. A selection with no channels disables them too.
            foreach (Node node in _MultiFavoritesNodes)
                if (node.Type is Node.EType.Channel)
                {
                    bExistsChannel = true;
                    if (nChannelIndex == 0) favoritesAll = node.Channel.Favorites;
                    else
                        if (favoritesAll != node.Channel.Favorites) { favoritesAll = 0; bExistsChannel = false; break; }
                    nChannelIndex++;
                }

            for (int i = 0; i < 9; i++)
            {
                var item = new UicMenuItem(menu.OwnerAppWindow, PredefindedTreeCaptions._m.GetFavoritesCaption(i), MultiFavoritesToolStripMenuItemClick, i);
                menu.Add(item);
                item.IsCheckable = true;
                item.Checked = ((favoritesAll & (1 << i)) != 0);
                item.bEnabled = bExistsChannel;
            }

            menu.AddSeparatorMark();

            var submenu = new UicMenuItemList(menu.OwnerAppWindow);
            AddRenameFavoritesList(submenu, true);
            menu.Add(new UicMenuItem(Loc.g.GetString("Rename"), submenu));

            return menu;
        }

        public static void AddRenameFavoritesList(UicMenuItemList list, bool fromPopup)
        {
            for (int i = 0; i < 9; i++)
            {
                // The parameter marks where the rename starts. It is null for the popup, which
                // makes the rename handler step back one menu level after saving the name, and the
                // list otherwise.
                var item = new UicMenuItem(list.OwnerAppWindow, PredefindedTreeCaptions._m.GetFavoritesCaption(i), OnMultiFavoriteRenameClick, fromPopup ? null : list);
                list.Add(item);
            }
        }

        private static void OnMultiFavoriteRenameClick(AppWindow wnd, int index, object param)
        {
            // The rename panel opens asynchronously on the UI thread. The index is passed as
            // ObjectParam, and the rename callback stores the new caption under the index it
            // receives as its tag.
            Sync.UIRunAsync(delegate ()
            {
                DlgPanelInitParams imps = new DlgPanelInitParams();
                imps.Caption = PredefindedTreeCaptions._m.GetFavoritesCaption(index);
                imps.ObjectParam = index;
                imps.RenameEvent = delegate (string newName, object tag)
                {
                    PredefindedTreeCaptions._m.SetFavoritesCaption((int)tag, newName);
                    if (param == null) wnd.IUIMainApi_Back(EBackType.UpToNextMenuLevel, ELeftSideDialogButton.Unknow, false);
                };
                wnd.RaisePopupDlgPanel(ELeftSideMode.Rename, imps);
            });
        }

        protected void MultiFavoritesToolStripMenuItemClick(AppWindow wnd, int index, object param)
        {
            // The chosen bit is flipped on each channel: index 2 gives mask 4, so Favorites 1
            // becomes 5 and 5 becomes 1. The clicked list then becomes the current favorites list
            // and the options are saved.
            uint cur_fav = (uint)(1 << index);
            uint but_cur_fav = 0xffff - cur_fav;
            foreach (Node node in _MultiFavoritesNodes)
                if (node.Type is Node.EType.Channel)
                {
                    uint nfav = node.Channel.Favorites;
                    if ((nfav & cur_fav) == 0) node.Channel.Favorites = nfav | cur_fav;
                    else node.Channel.Favorites = nfav & but_cur_fav;
                }
            FavoritesTree.stAfterChangeAttr(_MultiFavoritesNodes, index);
            ChListOptions._m.m_CurrentFavoriteBitIndex = index;
            ChListOptions._m.Save();
        }

        protected void MarkFavorite(bool oldValue, int bit_index)
        {
            // Non-channel nodes are removed from the shared list in place, with i stepped back so
            // the shifted next element is not skipped. Every remaining channel gets the opposite
            // of oldValue for the bit.
            List<Node> favoriteNodes = _MultiFavoritesNodes;
            for (int i = 0; i < favoriteNodes.Count; i++)
            {
                if (favoriteNodes[i].Type is not Node.EType.Channel)
                {
                    favoriteNodes.RemoveAt(i--);
                    continue;
                }
                favoriteNodes[i].Channel.SetFavorites(bit_index, !oldValue);
            }
            // If no channel remains, only an error sound is played.
            if (favoriteNodes.Count < 1)
            {
                API.UiSounds.PlayError();
            }
            else
            {
                FavoritesTree.stAfterChangeAttr(favoriteNodes, bit_index);
                if (OwnerAppWindow.EditModeManager.Enabled) OwnerAppWindow.EditModeManager.Enable(false); // надо выключить, т.к. список меняется и может разрушится курсор
                MenuPanelFunctions.ShowEpgOrTvChannelList(OwnerAppWindow);
            }
        }

        /// <summary>
        /// The selection set by Create, flattened to channels and direct folder children. All
        /// handlers share it, and MarkFavorite shrinks it to channels only.
        /// </summary>
        protected List<Node> _MultiFavoritesNodes = null;
    }
}
