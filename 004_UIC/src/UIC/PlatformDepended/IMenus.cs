/*
 * Context menu hooks whose defaults do nothing, plus UicMenuItemListResult, which an opening
 * handler returns to describe the menu to show.
 */
using ChList;
using UIC.AppWindows;
using UIC.MenuModels;
using BaseEngine;
using UIC.ChannelList;

namespace UIC.PlatformDepended
{
	public class IMenus
	{
		public class UicMenuItemListResult
		{
			public UicMenuItemList List;
			public ChList.Node CurrentNode;
			/// <summary>
			/// Captured when the result is constructed, so it reflects whichever graph is current
			/// at that moment.
			/// </summary>
			public GraphID GraphID = GraphID.Current ();

			public UicMenuItemListResult (UicMenuItemList l)
			{
				List = l;
				// Reads the node from the list's owner window, so OwnerAppWindow and its
				// channel-list state must already be set.
				CurrentNode = l.OwnerAppWindow.ChannelListState.CurrentNode;
			}
            
			public UicMenuItemListResult (UicMenuItemList l, Node n)
			{
				List = l;
				CurrentNode = n;
			}
		}

		public delegate UicMenuItemListResult ContextMenuOpeningHandler ();
        

		public virtual void InitContextMenu (object v, ContextMenuOpeningHandler onOpening)
		{
		}

		public virtual void ShowContextMenu (UicMenuItemList uicMenuList, AppWindow wnd, GraphID id, object view, ChannelListModel modelOrNull, double x, double y)
		{
		}

		public virtual void OnMainFormInit ()
		{
		}
	}
}
