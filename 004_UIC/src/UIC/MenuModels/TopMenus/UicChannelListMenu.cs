/*
 * Builds the channel list top menu from three groups: a channel search submenu filled on opening,
 * one entry per channel list with the current one marked, and a list properties entry. The search
 * submenu mirrors the provider search tree recursively. Picking a list selects it by file name and
 * shows the channel list.
 */
using System.Collections.Generic;

using AV_Tools.UnixJson.Types;

using static CPC.Loc;

using ChList;

using Providers;

using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.Managers;
using UIC.LeftSide;
using UIC.RightSide;
using static UIC.PlatformDepended.API;
using UIC.Search;

namespace UIC.MenuModels.TopMenus
{
    public partial class UicChannelListMenu
    {
        public virtual UicMenuItemList CreateUicTopMenu(AppWindow wnd)
        {
            UicMenuItemList list = new UicMenuItemList(wnd);

            AddSearch(list);
            list.AddSeparatorMark();
            AddListOfLists(list);
            list.AddSeparatorMark();
            AddChannelListProperties(list);
            return list;
        }

        private void OpenFiles()
        {
            // The callback passes the chosen file names to OpenFilesManager, with a dialog owner
            // built from null.
            PlatformDialogs.OsOpenMultiFiles("", (fnames) =>
            {
                OpenFilesManager.Do(new CPC.PEWrapper.DialogOwner(null), fnames);
            });
        }

        protected void AddSearch(UicMenuItemList list)
        {
            UicMenuItem mi = new UicMenuItem(list.OwnerAppWindow, CPC.Loc.g.GetString("Channel search"), null, null);
            // The submenu is not built here. It is produced from the provider search tree each
            // time the entry opens.
            mi.OpeningEventProc += SearchChannelsOpeningEventProc;
            list.Add(mi);
        }

        protected void AddListOfLists(UicMenuItemList list)
        {
            List<ChannelTree> trees = ChannelList._m.GetTreesList();
            ChannelTree current_tree = ChannelList._m.GetCurrentTree();
            foreach (ChannelTree tree in trees)
            {
                UicMenuItem mi = list.AddProcItem(tree.GetTreeCaption(), () => SelectTree(list.OwnerAppWindow, tree)
                    );
                // Marks the entry whose tree is the current one.
                if (tree == current_tree)
                    mi.MenuLogos = UicMenuItem.EMenuLogos.SelectInd;
            }
        }

        private UicMenuItemList SearchChannelsOpeningEventProc(UicMenuItem parent)
        {
            return SearchChannelsOpeningHelperc(parent.OwnerAppWindow, TvSourcesManager._m.GetMenuTree(Providers.MenuTree.EMode.Search, true));
        }

        /// <summary>
        /// Walks the tree depth first. A node with children becomes a sublist built by this same
        /// method, a leaf starts ScanProvider with its Tag, and a separator goes before each node
        /// marked IsAll.
        /// </summary>
        private UicMenuItemList SearchChannelsOpeningHelperc(AppWindow wnd, Providers.MenuTree.Item item)
        {
            UicMenuItemList list = new UicMenuItemList(wnd);

            foreach (Providers.MenuTree.Item node in item.Nodes)
            {
                if (node.IsAll)
                    list.AddSeparatorMark();
                if (node.Nodes.Count > 0)
                {
                    list.AddSubList(node.GetText(), SearchChannelsOpeningHelperc(wnd, node));
                }
                else
                {
                    list.AddProcItem(node.GetText(), () => ScanProvider(node.Tag)
                        );
                }
            }
            return list;
        }
        private void SelectTree(AppWindow wnd, ChannelTree tree)
        {
            // The list is selected by its file name, then the channel list panel is shown in the
            // given window.
            ChannelList._m.SelectList(tree.Parameters.m_FileName, false);
            MenuPanelFunctions.ShowTvChannelList(wnd);
        }
        
        public static void AddChannelListProperties(UicMenuItemList list)
        {
            ChannelTree currenttree = ChannelList._m.GetCurrentTree();

            // The tree is read when the menu is built, so the entry opens that tree's properties
            // even if the selection changes later.
            UicMenuItem mi = list.AddProcItem(CPC.Loc.g.GetString("List properties"),
                () => ShowListProperties(list.OwnerAppWindow, currenttree)
                );
            // Enabled only when the tree's caps include CanEdit. With no current tree the caps are
            // 0, so the entry is disabled.
            ChList.Tree.EGroupType[] temp; mi.bEnabled = (currenttree == null ? (EListCaps)0 : currenttree.Info_GetCaps(null, false, out temp)).HasFlag(EListCaps.CanEdit);

        }
        internal static void ShowListProperties(AppWindow wnd, ChannelTree tree)
        {
            // The tree reaches the properties panel through ObjectParam, and the right side is
            // left unchanged.
            DlgPanelInitParams init = new DlgPanelInitParams();
            init.ObjectParam = tree;
            wnd.IUIMainApi_SwitchMode(ELeftSideMode.ChannelList_Properties, ERightSideMode.NoChange, init);
        }

        /// <summary>
        /// Empty hook for subclasses.
        /// </summary>
        protected virtual void AddEditorItem(UicMenuItemList list)
        {
        }
    }
}
