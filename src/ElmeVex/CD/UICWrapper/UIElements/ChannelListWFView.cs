/*
 * Shows a channel list model in a plain ListBox docked to fill its parent. The box holds only node
 * texts. Fill rebuilds them from the model's count and nodes, and most change notices just call
 * Fill again, while a single changed item is replaced in place. A mouse click on a row builds a
 * channel item model for that node and hands it a short touch. Grid, logo, edit mode and timer
 * calls do nothing here.
 */
using System;
using System.Windows.Forms;
using BaseTypes;
using ChList;
using UIC.Helpers;
using UIC.UIElementModels;
using ChannelListModel = UIC.ChannelList.ChannelListModel;

namespace ElmeVex.CD.UICWrapper.UIElements
{
    /// <summary>
    /// Channel list of a dialog panel (the scanner's found channels): the model's nodes by caption,
    /// filling the rest of its group.
    /// </summary>
    class ChannelListWFView : IChannelListViewBeforeCreate, IChannelListView
    {
        ListBox _List = new ListBox();
        ChannelListModel _Model;

        public ChannelListWFView(Control parentFrame, ChannelListModel model)
        {
            _Model = model;
            // With IntegralHeight off, the docked list takes the parent's exact height instead of
            // rounding down to whole rows.
            _List.IntegralHeight = false;
            _List.Dock = DockStyle.Fill;
            parentFrame.Controls.Add(_List);
            // Docking is laid out from the back of the z-order, so the list is brought to the
            // front to fill the space the other docked controls leave.
            _List.BringToFront();
            // a click on a row is the row's touch, as the UIC list rows hand it to the model
            _List.MouseClick += (s, e) =>
            {
                // IndexFromPoint returns -1 below the last row. The model count check also skips
                // rows the box still shows but the model no longer has.
                int i = _List.IndexFromPoint(e.Location);
                if (i >= 0 && i < _Model.GetItemCount())
                    new UIC.ChannelList.ChannelItemBaseModel(new UIC.ChannelList.ChannelItemBaseModel.CreateParams(_Model.ListStateAndBackground, _Model, null, default), _Model.GetNode(i)).OnClick(UIC.UIElementModels.List.EClickSource.ShortTouch);
            };
        }

        void Fill()
        {
            // BeginUpdate and EndUpdate stop the box from redrawing after every added item.
            _List.BeginUpdate();
            _List.Items.Clear();
            for (int i = 0; i < _Model.GetItemCount(); i++)
                _List.Items.Add(_Model.GetNode(i).Text);
            _List.EndUpdate();
        }

        public object GetRootMauiView() { return _List; }
        public IChannelListView GetChannelListView() { return this; }

        public void AfterCreate() { Fill(); }
        public bool IsNeedAdditionRefreshAfterCreateList() { return false; }
        public int GetSpanCountOrOne() { return 1; }
        /// <summary>
        /// The page size is the number of visible rows and is at least 1: a 200-pixel client height
        /// with 16-pixel items gives 12. The inner Max guards against dividing by zero.
        /// </summary>
        public int GetPageUpDownCount() { return Math.Max(1, _List.ClientSize.Height / Math.Max(1, _List.ItemHeight)); }
        public void RefreshGuideTimer() { }
        public void RequestFocus() { _List.Focus(); }
        public void EnableEditMode(bool en) { }
        public void EnableFocusable(bool v) { _List.TabStop = v; }

        public void MyNotifyItemChanged(int index)
        {
            // The text is replaced only when the index is valid in both the box and the model;
            // otherwise nothing happens.
            if (index >= 0 && index < _List.Items.Count && index < _Model.GetItemCount())
                _List.Items[index] = _Model.GetNode(index).Text;
        }

        public bool MyNotifyDataSetChanged2(int newFocused)
        {
            // Rebuilds the box, selects the new focused index and always reports the change as
            // handled.
            Fill();
            MarkFocusedIndexValue(newFocused);
            return true;
        }

        public void MyNotifyItemMoved(int fromPosition, int toPosition) { Fill(); }
        public void MyNotifyItemRemoved(int index) { Fill(); }

        public void ScrollToPosition2(int index, bool smooth, EEnsureVisibleMode evm)
        {
            // Scrolls so that the row is at the top. The smooth and mode arguments have no effect
            // here.
            if (index >= 0 && index < _List.Items.Count)
                _List.TopIndex = index;
        }

        public int GetFocusedIndex() { return _List.SelectedIndex; }

        public void MarkFocusedIndexValue(int index)
        {
            // Indices at or past the item count are ignored, and -1 clears the selection.
            if (index < _List.Items.Count)
                _List.SelectedIndex = index;
        }

        public void SetSpecialItemMark(int index) { }
        public void OnDestroy() { }
        public void UpdateChannelLogo(ChannelID id) { }
        public void UpdateChannelAttrs(Node node) { }
        public void SetNodes2(UIC.ChannelList.ChannelListViewSetNodesParams setNodesParams) { Fill(); }
        public void UpdateListEditMode() { }
    }
}
