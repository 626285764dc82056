/*
 * View contract for a channel list: creation hooks, paging and span counts, focus and scroll
 * control, edit mode, per-item change, move and removal notifications, logo and attribute
 * refreshes, and SetNodes2, which takes the selected index plus logo, description, layout style
 * and progress flags of the kind ChListLayoutCreatorParams computes.
 */
using BaseTypes;
using ChList;
using ChList.Tree;
using Tools;


namespace UIC.UIElemetModels
{
	public interface IChannelListView
	{
		void AfterCreate();
		bool IsNeedAdditionRefreshAfterCreateList();
		int GetSpanCountOrOne();
		int GetPageUpDownCount();
		void RefreshGuideTimer();

		void RequestFocus();

		void EnableEditMode(bool en);
		void EnableFocusable(bool v);
		void MyNotifyItemChanged(int index);
		bool MyNotifyDataSetChanged2(int newFocused);
		void MyNotifyItemMoved(int fromPosition, int toPosition);
		void MyNotifyItemRemoved(int index);
		void ScrollToPosition2(int index, bool smooth, bool needCenter);
		int GetFocusedIndex();
		void MarkFocusedIndexValue(int index);
		void SetSpecialItemMark(int index);
		void OnDestory2();
		void UpdateChannelLogo( ChannelID id );
		void UpdateChannelAttrs(Node node);
		void SetNodes2(int selected, bool focusable, bool isLogoPresent, bool isDescrPressent, ETreeLayoutStyle logoStyle, bool progressNeed);
		void UpdateListEditMode();
	}
}
