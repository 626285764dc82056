/*
 * Context-menu service with no-op defaults; UicMenuItemListResult carries what a menu-opening
 * handler produces.
 */
using BaseTypes;
using ChList;
using System.Collections.Generic;
using UIC.AppWindows;
using UIC.ChannelList;
using UIC.MenuModels;
using UIC.RightSide;

namespace UIC.PlatformDepended
{
    public class IMenus
    {
        public class UicMenuItemListResult
        {
            public UicMenuItemList List = null;
            public Node CurrentNode = null;
            /// <summary>
            /// Graph captured when the result is created, through GraphID.Current().
            /// </summary>
            public BaseEngine.GraphID GraphID = BaseEngine.GraphID.Current();

            /// <summary>
            /// Takes the current node from the channel list state of the list's owner window, so
            /// l.OwnerAppWindow must be set.
            /// </summary>
            public UicMenuItemListResult(UicMenuItemList l)
            {
                List = l;
                CurrentNode = l.OwnerAppWindow.ChannelListState.CurrentNode;
            }
            public UicMenuItemListResult(UicMenuItemList l, Node n)
            {
                List = l;
                CurrentNode = n;
            }
        }
        public delegate UicMenuItemListResult? ContextMenuOpeningHandler();
        /// <summary>
        /// The default does not hook the view, so onOpening is never called.
        /// </summary>
        public virtual void InitContextMenu(object? v, ContextMenuOpeningHandler onOpening)
        {
        }

        public virtual void ShowContextMenu(UicMenuItemList uicMenuList, AppWindow? wnd, BaseEngine.GraphID id, object? view, ChannelListModel modelOrNull, double x = 0, double y = 0)
        {
        }
        public virtual void OnMainFormInit()
        {
        }
    }
}
