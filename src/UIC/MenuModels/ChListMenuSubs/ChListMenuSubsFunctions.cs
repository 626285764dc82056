/*
 * Shared helpers for the channel-list menus. They resolve which tree a menu acts on, build the
 * logo style choices, the edit-list entry and the clipboard entries, and open a channel's
 * properties panel. The group, sort and dislike menu builders call GetParamOrCurrentTree first and
 * skip their tree-based items when it returns null.
 */
using ChList;
using ChList.Helpers;
using ChList.Tree;
using UIC.AppWindows;
using UIC.Actions;
using static CPC.Loc;
using UIC.ChannelList;
using UIC.LeftSide;
using UIC.RightSide;
using UIC.DialogPanels;
using UIC.UIElementModels.ComboBox;
using Providers;
using UIC.PlatformDepended;
using UIC.PopupDialogs;

namespace UIC.MenuModels.ChListMenuSubs
{
    internal class ChListMenuSubsFunctions
    {
        /// <summary>
        /// A tree passed in the panel parameters wins over the current tree. When neither exists,
        /// an error sound is played and null is returned, so callers must check the result.
        /// </summary>
        public static ChannelTree GetParamOrCurrentTree(DlgPanelInitParams imps)
        {
            ChannelTree tree = imps.ChannelTree;
            if (tree == null) tree = ChList.ChannelList._m.GetCurrentTree();
            if (tree == null) API.UiSounds.PlayError();
            return tree;
        }

        public static void CreateLogoStyleMenu(UicMenuItemList list, ref int selected, bool isGuiMenu)
        {
            var virt_style = ChannelListStyles.GetPossibleStyles();
            // Each possible style becomes a checkable item that carries the style as its
            // parameter, and the click handler casts it back to ETreeLayoutStyle. The item
            // matching the stored Options.ChListStyleForLogos is checked.
            foreach (var m in virt_style)
            {
                var item = new UicMenuItem(list.OwnerAppWindow,
                    ChannelListStyles.GetCaption(m),
                    (wnd, index, p) =>
                    {
                        Options.ChListStyleForLogos = (ChList.Tree.ETreeLayoutStyle)p;
                        // Outside the GUI menu the handler goes back through
                        // LeftMenuItemTvRadioBack; inside it, the shown channel tree only
                        // refreshes its node data.
                        if (!isGuiMenu) MenuPanelFunctions.LeftMenuItemTvRadioBack(list.OwnerAppWindow); else ChList.ChannelList._m.m_UiChannelTree.RefreshDataInNodes(null); // channel list
                    }, m);
                item.IsCheckable = true;
                item.Checked = Options.ChListStyleForLogos == m;
                list.Add(item);
            }
        }

        /// <summary>
        /// Добавляет в меню редактирование списка каналов, если редактирование доступно
        /// </summary>
        /// <param name="list"></param>
        public static void AddEditListItem(UicMenuItemList list)
        {
            // Nothing is added when list editing is not possible. The item turns edit mode on
            // first and then shows the channel list.
            if (CPC.Customization.GlobalUI.bPossibleEditList)
            {
                list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Edit list"), delegate
                {
                    list.OwnerAppWindow.EditModeManager.Enable(true);
                    MenuPanelFunctions.ShowEpgOrTvChannelList(list.OwnerAppWindow);
                }));
            }
        }

        /// <summary>
        /// Добавляет копировать/вырезать/вставить/выделить в меню в зависимости от особенностей списка
        /// </summary>
        /// <param name="list"></param>
        public static void AddCopyPasteSelectAll(UicMenuItemList list, Node node, EListCaps lc)
        {
            // Copy, Cut, Paste and Delete come as one group when the caps include Copy or Paste.
            // If the Copy shortcut yields no item, the whole group is left out, and all four are
            // disabled when there is no current node.
            if ((lc & (EListCaps.Copy | EListCaps.Paste)) != 0)
            {
                var item = list.AddMenuHotkeyAction(UIC.Actions.MenuHotKeysActions.Shortcuts.Copy);
                if (item != null)
                {
                    item.bEnabled = node != null;
                    list.AddMenuHotkeyAction(UIC.Actions.MenuHotKeysActions.Shortcuts.Cut).bEnabled = node != null;
                    list.AddMenuHotkeyAction(UIC.Actions.MenuHotKeysActions.Shortcuts.Paste).bEnabled = node != null;
                    list.AddMenuHotkeyAction(UIC.Actions.MenuHotKeysActions.Shortcuts.Delete).bEnabled = node != null;
                }
            }
            // selectall
            if ((lc & (EListCaps.SelectAll | EListCaps.Paste | EListCaps.Move)) != 0)
            {
                // Select All is offered when the caps allow selecting all, pasting or moving.
                list.AddMenuHotkeyAction(UIC.Actions.MenuHotKeysActions.Shortcuts.SelectAll);
            }
        }

        public static void ShowChannelPropertiesDialog(AppWindow wnd, Node current)
        {
            // The node goes to the properties panel as ObjectParam. Only the left side switches
            // mode; the right side is left as it is.
            DlgPanelInitParams imps = new DlgPanelInitParams() { ObjectParam = current };
            wnd.IUIMainApi_SwitchMode(ELeftSideMode.ChannelProperties, ERightSideMode.NoChange, imps);
        }
    }
}
