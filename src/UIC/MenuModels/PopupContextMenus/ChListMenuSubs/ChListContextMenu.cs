/*
 * Builders for channel-list context submenus: grouping, numbering, sorting, logo layout style and
 * edit mode. Most builders resolve the tree through GetParamOrCurrentTree, which takes the tree
 * from the init params, else the current tree, and plays an error sound when both are missing.
 * Each fills a UicMenuItemList with items whose callbacks change the tree or an option and refresh
 * the view. Numbering and sorting attach a tag object that carries the tree and the chosen mode,
 * so one static click handler serves all their entries.
 */
using ChList;
using CPC;
using Providers;
using Providers.LocalFiles;
using System;
using System.Collections.Generic;
using UIC;
using UIC.AppWindows;
using UIC.LeftSide;
using UIC.PlatformDepended;
using UIC.PopupDialogs;

namespace UIC.MenuModels.PopupContextMenus.ChListMenuSubs
{
    class ChListMenuSubsFunctions
    {
        /// <summary>
        /// A null return means both sources were empty, and the error sound has already played.
        /// </summary>
        public static ChannelTree GetParamOrCurrentTree(LeftSideInitParams imps)
        {
            ChannelTree tree = imps.ChannelTree;

            if (tree == null)
            {
                tree = ChList.ChannelList._m.GetCurrentTree();
            }


            if (tree == null)
            {
                API.UiSounds.PlayError();
            }
            return tree;
        }

        /// <summary>
        /// Offers Logos and LogosLarge, plus Grid when grid lists are possible; the item matching
        /// the current option is checked, and selected is not changed.
        /// </summary>
        public static void CreateLogoStyleMenu(UicMenuItemList list, ref int selected, bool isGuiMenu)
        {
            List<Tree.ETreeLayoutStyle> arr = new List<Tree.ETreeLayoutStyle>() { Tree.ETreeLayoutStyle.Logos, Tree.ETreeLayoutStyle.LogosLarge };
            if (CPC.Customization.GlobalUI.IsGridChannelListPossible)
            {
                arr.Add(Tree.ETreeLayoutStyle.Grid);
            }

            foreach (Tree.ETreeLayoutStyle a in arr)
            {

                string name = CPC.Helpers.Enum2Caption.ChListStyleForLogos(a);
                // The style travels as the item parameter and is cast back on click, then the
                // TV/radio list is shown again.
                UicMenuItem m = new UicMenuItem(list.OwnerAppWindow, name, delegate (AppWindow wnd, int index, object p)
                {
                    Options.ChListStyleForLogos = (Tree.ETreeLayoutStyle)p;
                    MenuPanelFunctions.LeftMenuItemTvRadioBack(list.OwnerAppWindow);
                }, a);
                m.IsCheckable = true;
                m.Checked = Options.ChListStyleForLogos == a;
                list.Add(m);
            }
        }

