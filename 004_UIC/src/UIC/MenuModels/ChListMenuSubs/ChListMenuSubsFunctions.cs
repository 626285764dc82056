/*
 * Helpers shared by the channel-list menu builders: finding the tree to act on, the logo-style
 * choice list, the edit-list entry, clipboard hotkey entries and opening channel properties.
 * GetParamOrCurrentTree prefers the tree passed in the panel params and falls back to the current
 * tree. When neither exists it plays the error sound itself, so callers only need to return on
 * null.
 */
using ChList;
using CPC.Customization;
using CPC.Loc;
using CPC.PlatformDepended;
using UIC.AppWindows;
using UIC.ChannelList;
using UIC.DialogPanels;
using UIC.Menus.Abstract;
using UIC.Menus.SubMenus;
using UIC.MenuModels.PopupContextMenus;
using UIC.PlatformDepended.API;
using UIC.PopupDialogs;
using UIC.RightSide;

namespace UIC.MenuModels.ChListMenuSubs
{
    internal class ChListMenuSubsFunctions
    {
        public static ChannelTree GetParamOrCurrentTree(DlgPanelInitParams imps)
        {
            ChannelTree tree = imps.ChannelTree;
            if (tree == null)
            {
                tree = ChList.ChannelList._m.GetCurrentTree();
            }

            if (tree == null)
            {
                UiSounds.PlayError();
            }

            return tree;
        }

        public static void CreateLogoStyleMenu(UicMenuItemList list, ref int selected, bool isGuiMenu)
        {
            // Each style becomes a checkable item, and the style value travels as the item
            // parameter that the click handler casts back.
            foreach (ChList.Tree.ETreeLayoutStyle m in ChannelListStyles.GetPossibleStyles())
            {
                UicMenuItem it = new UicMenuItem(list.OwnerAppWindow,
                ChannelListStyles.GetCaption(m),
                delegate (AppWindow wnd, int index, object p)
                {

                    Options.ChListStyleForLogos = (ChList.Tree.ETreeLayoutStyle)p;
                    // Outside the GUI menu the left menu goes back to the TV/radio view. In the
                    // GUI menu the visible tree nodes are refreshed in place, so the new logo
                    // style shows without leaving the menu.
                    if (!isGuiMenu)
                    {
                        MenuPanelFunctions.LeftMenuItemTvRadioBack(list.OwnerAppWindow);
                    }
                    else
                    {
                        ChList.ChannelList._m.m_UiChannelTree.RefreshDataInNodes(null);
                    }

                },
                m);
                it.IsCheckable = true;
                it.Checked = Options.ChListStyleForLogos == m;
                list.Add(it);
            }
        }
        public static void AddEditListItem(UicMenuItemList list)
        {
            // The entry is offered only when list editing is possible. Its click turns on edit
            // mode before showing the list, so the list opens ready to edit.
            if (GlobalUI.bPossibleEditList)
            {
                list.Add(new UicMenuItem(list.OwnerAppWindow, g.GetString("Edit list"),
                delegate
                {
                    list.OwnerAppWindow.EditModeManager.Enable(true);
                    MenuPanelFunctions.ShowEpgOrTvChannelList(list.OwnerAppWindow);
                }
                ));
            }
        }
        public static void AddCopyPasteSelectAll(UicMenuItemList list, Node node, EListCaps lc)
        {
            // Cut, Paste and Delete are added only when the Copy item was created. All four are
            // disabled when no node is under the menu, Paste included.
            if ((lc & EListCaps.ClipboardCapt) != 0)
            {
                var miCopy = list.AddMenuHotkeyAction(Actions.MenuHotKeysActions.Shortcuts.Copy);
                if (miCopy != null)
                {
                    miCopy.bEnabled = node != null;
                    list.AddMenuHotkeyAction(Actions.MenuHotKeysActions.Shortcuts.Cut).bEnabled = node != null;
                    list.AddMenuHotkeyAction(Actions.MenuHotKeysActions.Shortcuts.Paste).bEnabled = node != null;
                    list.AddMenuHotkeyAction(Actions.MenuHotKeysActions.Shortcuts.Delete).bEnabled = node != null;
                }
            }

            // Select All appears when any one of the three capabilities is present, not only
            // SelectAll itself.
            if ((lc & (EListCaps.SelectAll | EListCaps.CreateNewFolder | EListCaps.ClipboardCapt)) != 0)
            {
                list.AddMenuHotkeyAction(Actions.MenuHotKeysActions.Shortcuts.SelectAll);
            }
        }

        public static void ShowChannelPropertiesDialog(AppWindow wnd, Node current)
        {
            // The node travels as ObjectParam, and the right side is left unchanged while the left
            // side switches to the properties panel.
            DlgPanelInitParams imps = new DlgPanelInitParams() { ObjectParam = current };
            wnd.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.ChannelProperties, ERightSideMode.NoChange, imps);
        }
    }
}
