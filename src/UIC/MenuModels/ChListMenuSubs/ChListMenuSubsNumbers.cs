/*
 * Builds the Channel numbers menu, where each item carries a ChannelListNumbersTag holding the
 * renumber mode, the tree resolved when the menu was built and whether it belongs to the GUI menu.
 * One shared click handler unpacks that tag and renumbers that tree. It then either shows the EPG
 * or TV channel list or, for the GUI menu, only refreshes the node data of the channel tree.
 */
using ChList;
using ChList.Helpers;
using ChList.Tree;
using UIC.AppWindows;
using UIC.DialogPanels;
using static CPC.Loc;
using Providers;

namespace UIC.MenuModels.ChListMenuSubs
{
    internal class ChListMenuSubsNumbers
    {
        /// <summary>
        /// The tag carries the tree captured at menu build time, not the tree current at click.
        /// </summary>
        private static void OnChannelListNumbersClick(AppWindow wnd, int index, object param)
        {
            // The cast assumes every item wired to this handler was built with a
            // ChannelListNumbersTag; any other param throws InvalidCastException.
            var prms = (ChannelListNumbersTag)param;
            var tree = prms.Tree;

            tree.RenumberChannels(prms.Mode);
            // Outside the GUI menu the view returns to the EPG or TV channel list; inside it only
            // node data is refreshed.
            if (!prms.GuiMenu)
            {
                MenuPanelFunctions.ShowEpgOrTvChannelList(wnd);
            }
            else
            {
                ChList.ChannelList._m.m_UiChannelTree.RefreshDataInNodes(null);
            }
        }


        /// <summary>
        /// Lets code holding the tag read the renumber mode without knowing its concrete type.
        /// </summary>
        public interface IGetRenumberMode
        {
            ChannelTree.ERenumberMode GetRenumberMode();
        }

        public class ChannelListNumbersTag : IGetRenumberMode
        {
            public ChannelTree.ERenumberMode Mode;
            public ChannelTree Tree;
            public bool GuiMenu;

            public ChannelListNumbersTag(ChannelTree.ERenumberMode m, ChannelTree t, bool IsGuiMenu)
            {
                Mode = m;
                Tree = t;
                GuiMenu = IsGuiMenu;
            }

            public ChannelTree.ERenumberMode GetRenumberMode()
            {
                return Mode;
            }
        }

        /// <summary>
        /// Создание меню Channel numbers
        /// </summary>
        /// <param name="list"></param>
        public static void CreateNumbersMenu(DlgPanelInitParams imps, UicMenuItemList list, bool isGuiMenu)
        {
            ChannelTree tree = ChListMenuSubsFunctions.GetParamOrCurrentTree(imps);
            // GetParamOrCurrentTree has already played the error sound, so this method adds no
            // items.
            if (tree == null) { return; }
            list.Add(new UicMenuItem(list.OwnerAppWindow,
                Loc.g.GetString("Channel_numbers_Renumber"), OnChannelListNumbersClick, new ChannelListNumbersTag(ChannelTree.ERenumberMode.Enumerate, tree, isGuiMenu)));
            list.Add(new UicMenuItem(list.OwnerAppWindow,
                Loc.g.GetString("Channel_numbers_From source"), OnChannelListNumbersClick, new ChannelListNumbersTag(ChannelTree.ERenumberMode.FromStream, tree, isGuiMenu)));

            // Renumbering by SID is offered only when some provider supports numbering from SID.
            bool bUsedSid = Providers.ProvidersManager._m.GetAllAvailableFunctions().HasFlag(Provider.EPFuncs.SupportChnumbFromSid);
            if (bUsedSid)
            {
                list.Add(new UicMenuItem(list.OwnerAppWindow,
                    Loc.g.GetString("Channel_numbers_RenumberBySid"), OnChannelListNumbersClick, new ChannelListNumbersTag(ChannelTree.ERenumberMode.SidInc, tree, isGuiMenu)));
            }
            // Clear always comes last, after the optional SID item, giving Renumber, From source,
            // possibly By SID, then Clear.
            list.Add(new UicMenuItem(list.OwnerAppWindow,
                Loc.g.GetString("Channel_numbers_Clear"), OnChannelListNumbersClick, new ChannelListNumbersTag(ChannelTree.ERenumberMode.Clear, tree, isGuiMenu)));
        }
    }
}
