/*
 * Builds the Sort By menu for a channel tree. Each item carries a SortTag with the tree and mode
 * to the shared OnSortClick handler, which sorts and saves the tree and then shows and refreshes
 * the channel list.
 */
using System;
using ChList;
using ChList.Helpers;
using ChList.Tree;
using UIC.AppWindows;
using UIC.UIElementModels.ComboBox;
using NoPCL;
using UIC.DialogPanels;

namespace UIC.MenuModels.ChListMenuSubs
{
    internal class ChListMenuSubsSort
    {
        /// <summary>
        /// Bundles the target tree with one sort mode so that a single static click handler can
        /// serve every item.
        /// </summary>
        private class SortTag
        {
            public ESortType Sort;
            public ChannelTree Tree;

            public SortTag(ChannelTree tree, ESortType s)
            {
                Sort = s;
                Tree = tree;
            }
        }

        private static void OnSortClick(AppWindow wnd, int index, object param)
        {
            var wpars = (SortTag)param;
            var tree = wpars.Tree;

            tree.Creator_Sort(wpars.Sort);
            tree.Save(null);
            MenuPanelFunctions.ShowEpgOrTvChannelList(wnd);
            if (wnd.LeftSideManager != null) wnd.LeftSideManager.SendSimpleCommand(EUICSimpleCommands.RefreshChannelList, null);
        }
        public static void ChannelList_CreateSortByMenu(DlgPanelInitParams imps, UicMenuItemList list, ref int selected)
        {
            ChannelTree tree = ChListMenuSubsFunctions.GetParamOrCurrentTree(imps);
            if (tree != null)
            {
                ESortType[] sort_modesgr = null;
                // Trees that hold only local files get the file sort modes; all others get the
                // channel sort modes.
                if (tree.Parameters.IsOnlyLocalFiles())
                {
                    sort_modesgr = ChannelListSortBy.g_FilesSortType;
                }
                else
                {
                    sort_modesgr = ChannelListSortBy.g_ChannelsSortType;
                }
                foreach (var m in sort_modesgr)
                {
                    // selected is set before the item is added, so list.Count is the index the
                    // matching item is about to receive. This method does not check the item
                    // itself.
                    if (m == tree.Parameters.m_SortType) selected = list.Count;
                    list.Add(new UicMenuItem(list.OwnerAppWindow, ChannelListSortBy.GetModeCaption(m), new UicMenuItem.EventHandler(OnSortClick), new SortTag(tree, m)));
                }
            }
        }
    }
}
