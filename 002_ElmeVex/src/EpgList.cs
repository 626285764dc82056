/*
 * Shows an electronic programme guide as two virtual lists: channels on the left, grouped under
 * provider header rows, and the telecasts of the selected channel on the right, grouped under date
 * header rows, with the selected telecast's description below. The rows live in m_channelItems and
 * m_telecastItems and are handed to the lists on demand through the RetrieveVirtualItem handlers,
 * while m_channels maps each channel to its row. Data-change events from the storage are only
 * queued in m_dataUpdates; the 500 ms timer applies them through ChannelStorageUpdated and then
 * recolours the rows, and a channel-change event rebuilds everything on the UI thread. Most reads
 * of the storage run between its Lock and UnLock calls, and column widths are found by measuring
 * every row into each column's Tag before applying them.
 */
using System;
using System.Drawing;
using System.Resources;
using ProgDvbNet.CC;
using System.Windows.Forms;
using System.Collections;
using ProgDvbNet.Win;


namespace ElmeVex
{
	public partial class EpgList : DaldeRix.Skins.SkinUserControl
	{
		private System.ComponentModel.IContainer components;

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
		/// <summary>
		/// Channel filter; its ValidateChannel decides which channels get rows, and Init reloads it
		/// before a rebuild.
		/// </summary>
		protected ChannelTreeProcessing m_treeProcessing;
		/// <summary>
		/// Channel rows in display order, with provider headers (Selectable false) mixed in; null
		/// means not yet built, which makes ChannelStorageUpdated do a full rebuild.
		/// </summary>
		protected ArrayList m_channelItems;
		/// <summary>
		/// Rows of the selected channel, date headers included; null while no channel is selected.
		/// </summary>
		protected ArrayList m_telecastItems;
		/// <summary>
		/// Queued EpgDataChangedEventArgs, filled by the storage event and drained by
		/// ChannelStorageUpdated or, for one channel, by TelecastStorageChanged.
		/// </summary>
		protected ArrayList m_dataUpdates;
		/// <summary>
		/// Maps each listed EpgChannelData to its non-header row; header rows are never stored
		/// here.
		/// </summary>
		protected Hashtable m_channels;
		/// <summary>
		/// While true, ChannelListSelectedItemChanged does nothing, so code that sets the channel
		/// selection itself can rebuild the telecast rows without the handler doing it again.
		/// </summary>
		protected bool m_freezeTelecastList;
		/// <summary>
		/// Time used to mark the airing telecast; the timer resets it to now, and GoTo sets it to a
		/// chosen time.
		/// </summary>
		protected DateTime m_curTime;
		/// <summary>
		/// Row of the telecast airing at m_curTime, set by UpdateItemsColors and selected when a
		/// channel is picked.
		/// </summary>
		protected ListViewItemEx m_curTelecastItem;
		protected Color m_headerColor;
		protected Color m_telecastActiveBackColor;
		protected Color m_telecastRecordBackColor;
		protected Color m_telecastActiveRecordBackColor;
		protected Color m_listsSpaceColor;
		protected Color m_specialSelectionActiveBackColor;
		protected Color m_specialSelectionActiveForeColor;
		protected Color m_specialSelectionBackColor;
		protected Color m_specialSelectionForeColor;
		protected bool m_autoChannelListWidth;
		protected bool m_NoHScrollMode;
		/// <summary>
		/// Owner drawing uses the active selection colours only for the list held here; the
		/// constructor sets it to channelList.
		/// </summary>
		protected ListView m_activeListView;
		protected bool m_specialSelection;
		protected EpgTelecastData m_selectedTelecast;
		protected object m_selectedChannel;
		/// <summary>
		/// Enables the record item, the tune menu, the scheduler subscription and the recording
		/// colours.
		/// </summary>
		protected bool m_schedulerFunctions;

		/// <summary>

