/*
 * Builds the context menu for a channel-list folder, or for the folder directly containing the
 * given node. A node that is neither a folder nor a direct child of one produces no items. Folder
 * operations are shared with ChannelContextMenu through AddFolderOperations, and page mode adds a
 * resize item.
 */
using ChList;
using CPC;
using CPC.Customization;
using System.Collections.Generic;
using UIC.AppWindows;
using UIC.ChannelList;
using UIC.ChannelList.DataSource.EpgList;
using UIC.RightSide;

namespace UIC.MenuModels.PopupContextMenus
{
    class FolderContextMenu
    {
        private bool _bPageMenu;
        public FolderContextMenu(bool pageMenu)
        {
            _bPageMenu = pageMenu;
        }

        /// <summary>
        /// Falls back to the list's current node when the dialog parameters carry none.
        /// </summary>
        public void Create(UIC.DialogPanels.DlgPanelInitParams item, UicMenuItemList list)
        {
            Node folder_node = item.Node;

            if (folder_node == null)
            {
                folder_node = list.OwnerAppWindow.ChannelListState.CurrentNode;
            }

            Create(folder_node, list);
        }

        public void Create(Node folder_node, UicMenuItemList list)
        {
            ERightSideMode rmode = list.OwnerAppWindow.IUIMainApi_VideoPanel_GetMode();

            if (folder_node == null)
            {
                return;
            }

            // A non-folder node is replaced by its parent when that parent is a folder; otherwise
            // the method returns without adding anything.
            if (folder_node.Type != Node.EType.Folder)
            {
                if (folder_node.Parent == null)
                {
                    return;
                }
                if (folder_node.Parent.Type == Node.EType.Folder)
                {
                    folder_node = folder_node.Parent;
                }
                else
                {
                    return;
                }
            }

            AddFolderOperations(list, folder_node);

            list.AddSeparatorMark();
            list.Add(new UicMenuItem(
                list.OwnerAppWindow,
                Loc.g.GetString("Action_ChannelList"),
                LeftSide.EMenuMode.ChannelListContext));
            if (_bPageMenu)
            {
                PageMenus.PagesRootMenu.CreateResizeMenuItem2(list, false);
            }
        }

        public void AddFolderOperations(UicMenuItemList list, Node folder_node)
        {
            // Select is offered only while edit mode is off; pressing it toggles edit mode
            // anchored on this folder.
            if (list.OwnerAppWindow.EditModeManager.Enabled == false && GlobalUI.bPossibleChListSelectMode)
            {
                list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Select"), delegate ()
                {
                    list.OwnerAppWindow.EditModeManager.Enable(list.OwnerAppWindow.EditModeManager.Enabled == false, folder_node);
                }));
            }

            // The delete and adult items act on the current selection, as gathered by
            // MainGetSelectedNodes for this folder.
            List<Node> selectedNodes = ChannelListContextMenu.MainGetSelectedNodes(folder_node);

            MenuModels.ChListMenuSubs.ChMenuDelete.AddItemIfNeed(list, selectedNodes, this._bPageMenu);
            MenuModels.ChListMenuSubs.ChMenuAdult.AddItemIfNeed(list, selectedNodes);
        }
    }
}
