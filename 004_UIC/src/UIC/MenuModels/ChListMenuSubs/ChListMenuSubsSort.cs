/*
 * Builds the "sort by" menu for a channel tree. Each item carries a SortTag with the tree and sort
 * type, and clicking one sorts the tree, saves it and refreshes the channel list.
 */
using ChList;
using ChList.Tree;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.Menus.Abstract;

namespace UIC.MenuModels.ChListMenuSubs
{
    internal class ChListMenuSubsSort
    {
        private static void OnSortClick(AppWindow wnd, int index, object param)
        {
            SortTag tag = (SortTag)param;
            ChannelTree tree = tag.Tree;
            tree.Creator_Sort(tag.Sort);
            tree.Save(null);
            MenuPanelFunctions.ShowEpgOrTvChannelList(wnd);
            if (wnd.LeftSideManager != null)
            {
                wnd.LeftSideManager.SendSimpleCommand(EUICSimpleCommands.RefreshChannelList);
            }
        }

        /// <summary>
        /// File-only trees get the file sort types, and all others get the channel sort types. A
        /// null tree leaves the list and selected untouched.
        /// </summary>
        public static void ChannelList_CreateSortByMenu(DlgPanelInitParams imps, UicMenuItemList list, ref int selected)
        {
            ChannelTree tree = ChListMenuSubsFunctions.GetParamOrCurrentTree(imps);
            if (tree != null)
            {
                ESortType[] vals = null;
                if (tree.Parameters.IsOnlyLocalFiles())
                {
                    vals = UIElementModels.ComboBox.ChannelListSortBy.g_FilesSortType;
                }
                else
                {
                    vals = UIElementModels.ComboBox.ChannelListSortBy.g_ChannelsSortType;
                }

                foreach (ESortType so in vals)
                {
                    if (so == tree.Parameters.m_SortType)
                    {
                        // selected is set before the item is added, so Count equals the new item's
                        // index; with two items already present a match gives 2.
                        selected = list.Count;
                    }

                    list.Add(new UicMenuItem(list.OwnerAppWindow, UIElementModels.ComboBox.ChannelListSortBy.GetModeCaption(so),
                    OnSortClick,
                    new SortTag(tree, so)));
                }
            }
        }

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
    }
}
