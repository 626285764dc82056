/*
 * Builds menu items for folder nodes in the channel list. Create finds the folder to act on and
 * then adds the folder operations, a channel-list context submenu and, in page menus, a resize
 * item. AddFolderOperations is also called by the single-node channel menu.
 */
using System.Collections.Generic;
using UIC.AppWindows;
using ChList;
using CPC;
using UIC.LeftSide;
using UIC.RightSide;
using UIC.MenuModels.ChListMenuSubs;

namespace UIC.MenuModels.PopupContextMenus
{
    class FolderContextMenu
    {
        private bool _bPageMenu;

        public FolderContextMenu(bool pageMenu)
        {
            _bPageMenu = pageMenu;
        }

        #region Operations

        /// <summary>
        /// When the init parameters carry no node, the window's current node is used instead.
        /// </summary>
        public void Create(DialogPanels.DlgPanelInitParams item, UicMenuItemList list)
        {
            Node folder_node = item.Node;
            if (folder_node == null)
            {
                folder_node = list.OwnerAppWindow.ChannelListState.CurrentNode;
            }
            Create(folder_node, list);
        }

        /// <param name="folder_node">Node, can be child channel too</param>
        public void Create(Node folder_node, UicMenuItemList list)
        {
            ERightSideMode rsm = list.OwnerAppWindow.IUIMainApi_VideoPanel_GetMode();

            if (folder_node == null)
                return;

            // A non-folder node is replaced by its parent when that parent is a folder, so a
            // channel inside a folder gets that folder's menu. A node whose parent is missing or
            // is not a folder gets no items.
            if (folder_node.Type != Node.EType.folder)
            {
                if (folder_node.Parent == null)
                    return;
                if (folder_node.Parent.Type == Node.EType.folder)
                    folder_node = folder_node.Parent;
                else
                    return;
            }

            #region Folder operations

            AddFolderOperations(list, folder_node);

            #endregion Folder operations

            list.AddSeparatorMark();

            #region List context

            list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Action_ChannelList"), EMenuMode.ChannelListContext));
            #endregion List context

            if (_bPageMenu)
                PageMenus.PagesRootMenu.CreateResizeMenuItem2(list, false);

        }

        public void AddFolderOperations(UicMenuItemList list, Node folder_node)
        {
            #region Page

            // Select is offered only while edit mode is off, so clicking it always switches edit
            // mode on, starting at this folder.
            if (!list.OwnerAppWindow.EditModeManager.Enabled)
            {
                if (CPC.Customization.GlobalUI.bPossibleChListSelectMode)
                {
                    list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Select"), () =>
                    {
                        list.OwnerAppWindow.EditModeManager.Enable(!list.OwnerAppWindow.EditModeManager.Enabled, folder_node);
                    }
                    ));
                }
            }
            #endregion Page

            // Delete and Adult items are based on the current selection of the folder's tree,
            // which is empty when that tree is not the current one.
            List<Node> selNodes = ChannelListContextMenu.MainGetSelectedNodes(folder_node);
            MenuModels.ChListMenuSubs.ChMenuDelete.AddItemIfNeed(list, selNodes, _bPageMenu);

            MenuModels.ChListMenuSubs.ChMenuAdult.AddItemIfNeed(list, selNodes);
        }

        #endregion Operations
    }
}
