/*
 * Builds the channel renumbering menu. Each item carries a ChannelListNumbersTag with the mode,
 * the tree and the GUI flag, and every item shares one click handler that renumbers the tree and
 * then refreshes the display.
 */
using ChList;
using CPC.Loc;
using Providers;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.Menus.Abstract;

namespace UIC.MenuModels.ChListMenuSubs
{
    internal class ChListMenuSubsNumbers
    {
        /// <summary>
        /// After renumbering, a non-GUI menu shows the channel list again, while the GUI menu only
        /// refreshes the node data in place.
        /// </summary>
        static void OnChannelListNumbersClick(AppWindow wnd, int index, object param)
        {
            var tag = (ChannelListNumbersTag)param;

            tag.Tree.RenumberChannels(tag.Mode);
            if (!tag.GuiMenu)
            {
                MenuPanelFunctions.ShowEpgOrTvChannelList(wnd);
            }
            else
            {
                ChList.ChannelList._m.m_UiChannelTree.RefreshDataInNodes(null);
            }

        }
        public static void CreateNumbersMenu(DlgPanelInitParams imps, UicMenuItemList list, bool isGuiMenu)
        {
            ChannelTree tree = ChListMenuSubsFunctions.GetParamOrCurrentTree(imps);
            if (tree == null)
            {
                return;
            }

            list.Add(new UicMenuItem(list.OwnerAppWindow, g.GetString("Channel_numbers_Renumber"),
            OnChannelListNumbersClick,
            new ChannelListNumbersTag(ChannelTree.ERenumberMode.IncrementalFromStart, tree, isGuiMenu)
            ));

            list.Add(new UicMenuItem(list.OwnerAppWindow, g.GetString("Channel_numbers_From source"),
            OnChannelListNumbersClick,
            new ChannelListNumbersTag(ChannelTree.ERenumberMode.BySourceIndex, tree, isGuiMenu)
            ));
            // The provider-number mode needs the whole FilterSid flag set in the combined
            // functions of all providers.
            if ((ProvidersManager._m.GetAllAvailableFunctions() & BaseTypes.EProviderObjectFunctions.FilterSid) == BaseTypes.EProviderObjectFunctions.FilterSid)
            {
                list.Add(new UicMenuItem(list.OwnerAppWindow, g.GetString("Channel_numbers_RenumberBySid"),
                OnChannelListNumbersClick,
                new ChannelListNumbersTag(ChannelTree.ERenumberMode.ProviderChannelNumber, tree, isGuiMenu)
                ));
            }

            list.Add(new UicMenuItem(list.OwnerAppWindow, g.GetString("Channel_numbers_Clear"),
            OnChannelListNumbersClick,
            new ChannelListNumbersTag(ChannelTree.ERenumberMode.Clear, tree, isGuiMenu)
            ));
        }

        /// <summary>
        /// Carries everything the shared click handler needs. It also exposes the mode through
        /// IGetRenumberMode, so other code can read it without knowing this type.
        /// </summary>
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

        public interface IGetRenumberMode
        {
            ChannelTree.ERenumberMode GetRenumberMode();
        }
    }
}