		/// Clean up any resources being used.

		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					// components owns the two context menus, the image list and the timer, which
					// were created with it.
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}



		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EpgList));
			this.telecastPanel = new DaldeRix.Skins.SkinPanel();
			this.telecastList = new ListViewEx();
			this.TelecastNameColumn = new System.Windows.Forms.ColumnHeader();
			this.TelecastContentColumn = new System.Windows.Forms.ColumnHeader();
			this.TelecastEncryptedColumn = new System.Windows.Forms.ColumnHeader();
			this.TelecastAgeColumn = new System.Windows.Forms.ColumnHeader();
			this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.FindItem = new System.Windows.Forms.ToolStripMenuItem();
			this.FindNextItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.RecordItem = new System.Windows.Forms.ToolStripMenuItem();
			this.smallImages = new System.Windows.Forms.ImageList(this.components);
			this.descriptionSplitter = new DaldeRix.Skins.SkinSpliter();
			this.DescriptionPanel = new DaldeRix.Skins.SkinPanel();
			this.DescriptionTextBox = new System.Windows.Forms.TextBox();
			this.telecastSplitter = new DaldeRix.Skins.SkinSpliter();
			this.curTimeTimer = new System.Windows.Forms.Timer(this.components);
			this.channelList = new ListViewEx();
			this.ChannelNameColumn = new System.Windows.Forms.ColumnHeader();
			this.channelContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.ChangeChannelItem = new System.Windows.Forms.ToolStripMenuItem();
			this.telecastPanel.SuspendLayout();
			this.contextMenu.SuspendLayout();
			this.DescriptionPanel.SuspendLayout();
			this.channelContextMenu.SuspendLayout();
			this.SuspendLayout();
			// 
			// telecastPanel
			// 
			this.telecastPanel.Controls.Add(this.telecastList);
			this.telecastPanel.Controls.Add(this.descriptionSplitter);
			this.telecastPanel.Controls.Add(this.DescriptionPanel);
			resources.ApplyResources(this.telecastPanel, "telecastPanel");
			this.telecastPanel.Name = "telecastPanel";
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
			this.telecastList.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.TelecastListDrawItem);
			this.telecastList.SelectedIndexChanged += new System.EventHandler(this.TelecastListSelectedItemChanged);
			this.telecastList.RetrieveVirtualItem += new System.Windows.Forms.RetrieveVirtualItemEventHandler(this.TelecastListRetrieveVirtualItem);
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
			// contextMenu
			// 
			this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.FindItem,
            this.FindNextItem,
            this.toolStripSeparator1,
            this.RecordItem});
			this.contextMenu.Name = "contextMenu";
			this.contextMenu.ShowImageMargin = false;
			resources.ApplyResources(this.contextMenu, "contextMenu");
			this.contextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.ContextMenuOpening);
			// 
			// FindItem
			// 
			this.FindItem.Name = "FindItem";
			resources.ApplyResources(this.FindItem, "FindItem");
			this.FindItem.Click += new System.EventHandler(this.FindMenuItemClick);
			// 
			// FindNextItem
			// 
			resources.ApplyResources(this.FindNextItem, "FindNextItem");
			this.FindNextItem.Name = "FindNextItem";
			this.FindNextItem.Click += new System.EventHandler(this.FindNextMenuItemClick);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// RecordItem
			// 
			this.RecordItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			resources.ApplyResources(this.RecordItem, "RecordItem");
			this.RecordItem.Name = "RecordItem";
			this.RecordItem.Click += new System.EventHandler(this.RecordMenuItemClick);
			// 
			// smallImages
			// 
			this.smallImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("smallImages.ImageStream")));
			this.smallImages.TransparentColor = System.Drawing.Color.Transparent;
			this.smallImages.Images.SetKeyName(0, "");
			this.smallImages.Images.SetKeyName(1, "");
			this.smallImages.Images.SetKeyName(2, "");
			// 
			// descriptionSplitter
			// 
			resources.ApplyResources(this.descriptionSplitter, "descriptionSplitter");
			this.descriptionSplitter.Name = "descriptionSplitter";
			this.descriptionSplitter.TabStop = false;
			// 
			// DescriptionPanel
			// 
			this.DescriptionPanel.BackColor = System.Drawing.Color.White;
			this.DescriptionPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.DescriptionPanel.Controls.Add(this.DescriptionTextBox);
			resources.ApplyResources(this.DescriptionPanel, "DescriptionPanel");
			this.DescriptionPanel.Name = "DescriptionPanel";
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
			this.telecastSplitter.TabStop = false;
			// 
			// curTimeTimer
			// 
			this.curTimeTimer.Interval = 500;
			this.curTimeTimer.Tick += new System.EventHandler(this.CurTimeTimerTick);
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
			this.channelList.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.TelecastListDrawItem);
			this.channelList.SelectedIndexChanged += new System.EventHandler(this.ChannelListSelectedItemChanged);
			this.channelList.RetrieveVirtualItem += new System.Windows.Forms.RetrieveVirtualItemEventHandler(this.ChannelListRetrieveVirtualItem);
			// 
			// ChannelNameColumn
			// 
			resources.ApplyResources(this.ChannelNameColumn, "ChannelNameColumn");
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
			this.ChangeChannelItem.Click += new System.EventHandler(this.ChangeChannelClick);
			// 
			// EpgList
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.telecastPanel);
			this.Controls.Add(this.telecastSplitter);
			this.Controls.Add(this.channelList);
			this.Name = "EpgList";
			this.Load += new System.EventHandler(this.EpgListLoad);
			this.Resize += new System.EventHandler(this.EpgListResize);
			this.telecastPanel.ResumeLayout(false);
			this.contextMenu.ResumeLayout(false);
			this.DescriptionPanel.ResumeLayout(false);
			this.DescriptionPanel.PerformLayout();
			this.channelContextMenu.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion


		/// <summary>
		/// Raised after the telecast selection changes; new hides the base member of the same name.
		/// </summary>
		public new event SelectionChangedEvent SelectionChanged;
		/// <summary>
		/// Widens each column's Tag to fit this row's text plus 10 px, and for the first column
		/// room for the icon at each indent level. Example: 80 px text, 16 px icons, IndentCount 1
		/// gives 80+10+16*2=122. Each Tag must already hold a boxed int, which ClearListColumnsSize
		/// sets, or the unboxing cast fails; SizeListColumns later turns the Tags into widths.
		/// </summary>
		protected void TelecastListDrawItem(ListViewItem item, ListView list, Graphics graphics)
		{
			for (int index = 0; index < item.SubItems.Count + 1 && index < list.Columns.Count; index++)
			{
				// Both lists are measured with the telecast list's font.
				SizeF sz = graphics.MeasureString(item.SubItems[index].Text, telecastList.Font);
				int newVal = (int)sz.Width+10;
				if (index == 0)
				{
					if (list == channelList)
					{
						// Channel rows draw icons from the shared channel tree image list, so its
						// icon size is used.
						newVal = newVal + ElmeVex.CC.ProgDvb.m_ChannelTreeImageList.ImageSize.Width * (item.IndentCount+1);
					}
					else
						newVal = newVal + smallImages.ImageSize.Width * (item.IndentCount+1);
				}
				if (newVal > (int)list.Columns[index].Tag)
					list.Columns[index].Tag = newVal;
			}
		}
		/// <summary>
		/// Brings the rows above and below into view first and the target last, so the row keeps a
		/// neighbour on each side where one exists and is itself always visible.
		/// </summary>
		protected void EnsureVisible(ListView list, int pos)
		{
			if (pos > 0)
				list.EnsureVisible(pos-1);
			if (pos+1 < list.Items.Count)
				list.EnsureVisible(pos+1);
			list.EnsureVisible(pos);
		}
		/// <summary>
		/// Applies the widths collected in the Tags by the measuring passes.
		/// </summary>
		protected void SizeListColumns(ListView list)
		{
			foreach (ColumnHeader column in list.Columns)
				column.Width = (int)column.Tag;
		}
		/// <summary>
		/// Resets every Tag to 0; each measuring pass must start with this.
		/// </summary>
		protected void ClearListColumnsSize(ListView list)
		{
			foreach (ColumnHeader column in list.Columns)
				column.Tag = 0;
		}
		/// <summary>
		/// Measures the description wrapped at the box width plus 35 px and shows a vertical scroll
		/// bar only when the text is taller than the box.
		/// </summary>
		protected void CheckDescriptionScroll()
		{
			Graphics graphics = DescriptionTextBox.CreateGraphics();
			graphics.PageUnit = GraphicsUnit.Pixel;
			SizeF sz = graphics.MeasureString(DescriptionTextBox.Text, DescriptionTextBox.Font, DescriptionTextBox.Width + 35);
			graphics.Dispose();
			DescriptionTextBox.ScrollBars = sz.Height > DescriptionTextBox.Height ? ScrollBars.Vertical : ScrollBars.None;
		}
		public EpgTelecastData GetSelectedTelecast()
		{
			return m_selectedTelecast;
		}
		public EpgChannelData GetSelectedChannel()
		{
			// m_selectedChannel only ever holds an EpgChannelData or null.
			return (EpgChannelData)m_selectedChannel;
		}
		/// <summary>
		/// Selects a channel row and, if given, one of its telecasts, all under the storage lock.
		/// With the freeze flag set the telecast rows are rebuilt here instead of in the selection
		/// handler, so the airing telecast is not chosen over tData. A channel that has no row (for
		/// example filtered out) or a null chData clears both lists.
		/// </summary>
		public void SetSelection(EpgChannelData chData, EpgTelecastData tData)
		{
			try
			{
				m_epgStorage.Lock();
				bool success = false;
				m_selectedChannel = null;
				m_selectedTelecast = null;
				if (chData != null)
				{
					ListViewItemEx chItem = (ListViewItemEx)m_channels[chData];
					if (chItem != null)
					{
						m_selectedChannel = (EpgChannelData)chItem.Tag;
						success = true;
						m_freezeTelecastList = true;
						int inx = m_channelItems.IndexOf(chItem);
						channelList.SelectedIndices.Add(inx);
						((ListViewItemEx)m_channelItems[inx]).Focused = true;
						TelecastStorageChanged((EpgChannelData)chItem.Tag);
						if (tData != null)
						{
							// A probe row is built only to give the binary search a start time to
							// compare.
							ListViewItemEx tItem = CreateTelecastItem(tData, null);
							// BinarySearch returns the complement of the insertion point when no
							// row has that exact time, so ~pos is the first later row. Example:
							// rows at 10:00, 11:00, 12:00 and a probe at 11:30 give ~2, so the
							// walk starts at 2.
							int pos = m_telecastItems.BinarySearch(tItem, new IItemTelecastComparer());
							if (pos < 0)
								pos = ~pos;
							// Walks forward comparing by reference, skipping date rows, and stops
							// at the match or at the first telecast that starts later than tData.
							for (; pos < m_telecastItems.Count; pos++)
							{
								ListViewItemEx item = (ListViewItemEx)m_telecastItems[pos];
								if (item.Tag is EpgTelecastData)
								{
									EpgTelecastData itemTelecast = (EpgTelecastData)item.Tag;
									if (itemTelecast == tData)
									{
										m_selectedTelecast = itemTelecast;
										break;
									}
									else if (itemTelecast.m_Time > tData.m_Time)
										break;
								}
							}
							if (m_selectedTelecast != null)
							{
								telecastList.SelectedIndices.Add(pos);
								((ListViewItemEx)m_telecastItems[pos]).Focused = true;
								EnsureVisible(telecastList, pos);
							}
						}
						// The freeze is lifted only after both lists hold their new selection.
						m_freezeTelecastList = false;
					}
				}
				if (!success)
				{
					channelList.SelectedIndices.Clear();
					TelecastStorageChanged(null);
				}
			}
			finally
			{
				m_epgStorage.UnLock();
			}
		}
		/// <summary>
		/// Indexes outside the storage and channels without a row are ignored. Setting m_curTime
		/// before selecting lets the selection handler's recolouring mark, and so select, the
		/// telecast airing at that time; the next timer tick sets m_curTime back to now.
		/// </summary>
		public void GoTo(DateTime time, int channelIndex)
		{
			if (channelIndex < 0 ||  channelIndex >= m_epgStorage.Count)
                return;
			ListViewItemEx chItem = (ListViewItemEx)m_channels[m_epgStorage[channelIndex]];
			if (chItem == null)
				return;
			// Clearing first makes the selection handler run again even when the same channel is
			// chosen.
			channelList.SelectedIndices.Clear();
			m_curTime = time;
			int inx = m_channelItems.IndexOf(chItem);
			channelList.SelectedIndices.Add(inx);
			((ListViewItemEx)m_channelItems[inx]).Focused = true;
			EnsureVisible(channelList, inx);
			// Focus goes to the telecast list only when a telecast at the given time was selected.
			if (m_selectedTelecast != null)
				telecastList.Focus();
			else
				channelList.Focus();
		}
		/// <summary>
		/// Searches telecast captions and descriptions for text, channel by channel in list order,
		/// under the storage lock. With fromStart false it begins at the selected channel and
		/// telecast, and firstSelected makes the inner loop step over the telecast at the start
		/// position once, so the current hit is not found again. A failed search clears the
		/// telecast selection, which both callers read as no result.
		/// </summary>
		public void Find(string text, bool ignoreCase, bool fromStart)
		{
			try
			{
				m_epgStorage.Lock();
				int chIndex = -1;
				EpgChannelData ch = null;
				EpgTelecastData m = null;
				bool firstSelected = false;
				StringComparison cmp = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
				if (!fromStart)
				{
					if (channelList.SelectedIndices.Count > 0)
					{
						chIndex = channelList.SelectedIndices[0];
						firstSelected = true;
					}
					else
						chIndex = 0;

				}
				else
					chIndex = 0;
				// Row 0 may be a provider header; headers also carry their channel in Tag, so the
				// cast holds.
				if (chIndex < m_channelItems.Count)
					ch = (EpgChannelData)((ListViewItemEx)m_channelItems[chIndex]).Tag;
				int tpgIndex = -1;
				if (!fromStart)
				{
					if (telecastList.SelectedIndices.Count > 0)
					{
						m = (EpgTelecastData )((ListViewItemEx)m_telecastItems[telecastList.SelectedIndices[0]]).Tag;
						tpgIndex = ch.m_Telecasts.IndexOf(m);
						if (tpgIndex < 0)
							tpgIndex = 0;
						else
							firstSelected = true;
					}
					else
						tpgIndex = 0;
				}
				else
					tpgIndex = 0;
				bool found = false;
				if (ch != null)
				{
					// Header rows are skipped, and tpgIndex goes back to 0 after each channel so
					// later channels are searched from their first telecast.
					for (; chIndex < m_channelItems.Count; chIndex++)
					{
						ListViewItemEx item = (ListViewItemEx)m_channelItems[chIndex];
						if (item.Selectable)
						{
							ch = (EpgChannelData)item.Tag;
							for (; tpgIndex < ch.m_Telecasts.Count; tpgIndex++)
							{
								if (!firstSelected)
								{
									m = (EpgTelecastData)ch.m_Telecasts[tpgIndex];
									if (m.Caption.IndexOf(text, cmp) >= 0
										|| m.Description.IndexOf(text, cmp) >= 0)
									{
										found = true;
										break;
									}
								}
								else
									firstSelected = false;
							}
							if (found)
								break;
							tpgIndex = 0;
						}
					}
				}
				if (found)
				{
					// The channel row is reselected and its telecasts rebuilt only when the hit
					// lies in another channel, then the hit row is found by reference.
					m_freezeTelecastList = true;
					if (channelList.SelectedIndices.Count <= 0 || channelList.SelectedIndices[0] != chIndex)
					{
						channelList.SelectedIndices.Add(chIndex);
						((ListViewItemEx)m_channelItems[chIndex]).Focused = true;
						EnsureVisible(channelList, chIndex);
						m_selectedChannel = ch;
						TelecastStorageChanged(ch);
					}
					for (int indx = 0; indx < m_telecastItems.Count; indx++)
					{
						ListViewItemEx item = ((ListViewItemEx)m_telecastItems[indx]);
						if (item.Tag is EpgTelecastData && ((EpgTelecastData)item.Tag) == m)
						{
							telecastList.SelectedIndices.Add(indx);
							((ListViewItemEx)m_telecastItems[indx]).Focused = true;
							EnsureVisible(telecastList, indx);
							m_selectedTelecast = m;
							break;
						}
					}
					m_freezeTelecastList = false;
				}
				else
					telecastList.SelectedIndices.Clear();
			}
			finally
			{
				m_epgStorage.UnLock();
			}
		}
		/// <summary>
		/// The dialog keeps its text and case flag in static fields, which FindNext and the menu
		/// reuse.
		/// </summary>
		public void Find()
		{
			FindDialog dlg = new FindDialog();
			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				Find(FindDialog.m_Text, FindDialog.m_IgnoreCase, true);
				// An empty telecast selection after the search is the failure signal from Find.
				if (telecastList.SelectedIndices.Count <= 0)
					MessageBox.Show(ElmeVex.CC.ProgDvb.Strings.GetString("cSearchString") + FindDialog.m_Text + ElmeVex.CC.ProgDvb.Strings.GetString("cMsgSearchFail"), ElmeVex.CC.ProgDvb.Strings.GetString("cWarning"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}
		/// <summary>
		/// Continues from the current selection using the last dialog values.
		/// </summary>
		public void FindNext()
		{
			Find(FindDialog.m_Text, FindDialog.m_IgnoreCase, false);
			if (telecastList.SelectedIndices.Count <= 0)
				MessageBox.Show(ElmeVex.CC.ProgDvb.Strings.GetString("cSearchString") + FindDialog.m_Text + ElmeVex.CC.ProgDvb.Strings.GetString("cMsgSearchFailNext"), ElmeVex.CC.ProgDvb.Strings.GetString("cWarning"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}
		/// <summary>
		/// Builds a recording event around the selected telecast, widened on both sides by the
		/// scheduler margin preference. Example: a 20:00 telecast of 1 h with a 5 min margin
		/// records 19:55 to 21:05. On OK the event is added, the list is sorted and saved, and the
		/// change event makes subscribers, this control included, recolour.
		/// </summary>
		public void MarkForRecord()
		{
			if (m_selectedTelecast != null && m_selectedChannel != null && m_schedulerFunctions)
			{
				SchedulerRecordForm dlg = new SchedulerRecordForm();
				dlg.m_Event = new SchedulerRecordEvent(m_selectedTelecast.m_Time - Preferences._m.m_SchedulerAdditionTime, 
					m_selectedTelecast.m_Time + m_selectedTelecast.m_Duration + Preferences._m.m_SchedulerAdditionTime, ((EpgChannelData)m_selectedChannel).m_ChannelID.ToUShortVector(), m_selectedTelecast.Caption, 
					CSchedulerClass.FilterFileName(m_selectedTelecast.Caption) + RecordingStorage.m_container, SchedulerRecordEvent.Command.None);
				if (dlg.ShowDialog(this) == DialogResult.OK)
				{
					CSchedulerClass._m.GetList().Add(dlg.m_Event);
					CSchedulerClass._m.Sort();
					CSchedulerClass._m.Save();
					CSchedulerClass._m.RaiseOnListChangedEvent();
				}
			}
		}
		/// <summary>
		/// Reformats every telecast row, remeasures the columns and redraws; the description of the
		/// selected telecast is reloaded as well.
		/// </summary>
		public void RefreshTelecastTexts()
		{
			if (m_telecastItems != null)
			{

				Graphics graphics = CreateGraphics();
				ClearListColumnsSize(telecastList);
				foreach (ListViewItemEx item in m_telecastItems)
				{
					if (item.Tag is EpgTelecastData)
						item.Text = CreateTelecastTextString((EpgTelecastData)item.Tag);
					TelecastListDrawItem(item, telecastList, graphics);
				}
				graphics.Dispose();
				SizeListColumns(telecastList);

				telecastList.Invalidate();
				if (m_selectedTelecast != null)
				{
					DescriptionTextBox.Text = m_selectedTelecast.Description;
					CheckDescriptionScroll();
				}
			}
		}
		/// <summary>
		/// Keeps the current selection, drops all rows so ChannelStorageUpdated rebuilds the
		/// channel list from scratch, then restores the selection; SetSelection clears it if the
		/// channel no longer has a row.
		/// </summary>
		public void RecreateAll()
		{
			EpgChannelData selChannel = (EpgChannelData)m_selectedChannel;
			EpgTelecastData selTelecast = m_selectedTelecast;
			m_channelItems = null;
			TelecastStorageChanged(null);
			ChannelStorageUpdated();
			SetSelection(selChannel, selTelecast);
		}

		[DaldeRix.Skins.SkinProperty(false)]
		public ChannelTreeProcessing TreeProcessing
		{
			get
			{
				return m_treeProcessing;
			}
		}
		[DaldeRix.Skins.SkinProperty(false)]
		public ChannelTreeProcessing.ChannelFilter Filter
		{
			get
			{
				return m_treeProcessing.m_channelFilter;
			}
			set 
			{
				// A rebuild happens only when the filter really changes, and any exception from it
				// is ignored.
				if (value != m_treeProcessing.m_channelFilter)
				{
					try
					{
						m_treeProcessing.m_channelFilter = value;
						RecreateAll();
					}
					catch(Exception)
					{
					}
				}
			}
		}
		public Color HeaderColor
		{
			get
			{
				return m_headerColor;
			}
			set
			{
				// The new colour is kept even if recolouring the rows throws.
				m_headerColor = value;
				try
				{
					UpdateItemsColors();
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
					UpdateItemsColors();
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
					UpdateItemsColors();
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
					UpdateItemsColors();
				}
				catch(Exception)
				{
				}
			}
		}
		/// <summary>
		/// Also the base colour of plain telecast rows, since UpdateItemsColors uses
		/// channelList.BackColor for them.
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
		/// The four special selection colours are read only while drawing in owner-draw mode;
		/// setting them forces no repaint.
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
		/// Read by ChannelStorageUpdated on every update.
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
		/// Read when telecast rows are created, so only rows built afterwards have blank extra
		/// columns.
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
		/// Turns owner drawing on or off for both lists, which routes their drawing through the
		/// handler that swaps the selected row's colours.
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
				channelList.OwnerDraw = value;
				channelList.HideSelection = value;
				telecastList.OwnerDraw = value;
				telecastList.HideSelection = value;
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
		/// Values that are null or not an EpgStorage are ignored; the storage events stay
		/// subscribed on the storage in place when the handle was created.
		/// </summary>
		[DaldeRix.Skins.SkinProperty(false)]
		public object SourceEpgStorage
		{
			get
			{
				return m_epgStorage;
			}
			set
			{
				try
				{
					if (value != null && value is EpgStorage)
						m_epgStorage = (EpgStorage)value;
				}
				catch(Exception)
				{
				}
			}
		}

		/// <summary>
		/// Default colours and flags are set before InitializeComponent; failures to get the
		/// default storage or to load the filter are ignored.
		/// </summary>
		public EpgList()
		{
			m_treeProcessing = new ChannelTreeProcessing();
			m_dataUpdates = new ArrayList();
			m_channels = new Hashtable();
			m_curTime = DateTime.Now;
			m_headerColor = Color.FromArgb(240,240,240);
			m_telecastActiveBackColor = Color.FromArgb(192, 192, 255);
			m_telecastRecordBackColor = Color.FromArgb(255, 224, 224);
			m_telecastActiveRecordBackColor = Color.FromArgb(255, 192, 192);
			m_listsSpaceColor = Color.OldLace;
			m_specialSelectionActiveBackColor = Color.FromArgb(128, 128, 255);
			m_specialSelectionActiveForeColor = Color.White;
			m_specialSelectionBackColor = Color.FromArgb(128, 128, 128);
			m_specialSelectionForeColor = Color.White;
			m_schedulerFunctions = true;

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			m_activeListView = channelList;

			try
			{
				m_epgStorage = EpgStorage._m;
			}
			catch(Exception)
			{
			}

			// Storage events are tied to the window handle's lifetime, not to construction.
			HandleCreated += new EventHandler(HandleCreatedEvent);
			HandleDestroyed += new EventHandler(HandleDestroyedEvent);

			try
			{
				m_treeProcessing.Init();
			}
			catch(Exception)
			{
			}
		}
		/// <summary>
		/// Skipped in the designer; exceptions from subscribing are ignored.
		/// </summary>
		void HandleCreatedEvent(object o, EventArgs a)
		{
			if (DesignMode)
				return;

			try
			{
				SubscribeActions();
			}
			catch(Exception)
			{
			}
		}
		void HandleDestroyedEvent(object o, EventArgs a)
		{
			if (DesignMode)
				return;

			try
			{
				UnsubscribeActions();
			}
			catch(Exception)
			{
			}
		}
		/// <summary>
		/// Without scheduler functions the tune menu, the record item and its separator are
		/// removed. The channel list is then built under the storage lock and the refresh timer
		/// starts; any exception, such as a missing storage, is ignored.
		/// </summary>
		private void EpgListLoad(object sender, EventArgs e)
		{
			try
			{
				if (!m_schedulerFunctions)
				{
					channelList.ContextMenuStrip = null;
					toolStripSeparator1.Visible = false;
					RecordItem.Visible = false;
				}
				if (m_epgStorage != null)
					m_epgStorage.Lock();
				channelList.SmallImageList = ElmeVex.CC.ProgDvb.m_ChannelTreeImageList;
				ChannelStorageUpdated();
				curTimeTimer.Start();
			}
			catch(Exception)
			{
			}
			finally
			{
				if (m_epgStorage != null)
					m_epgStorage.UnLock();
			}
		}
		/// <summary>
		/// The scheduler subscription depends on m_schedulerFunctions at the time the handle is
		/// created.
		/// </summary>
		void SubscribeActions()
		{
			m_epgStorage.DataChangedEvent += new EpgStorage.EpgDataChangedEvent(DataChangedEvent);
			m_epgStorage.ChannelChangedEvent += new EpgStorage.EpgChannelChangedEvent(ChannelChangedEvent);
			if (m_schedulerFunctions)
				CSchedulerClass._m.OnListChanged += SchedulerListChanged;
		}
		/// <summary>
		/// Removing a newly built delegate works because delegates compare equal by target and
		/// method; pending window messages are then processed.
		/// </summary>
		void UnsubscribeActions()
		{
			m_epgStorage.DataChangedEvent -= new EpgStorage.EpgDataChangedEvent(DataChangedEvent);
			m_epgStorage.ChannelChangedEvent -= new EpgStorage.EpgChannelChangedEvent(ChannelChangedEvent);
			if (m_schedulerFunctions)
				CSchedulerClass._m.OnListChanged -= SchedulerListChanged;
			Application.DoEvents();
		}
		/// <summary>
		/// Only queues the change; the next timer tick applies it on the UI thread.
		/// </summary>
		void DataChangedEvent(EpgStorage storage, EpgStorage.EpgDataChangedEventArgs args)
		{
			m_dataUpdates.Add(args);
		}
		/// <summary>
		/// Reloads the filter and rebuilds both lists, keeping the selection where possible.
		/// </summary>
		void ChangeChannelClick()
		{
			m_treeProcessing.Init();
			RecreateAll();
			channelList.Invalidate();
		}
		protected void ChannelChangedEvent(EpgStorage storage, int index)
		{
			// BeginInvoke runs the rebuild later on the UI thread; the channel index is not used.
			BeginInvoke(new ProcessChannelChangeDelegate(ChangeChannelClick));
		}
		protected void SchedulerListChanged()
		{
			if (m_schedulerFunctions)
				UpdateItemsColors();
		}
		/// <summary>
		/// Header rows get the header colour. Each telecast row is marked active when it spans
		/// m_curTime and recorded when a scheduled recording on the selected channel overlaps it,
		/// which picks its back colour and icon (2 recorded, 0 otherwise). The scheduler list is
		/// scanned once with one cursor, schedPos, for all rows, which relies on the rows and the
		/// events both being in start-time order. Example: a 20:00 to 21:00 telecast on air with a
		/// 19:55 to 21:05 recording gets the active record colour.
		/// </summary>
		protected void UpdateItemsColors()
		{
			EpgChannelData curr = null;
			if (m_channelItems != null)
			{
				foreach(ListViewItemEx item in m_channelItems)
				{
					if (!item.Selectable)
						item.BackColor = m_headerColor;
				}
			}
			// With no channel selected no row is marked as recorded, since the channel IDs cannot
			// be compared.
			if (channelList.SelectedIndices.Count >0)
				curr = (EpgChannelData)((ListViewItemEx)m_channelItems[channelList.SelectedIndices[0]]).Tag;
			if (m_telecastItems != null)
			{
				ArrayList events = m_schedulerFunctions ? CSchedulerClass._m.GetList() : new ArrayList();
				int schedPos = 0;
				foreach(ListViewItemEx item in m_telecastItems)
				{
					if (!item.Selectable)
						item.BackColor = m_headerColor;
					else
					{
						EpgTelecastData tcData = (EpgTelecastData)item.Tag;
						bool activeTelecast = tcData.m_Time <= m_curTime && 
							tcData.m_Time+tcData.m_Duration >= m_curTime;
						SchedulerRecordEvent recEvent = null;
						if (curr != null)
						{
							for (; schedPos < events.Count; schedPos++)
							{
								if (events[schedPos] is SchedulerRecordEvent)
								{
									SchedulerRecordEvent sEvent = (SchedulerRecordEvent)events[schedPos];
									// Overlap unless the event starts after the telecast ends or
									// ends before it starts; touching ends count as overlap.
									if (!(sEvent.m_StartTime > tcData.m_Time+tcData.m_Duration ||
										sEvent.m_FinishTime < tcData.m_Time))
									{
										UShortVector chID = new UShortVector();
										sEvent.GetChannelID(ref chID);
										if (curr.m_ChannelID.CompareTo(chID) == 0)
										{
											recEvent = sEvent;
											break;
										}
									}
									// An event starting after this telecast's end may still cover
									// later telecasts, so the scan stops here and keeps schedPos
									// for the next row.
									if (sEvent.m_StartTime > tcData.m_Time+tcData.m_Duration)
										break;
								}
							}
						}

						if (activeTelecast)
							m_curTelecastItem = item;
						Color newColor = (activeTelecast) ? ((recEvent != null) ? m_telecastActiveRecordBackColor : m_telecastActiveBackColor) :
							((recEvent != null) ? m_telecastRecordBackColor : channelList.BackColor);
						// Colours change only when needed, and clearing AltColorsInited makes
						// owner drawing capture the new base colours.
						if (item.BackColor != newColor)
						{
							item.BackColor = newColor;
							item.ForeColor = telecastList.ForeColor;
							item.AltColorsInited = false;
						}
						int iImage = (recEvent != null) ? 2 : 0;
						if (item.ImageIndex != iImage)
							item.ImageIndex = iImage;
					}

				}
			}
		}
		/// <summary>
		/// Builds a header row (provider name) or a channel row (caption); either falls back to the
		/// unknown-provider string when empty. Headers also keep the channel in Tag, which the
		/// comparer and Find rely on. The channel at the storage's current index is shown in bold,
		/// and the row is measured when graphics is given.
		/// </summary>
		protected ListViewItemEx CreateChannelItem(EpgChannelData ch, bool isHeader, Graphics graphics)
		{
			ListViewItemEx item = new ListViewItemEx();
			item.Text = isHeader ? (ch.m_Provider != "" ? ch.m_Provider : ElmeVex.CC.ProgDvb.Strings.GetString("cProviderUnknown")) : (ch.m_Caption != "" ? ch.m_Caption : ElmeVex.CC.ProgDvb.Strings.GetString("cProviderUnknown"));
			item.Group = null;
			item.Selectable = !isHeader;
			item.IndentCount = isHeader ? 0 : 1;
			item.Tag = ch;
			if (isHeader) 
				item.ImageIndex = 0;
			else
			{
				if (ch.m_ImageIndex >= 0)
					item.ImageIndex = ch.m_ImageIndex;
				else
					item.ImageIndex = -1;
			}
			if (isHeader)
				item.BackColor = m_headerColor;
			else
			{
				EpgChannelData cur = m_epgStorage.CurrentChannelIndex >= 0 ? m_epgStorage[m_epgStorage.CurrentChannelIndex] : null;
				if (ch == cur)
					item.Font = new Font(channelList.Font, FontStyle.Bold);
			}
			if (graphics != null)
				TelecastListDrawItem((ListViewItem)item, channelList, graphics);
			return item;
		}
		/// <summary>
		/// Format arguments are start hour and minute, duration hours and minutes, then caption;
		/// whole days of a duration are not shown.
		/// </summary>
		protected string CreateTelecastTextString(EpgTelecastData tc)
		{
			DateTime tcTime = tc.m_Time;
			TimeSpan tcDuration = tc.m_Duration;
			return string.Format(ElmeVex.CC.ProgDvb.Strings.GetString("cTelecastListFormat"),  
				tcTime.Hour, tcTime.Minute, tcDuration.Hours, tcDuration.Minutes,
				tc.Caption);
		}
		/// <summary>
		/// Always adds three subitems so every row matches the four columns; they stay blank in
		/// NoHScrollMode. The age column shows the rating plus a suffix only when it is above 0.
		/// </summary>
		protected ListViewItemEx CreateTelecastItem(EpgTelecastData tc, Graphics graphics)
		{
			ListViewItemEx item = new ListViewItemEx();
			item.Text = CreateTelecastTextString(tc);
			item.Group = null;
			item.Selectable = true;
			item.IndentCount = 1;
			item.Tag = tc;
			item.ImageIndex = 0;
			if (!m_NoHScrollMode)
			{
				item.SubItems.Add(new ListViewItem.ListViewSubItem(item, tc.Content));
				item.SubItems.Add(new ListViewItem.ListViewSubItem(item, tc.m_Crypted ? ElmeVex.CC.ProgDvb.Strings.GetString("cCrypted") : ""));
				item.SubItems.Add(new ListViewItem.ListViewSubItem(item, tc.m_ParentControl > 0 ? tc.m_ParentControl + ElmeVex.CC.ProgDvb.Strings.GetString("cPlus") : ""));
			}
			else
			{
				item.SubItems.Add(new ListViewItem.ListViewSubItem());
				item.SubItems.Add(new ListViewItem.ListViewSubItem());
				item.SubItems.Add(new ListViewItem.ListViewSubItem());
			}

			if (graphics != null)
				TelecastListDrawItem((ListViewItem)item, telecastList, graphics);
			return item;
		}
		/// <summary>
		/// Date header row; Tag holds the date at midnight, which the telecast comparer uses to
		/// order it among the telecasts.
		/// </summary>
		protected ListViewItemEx CreateItem(DateTime dateTime, Graphics graphics)
		{
			ListViewItemEx item = new ListViewItemEx();
			item.Text = dateTime.ToString(ElmeVex.CC.ProgDvb.Strings.GetString("cDateFormat"));
			item.Group = null;
			item.Selectable = false;
			item.IndentCount = 0;
			item.Tag = dateTime;
			item.ImageIndex = 0;
			item.BackColor = m_headerColor;
			item.SubItems.Add(new ListViewItem.ListViewSubItem());
			item.SubItems.Add(new ListViewItem.ListViewSubItem());
			item.SubItems.Add(new ListViewItem.ListViewSubItem());
			if (graphics != null)
				TelecastListDrawItem((ListViewItem)item, telecastList, graphics);
			return item;
		}
		/// <summary>
		/// Does a full rebuild when there are no channel rows yet. Otherwise it applies every
		/// queued change, tracking how inserts move the selected indices, then resizes the lists
		/// and reselects moved rows with the freeze set so the telecast rows are not rebuilt.
		/// Example: channel row 5 selected and a new channel plus header inserted at 3 gives 7.
		/// </summary>
		protected void ChannelStorageUpdated()
		{
			if (m_channelItems == null)
				ChannelStorageChanged();
			else
			{
				int schanSelected = channelList.SelectedIndices.Count > 0 ? channelList.SelectedIndices[0] : -1;
				int stcastSelected = telecastList.SelectedIndices.Count > 0 ? telecastList.SelectedIndices[0] : -1; 
				int chanSelected = schanSelected;
				int telcastSelected = stcastSelected;

				Graphics graphics = CreateGraphics();

				foreach(EpgStorage.EpgDataChangedEventArgs args in m_dataUpdates)
					DataChangedEvent(args, graphics, ref chanSelected, ref telcastSelected);

				graphics.Dispose();
				m_dataUpdates.Clear();

				channelList.VirtualListSize = m_channelItems.Count;
				SizeListColumns(channelList);
				if (m_telecastItems != null)
				{
					telecastList.VirtualListSize = m_telecastItems.Count;
					SizeListColumns(telecastList);
				}
				if (chanSelected != schanSelected)
				{
					m_freezeTelecastList = true;
					channelList.SelectedIndices.Add(chanSelected);
					((ListViewItemEx)m_channelItems[chanSelected]).Focused = true;
					m_freezeTelecastList = false;
				}
				if (telcastSelected != stcastSelected)
				{
					telecastList.SelectedIndices.Add(telcastSelected);
					((ListViewItemEx)m_telecastItems[telcastSelected]).Focused = true;
				}
			}
			// Channel column width plus 10, at least 150 and at most half the client width.
			// Example: column 220 and client 400 give 200.
			if (m_autoChannelListWidth)
				channelList.Width = Math.Min(Math.Max(channelList.Columns[0].Width + 10, 150), this.ClientSize.Width/2);
		}
		/// <summary>
		/// Rebuilds channel rows in storage order, adding a header each time an accepted channel's
		/// provider differs from the last one's. With exactly one header, which is then row 0, it
		/// is removed and the channels show ungrouped.
		/// </summary>
		protected void ChannelStorageChanged()
		{
			m_channelItems = new ArrayList();
			m_channels.Clear();
			ClearListColumnsSize(channelList);

			Graphics graphics = CreateGraphics();
			string provider = null;
			int headersCount = 0;

			for (int indx = 0; indx < m_epgStorage.Count; indx ++)
			{
				EpgChannelData ch = m_epgStorage[indx];
				if (!m_treeProcessing.ValidateChannel(ch))
					continue;
				if (ch.m_Provider != provider)
				{
					m_channelItems.Add(CreateChannelItem(ch, true, graphics));
					headersCount++;
					provider = ch.m_Provider;
				}
				ListViewItemEx item = CreateChannelItem(ch, false, graphics);
				m_channelItems.Add(item);
				m_channels[ch] = item;
			}
			if (headersCount == 1)
				m_channelItems.RemoveAt(0);

			graphics.Dispose();
			channelList.VirtualListSize = m_channelItems.Count;
			SizeListColumns(channelList);
		}
		/// <summary>
		/// Rebuilds the telecast rows for one channel, or empties the list, description and first
		/// column for null. A date row precedes each telecast whose calendar day differs from the
		/// one before; prevTime starts at the minimum DateTime so the first telecast normally gets
		/// one. Queued changes for this channel are dropped since the rows now reflect its current
		/// data, and recolouring then sets m_curTelecastItem.
		/// </summary>
		protected void TelecastStorageChanged(EpgChannelData channel)
		{
			telecastList.BeginUpdate();
			ClearListColumnsSize(telecastList);

			m_curTelecastItem = null;

			telecastList.SelectedIndices.Clear();
			// The list is emptied first and only resized once m_telecastItems is complete.
			telecastList.VirtualListSize = 0;
			if (channel == null)
			{
				telecastList.VirtualListSize = 0;
				telecastList.Columns[0].Width = 0;
				DescriptionTextBox.Text = "";
				CheckDescriptionScroll();
				m_curTelecastItem = null;
				m_telecastItems = null;
				telecastList.EndUpdate();
				return;
			}

			m_telecastItems = new ArrayList();
			DateTime prevTime = new DateTime(0);
			Graphics graphics = CreateGraphics();
			foreach (EpgTelecastData tc in channel.m_Telecasts)
			{
				if (tc.m_Time.Day != prevTime.Day ||
					tc.m_Time.Month != prevTime.Month ||
					tc.m_Time.Year != prevTime.Year)
				{
					m_telecastItems.Add(CreateItem(new DateTime(tc.m_Time.Year, tc.m_Time.Month, tc.m_Time.Day), graphics));
				}
				m_telecastItems.Add(CreateTelecastItem(tc, graphics));
				prevTime = tc.m_Time;
			}
				
			graphics.Dispose();

			try
			{
				// An exception from resizing the list is ignored.
				telecastList.VirtualListSize = m_telecastItems.Count;
			}
			catch(Exception)
			{
			}
			SizeListColumns(telecastList);
			int inx = 0;
			while(inx < m_dataUpdates.Count)
			{
				EpgStorage.EpgDataChangedEventArgs em = (EpgStorage.EpgDataChangedEventArgs)m_dataUpdates[inx];
				if (em.ChannelData == channel) 
					m_dataUpdates.RemoveAt(inx);
				else
					inx++;
			}
			UpdateItemsColors();

			telecastList.EndUpdate();
		}
		/// <summary>
		/// Applies one queued change; channels the filter rejects are ignored. A new channel gets a
		/// row at its provider-ordered place, and a change to the selected channel's telecasts
		/// inserts or replaces a row. Changes to other listed channels are dropped here, since
		/// their rows are rebuilt from m_Telecasts when selected.
		/// </summary>
		protected void DataChangedEvent(EpgStorage.EpgDataChangedEventArgs args, Graphics graphics, ref int chanSelected, ref int telcastSelected)
		{
			EpgChannelData channel = args.ChannelData;
			if (!m_treeProcessing.ValidateChannel(channel))
				return;

			ListViewItemEx item = (ListViewItemEx)m_channels[channel];
			if (item == null)
			{
				// The probe is raw channel data; the channel comparer accepts both rows and data.
				int pos = m_channelItems.BinarySearch(args.ChannelData, new IItemChannelComparer());
				if (pos < 0)
					pos = ~pos;
				ListViewItemEx prevChItem = null;
				if (pos < m_channelItems.Count)
				{
					prevChItem = (ListViewItemEx)m_channelItems[pos];
					// A search landing on a header moves one row down so the channel goes under
					// that header.
					if (!prevChItem.Selectable)
					{
						pos++;
						prevChItem =  (ListViewItemEx)m_channelItems[pos];
					}
				}
				else if (m_channelItems.Count > 0)
					prevChItem = (ListViewItemEx)m_channelItems[pos-1];
				item = CreateChannelItem(channel, false, graphics);
				m_channelItems.Insert(pos, item);
				m_channels[channel] = item;
				if (chanSelected >= pos)
					chanSelected++;
				// When the neighbour has another provider, the new channel gets its own header.
				if (prevChItem != null && ((EpgChannelData)prevChItem.Tag).m_Provider != channel.m_Provider)
				{
					m_channelItems.Insert(pos, CreateChannelItem(channel, true, graphics));
					if (chanSelected >= pos)
						chanSelected++;
					// Gives a header to a list that has none at the top, as after a
					// single-provider rebuild: if the insert was at 0, the old first row is now at
					// 2; otherwise row 0 is checked.
					int ipos = pos == 0 ? 2 : 0;
					ListViewItemEx titem = (ListViewItemEx)m_channelItems[ipos];
					if (titem.Selectable)
					{
						m_channelItems.Insert(ipos, CreateChannelItem((EpgChannelData)titem.Tag, true, graphics));
						if (chanSelected >= ipos)
							chanSelected++;
					}
				}
			}
			else if (channelList.SelectedIndices.Count > 0)
			{
				int chItemSelected = channelList.SelectedIndices[0];
				if (m_channelItems[chItemSelected] == item && m_telecastItems != null)
				{
					ListViewItemEx newItem = CreateTelecastItem(args.TelecastData, graphics);
					int pos = m_telecastItems.BinarySearch(newItem, new IItemTelecastComparer());
					// Inserts at the search position, with a date row in front when the previous
					// row is on another day or there is none; each insert at or before the
					// selected index moves it down.
					if (args.Type == EpgStorage.EpgDataChangedType.ChangeIns)
					{
						if (pos < 0)
							pos = ~pos;
						bool newDateItem = true;
						if (pos > 0)
						{
							ListViewItemEx prevItem = (ListViewItemEx)m_telecastItems[pos-1];
							DateTime prevDateTime = prevItem.Tag is EpgTelecastData ? ((EpgTelecastData)prevItem.Tag).m_Time : (DateTime)prevItem.Tag;
							DateTime newDateTime = args.TelecastData.m_Time;
							if (prevDateTime.Year == newDateTime.Year && 
								prevDateTime.Month == newDateTime.Month &&
								prevDateTime.Day == newDateTime.Day)
							{
								newDateItem = false;
							}
						}
						m_telecastItems.Insert(pos, newItem);
						if (telcastSelected >= pos)
							telcastSelected++;
						if (newDateItem)
						{
							m_telecastItems.Insert(pos, CreateItem(new DateTime(args.TelecastData.m_Time.Year, args.TelecastData.m_Time.Month, args.TelecastData.m_Time.Day), graphics));
							if (telcastSelected >= pos)
								telcastSelected++;
						}
					}
					else
					{
						// A replacement needs a row with the same start time; a date row at the
						// same midnight time is stepped over to reach the telecast after it.
						if (pos >= 0)
						{
							if (!((ListViewItemEx)m_telecastItems[pos]).Selectable)
								pos++;
							m_telecastItems[pos] = newItem;
							if (telcastSelected == pos)
							{
								DescriptionTextBox.Text = args.TelecastData.Description;
								CheckDescriptionScroll();
							}
							telecastList.Invalidate();
						}
					}
				}
			}
		}
		/// <summary>
		/// Moves the selection to the next or previous selectable row, skipping headers; at either
		/// end it stays put. With no selection it picks the first selectable row.
		/// </summary>
		protected void SelectNext(ListView list, ArrayList items, bool next)
		{
			if (list == null || items == null)
				return;
			if (list.SelectedIndices.Count > 0)
			{
				int inx = list.SelectedIndices[0];
				if (next)
				{
					inx++;
					for (; inx < items.Count && !((ListViewItemEx)items[inx]).Selectable; inx ++)
						;
					if (inx < items.Count)
					{
						list.SelectedIndices.Add(inx);
						EnsureVisible(list, inx);
						return;
					}
				}
				else
				{
					inx--;
					for (; inx >= 0 && !((ListViewItemEx)items[inx]).Selectable; inx --)
						;
					if (inx >= 0)
					{
						list.SelectedIndices.Add(inx);
						EnsureVisible(list, inx);
						return;
					}
				}
			}
			else
			{
				int inx = 0;
				for (; inx < items.Count && !((ListViewItemEx)items[inx]).Selectable; inx ++)
					;
				if (inx >= 0 && items.Count > 0)
				{
					list.SelectedIndices.Add(inx);
					EnsureVisible(list, inx);
				}

			}
		}
		public void FocusChannelList()
		{
			channelList.Focus();
		}
		public void FocusTelecastList()
		{
			telecastList.Focus();
		}
		void ChannelListRetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
		{
			// Virtual mode: rows are prebuilt, so the list receives the stored object.
			e.Item = (ListViewItemEx)m_channelItems[e.ItemIndex];
		}
		void TelecastListRetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
		{
			e.Item = (ListViewItemEx)m_telecastItems[e.ItemIndex];
		}
		/// <summary>
		/// Every 500 ms, once the channel list exists, under the storage lock: take the current
		/// time, apply queued changes and recolour so the on-air highlight moves.
		/// </summary>
		void CurTimeTimerTick(object sender, EventArgs e)
		{
			if (m_channelItems != null)
			{
				try
				{
					m_epgStorage.Lock();
					m_curTime = DateTime.Now;
					ChannelStorageUpdated();
					UpdateItemsColors();
				}
				finally
				{
					m_epgStorage.UnLock();
				}
			}
		}

		#region implementation
		/// <summary>
		/// Orders channels with EpgChannelData.CompareByProvider; rows are unwrapped to their Tag
		/// so a raw channel can be searched among rows.
		/// </summary>
		private class IItemChannelComparer : IComparer
		{
			public virtual int Compare(object x, object y)
			{
				if (x is ListViewItemEx)
					x = ((ListViewItemEx)x).Tag;
				if (y is ListViewItemEx)
					y = ((ListViewItemEx)y).Tag;
				return EpgChannelData.CompareByProvider((EpgChannelData)x, (EpgChannelData)y);
			}
		}
		/// <summary>
		/// Orders rows by start time; date rows use their midnight Tag, so they sort before that
		/// day's telecasts and tie with one starting exactly at midnight.
		/// </summary>
		private class IItemTelecastComparer : IComparer
		{
			public int Compare(object x, object y)
			{
				ListViewItemEx xi = (ListViewItemEx)x;
				ListViewItemEx yi = (ListViewItemEx)y;
				DateTime xtime = xi.Tag is EpgTelecastData ? ((EpgTelecastData)xi.Tag).m_Time : (DateTime)xi.Tag;
				DateTime ytime = yi.Tag is EpgTelecastData ? ((EpgTelecastData)yi.Tag).m_Time : (DateTime)yi.Tag;
				return xtime.CompareTo(ytime);
			}
		}
		/// <summary>
		/// Ignored while the freeze flag is set. Rebuilds the telecast rows under the storage lock
		/// and selects the airing telecast if the channel has one.
		/// </summary>
		void ChannelListSelectedItemChanged(object sender, EventArgs e)
		{
			if (m_freezeTelecastList)
				return;
			if (channelList.SelectedIndices.Count == 0)
			{
				m_selectedChannel = null;
				TelecastStorageChanged(null);
				return;
			}
			try
			{
				m_epgStorage.Lock();
				int pos = channelList.SelectedIndices[0];
				ListViewItemEx item = (ListViewItemEx)m_channelItems[pos];
				m_selectedChannel = (EpgChannelData)item.Tag;
				TelecastStorageChanged((EpgChannelData)item.Tag);
				if (m_curTelecastItem != null)
				{
					int posTelecast = m_telecastItems.IndexOf(m_curTelecastItem);
					telecastList.SelectedIndices.Add(posTelecast);
					((ListViewItemEx)m_telecastItems[posTelecast]).Focused = true;
					EnsureVisible(telecastList, posTelecast);
				}
			}
			finally
			{
				m_epgStorage.UnLock();
			}
		}
		/// <summary>
		/// Mirrors the selection into m_selectedTelecast and the description box, then notifies
		/// SelectionChanged listeners.
		/// </summary>
		void TelecastListSelectedItemChanged(object sender, EventArgs e)
		{
			if (telecastList.SelectedIndices.Count == 0)
			{
				m_selectedTelecast = null;
				DescriptionTextBox.Text = "";
				CheckDescriptionScroll();
			}
			else
			{
				int pos = telecastList.SelectedIndices[0];
				ListViewItemEx item = (ListViewItemEx)m_telecastItems[pos];
				m_selectedTelecast = (EpgTelecastData)item.Tag;
				DescriptionTextBox.Text = m_selectedTelecast.Description;
				CheckDescriptionScroll();
			}
			if (SelectionChanged != null)
				SelectionChanged(this);
		}
		void ContextMenuOpening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Record needs a selected telecast; Find next also needs a previous search text.
			RecordItem.Enabled = (m_selectedTelecast != null);
			FindNextItem.Enabled = (m_selectedTelecast != null && FindDialog.m_Text != "");
		}
		void RecordMenuItemClick(object sender, System.EventArgs e)
		{
			MarkForRecord();
		}
		void FindMenuItemClick(object sender, EventArgs e)
		{
			Find();
			FindNextItem.Enabled = (m_selectedTelecast != null);
		}
		void FindNextMenuItemClick(object sender, EventArgs e)
		{
			FindNext();
			FindNextItem.Enabled = (m_selectedTelecast != null);
		}

		void EpgListResize(object sender, EventArgs e)
		{
			// Keeps at least the splitter's MinExtra width for the telecast side by shrinking the
			// channel list.
			if (telecastPanel.Width < telecastSplitter.MinExtra)
				channelList.Width = this.Width - telecastSplitter.MinExtra - telecastSplitter.Width;
		}

		/// <summary>
		/// Owner-draw handler for both lists. Drawing stays default but a selected row's colours
		/// are swapped: its base colours are saved once in the Alt fields, then the active or
		/// inactive special colours are applied, and the saved colours return once the row is no
		/// longer selected. Header rows are not changed.
		/// </summary>
		void TelecastListDrawItem(object sender, DrawListViewItemEventArgs e)
		{
			e.DrawDefault = true;
			ListViewItemEx item = (ListViewItemEx)e.Item;
			ListViewEx list = (ListViewEx)sender;
			if (!item.Selectable)
				return;
			if (list.SelectedIndices.Count > 0 && list.SelectedIndices[0] == e.ItemIndex)
			{
				if (!item.AltColorsInited)
				{
					item.AltBackColor = item.BackColor;
					item.AltForeColor = item.ForeColor;
					item.AltColorsInited = true;
				}
				if (list == m_activeListView)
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
			else if (item.AltColorsInited)
			{
				item.BackColor = item.AltBackColor;
				item.ForeColor = item.AltForeColor;
				item.AltColorsInited = false;
			}

		}

		/// <summary>
		/// Tunes to the selected channel at once through a scheduler event dated now; does nothing
		/// without scheduler functions.
		/// </summary>
		private void ChangeChannelClick(object sender, System.EventArgs e)
		{
			if (channelList.SelectedIndices.Count > 0 && m_schedulerFunctions)
			{
				int index = channelList.SelectedIndices[0];
				if (index < m_channelItems.Count)
				{
					EpgChannelData ch = (EpgChannelData)((ListViewItemEx)m_channelItems[index]).Tag;
					SchedulerSimpleEvent simpleEvent = new SchedulerSimpleEvent(DateTime.Now, ElmeVex.CC.ProgDvb.Strings.GetString("cActionTune"), ch.m_ChannelID.ToUShortVector());
					simpleEvent.Execute();
				}
			}
		}
		private void DescriptionTextBox_Resize(object sender, EventArgs e)
		{
			CheckDescriptionScroll();
		}
		#endregion

		/// <summary>
		/// Signature used to marshal the rebuild onto the UI thread with BeginInvoke.
		/// </summary>
		private delegate void ProcessChannelChangeDelegate();
		public delegate void SelectionChangedEvent(EpgList source);
	}
}
