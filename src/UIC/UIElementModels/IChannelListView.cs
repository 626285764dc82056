/*
 * View contract that a channel list model drives. It covers lifecycle (AfterCreate, OnDestroy),
 * focus and edit-mode switches, and per-index change, move and remove notifications. It also
 * covers a full refresh that names the index to focus, scrolling with an ensure-visible mode,
 * focus and special-item marks, logo and attribute updates, and bulk node replacement through
 * SetNodes2.
 */
using BaseTypes;
using ChList;
using UIC.Helpers;

namespace UIC.UIElementModels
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

        void ScrollToPosition2(int index, bool smooth, EEnsureVisibleMode evm);

        int GetFocusedIndex();

        void MarkFocusedIndexValue(int index);

        void SetSpecialItemMark(int index);

        void OnDestroy();

        void UpdateChannelLogo(ChannelID id);

        void UpdateChannelAttrs(Node node);

        void SetNodes2(UIC.ChannelList.ChannelListViewSetNodesParams setNodesParams);

        void UpdateListEditMode();
    }
}