        /// <summary>
        /// Adds nothing when list editing is not possible under the current customization.
        /// </summary>
        public static void AddEditListItem(UicMenuItemList list)
        {
            if (CPC.Customization.GlobalUI.bPossibleEditList)
            {
                UicMenuItem m = new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Edit list"), delegate ()
                {
                    list.OwnerAppWindow.UIChListState.SetEditMode(true);
                    MenuPanelFunctions.ShowEpgOrTvChannelList(list.OwnerAppWindow);

                });

                list.Add(m);
            }
        }
    }

    class ChListMenuSubsGroup
    {
        /// <summary>
        /// Regroups and saves only when the grouping differs, but the view is shown and refreshed
        /// in every case.
        /// </summary>
        private static void OnGroupByClick(AppWindow wnd, ChannelTree tree, Tree.EGroupType gr)
        {

            // A null tree falls back to the current tree. If that is also null, it ends in the
            // error sound below.
            if (tree == null)
            {
                tree = ChannelList._m.GetCurrentTree();
            }

            if (tree == null)
            {
                API.UiSounds.PlayError();
                return;
            }

            if (tree.Parameters.m_GroupType != gr)
            {
                tree.Creator_Regroup(gr);

                tree.Save(null);

				// Switching to FromSource while inside a folder steps back one level.
				if(gr == Tree.EGroupType.FromSource 
					&& wnd.UIChListState.IsInFolder)
				{
					wnd.UIChListState.DoBack();
				}
            }

            MenuPanelFunctions.ShowEpgOrTvChannelList(wnd);
            if (wnd.LeftSideManager != null)
            {
                wnd.LeftSideManager.SendSimpleCommand(EUICSimpleCommands.RefreshChannelList);
            }
        }

        /// <summary>
        /// grParams may supply an explicit EGroupType array; otherwise the groups are collected
        /// from the tree. selected ends as the index of the current grouping's item.
        /// </summary>
        public static void CreateGroupByMenu(LeftSideInitParams imps, UicMenuItemList list, ref int selected, bool gui, object grParams)
        {
            Tree.EGroupType[] allGrs = (grParams as Tree.EGroupType[]);

            ChannelTree tree = ChListMenuSubsFunctions.GetParamOrCurrentTree(imps);

            if (tree != null)
            {
                if (allGrs == null)
                {
                    allGrs = tree.Info_CollectGroupsFromTree();
                }

                foreach (Tree.EGroupType grMode in allGrs)
                {
                    // Each iteration's grMode is a fresh variable in C# 5 and later, so every item
                    // regroups by its own mode.
                    list.AddProcItem(Tree.GroupingOfChannels.GetModeCaption(grMode), () => OnGroupByClick(list.OwnerAppWindow, tree, grMode));

                    if (tree.Parameters.m_GroupType == grMode)
                    {
                        selected = (int)(list.Count - 1);
                    }
                }
            }

            // A GUI menu whose list holds exactly one item is cleared; otherwise the item at
            // selected is checked when selected is not negative.
            if (gui && list.Count == 1)
            {
                list.Clear();
            }
            else
            {
                if (selected >= 0)
                {
                    list[selected].Checked = true;
                }
            }
        }
    }

    class ChListMenuSubsNumbers
    {
        public interface IGetRenumberMode
        {
            ChannelTree.ERenumberMode GetRenumberMode();
        }

        /// <summary>
        /// Tag carrying the renumber mode, the target tree and whether the menu is a GUI menu.
        /// </summary>
        public class ChannelListNumbersTag : IGetRenumberMode
        {
            public ChannelTree.ERenumberMode Mode;
            public ChannelTree Tree;
            public bool GuiMenu;

            public ChannelListNumbersTag(ChannelTree.ERenumberMode m, ChannelTree t, bool IsGuiMenu) { Mode = m; Tree = t; GuiMenu = IsGuiMenu; }

            public ChannelTree.ERenumberMode GetRenumberMode()
            {
                return Mode;
            }
        }

        /// <summary>
        /// Renumbers the tagged tree. Non-GUI menus then show the EPG or channel list, and GUI
        /// menus refresh the UI channel tree's nodes in place.
        /// </summary>
        private static void OnChannelListNumbersClick(AppWindow wnd, int index, object param)
        {
            ChannelListNumbersTag tagn = (ChannelListNumbersTag)param;


            tagn.Tree.RenumberChannels(tagn.Mode);

            if (!tagn.GuiMenu)
            {
                MenuPanelFunctions.ShowEpgOrTvChannelList(wnd);
            }
            else
            {
                ChannelList._m.m_UiChannelTree.RefreshDataInNodes(null);
            }
        }

        public static void CreateNumbersMenu(LeftSideInitParams imps, UicMenuItemList list, bool isGuiMenu)
        {
            ChannelTree tree = ChListMenuSubsFunctions.GetParamOrCurrentTree(imps);

            if (tree == null)
            {
                return;
            }
            list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Channel_numbers_Renumber"), OnChannelListNumbersClick, new ChannelListNumbersTag(ChannelTree.ERenumberMode.FromStart, tree, isGuiMenu)));
            list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Channel_numbers_From source"), OnChannelListNumbersClick, new ChannelListNumbersTag(ChannelTree.ERenumberMode.FromSource, tree, isGuiMenu)));

            // BySid is offered only when the combined functions of all providers include GetSid.
            if ((Providers.ProvidersManager._m.GetAllAvailableFunctions() 
				& EPRoviderAvailableFunctions.GetSid) == EPRoviderAvailableFunctions.GetSid)
            {
                list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Channel_numbers_RenumberBySid"), OnChannelListNumbersClick, new ChannelListNumbersTag(ChannelTree.ERenumberMode.BySid, tree, isGuiMenu)));
			}

            list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Channel_numbers_Clear"), OnChannelListNumbersClick, new ChannelListNumbersTag(ChannelTree.ERenumberMode.Clear, tree, isGuiMenu)));
        }
    }

    class ChListMenuSubsSort
    {
        class SortTag
        {
            public Tree.ESortType Sort;
            public ChannelTree Tree;
            public SortTag(ChannelTree tree, Tree.ESortType s) { Sort = s; Tree = tree; }
        }

        /// <summary>
        /// Sorts the tagged tree, saves it, shows the EPG or channel list, and asks the left side
        /// to refresh it.
        /// </summary>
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

        public static void ChannelList_CreateSortByMenu(LeftSideInitParams imps, UicMenuItemList list, ref int selected)
        {

            ChannelTree tree = ChListMenuSubsFunctions.GetParamOrCurrentTree(imps);

            if (tree != null)
            {
                Tree.ESortType[] sorts = null;
                // Trees with only local files get the file sort types; all others get the channel
                // sort types.
                if (tree.Parameters.IsOnlyLocalFiles())
                {
                    sorts = UIC.UIElementModels.ComboBox.ChannelListSortBy.g_FilesSortType;
                }
                else
                {
                    sorts = UIC.UIElementModels.ComboBox.ChannelListSortBy.g_ChannelsSortType;
                }
                foreach (Tree.ESortType sort in sorts)
                {
                    // selected takes the list count before Add, which is the index the current
                    // sort's item will get; nothing is checked here.
                    if (sort == tree.Parameters.m_SortType)
                    {
                        selected = (int)list.Count;
                    }

                    list.Add(new UicMenuItem(list.OwnerAppWindow, UIC.UIElementModels.ComboBox.ChannelListSortBy.GetModeCaption(sort)
                        , OnSortClick, new SortTag(tree, sort))
                        );
                }

            }
        }
    }
}
