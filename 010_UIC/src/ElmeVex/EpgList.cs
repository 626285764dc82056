/*
 * Shows an EPG browser with three parts: a virtual channel list, a virtual telecast list for the
 * selected channel with date header rows between days, and a read-only description box for the
 * selected telecast. Channel rows come from m_ChannelList. Telecast rows are built here into
 * m_telecastItems, and both list views fetch rows by index through their RetrieveVirtualItem
 * handlers. Storage change events are queued in m_dataUpdates and applied on each 500 ms timer
 * tick, which also recolours rows for the airing telecast and for scheduler intervals. While code
 * moves the channel selection itself, m_freezeTelecastList stops the selection handler from
 * rebuilding the telecast list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using MinoBex;

using ElmeVex.Actions;
using ElmeVex.ChList;

using Win.Scheduler;
using Win.Scheduler.List;


namespace ElmeVex
{
	/// <summary>
	/// Keeps the selected channel and telecast in m_selectedChannel and m_selectedTelecast. The
	/// selection handlers, SetSelection and Find write them, and MarkForRecord, the menus and the
	/// key handling read them.
	/// </summary>
	public class EpgList : DaldeRix.Skins.SkinUserControl, ICreateEPGDispChannelBase
	{
        #region Events
        /// <summary>
        /// Raised by telecastList_SelectedIndexChanged after m_selectedTelecast and the description
        /// box are updated, including when the selection is cleared.
        /// </summary>
        public delegate void SelectionChangedEvent( EpgList source );
        public event SelectionChangedEvent SelectionChanged;
        #endregion

        #region IItemTelecastComparer class implementation
        /// <summary>
        /// Orders telecast list rows by time so that m_telecastItems can be binary-searched; it is
        /// used in SetSelection and when a change event is merged into the list.
        /// </summary>
        private class IItemTelecastComparer : IComparer<object>
        {
            public int Compare(object x, object y)
            {
                ListViewItemEx xt = x as ListViewItemEx;
                ListViewItemEx yt = y as ListViewItemEx;

                // Date header rows carry a DateTime tag instead of a telecast, so each side reads
                // the time from whichever kind of tag its row holds.
                DateTime xd = (xt.Tag is EpgTelecastData) ? ((EpgTelecastData)xt.Tag).m_UtcTime : (DateTime)xt.Tag;
                DateTime yd = (yt.Tag is EpgTelecastData) ? ((EpgTelecastData)yt.Tag).m_UtcTime : (DateTime)yt.Tag;
                return xd.CompareTo(yd);
            }
        }
        #endregion 

		#region Private members
        /// <summary>
        /// Source of channels and telecasts. The constructor sets it to the shared EpgStorage._m,
        /// and SourceEpgStorage can replace it.
        /// </summary>
        protected EpgStorage            m_epgStorage    = null;
    
        /// <summary>
        /// Backing rows of the virtual telecast list, ordered by time. Telecast rows have an
        /// EpgTelecastData tag and are selectable; date header rows have a DateTime tag and are
        /// not. It is null while no channel is selected, and telecastList.VirtualListSize must
        /// match its count.
        /// </summary>
        protected List<object>          m_telecastItems = null;
		/// <summary>
		/// Storage change events queued by OnUpdateEpgEvent and applied later by RefreshChannels;
		/// events for a channel are dropped when that channel's telecast list is rebuilt.
		/// </summary>
		protected System.Collections.ArrayList m_dataUpdates = new System.Collections.ArrayList();
        /// <summary>
        /// When true, the next RefreshChannels rebuilds the whole channel list instead of applying
        /// queued updates. It starts true so the first load builds the list, and RecreateAll sets
        /// it again.
        /// </summary>
        private bool                    m_bChannelListReset = true;

        public EpgChannelListHelper       m_ChannelList = null;
        
        
		/// <summary>
		/// Set while code selects a channel row itself, so channelList_SelectedIndexChanged returns
		/// at once instead of rebuilding the telecast list and restoring the airing telecast.
		/// </summary>
		protected bool              m_freezeTelecastList = false;

        /// <summary>
        /// Reference time for marking the airing telecast; the timer sets it to UtcNow on each tick
        /// and GoTo sets it to the time it is given.
        /// </summary>
        protected DateTime          m_curTime = DateTime.UtcNow;
        /// <summary>
        /// Row of the telecast airing at m_curTime, set by RefreshItemsColors and cleared whenever
        /// the telecast list is rebuilt.
        /// </summary>
        protected ListViewItemEx    m_curTelecastItem = null;
        
		#endregion Private members  

        #region Protected members
        /// <summary>
        /// List that the arrow keys move within; Left and Right toggle it, and ListDrawItem uses it
        /// to choose the active or inactive special selection colours.
        /// </summary>
        protected ListView m_activeListView;

		#endregion end protected members

        #region Controls
        private DaldeRix.Skins.SkinPanel telecastPanel;
        private DaldeRix.Skins.SkinSpliter telecastSplitter;
        public DaldeRix.Skins.SkinPanel DescriptionPanel;
        public System.Windows.Forms.TextBox DescriptionTextBox;
        public ListViewEx telecastList;
        private DaldeRix.Skins.SkinSpliter descriptionSplitter;
        private System.Windows.Forms.ColumnHeader TelecastNameColumn;
        private System.Windows.Forms.ColumnHeader ChannelNameColumn;
        public ListViewEx channelList;
        private System.Windows.Forms.Timer curTimeTimer;
        private System.Windows.Forms.ImageList smallImages;
        private System.Windows.Forms.ContextMenuStrip contextMenu;
        private System.Windows.Forms.ToolStripMenuItem FindItem;
        private System.Windows.Forms.ToolStripMenuItem FindNextItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem RecordItem;
        private System.Windows.Forms.ColumnHeader TelecastEncryptedColumn;
        private System.Windows.Forms.ColumnHeader TelecastAgeColumn;
        private System.Windows.Forms.ColumnHeader TelecastContentColumn;
        private System.Windows.Forms.ContextMenuStrip channelContextMenu;
        private System.Windows.Forms.ToolStripMenuItem ChangeChannelItem;
        private System.Windows.Forms.ToolStripMenuItem reminderToolStripMenuItem;
        #endregion

        #region Control variables
        /// <summary>
        /// Row colours: the header colour is used for folder and date rows, and the telecast
        /// colours are chosen in RefreshItemsColors by whether the row is airing and whether a
        /// scheduler record or reminder overlaps it. The special selection colours apply only when
        /// owner drawing is on.
        /// </summary>
        protected Color m_headerColor		        = Color.FromArgb(240, 240, 240);
		protected Color m_telecastActiveBackColor	= Color.FromArgb(192, 192, 255);
		protected Color m_telecastRecordBackColor	= Color.FromArgb(255, 224, 224);
		protected Color m_telecastReminderBackColor	= Color.FromArgb(224, 255, 224);
		protected Color m_telecastActiveRecordBackColor		= Color.FromArgb(255, 192, 192);
		protected Color m_telecastActiveReminderBackColor	= Color.FromArgb(192, 255, 192);
		protected Color m_listsSpaceColor		    = Color.OldLace;
		protected Color m_specialSelectionActiveBackColor	= Color.FromArgb(128, 128, 255);
		protected Color m_specialSelectionActiveForeColor	= Color.White;
		protected Color m_specialSelectionBackColor	        = Color.FromArgb(128, 128, 128);
		protected Color m_specialSelectionForeColor	        = Color.White;

        /// <summary>
        /// Both flags are read only when rows are built or refreshed, so existing rows keep their
        /// old layout until the next rebuild.
        /// </summary>
        protected bool  m_autoChannelListWidth  = false;
        protected bool  m_NoHScrollMode         = false;
		protected bool	m_specialSelection	    = false;
        #endregion control variables

        #region Selection variables
		protected EpgTelecastData   m_selectedTelecast  = null;
		/// <summary>
		/// Typed as object, but every assignment stores an EpgChannelData, which GetSelectedChannel
		/// casts back.
		/// </summary>
		protected object            m_selectedChannel   = null;

        /// <summary>
        /// When false, recording, reminders and the channel change menu do nothing, and scheduler
        /// change notifications are not registered.
        /// </summary>
        protected bool              m_schedulerFunctions= true;
		#endregion

		#region ICreateEPGDispChannelBase Members
		/// <summary>
		/// Builds a channel row for the channel list helper; param must be a Graphics or null, and
		/// null skips column width measuring.
		/// </summary>
		public object ICreateEPGDispChannelBase_Create(EpgChannelData chData, ChList.Node node, string header, object param)
		{
		    return CreateItem(node, chData, header, (Graphics)param);
		}
		#endregion

		/// <summary>
		/// Grows the running maximum width kept in each column's Tag for this row. Example: text
		/// measuring 87.6 px gives 87 + 10 = 97, and in column 0 of the telecast list with 16 px
		/// images and IndentCount 1 it becomes 97 + 16 × 2 = 129. SetColumnWidths later applies the
		/// maxima.
		/// </summary>
		protected void CheckColumnWidths(ListViewItem item, ListView view, Graphics g)
		{
			for(int c = 0; c < item.SubItems.Count+1 && c < view.Columns.Count; c++)
			{
				SizeF s = g.MeasureString(item.SubItems[c].Text, this.telecastList.Font);
				int width = (int)s.Width+10;
                if (c == 0)
                {
                    if (view == this.channelList)
                    {
                        // Column 0 also reserves room for the image plus one image width per
                        // indent level; channel rows use the shared channel tree image list and
                        // telecast rows use smallImages.
                        width += GlobalResources.m_ChannelTreeImageList.ImageSize.Width * (item.IndentCount + 1);
                    }
                    else
                    {
                        width += smallImages.ImageSize.Width * (item.IndentCount + 1);
                    }
                }
				// The Tag holds the widest row seen since the last ClearColumnWidts; the cast
				// needs the Tag to hold an int already.
				if (width > (int)view.Columns[c].Tag)
				{
					view.Columns[c].Tag = width;
				}
			}
		}

		/// <summary>
		/// Scrolls the list so that the item at index appears about a third of a page below the top
		/// </summary>        
		protected void MyEnsureVisible(ListView lv, int index)
		{
			if (lv.Items.Count < 1)
				return;
			Rectangle itemRect = lv.GetItemRect(0, ItemBoundsPortion.Entire);
			// Example: a 300 px client area with 20 px rows holds 15 rows; for index 40 the target
			// top row is 40 − 15/3 = 35.
			int itemsOnPage = lv.ClientSize.Height / itemRect.Height;
			int su = Math.Max(0, index - itemsOnPage / 3);

			su = Math.Min(lv.Items.Count - 1, su);

			// Scrolling to the last row of the target page first, then to the target top row,
			// leaves that top row at the top. In the example, row 49 is brought into view, which
			// puts row 35 at the top, so row 40 lands five rows below it.
			lv.EnsureVisible(Math.Min(lv.Items.Count - 1, su + itemsOnPage - 1));
			lv.EnsureVisible(su);
		}
		/// <summary>
		/// Applies the widths gathered by CheckColumnWidths.
		/// </summary>
		protected void SetColumnWidths(ListView view)
		{
			foreach(ColumnHeader header in view.Columns)
			{
				header.Width = (int)header.Tag;
			}
		}

		/// <summary>
		/// Resets the stored maxima to zero before a rebuild so columns can shrink as well as grow.
		/// </summary>
		protected void ClearColumnWidts(ListView view)
		{
			foreach(ColumnHeader header in view.Columns)
			{
				header.Tag = 0;
			}
		}

        /// <summary>
        /// Shows the vertical scroll bar only when the text, wrapped at the box width, is taller
        /// than the box.
        /// </summary>
        protected void RefreshDescriptionScrollBar()
        {
            using (Graphics graphics = DescriptionTextBox.CreateGraphics())
            {
                graphics.PageUnit = GraphicsUnit.Pixel;
                // The wrap width is the box width plus 35 px before the height is measured.
                SizeF textWidthHeight = graphics.MeasureString(DescriptionTextBox.Text, DescriptionTextBox.Font, DescriptionTextBox.Width + 35);
                DescriptionTextBox.ScrollBars = (textWidthHeight.Height > DescriptionTextBox.Height) ?
                    ScrollBars.Vertical : ScrollBars.None;
            }
        }

		#region Public methods
		public EpgTelecastData GetSelectedTelecast()
		{
			return m_selectedTelecast;
		}

        public EpgChannelData GetSelectedChannel()
        {
            return (EpgChannelData)m_selectedChannel;
        }

		/// <summary>
		/// Any filter change rebuilds both lists and then restores the previous selection.
		/// </summary>
		public void AfterSetFilter(EpgChannelListHelper.ChannelFilter f)
		{
			RecreateAll();
		}

	    /// <summary>
	    /// Selects chData in the channel list, rebuilds its telecast list and, if tData is found in
	    /// that list, selects and scrolls to it. If the channel has no row, both lists are cleared.
	    /// Both selection fields are reset first, so they stay null for anything not found.
	    /// </summary>
	    public void SetSelection(EpgChannelData chData, EpgTelecastData tData)
        {
			try
			{
			// The lock is held for the whole update so the storage can't change while rows are
			// built and searched; the finally block releases it on every path.
			m_epgStorage.Lock();

            bool madeSelection = false;
            m_selectedChannel = null;
            m_selectedTelecast = null;
            if (chData != null)
            {
                ListViewItemEx channelItem = (ListViewItemEx)this.m_ChannelList.GetByEpgChannelData(chData);
                if (channelItem != null)
                {
                    m_selectedChannel = (EpgChannelData)channelItem.Tag;
                    madeSelection = true;

                    // Freezes the selection handler because this method rebuilds the telecast list
                    // itself and picks its own telecast instead of the airing one.
                    m_freezeTelecastList = true;
                    int channelItemIndex = m_ChannelList.Channels.IndexOf(channelItem);
                    channelList.SelectedIndices.Add(channelItemIndex);
                    MyEnsureVisible(channelList, channelItemIndex);
                    ((ListViewItemEx)m_ChannelList.Channels[channelItemIndex]).Focused = true;

                    CreateTelecastList((EpgChannelData)channelItem.Tag);
                    if (tData != null)
                    {
                        // A probe row with no Graphics, used only as a search key; it is not
                        // measured or added to the list.
                        ListViewItemEx telecastItem = CreateItem(tData, null);
                        // A negative result is the complement of the insertion point. Example:
                        // with rows at 00:00 (date), 10:00 and 12:00, searching 11:00 returns ~2,
                        // and the scan below starts at row 2.
                        int telecastItemIndex = this.m_telecastItems.BinarySearch(telecastItem, new IItemTelecastComparer());
                        if (telecastItemIndex < 0)
                        {
                            telecastItemIndex = ~telecastItemIndex;
                        }
                        // Telecasts can share a start time, so the scan moves forward from the
                        // found point and matches by reference. It stops at the first later
                        // telecast, or at the end of the list if nothing matches.
                        while (telecastItemIndex < this.m_telecastItems.Count)
                        {
                            ListViewItemEx item = (ListViewItemEx)this.m_telecastItems[telecastItemIndex];
                            if (item.Tag is EpgTelecastData)
                            {
                                EpgTelecastData itemt = (EpgTelecastData)item.Tag;
                                if (itemt == tData)
                                {
                                    m_selectedTelecast = itemt;
                                    break;
                                }
                                if (itemt.m_UtcTime > tData.m_UtcTime)
                                {
                                    break;
                                }
                            }
                            telecastItemIndex++;
                        }
                        if (this.m_selectedTelecast != null)
                        {
                            this.telecastList.SelectedIndices.Add(telecastItemIndex);
                            ((ListViewItemEx)this.m_telecastItems[telecastItemIndex]).Focused = true;
                            MyEnsureVisible(this.telecastList, telecastItemIndex);
                        }
                    }
                    m_freezeTelecastList = false;
                }
            }
            // A channel that is null or has no row leaves nothing selected and an empty telecast
            // list.
            if (!madeSelection)
            {
                this.channelList.SelectedIndices.Clear();
                CreateTelecastList(null);
            }
			} finally {
				m_epgStorage.UnLock();
			}	
		}

		/// <summary>
		/// Selects the channel at channelIndex in storage order, ignoring indexes out of range and
		/// channels with no row. The selection is not frozen, so the selection handler rebuilds the
		/// telecast list and selects the telecast airing at the new m_curTime.
		/// </summary>
		public void GoTo(DateTime time, int channelIndex)
		{
			if (channelIndex < 0 || channelIndex >= m_epgStorage.Count) return;
			ListViewItemEx lvi = (ListViewItemEx)this.m_ChannelList.GetByEpgChannelData(m_epgStorage[channelIndex]);
			if (lvi == null)
			{
				return;
			}
			this.channelList.SelectedIndices.Clear();
			m_curTime = time;
			int index = m_ChannelList.Channels.IndexOf(lvi);
			this.channelList.SelectedIndices.Add(index);
			((ListViewItemEx)m_ChannelList.Channels[index]).Focused = true;
            MyEnsureVisible(channelList, index);
			// Focus goes to the telecast list only if the rebuild left a telecast selected.
			if (m_selectedTelecast != null)
			{
				telecastList.Focus();
			}
			else
			{
				channelList.Focus();
			}
		}
		/// <summary>
		/// Searches telecast captions and descriptions for text, channel by channel in list order
		/// and telecast by telecast in each channel's order, then selects the first match. When
		/// fromStart is false, the search starts after the selected telecast, or after the start of
		/// the selected channel if no telecast is selected. If nothing is found, the telecast
		/// selection is cleared; the Find and FindNext wrappers check for that.
		/// </summary>
		public void Find(string text, bool ignoreCase, bool fromStart)
		{
			try
			{
			m_epgStorage.Lock();

            int channelIndex = -1;
            EpgChannelData channel = null;
            EpgTelecastData telecast = null;
            bool skipFirstTelecast = false;

            StringComparison cmp = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            // Continuing from a selected channel with no telecast selected skips that channel's
            // first telecast, because the skip flag is already set here.
            if (this.channelList.SelectedIndices.Count > 0 && !fromStart)
            {
                channelIndex = this.channelList.SelectedIndices[0];
                skipFirstTelecast = true;
            }
            else
            {
                channelIndex = 0;
            }
            if (channelIndex < this.m_ChannelList.Channels.Count)
            {
                channel = (EpgChannelData)((ListViewItemEx)this.m_ChannelList.Channels[channelIndex]).Tag;
            }

            int telecastIndex = -1;
            if (this.telecastList.SelectedIndices.Count > 0 && !fromStart)
            {
                telecast = (EpgTelecastData)((ListViewItemEx)this.m_telecastItems[this.telecastList.SelectedIndices[0]]).Tag;
                // The list row index includes date headers, so the position is looked up again in
                // the channel's own telecast list; if the telecast is not there, the search
                // restarts at that channel's first telecast without skipping.
                telecastIndex = channel.m_Telecasts.IndexOf(telecast);
                if (telecastIndex < 0)
                {
                    telecastIndex = 0;
                }
                else
                {
                    skipFirstTelecast = true;
                }
            }
            else
            {
                telecastIndex = 0;
            }

            bool found = false;

            // Header rows in the channel list are not selectable and are passed over; each new
            // channel is searched from its first telecast.
            if (channel != null)
            {
                while (channelIndex < this.m_ChannelList.Channels.Count)
                {
                    ListViewItemEx channelItem = (ListViewItemEx)this.m_ChannelList.Channels[channelIndex];
                    if (!channelItem.Selectable)
                    {
                        channelIndex++;
                        continue;
                    }

                    channel = (EpgChannelData)channelItem.Tag;
                    while (telecastIndex < channel.m_Telecasts.Count)
                    {
                        // The skip flag is used once, so only the starting telecast is passed
                        // over.
                        if (skipFirstTelecast)
                        {
                            skipFirstTelecast = false;
                            telecastIndex++;
                            continue;
                        }
                        telecast = (EpgTelecastData)channel.m_Telecasts[telecastIndex];

                        // Both fields are searched with ordinal comparison, case-insensitive when
                        // ignoreCase is set.
                        if (telecast.Caption.IndexOf(text, cmp) >= 0
                            || telecast.Description.IndexOf(text, cmp) >= 0)
                        {
                            found = true;
                            break;
                        }

                        telecastIndex++;
                    }
                    if (found)
                    {
                        break;
                    }
                    telecastIndex = 0;
                    channelIndex++;
                }
            }
            if (found)
            {
                // Freezes the channel handler so that selecting the found channel doesn't rebuild
                // the list and select the airing telecast in place of the match.
                m_freezeTelecastList = true;

                // The telecast list is rebuilt only when the match is in a different channel from
                // the selected one.
                if (this.channelList.SelectedIndices.Count <= 0 || this.channelList.SelectedIndices[0] != channelIndex)
                {
                    this.channelList.SelectedIndices.Add(channelIndex);
                    ((ListViewItemEx)this.m_ChannelList.Channels[channelIndex]).Focused = true;
                    MyEnsureVisible(this.channelList, channelIndex);
                    m_selectedChannel = channel;
                    CreateTelecastList(channel);
                }
                // Maps the matched telecast to its row index, which is shifted by date header
                // rows, by comparing references.
                for (int i = 0; i < this.m_telecastItems.Count; i++)
                {
                    ListViewItemEx telecastItem = (ListViewItemEx)this.m_telecastItems[i];
                    if (!(telecastItem.Tag is EpgTelecastData)) continue;
                    EpgTelecastData itemt = (EpgTelecastData)telecastItem.Tag;

                    if (itemt == telecast)
                    {
                        this.telecastList.SelectedIndices.Add(i);
                        telecastItem.Focused = true;
                        MyEnsureVisible(this.telecastList, i);
                        m_selectedTelecast = telecast;
                        break;
                    }
                }

                m_freezeTelecastList = false;
            }
            else
            {
                // An empty selection is how the callers learn that nothing matched.
                this.telecastList.SelectedIndices.Clear();
            }
			} finally {
				m_epgStorage.UnLock();
			}
		}

		/// <summary>
		/// Asks for the search text, searches from the first channel and warns if nothing matched.
		/// The dialog's text and case option are static, so FindNext reuses them.
		/// </summary>
		public void Find()
		{
		    FindDialog fd = new FindDialog();
            if (fd.ShowDialog(this) == DialogResult.OK)
            {
                Find(FindDialog.m_Text, FindDialog.m_IgnoreCase, true);
                if (this.telecastList.SelectedIndices.Count <= 0)
                {
                    MessageBox.Show(this, "\"" + FindDialog.m_Text + "\" " + GlobalResources.Strings.GetString("EPG_not found"),
                        GlobalResources.Strings.GetString("EPG_Find result"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
		}
		/// <summary>
		/// Continues from the current selection with the last dialog settings; when nothing further
		/// matches, the selection is cleared and a warning is shown.
		/// </summary>
		public void FindNext()
        {
            Find(FindDialog.m_Text, FindDialog.m_IgnoreCase, false);
            if (this.telecastList.SelectedIndices.Count <= 0)
            {
                MessageBox.Show(this, "\"" + FindDialog.m_Text + "\" " + GlobalResources.Strings.GetString("EPG_search finished"),
                    GlobalResources.Strings.GetString("EPG_Find result"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
		}

		/// <summary>
		/// Needs a selected channel and telecast and scheduler functions turned on. A reminder
		/// covers exactly the telecast's time, while a recording is padded at both ends. The new
		/// item is added to the scheduler only if the user confirms the dialog.
		/// </summary>
		public void MarkForRecord(bool is_reminder)
		{
			if (m_selectedTelecast != null && m_selectedChannel != null && m_schedulerFunctions)
			{
                if (is_reminder)
                {
                    SchedulerReminderForm ev = new SchedulerReminderForm();
                    // The reminder starts at the telecast start and lasts its duration; after it
                    // is added, the rows are recoloured at once.
                    ev.m_Event = new Win.Scheduler.Item(EType.REMINDER, m_selectedTelecast.m_UtcTime);
                    ev.m_Event.m_Duration = m_selectedTelecast.m_Duration;
                    ev.m_Event.m_ChannelID = ((EpgChannelData)m_selectedChannel).m_ChannelID;
                    ev.m_Event.m_Name = m_selectedTelecast.Caption + " " + m_selectedTelecast.Description;
                    if (ev.ShowDialog(this) == DialogResult.OK)
                    {
                        CSchedulerClass._m.Add(this, ev.m_Event);
                        OnSchedulerListChanged();
                    }
                }
                else
                {
                    // A recording needs the channel from the channel list; if it is not found, the
                    // method returns without showing a dialog.
                    MinoBex.CChannel channel = ChList.ChannelList._m.FindChannel(((EpgChannelData)m_selectedChannel).m_ChannelID);
                    if (channel == null) return ;

                    SchedulerRecordForm ev = new SchedulerRecordForm();
                    // The EPG lookup for the file name uses a time two seconds after the telecast
                    // start, which falls inside the telecast.
                    RecordFileNameGenerator.EpgParams item = CActionList._m.m_pInterfaceApi.
                        ActionList_GetEpgItemForRecord(channel.m_ID, m_selectedTelecast.m_UtcTime + TimeSpan.FromSeconds(2));
                    string name = RecordFileNameGenerator._m.Make(CMyOptions._m.m_RecordFormat, channel, item, m_selectedTelecast.m_UtcTime.ToLocalTime());
                    // Example: a telecast at 20:00 lasting 60 min with 5 min added time becomes a
                    // recording from 19:55 lasting 70 min, ending at 21:05.
                    ev.m_Event = new Win.Scheduler.Item(m_selectedTelecast.m_UtcTime - CMyOptions._m.m_SchedulerAdditionTime,
                        m_selectedTelecast.m_Duration+CMyOptions._m.m_SchedulerAdditionTime+CMyOptions._m.m_SchedulerAdditionTime,
                        channel.m_ID, m_selectedTelecast.Caption, name);
                    if (ev.ShowDialog(this) == DialogResult.OK)
                    {
                        CSchedulerClass._m.Add(this, ev.m_Event);
                    }
                }
			}
		}
		
		/// <summary>
		/// Rebuilds each telecast row's caption text and the column widths, for example after a
		/// change to the local time display, and refreshes the description of the selected
		/// telecast. It does nothing while no channel is selected.
		/// </summary>
		public void RefreshTelecastTexts()
		{
			if (m_telecastItems != null)
			{			
                using (Graphics graphics = this.CreateGraphics())
                {
                    ClearColumnWidts(this.telecastList);
                    foreach (ListViewItemEx item in this.m_telecastItems)
                    {
						if (item.Tag is EpgTelecastData)
						{
							item.Text = GetTelecastCaption((EpgTelecastData)item.Tag);
						}
						CheckColumnWidths(item, this.telecastList, graphics);
                    }
                }
                SetColumnWidths(this.telecastList);
                this.telecastList.Invalidate();

				if (m_selectedTelecast != null)
				{
					DescriptionTextBox.Text = m_selectedTelecast.Description;
                    RefreshDescriptionScrollBar();
				}
			}
		}

		/// <summary>
		/// The current selection is saved first because SetSelection clears both fields before it
		/// restores them on the rebuilt lists.
		/// </summary>
		public void RecreateAll()
		{
			EpgChannelData selChannel = (EpgChannelData)m_selectedChannel;
			EpgTelecastData selTelecast = m_selectedTelecast;
			m_bChannelListReset = true;
			CreateTelecastList(null);
			RefreshChannels();
			SetSelection(selChannel, selTelecast);
		}
		#endregion 
		
		#region Public properties
        /// <summary>
        /// Each colour setter stores the value and recolours the rows at once; exceptions from the
        /// recolouring are swallowed, so setting a colour does not throw.
        /// </summary>
        public Color HeaderColor
		{
			get
			{
				return m_headerColor;
			}
			set
			{
				m_headerColor = value;
				try
				{
					RefreshItemsColors();
				}
				catch(Exception)
				{
				}
			}
		}

		public Color TelecastRecordBackColor
		{
			get
			{
				return m_telecastRecordBackColor;
			}
			set
			{
				m_telecastRecordBackColor = value;
				try
				{
					RefreshItemsColors();
				}
				catch(Exception)
				{
				}
			}
		}

		public Color TelecastReminderBackColor
		{
			get
			{
				return m_telecastReminderBackColor;
			}
			set
			{
				m_telecastReminderBackColor = value;
				try
				{
					RefreshItemsColors();
				}
				catch(Exception)
				{
				}
			}
		}

		public Color TelecastActiveBackColor
		{
			get
			{
				return m_telecastActiveBackColor;
			}
			set
			{
				m_telecastActiveBackColor = value;
				try
				{
					RefreshItemsColors();
				}
				catch(Exception)
				{
				}
			}
		}

		public Color TelecastActiveReminderBackColor
		{
			get
			{
				return m_telecastActiveReminderBackColor;
			}
			set
			{
				m_telecastActiveReminderBackColor = value;
				try
				{
					RefreshItemsColors();
				}
				catch(Exception)
				{
				}
			}
		}

		public Color TelecastActiveRecordBackColor
		{
			get
			{
				return m_telecastActiveRecordBackColor;
			}
			set
			{
				m_telecastActiveRecordBackColor = value;
				try
				{
					RefreshItemsColors();
				}
				catch(Exception)
				{
				}
			}
		}

		/// <summary>
		/// This is also the colour of telecast rows that are neither airing nor scheduled, because
		/// RefreshItemsColors uses the channel list's background for them.
		/// </summary>
		public Color ListsSpaceColor
		{
			get
			{
				return m_listsSpaceColor;
			}
			set
			{
				m_listsSpaceColor = value;
			    channelList.BackColor = value;
			    telecastList.BackColor = value;
            }
		}

		/// <summary>
		/// The special selection colours are read by ListDrawItem when it draws, so a change shows
		/// on the next repaint without a refresh.
		/// </summary>
		public Color SpecialActiveSelectionBackColor
		{
			get
			{
				return m_specialSelectionActiveBackColor;
			}
			set
			{
				m_specialSelectionActiveBackColor = value;
			}
		}

        public Color SpecialSelectionActiveForeColor
		{
			get
			{
				return m_specialSelectionActiveForeColor;
			}
			set
			{
				m_specialSelectionActiveForeColor = value;
			}
		}


		public Color SpecialSelectionBackColor
		{
			get
			{
				return m_specialSelectionBackColor;
			}
			set
			{
				m_specialSelectionBackColor = value;
			}
		}

		public Color SpecialSelectionForeColor
		{
			get
			{
				return m_specialSelectionForeColor;
			}
			set
			{
				m_specialSelectionForeColor = value;
			}
		}

		/// <summary>
		/// Read in RefreshChannels, where the channel list width follows its column width.
		/// </summary>
		public bool AutoChannelListWidth
		{
			get
			{
				return m_autoChannelListWidth;
			}
			set
			{
				m_autoChannelListWidth = value;
			}
		}

        /// <summary>
        /// Read when telecast rows are built; when set, the content, encryption and age columns get
        /// empty text.
        /// </summary>
        public bool NoHScrollMode
        {
            get
            {
                return m_NoHScrollMode;
            }
            set
            {
                m_NoHScrollMode = value;
            }
        }

        /// <summary>
        /// Owner drawing makes ListDrawItem run, and it paints the special selection colours
        /// itself; hiding the built-in selection highlight keeps the two from being drawn together.
        /// </summary>
        public bool SpecialSelection
		{
			get
			{
				return m_specialSelection;
			}
			set
			{
				m_specialSelection = value;
                this.channelList.OwnerDraw = value;
                this.channelList.HideSelection = value;
                this.telecastList.OwnerDraw = value;
                this.telecastList.HideSelection = value;
			}
		}

		public int ChannelListWidth
		{
			get
			{
				return channelList.Width;
			}
			set
			{
				channelList.Width = value;
			}
		}

		public int DescriptionHeight
		{
			get
			{
				return DescriptionPanel.Height;
			}
			set
			{
				DescriptionPanel.Height = value;
			}
		}

		/// <summary>
		/// Read when the control loads and when its handle is created or destroyed.
		/// </summary>
		[DaldeRix.Skins.SkinProperty(false)]
		public bool SchedulerFunctions
		{
			get
			{
				return m_schedulerFunctions;
			}
			set
			{
				m_schedulerFunctions = value;
			}
		}
        /// <summary>
        /// Only an EpgStorage is accepted; null or any other type leaves the current storage in
        /// place.
        /// </summary>
        [DaldeRix.Skins.SkinProperty(false)]
        public object SourceEpgStorage
        {
            set
            {
                try
                {
                    if (value != null && value is EpgStorage)
                    {
                        m_epgStorage = (EpgStorage)value;
                    }
                }
                catch (Exception)
                {
                }
            }
            get
            {
                return m_epgStorage;
            }
        }
		#endregion 

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Creates the controls, the channel list helper and the default storage binding, and waits
		/// for the handle to exist before subscribing to storage and scheduler events.
		/// </summary>
		public EpgList()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			try
			{
                m_ChannelList = new EpgChannelListHelper(this, true);
                m_activeListView = channelList;

				try
				{
                    // A failure to get the shared storage is ignored, which leaves m_epgStorage
                    // null.
                    m_epgStorage = EpgStorage._m;
				}
				catch(Exception)
				{
				}
				// Subscribing on handle creation and unsubscribing on handle destruction ties
				// event delivery to the lifetime of the window.
				this.HandleCreated += new EventHandler(EpgTable_HandleCreated);
				this.HandleDestroyed += new EventHandler(EpgTable_HandleDestroyed);
			}
			catch
			{
				return;
			}
		}
		#region Event Handlers
		/// <summary>
		/// Does nothing in the designer; errors while subscribing are ignored.
		/// </summary>
		private void EpgTable_HandleCreated(object sender, EventArgs e)
		{
			if (this.DesignMode)
			{
				return;
			}
			try
			{
				AssignEventHandlers();
			}
			catch(Exception)
			{
			}
		}

		private void EpgTable_HandleDestroyed(object sender, EventArgs e)
		{
			if (this.DesignMode)
			{
				return;
			}
			try
			{
				UnAssignEventHandlers();
			}
			catch(Exception)
			{
			}
			
		}

		/// <summary>
		/// Builds the channel list for the first time and starts the refresh timer. In the storage
		/// lock's finally block, the lock is released only when storage is set, matching the
		/// earlier Lock.
		/// </summary>
		private void EpgList_Load(object sender, System.EventArgs e)
		{
            try
            {
                try
                {
                    // Without scheduler functions, the channel context menu and the telecast
                    // menu's record entry are hidden.
                    if (!m_schedulerFunctions)
                    {
                        // Total hide of right menu
                        this.channelList.ContextMenuStrip = null;
                        this.toolStripSeparator1.Visible = false;
                        this.RecordItem.Visible = false;
                    }
                    //Lock for valid initial events data. Storage may be in inconsistent state if not locked.
                    if (this.m_epgStorage != null) m_epgStorage.Lock();
                    this.channelList.SmallImageList = GlobalResources.m_ChannelTreeImageList;
                    RefreshChannels();
                    // The timer is started only after the first build, because each tick applies
                    // queued updates to the existing rows.
                    curTimeTimer.Start();
                }
                catch (Exception)
                {
                }
            }
            finally 
            {
                if (this.m_epgStorage != null) m_epgStorage.UnLock();
            }
		}

		
		/// <summary>
		/// Data changes are only queued for the timer, while a current channel change is posted to
		/// the UI thread.
		/// </summary>
		private void AssignEventHandlers()
		{
			m_epgStorage.DataChangedEvent +=new EpgStorage.EpgDataChangedEvent(OnUpdateEpgEvent);
			m_epgStorage.ChannelChangedEvent +=new EpgStorage.EpgChannelChangedEvent(OnChannelChangedEvent);
            if (m_schedulerFunctions)
            {
                CSchedulerClass._m.EventRegistration(new CSimpleEvent(OnSchedulerListChanged));
            }
		}

	
		/// <summary>
		/// Removes the same handlers, then pumps pending window messages before the handle goes
		/// away.
		/// </summary>
		private void UnAssignEventHandlers()
		{
			m_epgStorage.DataChangedEvent -=new EpgStorage.EpgDataChangedEvent(OnUpdateEpgEvent);
			m_epgStorage.ChannelChangedEvent -=new EpgStorage.EpgChannelChangedEvent(OnChannelChangedEvent);
            if (m_schedulerFunctions)
            {
                CSchedulerClass._m.EventUnRegistration(new CSimpleEvent(OnSchedulerListChanged)); 
            }
			Application.DoEvents();
		}



		/// <summary>
		/// Only queues the event; the rows are updated later on the timer tick through
		/// RefreshChannels.
		/// </summary>
		private void OnUpdateEpgEvent(EpgStorage storage, EpgStorage.EpgDataChangedEventArgs e)
		{
			m_dataUpdates.Add(e);
		}

        private delegate void ProcessChannelChangeDelegate();

        /// <summary>
        /// Puts the current channel's row in bold and every other row in the regular font, then
        /// selects that channel and the telecast airing now. With no current channel the selection
        /// is cleared.
        /// </summary>
        private void ProcessChannelChange()
        {
            EpgChannelData cd = EpgStorage._m.CurrentChannel;
            EpgTelecastData telecast = null;
            int telecastIndex;
            if (cd != null)
            {
                // A negative index means no telecast was found for the current time, and no
                // telecast is selected.
                telecastIndex = cd.FindTelecast(DateTime.Now);
                telecast = telecastIndex >= 0 ? (EpgTelecastData)cd.m_Telecasts[telecastIndex] : null;
            }

            foreach (ListViewItemEx node in this.m_ChannelList.Channels)
            {
                EpgChannelData channelData = (EpgChannelData)node.Tag;
                if (channelData == cd)
                {
                    node.Font = new Font(this.channelList.Font, FontStyle.Bold);
                }
                else
                {
                    node.Font = this.channelList.Font;
                }
            }

            SetSelection(cd, telecast);
            channelList.Invalidate();
        }

		/// <summary>
		/// Posts the work with BeginInvoke so that it runs later on the control's thread, not
		/// inside the storage event.
		/// </summary>
		protected void OnChannelChangedEvent(EpgStorage storage, int channelIndex)
		{
            BeginInvoke(new ProcessChannelChangeDelegate(ProcessChannelChange));
		}
        /// <summary>
        /// Recolours the rows when the scheduler's list changes.
        /// </summary>
        protected void OnSchedulerListChanged()
        {
            if (m_schedulerFunctions)
            {
                RefreshItemsColors();
            }
        }
        /// <summary>
        /// Sets every telecast row's background and icon from two tests: whether it is airing at
        /// m_curTime and whether a scheduler interval overlaps it. Header rows get the header
        /// colour. It also records the airing row in m_curTelecastItem.
        /// </summary>
        protected void RefreshItemsColors()
        {
            EpgChannelData selChannel = null;
            if (this.m_ChannelList != null)
            {
                foreach (ListViewItemEx item in this.m_ChannelList.Channels)
                {
                    if (!item.Selectable)
                    {
                        item.BackColor = m_headerColor;
                    }
                }
            }
            // Scheduler intervals are asked for only on the selected channel; with no channel
            // selected the source list is empty.
            if (this.channelList.SelectedIndices.Count > 0)
            {
                selChannel = (EpgChannelData)((ListViewItemEx)this.m_ChannelList.Channels[this.channelList.SelectedIndices[0]]).Tag;
            }        
            if (m_telecastItems != null)
            {
                List<CChannelID> sources = new List<CChannelID>();
                if (selChannel != null)
                {
                    sources.Add(selChannel.m_ChannelID);
                }

                // Finds the time span the listed telecasts cover. Example: rows from 06:00 to a
                // last telecast at 23:30 lasting 45 min give a span from 06:00 to 00:15 the next
                // day.
                DateTime min = DateTime.MaxValue, max = DateTime.MinValue;
                foreach (ListViewItemEx item in m_telecastItems)
                {
                    if (!item.Selectable || item.Tag == null) continue;
                    EpgTelecastData t = (EpgTelecastData)item.Tag;
                    if (min > t.m_UtcTime) min = t.m_UtcTime;
                    if (max < (t.m_UtcTime + t.m_Duration)) max = (t.m_UtcTime + t.m_Duration);
                }
                
                // With no telecast rows the span stays empty, no scheduler query is made, and no
                // row is marked as scheduled.
                List<STimeInterval> rec = min != DateTime.MaxValue ? 
                    CSchedulerClass._m.GetIntervals(sources, min, max) : null;
                foreach (ListViewItemEx item in m_telecastItems)
                {
                    if (!item.Selectable)
                    {
                        item.BackColor = m_headerColor;
                        continue;
                    }
                    EpgTelecastData t = (EpgTelecastData)item.Tag;

                    // Both bounds are inclusive, so at exactly 21:00 a telecast from 20:00 to
                    // 21:00 and the next one starting at 21:00 both count as airing.
                    bool active = t.m_UtcTime <= m_curTime
                        && (t.m_UtcTime + t.m_Duration) >= m_curTime;
                    bool recorded = false;
                    EType recordType = EType.RECORD;
                    if (rec != null)
                    {
                        foreach (STimeInterval s in rec)
                        {
                            // Strict overlap test. Example: an interval from 20:55 to 22:00
                            // overlaps a telecast from 20:00 to 21:00; an interval ending exactly
                            // at 20:00 does not. The first overlapping interval decides whether
                            // the row shows as a recording or a reminder.
                            if (s.m_UtcStart < t.m_UtcTime + t.m_Duration && s.m_UtcEnd > t.m_UtcTime)
                            {
                                recorded = true;
                                recordType = s.m_Type;
                                break;
                            }
                        }
                    }
                    // If more than one row is airing, the last one in list order is kept.
                    if (active)
                    {
                        this.m_curTelecastItem = item;
                    }

                    Color itemColor;
                    if (active)
                    {
                        if (recorded)
                        {
                            itemColor = recordType==EType.RECORD ? m_telecastActiveRecordBackColor : m_telecastActiveReminderBackColor;
                        }
                        else 
                        {
                            itemColor = m_telecastActiveBackColor;
                        }
                    }
                    else
                    {
                        if (recorded)
                        {
                            itemColor = recordType==EType.RECORD ? m_telecastRecordBackColor : m_telecastReminderBackColor;
                        }
                        else
                        {
                            itemColor = this.channelList.BackColor;
                        }
                    }
                    // Colours are reset only on a change. Clearing AltColorsInited makes
                    // ListDrawItem save the new colour as the base colour the next time the row is
                    // drawn selected.
                    if (item.BackColor != itemColor)
                    {
                        item.BackColor = itemColor;
                        item.ForeColor = telecastList.ForeColor;
                        item.AltColorsInited = false;
                    }

                    // Icon indexes follow the smallImages order: 0 for none, 1 for a recording, 2
                    // for a reminder.
                    int imageIndex = (recorded) ? (recordType == EType.RECORD ? 1 : 2) : 0;
                    if (!(item.ImageIndex == imageIndex))
                    {
                        item.ImageIndex = imageIndex;
                    }
                }
            }
        }
		/// <summary>
		/// Builds a channel list row. A non-empty header string makes it a folder header: not
		/// selectable, not indented, with the header colour and image 0. Otherwise it is an
		/// indented channel row whose Tag is chData, so chData must not be null on that path.
		/// </summary>
		protected ListViewItemEx CreateItem(ChList.Node node, EpgChannelData chData, string Folder_Header, Graphics g)
		{
            bool isFolderHeader = !String.IsNullOrEmpty(Folder_Header);
            ListViewItemEx newItem = new ListViewItemEx();

            if (isFolderHeader)
            {
                newItem.Text = Folder_Header;
            }
            else
            {
                if (node != null && node.Channel != null)
                {
                    MinoBex.CChannel ch = node.Channel;
                    // When channel numbers are shown, the text reads like "5: News 24".
                    if (m_ChannelList.m_ShowNumbers != ChFormat.EShowNumbers.None)
                    {
                        newItem.Text = String.Format("{0}: {1}", ch.m_ChannelNumber, ch.m_Caption);
                    }
                    else
                    {
                        newItem.Text = ch.m_Caption;
                    }
                }
                else
                {
                    // Without a channel node, the EPG caption is used, and an empty caption is
                    // replaced by the localised "unknown" text.
                    newItem.Text = chData.m_Caption != "" ? chData.m_Caption : GlobalResources.Strings.GetString("EPG_unknown");
                }
            }
			    
            newItem.Group = null;
			newItem.Selectable = !isFolderHeader;

            newItem.IndentCount = isFolderHeader ? 0 : 1;
			newItem.Tag = chData;
            if (isFolderHeader)
            {
                newItem.ImageIndex = 0;
            }
            else if (chData.m_ImageIndex >= 0)
            {
                newItem.ImageIndex = chData.m_ImageIndex;
            }
            else
            {
                newItem.ImageIndex = -1;
            }

			if (isFolderHeader)
			{
				newItem.BackColor = m_headerColor;
			}
			else
			{
                // The storage's current channel is drawn in bold, as ProcessChannelChange does
                // when the current channel changes.
                EpgChannelData currentChannelData = this.m_epgStorage.CurrentChannelIndex >= 0 ? this.m_epgStorage[this.m_epgStorage.CurrentChannelIndex] : null;
				if (chData == currentChannelData)
				{
					newItem.Font = new Font(this.channelList.Font, FontStyle.Bold);
				}
			}
			// A null Graphics builds the row without touching the stored column widths.
			if (g != null)
			{
				CheckColumnWidths(newItem, this.channelList, g);
			}
			return newItem;
		}

		/// <summary>
		/// Formats the local start time and the duration before the caption. Example: a start at
		/// 20:05 local time with a duration of 1 h 30 min gives "20:05  (01:30)   News". Only the
		/// hours part of the duration is shown, so a duration of a day or more loses its days.
		/// </summary>
		protected string GetTelecastCaption(EpgTelecastData tData)
		{
			DateTime date = tData.m_UtcTime.ToLocalTime();
			TimeSpan ts = tData.m_Duration;
			return string.Format("{0:d2}:{1:d2}  ({2:d2}:{3:d2})   {4}",date.Hour, date.Minute, ts.Hours, ts.Minutes, tData.Caption);
		}
		
		/// <summary>
		/// Builds a selectable, indented telecast row whose Tag is the telecast, with three
		/// sub-items for the content, encryption and age columns.
		/// </summary>
		protected ListViewItemEx CreateItem(EpgTelecastData tData, Graphics g)
		{
			ListViewItemEx newItem = new ListViewItemEx();
            newItem.Text = GetTelecastCaption(tData);
			newItem.Group = null;
			newItem.Selectable = true;
			newItem.IndentCount = 1;
			newItem.Tag = tData;
			newItem.ImageIndex = 0;
            // In no-horizontal-scroll mode the three sub-items are empty, so those columns measure
            // as nearly empty and the row stays narrow.
            if (!m_NoHScrollMode)
            {
                newItem.SubItems.Add(new ListViewItem.ListViewSubItem(newItem, tData.Content));
                newItem.SubItems.Add(new ListViewItem.ListViewSubItem(newItem, tData.m_Crypted ? GlobalResources.Strings.GetString("EPG_Encrypted") : ""));
                // A positive age rating is shown with a plus sign, for example 16 becomes "16+";
                // zero or less shows nothing.
                newItem.SubItems.Add(new ListViewItem.ListViewSubItem(newItem, tData.m_ParentControl > 0 ? tData.m_ParentControl + "+" : ""));
            }
            else
            {
                newItem.SubItems.Add(new ListViewItem.ListViewSubItem());
                newItem.SubItems.Add(new ListViewItem.ListViewSubItem());
                newItem.SubItems.Add(new ListViewItem.ListViewSubItem());
            }
			
			if (g != null)
			{
				CheckColumnWidths(newItem, this.telecastList, g);
			}
			return newItem;
		}

		/// <summary>
		/// Builds a date header row showing the weekday, year, month and day. It is not selectable
		/// and is tagged with the date so that IItemTelecastComparer can order it among the
		/// telecasts.
		/// </summary>
		protected ListViewItemEx CreateItem(DateTime time, Graphics g)
		{
			ListViewItemEx newItem = new ListViewItemEx();
			newItem.Text = time.ToString("ddd, yyyy MMM d");
			newItem.Group = null;
			newItem.Selectable = false;
			newItem.IndentCount = 0;
            newItem.Tag = time;
			newItem.ImageIndex = 0;
			newItem.BackColor = m_headerColor;

            // Three empty sub-items give the header the same column count as telecast rows.
            newItem.SubItems.Add(new ListViewItem.ListViewSubItem());
            newItem.SubItems.Add(new ListViewItem.ListViewSubItem());
            newItem.SubItems.Add(new ListViewItem.ListViewSubItem());

			if (g != null)
			{
				CheckColumnWidths(newItem, this.telecastList, g);
			}
			return newItem;
		}

		/// <summary>
		/// Either rebuilds the whole channel list, or applies each queued storage change. As
		/// changes add rows above the selected channel or telecast, the selection indexes are moved
		/// down to match. Afterwards the virtual sizes and column widths are synced to the backing
		/// lists.
		/// </summary>
		protected void RefreshChannels()
		{
			if (m_bChannelListReset)
			{
				CreateChannelList();
				m_bChannelListReset = false;
			}
			else
			{
				// Saves the selected indexes so that shifts caused by inserted rows can be
				// detected after the updates.
				int chSelIndex = this.channelList.SelectedIndices.Count > 0 ? this.channelList.SelectedIndices[0] : -1;
				int tSelIndex = this.telecastList.SelectedIndices.Count > 0 ? this.telecastList.SelectedIndices[0] : -1;

				int chSelIndexNew = chSelIndex;
				int tSelIndexNew = tSelIndex;
				using (Graphics g = this.CreateGraphics())
				{
					foreach(EpgStorage.EpgDataChangedEventArgs e in m_dataUpdates)
					{
						RefreshChannels(e, g, ref chSelIndexNew, ref tSelIndexNew);
					}
				}
				m_dataUpdates.Clear();
				// The virtual sizes must be updated before the shifted selections are set, so that
				// the new indexes are inside the lists.
				this.channelList.VirtualListSize = this.m_ChannelList.Channels.Count;
				SetColumnWidths(this.channelList);
				if (this.m_telecastItems != null)
				{
					this.telecastList.VirtualListSize = this.m_telecastItems.Count;
					SetColumnWidths(this.telecastList);
				}
				// Reselecting the shifted channel row is frozen so that the telecast list is not
				// rebuilt just because rows above it were inserted.
				if (chSelIndexNew != chSelIndex)
				{
					this.m_freezeTelecastList = true;
					this.channelList.SelectedIndices.Add(chSelIndexNew);
					((ListViewItemEx)this.m_ChannelList.Channels[chSelIndexNew]).Focused = true;
					this.m_freezeTelecastList = false;
				}
				if (tSelIndexNew != tSelIndex)
				{
					this.telecastList.SelectedIndices.Add(tSelIndexNew);
					((ListViewItemEx)this.m_telecastItems[tSelIndexNew]).Focused = true;
				}
			}
			// Example: a 220 px column gives 230 px, kept at least 150 px and at most half the
			// client width, so with a 400 px client the result is 200 px.
			if (m_autoChannelListWidth)
			{
				channelList.Width = Math.Min(Math.Max(channelList.Columns[0].Width + 10, 150), ClientSize.Width / 2);
			}
		}

		/// <summary>
		/// Rebuilds the channel rows through the helper with fresh width measuring, then resizes
		/// the virtual list to match.
		/// </summary>
		protected void CreateChannelList()
		{
			ClearColumnWidts(this.channelList);
	        using (Graphics g = this.CreateGraphics())
			{
                m_ChannelList.CreateNewList(g);			    
			}
            this.channelList.VirtualListSize = this.m_ChannelList.Channels.Count;
            SetColumnWidths(this.channelList);
		}

        /// <summary>
        /// Rebuilds the telecast rows for chData, or empties the list and the description when
        /// chData is null. It clears the selection first, which may raise the selection handler.
        /// BeginUpdate and EndUpdate pair up on both paths.
        /// </summary>
        protected void CreateTelecastList(EpgChannelData chData)
        {
			this.telecastList.BeginUpdate();
            ClearColumnWidts(this.telecastList);
            m_curTelecastItem = null;

            this.telecastList.SelectedIndices.Clear();
            // The virtual size is cut to zero before m_telecastItems is replaced, so the list view
            // never asks for rows that no longer exist.
            this.telecastList.VirtualListSize = 0;

            if (chData == null)
            {
                this.telecastList.VirtualListSize = 0;
                this.telecastList.Columns[0].Width = 0;
                DescriptionTextBox.Text = "";
                RefreshDescriptionScrollBar();
                m_curTelecastItem = null;
                m_telecastItems = null;
				this.telecastList.EndUpdate();
            }
            else
            {
                m_telecastItems = new List<object>();
				// The default DateTime lies in year 1, so the first telecast always gets a date
				// header.
				DateTime time = new DateTime();
                using (Graphics g = this.CreateGraphics())
                {
                    foreach(EpgTelecastData t in chData.m_Telecasts)
                    {
                        DateTime ttime = t.m_UtcTime.ToLocalTime();
                        // A header is added whenever the local calendar day changes. Example:
                        // telecasts at 23:30 and 00:15 local time get a new date row between them.
                        if (ttime.Day != time.Day || ttime.Month != time.Month || ttime.Year != time.Year)
                        {
                            m_telecastItems.Add(CreateItem(new DateTime(ttime.Year, ttime.Month, ttime.Day), g));
                        }
                        m_telecastItems.Add(CreateItem(t, g));
                        time = ttime;
					}
				}
				try
				{
                    // Any failure while setting the virtual size is swallowed.
                    this.telecastList.VirtualListSize = m_telecastItems.Count;
				}
				catch(Exception)
				{
				}
                SetColumnWidths(this.telecastList);
                
				// Queued changes for this channel are dropped because the rows were just built
				// from its current data.
				for (int i = 0; i < m_dataUpdates.Count; )
				{
					EpgStorage.EpgDataChangedEventArgs e = (EpgStorage.EpgDataChangedEventArgs)m_dataUpdates[i];
					if (e.ChannelData == chData)
					{
						m_dataUpdates.RemoveAt(i);
					}
					else
					{
						i++;
					}
				}
                // Colours the new rows and sets m_curTelecastItem, which
                // channelList_SelectedIndexChanged uses straight after to select the airing
                // telecast.
                RefreshItemsColors();
				this.telecastList.EndUpdate();
            }
        }

		/// <summary>
		/// Applies one queued change. If the channel's row is new and lies at or above the selected
		/// channel, the channel selection index is moved down. Otherwise, if the change belongs to
		/// the selected channel, the telecast is inserted into or replaced in the telecast rows.
		/// </summary>
		protected void RefreshChannels(EpgStorage.EpgDataChangedEventArgs e, Graphics g, ref int chSelIndex, ref int tSelIndex)
		{
			EpgChannelData cd = e.ChannelData;
			int index = -1;
			bool isHeader = false;
            ListViewItemEx node = (ListViewItemEx)this.m_ChannelList.GetOrCreateItem(cd.m_ChannelID, g, out index, out isHeader);

			if (node == null)
			{
				return;
			}
			// Example: the selected channel is at 7 and a new row appears at 3 together with a new
			// folder header, so the selection moves to 9.
			if (index >= 0 && chSelIndex >= index)
			{
				chSelIndex++;
                if (isHeader) chSelIndex++;
			}
			else if (this.channelList.SelectedIndices.Count > 0)
			{
				int selectedNodeIndex = this.channelList.SelectedIndices[0];
				ListViewItemEx selectedNode = (ListViewItemEx)this.m_ChannelList.Channels[selectedNodeIndex];
				if (node == selectedNode && this.m_telecastItems != null)
				{
					// The new row is measured into the telecast column widths because a Graphics
					// is passed.
					ListViewItemEx t = CreateItem(e.TelecastData, g);
					int itemsRound = this.m_telecastItems.BinarySearch(t, new IItemTelecastComparer());

					if (e.Type == EpgStorage.EpgDataChangeType.Add)
					{
						if (itemsRound < 0)
						{
							itemsRound = ~itemsRound;
						}
						bool needDate = true;

						// No date header is needed when the row before the insertion point falls
						// on the same day; a date row's midnight tag compares equal on its own
						// day.
						if (itemsRound > 0)
						{
							ListViewItemEx p = (ListViewItemEx)m_telecastItems[itemsRound - 1];
							DateTime pd = (p.Tag is EpgTelecastData) ? ((EpgTelecastData)p.Tag).m_UtcTime : (DateTime)p.Tag;
							DateTime td = e.TelecastData.m_UtcTime;
							if (pd.Year == td.Year && pd.Month == td.Month && pd.Day == td.Day)
							{
								needDate = false;
							}
						}
						// The telecast is inserted first and the header at the same index after
						// it, which places the header in front. Example: an insertion point of 5
						// with the selection at 7 moves the selection to 8 and then to 9.
						m_telecastItems.Insert(itemsRound, t);
						if (tSelIndex >= itemsRound) tSelIndex++;
                        if (needDate)
                        {
                            m_telecastItems.Insert(itemsRound, CreateItem(
                                new DateTime(e.TelecastData.m_UtcTime.Year, e.TelecastData.m_UtcTime.Month, e.TelecastData.m_UtcTime.Day), g));
                            if (tSelIndex >= itemsRound) tSelIndex++;
                        }
					}
					else
					{
						// A change other than an add replaces a row only when the search found an
						// exactly equal time; otherwise the change is ignored.
						if (itemsRound >= 0)
						{
							// If the match is a date header with the same time, the telecast row
							// right after it is replaced.
							if (!((ListViewItemEx)m_telecastItems[itemsRound]).Selectable)
							{
								itemsRound++;
							}
							m_telecastItems[itemsRound] = t;
							// If the replaced row is selected, its description is reloaded.
							if (tSelIndex == itemsRound)
							{
								DescriptionTextBox.Text = e.TelecastData.Description;
                                RefreshDescriptionScrollBar();
							}
							telecastList.Invalidate();
						}
					}
				}
			}
		}
		#endregion
		#region Keys
		/// <summary>
		/// Moves the selection one selectable row forward or back, skipping headers, and stays put
		/// at either end. With nothing selected it selects the first selectable row, whatever the
		/// direction.
		/// </summary>
		protected void MoveListViewSelection(ListView view, IList<object> items, bool forward)
		{
            if (view == null || items == null)
            {
                return;
            }

		    if (view.SelectedIndices.Count > 0)
		    {
                int c = view.SelectedIndices[0];
                if (forward)
                {
                    c++;
                    while (c < items.Count && !((ListViewItemEx)items[c]).Selectable) c++;
                    if (c < items.Count)
                    {
                        view.SelectedIndices.Add(c);
                        MyEnsureVisible(view, c);
                    }
                }
                else
                {
                    c--;
                    while (c >= 0 && !((ListViewItemEx)items[c]).Selectable) c--;
                    if (c >= 0)
                    {
                        view.SelectedIndices.Add(c);
                        MyEnsureVisible(view, c);
                    }
                }
		    }
            else
            {
                // Only rows in the given backing list are checked; an empty list selects nothing.
                int c = 0;
                while (c < items.Count && !((ListViewItemEx)items[c]).Selectable) c++;
                if (c >= 0 && items.Count > 0)
                {
                    view.SelectedIndices.Add(c);
                    MyEnsureVisible(view, c);
                }
            }
		}		

		/// <summary>
		/// Handles keys forwarded from outside. Return switches to the selected channel and asks
		/// the caller to close; if that channel is already current, it only asks to close. Left and
		/// Right swap the active list, and Up and Down move within it.
		/// </summary>
		public void SendKey(Keys keyData, ref bool request_close)
		{
            request_close = false;
            switch(keyData)
            {
            case Keys.Return:  {
                if (GetSelectedChannel() != null)
                {
                    if (Engine.GetCurrentChannel() != null && Engine.GetCurrentChannel().m_ID.CompareID(GetSelectedChannel().m_ChannelID) == 0)
                    {
                        request_close = true;
                        break;
                    }
                    CActionList._m.m_pInterfaceApi.ActionList_SetChannel(new CSetChannelParams(GetSelectedChannel().m_ChannelID));
                    request_close = true;
                }
            }   break;
            case Keys.Left:
            case Keys.Right:  {
                        // Both lists are repainted because ListDrawItem's colours depend on which
                        // list is active.
                        m_activeListView = m_activeListView == channelList ? telecastList : channelList;
                        if (m_activeListView.SelectedIndices.Count == 0)
                        {
                            MoveListViewSelection(m_activeListView, (m_activeListView == channelList ? ((IList<object>)m_ChannelList.Channels) : m_telecastItems), false); 
                        }
                        this.channelList.Invalidate();
                        this.telecastList.Invalidate();
                    }   break;
            case Keys.Up:    MoveListViewSelection(m_activeListView, (m_activeListView == channelList ? ((IList<object>)m_ChannelList.Channels) : m_telecastItems), false);   break;
            case Keys.Down:  MoveListViewSelection(m_activeListView, (m_activeListView == channelList ? ((IList<object>)m_ChannelList.Channels) : m_telecastItems), true);    break;
            }
		}
		#endregion

		public void FocusChannelList()
		{
			channelList.Focus();
		}

		public void FocusTelecastList()
		{
			telecastList.Focus();
		}
		/// <summary>
		/// In virtual mode the list view gets each row from the backing list by index, so the index
		/// must be within the current VirtualListSize.
		/// </summary>
		private void channelList_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
		{
            e.Item = (ListViewItemEx)m_ChannelList.Channels[e.ItemIndex];
		}

		private void telecastList_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
		{
            e.Item = (ListViewItemEx)m_telecastItems[e.ItemIndex];
		}

		/// <summary>
		/// Every 500 ms, under the storage lock, moves the airing time to now, applies queued
		/// storage changes and recolours the rows.
		/// </summary>
		private void curTimeTimer_Tick(object sender, System.EventArgs e)
		{
			if (this.m_ChannelList != null)
			{
				try
				{
					this.m_epgStorage.Lock();

					this.m_curTime = DateTime.UtcNow;
					RefreshChannels();
                    RefreshItemsColors();
				}
				finally
				{
					this.m_epgStorage.UnLock();
				}
			}
		}

		/// <summary>
		/// Clearing the channel selection empties the telecast list. Selecting a channel rebuilds
		/// the list under the storage lock, then selects the telecast airing now if there is one.
		/// </summary>
		private void channelList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            if (this.m_freezeTelecastList)
                return;
            if (channelList.SelectedIndices.Count == 0)
            {
                m_selectedChannel = null;
                CreateTelecastList(null);
            }
            else
            {
				try
				{
					this.m_epgStorage.Lock();
					int selectedIndex = this.channelList.SelectedIndices[0];
					ListViewItemEx selectedItem = (ListViewItemEx)this.m_ChannelList.Channels[selectedIndex];
					m_selectedChannel = (EpgChannelData)selectedItem.Tag;
					CreateTelecastList((EpgChannelData)selectedItem.Tag);
					// Restore selection of telecast
					if (m_curTelecastItem != null)
					{
						// m_curTelecastItem was just set by RefreshItemsColors inside
						// CreateTelecastList.
						int telindex = m_telecastItems.IndexOf(m_curTelecastItem);
						this.telecastList.SelectedIndices.Add(telindex);
						((ListViewItemEx)m_telecastItems[telindex]).Focused = true;
                        MyEnsureVisible(telecastList, telindex);
					}
				}
				finally
				{
					this.m_epgStorage.UnLock();
				}
            }
		}

		/// <summary>
		/// Updates the selected telecast and its description, then notifies listeners; the selected
		/// row is read straight from the backing list.
		/// </summary>
		private void telecastList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            if (this.telecastList.SelectedIndices.Count == 0)
            {
                m_selectedTelecast = null;
                DescriptionTextBox.Text = "";
                RefreshDescriptionScrollBar();
            }
            else
            {
                int selectedIndex = this.telecastList.SelectedIndices[0];
                ListViewItemEx selectedItem = (ListViewItemEx)this.m_telecastItems[selectedIndex];
                m_selectedTelecast = (EpgTelecastData)selectedItem.Tag;

                DescriptionTextBox.Text = m_selectedTelecast.Description;
                RefreshDescriptionScrollBar();
            }
            if (SelectionChanged != null)
            {
                SelectionChanged(this);
            }
		}

        /// <summary>
        /// Recording, reminders and find next need a selected telecast; find next also needs
        /// earlier search text.
        /// </summary>
        private void contextMenu_Opening(object sender, CancelEventArgs e)
        {
			RecordItem.Enabled = m_selectedTelecast != null;
			reminderToolStripMenuItem.Enabled = m_selectedTelecast != null;
			FindNextItem.Enabled = m_selectedTelecast != null && FindDialog.m_Text != "";
        }

        private void RecordItem_Click(object sender, EventArgs e)
        {
            MarkForRecord(false);
        }	
		private void FindItem_Click(object sender, EventArgs e)
		{
			Find();
            FindNextItem.Enabled = m_selectedTelecast != null;
		}
		private void FindNextItem_Click(object sender, EventArgs e)
		{
			FindNext();
            FindNextItem.Enabled = m_selectedTelecast != null;
		}

		/// <summary>
		/// Keeps the telecast panel at least MinExtra wide by shrinking the channel list. Example:
		/// a width of 600, MinExtra 200 and a 3 px splitter give a channel list 397 px wide.
		/// </summary>
		private void EpgList_Resize(object sender, System.EventArgs e)
		{
			if (telecastPanel.Width < telecastSplitter.MinExtra)
			{				
				channelList.Width = (Width - telecastSplitter.MinExtra) - telecastSplitter.Width;
			}
		}

		/// <summary>
		/// Runs only while SpecialSelection turns on owner drawing. It swaps the selected row's
		/// colours before the default drawing and puts the saved colours back once the row is no
		/// longer selected.
		/// </summary>
		private void ListDrawItem(object sender, System.Windows.Forms.DrawListViewItemEventArgs e)
		{
			e.DrawDefault = true;
			ListViewItemEx item = e.Item as ListViewItemEx;
			ListViewEx lst = sender as ListViewEx;
			if (item.Selectable)
			{
				if (lst.SelectedIndices.Count > 0 && lst.SelectedIndices[0] == e.ItemIndex)
				{
					// The row's normal colours are saved once, on its first draw as selected, so
					// repeated draws don't save the selection colours as the base.
					if (!item.AltColorsInited)
					{
						item.AltBackColor = item.BackColor;
						item.AltForeColor = item.ForeColor;
						item.AltColorsInited = true;
					}
					if (lst == m_activeListView)
					{
						item.BackColor = m_specialSelectionActiveBackColor;
						item.ForeColor = m_specialSelectionActiveForeColor;
					}
					else
					{
						item.BackColor = m_specialSelectionBackColor;
						item.ForeColor = m_specialSelectionForeColor;
					}

				}
				else
				{
					// When a row is drawn unselected, it gets back the colours saved for it.
					if (item.AltColorsInited)
					{
						item.BackColor = item.AltBackColor;
						item.ForeColor = item.AltForeColor;
						item.AltColorsInited = false;
					}
				}
			}
		}

		/// <summary>
		/// Switches to the selected channel row; it does nothing without scheduler functions or
		/// with no channel selected.
		/// </summary>
		private void ChangeChannel_Click(object sender, System.EventArgs e)
		{
			
			if (this.channelList.SelectedIndices.Count > 0 && m_schedulerFunctions)
			{
				int ind = this.channelList.SelectedIndices[0];
                if (ind < m_ChannelList.Channels.Count)
                {
                    ElmeVex.EpgChannelData ch = (ElmeVex.EpgChannelData)((ListViewItemEx)m_ChannelList.Channels[ind]).Tag;
                    CActionList._m.m_pInterfaceApi.ActionList_SetChannel(new CSetChannelParams(ch.m_ChannelID));
                }
			}
		}

		/// <summary>
		/// Wrapping changes with the width, so the scroll bar check is run again on every resize.
		/// </summary>
		private void DescriptionTextBox_Resize(object sender, System.EventArgs e)
		{
			RefreshDescriptionScrollBar();
		}

        private void reminderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MarkForRecord(true);
        }

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Designer layout: both lists run in virtual mode and share ListDrawItem for owner
		/// drawing, the timer interval is 500 ms, and smallImages holds the none, record and
		/// reminder icons in that order.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EpgList));
			DaldeRix.Skins.SkinRegionCollection skinRegionCollection1 = new DaldeRix.Skins.SkinRegionCollection(141, 423);
			DaldeRix.Skins.SkinRegionCollection skinRegionCollection2 = new DaldeRix.Skins.SkinRegionCollection(141, 3);
			DaldeRix.Skins.SkinRegionCollection skinRegionCollection3 = new DaldeRix.Skins.SkinRegionCollection(141, 22);
			DaldeRix.Skins.SkinRegionCollection skinRegionCollection4 = new DaldeRix.Skins.SkinRegionCollection(3, 423);
			this.telecastPanel = new DaldeRix.Skins.SkinPanel();
			this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.FindItem = new System.Windows.Forms.ToolStripMenuItem();
			this.FindNextItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.RecordItem = new System.Windows.Forms.ToolStripMenuItem();
			this.reminderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.smallImages = new System.Windows.Forms.ImageList(this.components);
			this.descriptionSplitter = new DaldeRix.Skins.SkinSpliter();
			this.DescriptionPanel = new DaldeRix.Skins.SkinPanel();
			this.DescriptionTextBox = new System.Windows.Forms.TextBox();
			this.telecastSplitter = new DaldeRix.Skins.SkinSpliter();
			this.curTimeTimer = new System.Windows.Forms.Timer(this.components);
			this.channelContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.ChangeChannelItem = new System.Windows.Forms.ToolStripMenuItem();
			this.telecastList = new ListViewEx();
			this.TelecastNameColumn = new System.Windows.Forms.ColumnHeader();
			this.TelecastContentColumn = new System.Windows.Forms.ColumnHeader();
			this.TelecastEncryptedColumn = new System.Windows.Forms.ColumnHeader();
			this.TelecastAgeColumn = new System.Windows.Forms.ColumnHeader();
			this.channelList = new ListViewEx();
			this.ChannelNameColumn = new System.Windows.Forms.ColumnHeader();
			this.telecastPanel.SuspendLayout();
			this.contextMenu.SuspendLayout();
			this.DescriptionPanel.SuspendLayout();
			this.channelContextMenu.SuspendLayout();
			this.SuspendLayout();
			// 
			// telecastPanel
			// 
			resources.ApplyResources(this.telecastPanel, "telecastPanel");
			this.telecastPanel.Controls.Add(this.telecastList);
			this.telecastPanel.Controls.Add(this.descriptionSplitter);
			this.telecastPanel.Controls.Add(this.DescriptionPanel);
			this.telecastPanel.Name = "telecastPanel";
			this.telecastPanel.SkinRegions = skinRegionCollection1;
			// 
			// contextMenu
			// 
			this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.FindItem,
			this.FindNextItem,
			this.toolStripSeparator1,
			this.RecordItem,
			this.reminderToolStripMenuItem});
			this.contextMenu.Name = "contextMenu";
			this.contextMenu.ShowImageMargin = false;
			resources.ApplyResources(this.contextMenu, "contextMenu");
			this.contextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenu_Opening);
			// 
			// FindItem
			// 
			this.FindItem.Name = "FindItem";
			resources.ApplyResources(this.FindItem, "FindItem");
			this.FindItem.Click += new System.EventHandler(this.FindItem_Click);
			// 
			// FindNextItem
			// 
			resources.ApplyResources(this.FindNextItem, "FindNextItem");
			this.FindNextItem.Name = "FindNextItem";
			this.FindNextItem.Click += new System.EventHandler(this.FindNextItem_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// RecordItem
			// 
			this.RecordItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.RecordItem.Name = "RecordItem";
			resources.ApplyResources(this.RecordItem, "RecordItem");
			this.RecordItem.Click += new System.EventHandler(this.RecordItem_Click);
			// 
			// reminderToolStripMenuItem
			// 
			this.reminderToolStripMenuItem.Name = "reminderToolStripMenuItem";
			resources.ApplyResources(this.reminderToolStripMenuItem, "reminderToolStripMenuItem");
			this.reminderToolStripMenuItem.Click += new System.EventHandler(this.reminderToolStripMenuItem_Click);
			// 
			// smallImages
			// 
			this.smallImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("smallImages.ImageStream")));
			this.smallImages.TransparentColor = System.Drawing.Color.Transparent;
			this.smallImages.Images.SetKeyName(0, "empty.png");
			this.smallImages.Images.SetKeyName(1, "rec.png");
			this.smallImages.Images.SetKeyName(2, "reminder.png");
			// 
			// descriptionSplitter
			// 
			resources.ApplyResources(this.descriptionSplitter, "descriptionSplitter");
			this.descriptionSplitter.Name = "descriptionSplitter";
			this.descriptionSplitter.SkinRegions = skinRegionCollection2;
			this.descriptionSplitter.TabStop = false;
			// 
			// DescriptionPanel
			// 
			resources.ApplyResources(this.DescriptionPanel, "DescriptionPanel");
			this.DescriptionPanel.BackColor = System.Drawing.Color.White;
			this.DescriptionPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.DescriptionPanel.Controls.Add(this.DescriptionTextBox);
			this.DescriptionPanel.Name = "DescriptionPanel";
			this.DescriptionPanel.SkinRegions = skinRegionCollection3;
			// 
			// DescriptionTextBox
			// 
			resources.ApplyResources(this.DescriptionTextBox, "DescriptionTextBox");
			this.DescriptionTextBox.BackColor = System.Drawing.Color.White;
			this.DescriptionTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.DescriptionTextBox.Name = "DescriptionTextBox";
			this.DescriptionTextBox.ReadOnly = true;
			this.DescriptionTextBox.Resize += new System.EventHandler(this.DescriptionTextBox_Resize);
			// 
			// telecastSplitter
			// 
			resources.ApplyResources(this.telecastSplitter, "telecastSplitter");
			this.telecastSplitter.Name = "telecastSplitter";
			this.telecastSplitter.SkinRegions = skinRegionCollection4;
			this.telecastSplitter.TabStop = false;
			// 
			// curTimeTimer
			// 
			this.curTimeTimer.Interval = 500;
			this.curTimeTimer.Tick += new System.EventHandler(this.curTimeTimer_Tick);
			// 
			// channelContextMenu
			// 
			this.channelContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.ChangeChannelItem});
			this.channelContextMenu.Name = "channelContextMenu";
			this.channelContextMenu.ShowImageMargin = false;
			resources.ApplyResources(this.channelContextMenu, "channelContextMenu");
			// 
			// ChangeChannelItem
			// 
			this.ChangeChannelItem.Name = "ChangeChannelItem";
			resources.ApplyResources(this.ChangeChannelItem, "ChangeChannelItem");
			this.ChangeChannelItem.Click += new System.EventHandler(this.ChangeChannel_Click);
			// 
			// telecastList
			// 
			this.telecastList.BackColor = System.Drawing.Color.OldLace;
			this.telecastList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.TelecastNameColumn,
			this.TelecastContentColumn,
			this.TelecastEncryptedColumn,
			this.TelecastAgeColumn});
			this.telecastList.ContextMenuStrip = this.contextMenu;
			resources.ApplyResources(this.telecastList, "telecastList");
			this.telecastList.FullRowSelect = true;
			this.telecastList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.telecastList.HideSelection = false;
			this.telecastList.MultiSelect = false;
			this.telecastList.Name = "telecastList";
			this.telecastList.SmallImageList = this.smallImages;
			this.telecastList.UseCompatibleStateImageBehavior = false;
			this.telecastList.View = System.Windows.Forms.View.Details;
			this.telecastList.VirtualMode = true;
			this.telecastList.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.ListDrawItem);
			this.telecastList.RetrieveVirtualItem += new System.Windows.Forms.RetrieveVirtualItemEventHandler(this.telecastList_RetrieveVirtualItem);
			this.telecastList.SelectedIndexChanged += new System.EventHandler(this.telecastList_SelectedIndexChanged);
			// 
			// TelecastNameColumn
			// 
			resources.ApplyResources(this.TelecastNameColumn, "TelecastNameColumn");
			// 
			// TelecastContentColumn
			// 
			resources.ApplyResources(this.TelecastContentColumn, "TelecastContentColumn");
			// 
			// TelecastEncryptedColumn
			// 
			resources.ApplyResources(this.TelecastEncryptedColumn, "TelecastEncryptedColumn");
			// 
			// TelecastAgeColumn
			// 
			resources.ApplyResources(this.TelecastAgeColumn, "TelecastAgeColumn");
			// 
			// channelList
			// 
			this.channelList.BackColor = System.Drawing.Color.OldLace;
			this.channelList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.ChannelNameColumn});
			this.channelList.ContextMenuStrip = this.channelContextMenu;
			resources.ApplyResources(this.channelList, "channelList");
			this.channelList.FullRowSelect = true;
			this.channelList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.channelList.HideSelection = false;
			this.channelList.MultiSelect = false;
			this.channelList.Name = "channelList";
			this.channelList.UseCompatibleStateImageBehavior = false;
			this.channelList.View = System.Windows.Forms.View.Details;
			this.channelList.VirtualMode = true;
			this.channelList.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.ListDrawItem);
			this.channelList.RetrieveVirtualItem += new System.Windows.Forms.RetrieveVirtualItemEventHandler(this.channelList_RetrieveVirtualItem);
			this.channelList.SelectedIndexChanged += new System.EventHandler(this.channelList_SelectedIndexChanged);
			// 
			// ChannelNameColumn
			// 
			resources.ApplyResources(this.ChannelNameColumn, "ChannelNameColumn");
			// 
			// EpgList
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.telecastPanel);
			this.Controls.Add(this.telecastSplitter);
			this.Controls.Add(this.channelList);
			this.Name = "EpgList";
			resources.ApplyResources(this, "$this");
			this.Load += new System.EventHandler(this.EpgList_Load);
			this.Resize += new System.EventHandler(this.EpgList_Resize);
			this.telecastPanel.ResumeLayout(false);
			this.contextMenu.ResumeLayout(false);
			this.DescriptionPanel.ResumeLayout(false);
			this.DescriptionPanel.PerformLayout();
			this.channelContextMenu.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

	}
}
