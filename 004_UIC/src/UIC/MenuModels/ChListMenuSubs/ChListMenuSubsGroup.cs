/*
 * Builds the "group by" menu, one item per grouping mode, and regroups the channel tree when an
 * item is picked. Clicks go through OnGroupByClick with the tree and mode captured when the menu
 * was built.
 */
using ChList;
using ChList.Tree;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.Menus.Abstract;
using UIC.PlatformDepended.API;

namespace UIC.MenuModels.ChListMenuSubs
{
    internal class ChListMenuSubsGroup
    {
        /// <summary>
        /// A null tree falls back to the current tree, and if that is also null the handler plays
        /// the error sound and stops. Regrouping and saving happen only when the mode actually
        /// changes. Switching to Folders while inside a folder steps back out of it. The list is
        /// shown and refreshed even when nothing changed.
        /// </summary>
        static void OnGroupByClick(AppWindow wnd, ChannelTree tree, EGroupType gr)
        {
            if (tree == null)
            {
                tree = ChList.ChannelList._m.GetCurrentTree();
            }

            if (tree == null)
            {
                UiSounds.PlayError();
                return;
            }

            if (tree.Parameters.m_GroupType != gr)
            {
                tree.Creator_Regroup(gr);
                tree.Save(null);
                if ((gr == EGroupType.Folders) && wnd.ChannelListState.IsInFolder)
                {
                    wnd.ChannelListState.DoBack();
                }
            }

            MenuPanelFunctions.ShowEpgOrTvChannelList(wnd);
            if (wnd.LeftSideManager != null)
            {
                wnd.LeftSideManager.SendSimpleCommand(EUICSimpleCommands.RefreshChannelList);
            }
        }

        public static void CreateGroupByMenu(DlgPanelInitParams imps, UicMenuItemList list, ref int selected, bool gui, object grParams)
        {
            // Modes can be passed in as an EGroupType array; otherwise they are collected from the
            // tree.
            EGroupType[] gts = grParams as EGroupType[];
            ChannelTree tree = ChListMenuSubsFunctions.GetParamOrCurrentTree(imps);
            if (tree != null)
            {
                if (gts == null)
                {
                    gts = tree.Info_CollectGroupsFromTree();
                }

                foreach (var gt in gts)
                {
                    // Each delegate gets its own copy of the mode, so a click applies the mode of
                    // the item that was pressed.
                    EGroupType grMode = gt; //for capturing
                    list.AddProcItem(GroupingOfChannels.GetModeCaption(grMode), delegate
                    {
                        OnGroupByClick(list.OwnerAppWindow, tree, grMode);
                    });

                    if (tree.Parameters.m_GroupType == grMode)
                    {
                        // The current mode's item is the one just added, so its index is Count -
                        // 1.
                        selected = list.Count - 1;
                    }
                }
            }

            // In the GUI menu a list of one item offers no choice, so it is cleared. The count
            // includes any items the list already held.
            if (gui && list.Count == 1)
            {
                list.Clear();
                return;
            }

            // selected can also come in preset from the caller. It stays negative when neither the
            // caller nor the loop set it, and then nothing is checked.
            if (selected >= 0)
            {
                list[selected].Checked = true;
            }
        }
    }
}
