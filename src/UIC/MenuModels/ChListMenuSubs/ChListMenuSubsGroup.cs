/*
 * Builds the Group By menu for a channel tree and applies the chosen grouping. Each item's handler
 * captures the tree and its mode. OnGroupByClick regroups and saves the tree only when the mode
 * actually changes, but it shows and refreshes the channel list either way.
 */
using ChList;
using ChList.Tree;
using UIC.AppWindows;
using static CPC.Loc;
using UIC.UIElementModels.ComboBox;
using UIC.DialogPanels;

namespace UIC.MenuModels.ChListMenuSubs
{
    internal class ChListMenuSubsGroup
    {

        private static void OnGroupByClick(AppWindow wnd, ChannelTree tree, EGroupType gr)
        {
            // A null tree falls back to the current one. With neither, an error sound is played
            // and nothing changes.
            if (tree == null) tree = ChList.ChannelList._m.GetCurrentTree();
            if (tree == null) { UIC.PlatformDepended.API.UiSounds.PlayError(); return; }
            if (tree.Parameters.m_GroupType != gr)
            {
                tree.Creator_Regroup(gr);
                tree.Save(null);
                if (gr is EGroupType.NoGroups)
                {
                    // After switching to NoGroups, a window that is inside a folder steps back out
                    // of it.
                    if (wnd.ChannelListState.IsInFolder)
                    {
                        wnd.ChannelListState.DoBack();
                    }
                }
            }
            MenuPanelFunctions.ShowEpgOrTvChannelList(wnd);
            if (wnd.LeftSideManager != null) wnd.LeftSideManager.SendSimpleCommand(EUICSimpleCommands.RefreshChannelList, null);
        }

        /// <summary>
        /// Создает меню Группировать
        /// </summary>
        /// <param name="list"></param>
        /// <param name="selected"></param>
        public static void CreateGroupByMenu(DlgPanelInitParams imps, UicMenuItemList list, ref int selected, bool gui, object grParams)
        {
            // A caller-supplied mode array replaces the modes collected from the tree.
            EGroupType[] params_arr = grParams as EGroupType[];

            var tree = ChListMenuSubsFunctions.GetParamOrCurrentTree(imps);
            if (tree != null)
            {
                if (params_arr == null) params_arr = tree.Info_CollectGroupsFromTree();
                foreach (var grMode in params_arr)
                {
                    list.AddProcItem(GroupingOfChannels.GetModeCaption(grMode), () => OnGroupByClick(list.OwnerAppWindow, tree, grMode));
                    // selected becomes the index of the item just added whenever its mode matches
                    // the tree's current grouping.
                    if (tree.Parameters.m_GroupType == grMode) selected = list.Count - 1;
                }
            }
            // In the GUI menu a list with only one item is emptied and returned without checking
            // anything. Otherwise the selected item, which the caller may have preset, is checked.
            if (gui && list.Count == 1) { list.Clear(); return; }
            if (selected >= 0) list[selected].Checked = true;
        }

    }
}
