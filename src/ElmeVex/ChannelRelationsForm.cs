/*
 * A dialog that edits a relation table mapping guide channel names to channels from the
 * application's favorites tree, each with a time shift in whole hours. The constructor fills the
 * channel combo first, then builds one row per guide channel or per existing relation, each tagged
 * with a ChItemData holding its combo and time-shift indices. The list runs in virtual mode over
 * m_alXmlTVChannels. One combo and one up-down are laid over the selected row and repositioned on
 * selection, scroll and column resize. Editor changes are written into m_chRel in place, and the
 * row is then rebuilt from it by PrepareXmlTVChannelsLvItem.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace ElmeVex
{
	public partial class ChannelRelationsForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label HeaderLabel;
		private ListViewScrolled XmlTVChannelList;
		private System.Windows.Forms.Button ExitButton;
		private System.Windows.Forms.ColumnHeader NameHeader;
		private System.Windows.Forms.ImageList channelImageList;
		private System.Windows.Forms.ColumnHeader ProgDVBHeader;
		private System.Windows.Forms.ComboBox ProgDVBChannelsCombo;
		private System.Windows.Forms.ColumnHeader TimeShiftHeader;
		private System.Windows.Forms.DomainUpDown TimeShiftUpDown;
		private System.ComponentModel.IContainer components;

        /// <summary>
        /// Win32 flag telling RemoveMenu that its second argument is a zero-based item position
        /// rather than a command id.
        /// </summary>
        private const int MF_BYPOSITION = 0x400;

		/// <summary>
		/// Relation table supplied by the caller and changed in place by the editors; it is looked
		/// up by each row's text.
		/// </summary>
		protected XmlTVChannelRelations		m_chRel;
		/// <summary>
		/// Optional table of guide channels; null makes the list show only names already present in
		/// m_chRel.
		/// </summary>
		protected Hashtable					m_htXmlTVChannels;
        /// <summary>
        /// ListViewItems in row order; row i of the virtual list is element i.
        /// </summary>
        protected ArrayList					m_alXmlTVChannels = new ArrayList();
		protected bool						m_activated = false;
		protected bool						m_channelsComboRefreshing = false;

        [DllImport("User32")]
        private extern static int RemoveMenu(IntPtr hmenu,int npos,int flags);

        [DllImport("User32")]
        private extern static IntPtr GetSystemMenu(
            IntPtr hWnd, // handle to window that will own a copy of the
            // system menu
            bool bRevert // disposition flag

        );

        [DllImport("User32")]
        private extern static int GetMenuItemCount(
            IntPtr hMenu // menu handle
        );

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        /// <summary>
        /// The ColumnWidthChanging and ColumnWidthChanged events go to two overloads of one
        /// handler, and the up-down shares the combo's handler, so a change in either editor writes
        /// both the channel and the time shift.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChannelRelationsForm));
            this.HeaderLabel = new System.Windows.Forms.Label();
            this.XmlTVChannelList = new ListViewScrolled();
            this.NameHeader = new System.Windows.Forms.ColumnHeader();
            this.ProgDVBHeader = new System.Windows.Forms.ColumnHeader();
            this.TimeShiftHeader = new System.Windows.Forms.ColumnHeader();
            this.channelImageList = new System.Windows.Forms.ImageList(this.components);
            this.ExitButton = new System.Windows.Forms.Button();
            this.ProgDVBChannelsCombo = new System.Windows.Forms.ComboBox();
            this.TimeShiftUpDown = new System.Windows.Forms.DomainUpDown();
            this.SuspendLayout();
            // 
            // HeaderLabel
            // 
            resources.ApplyResources(this.HeaderLabel, "HeaderLabel");
            this.HeaderLabel.Name = "HeaderLabel";
            // 
            // XmlTVChannelList
            // 
            this.XmlTVChannelList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.NameHeader,
            this.ProgDVBHeader,
            this.TimeShiftHeader});
            this.XmlTVChannelList.FullRowSelect = true;
            this.XmlTVChannelList.GridLines = true;
            this.XmlTVChannelList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.XmlTVChannelList.HideSelection = false;
            resources.ApplyResources(this.XmlTVChannelList, "XmlTVChannelList");
            this.XmlTVChannelList.MultiSelect = false;
            this.XmlTVChannelList.Name = "XmlTVChannelList";
            this.XmlTVChannelList.SmallImageList = this.channelImageList;
            this.XmlTVChannelList.UseCompatibleStateImageBehavior = false;
            this.XmlTVChannelList.View = System.Windows.Forms.View.Details;
            this.XmlTVChannelList.VirtualMode = true;
            this.XmlTVChannelList.Scrolled += new System.EventHandler(this.XmlTVChannelListScrolled);
            this.XmlTVChannelList.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(this.OnXmlTVChannelListColumnWidthChanged);
            this.XmlTVChannelList.SelectedIndexChanged += new System.EventHandler(this.OnXmlTVChannelListSelectedIndexChanged);
            this.XmlTVChannelList.RetrieveVirtualItem += new System.Windows.Forms.RetrieveVirtualItemEventHandler(this.OnXmlTVChannelListRetrieveVirtualItem);
            this.XmlTVChannelList.ColumnWidthChanging += new System.Windows.Forms.ColumnWidthChangingEventHandler(this.OnXmlTVChannelListColumnWidthChanged);
            // 
            // NameHeader
            // 
            resources.ApplyResources(this.NameHeader, "NameHeader");
            // 
            // ProgDVBHeader
            // 
            resources.ApplyResources(this.ProgDVBHeader, "ProgDVBHeader");
            // 
            // TimeShiftHeader
            // 
            resources.ApplyResources(this.TimeShiftHeader, "TimeShiftHeader");
            // 
            // channelImageList
            // 
            this.channelImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("channelImageList.ImageStream")));
            this.channelImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.channelImageList.Images.SetKeyName(0, "");
            this.channelImageList.Images.SetKeyName(1, "");
            this.channelImageList.Images.SetKeyName(2, "");
            // 
            // ExitButton
            // 
            this.ExitButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.ExitButton, "ExitButton");
            this.ExitButton.Name = "ExitButton";
            this.ExitButton.UseVisualStyleBackColor = true;
            // 
            // ProgDVBChannelsCombo
            // 
            this.ProgDVBChannelsCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ProgDVBChannelsCombo.FormattingEnabled = true;
            resources.ApplyResources(this.ProgDVBChannelsCombo, "ProgDVBChannelsCombo");
            this.ProgDVBChannelsCombo.Name = "ProgDVBChannelsCombo";
            this.ProgDVBChannelsCombo.SelectedIndexChanged += new System.EventHandler(this.OnProgDVBChannelsComboSelectedIndexChanged);
            // 
            // TimeShiftUpDown
            // 
            this.TimeShiftUpDown.BackColor = System.Drawing.SystemColors.Window;
            this.TimeShiftUpDown.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items1"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items2"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items3"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items4"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items5"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items6"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items7"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items8"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items9"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items10"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items11"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items12"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items13"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items14"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items15"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items16"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items17"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items18"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items19"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items20"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items21"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items22"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items23"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items24"));
            resources.ApplyResources(this.TimeShiftUpDown, "TimeShiftUpDown");
            this.TimeShiftUpDown.Name = "TimeShiftUpDown";
            this.TimeShiftUpDown.ReadOnly = true;
            this.TimeShiftUpDown.SelectedItemChanged += new System.EventHandler(this.OnProgDVBChannelsComboSelectedIndexChanged);
            // 
            // ChannelRelationsForm
            // 
            this.AcceptButton = this.ExitButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.TimeShiftUpDown);
            this.Controls.Add(this.ProgDVBChannelsCombo);
            this.Controls.Add(this.ExitButton);
            this.Controls.Add(this.XmlTVChannelList);
            this.Controls.Add(this.HeaderLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChannelRelationsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Activated += new System.EventHandler(this.OnActivated);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Per-row editor state: chIndex is 0 for no relation, 1 for a relation with a null
        /// channel, 2 or more for a matched combo entry, and -1 when the related channel is not in
        /// the combo; tzIndex indexes TimeShiftUpDown.
        /// </summary>
        protected class ChItemData
        {
            public XmlTVChannel	Channel;
            public int			chIndex;
            public int			tzIndex;
        }

        protected partial class ProgDVBChannelItem
        {
            public ProgDVBChannelItem(CEPGCtrl.TunningParams.EPGChannel channel)
            {
                m_channel = channel;
            }

            /// <summary>
            /// Supplies the combo's display text; a null channel shows as an empty entry.
            /// </summary>
            public override string ToString()
            {
                if(m_channel == null)
                    return "";
                else
                    return m_channel.m_Name;
            }
        }

		/// <summary>
		/// Without a guide channel table, the list holds only the names already in the relations.
		/// </summary>
		public ChannelRelationsForm(XmlTVChannelRelations chRel)
			: this(chRel, null)
		{
		}

		public ChannelRelationsForm(XmlTVChannelRelations chRel, Hashtable htXmlTVChannels)
		{
			InitializeComponent();

			m_chRel = chRel;
			m_htXmlTVChannels = htXmlTVChannels;

			// The combo must be filled first because preparing list items looks up channel
			// positions in it.
			OnProgDVBChanged();
			OnSelectedXmlTVChannelChanged();
		}

		/// <summary>
		/// Derives the icon, both indices and both subitem texts from m_chRel for the row's text;
		/// the row must already carry its ChItemData tag and two subitems. Image 0 means unrelated,
		/// 1 means mapped, 2 means mapped to nothing.
		/// </summary>
		protected void PrepareXmlTVChannelsLvItem(ListViewItem lvi)
		{
			ChItemData	chItem = (ChItemData)lvi.Tag;
			string		chProgDVBText;

			if(m_chRel.Contains(lvi.Text))
			{
				CEPGCtrl.TunningParams.EPGChannel	progDVBChannel = m_chRel[lvi.Text];

				if(progDVBChannel != null)
				{
					lvi.ImageIndex = 1;
					chItem.chIndex = -1;

					// Combo entries 0 and 1 are the blank and "does not exist" items, so the
					// search for a real channel starts at 2; if none matches, chIndex stays -1 and
					// the combo shows no selection.
					for(int i=2; i<ProgDVBChannelsCombo.Items.Count; ++i)
					{
						if(((ProgDVBChannelItem)ProgDVBChannelsCombo.Items[i]).m_channel == progDVBChannel)
						{
							chItem.chIndex = i;
							break;
						}
					}

					chProgDVBText = progDVBChannel.m_Name;
				}
				else
				{
					lvi.ImageIndex = 2;
					chItem.chIndex = 1;
					chProgDVBText = "";
				}

				// The time-shift list holds 25 entries with index 12 as zero offset; the stored
				// shift is in minutes, so -180 gives index 12 - (-3) = 15 and +120 gives index 10.
				chItem.tzIndex = 12 - m_chRel.GetTimeShift(lvi.Text)/60;
			}
			else
			{
				// An unrelated row points at the blank combo entry and at the zero-shift entry.
				lvi.ImageIndex = 0;
				chItem.chIndex = 0;
				chItem.tzIndex = 12;
				chProgDVBText = "";
			}

			lvi.SubItems[1].Text = chProgDVBText;
			// tzIndex must fall in 0 to 24. Division truncates toward zero, so -90 minutes gives
			// 12 - (-1) = 13, and a shift beyond 12 hours indexes outside the list and throws.
			lvi.SubItems[2].Text = TimeShiftUpDown.Items[chItem.tzIndex].ToString();
		}

		protected void OnSelectedXmlTVChannelChanged()
		{
			// Rebuilds the whole backing list; the virtual list reads items from it by index, so
			// VirtualListSize must be set after it is filled.
			m_alXmlTVChannels.Clear();

			// With a guide channel table every guide channel is listed; without one only names
			// already in the relations are shown.
			if(m_htXmlTVChannels != null)
			{
				// Hashtable enumeration order is unspecified, so rows are not sorted.
				foreach(string chName in m_htXmlTVChannels.Keys)
				{
					ChItemData chItem = new ChItemData();

					XmlTVChannel	chValue = (XmlTVChannel)m_htXmlTVChannels[chName];
					chItem.Channel = chValue;

					// The row text is the display name, and that text, not the table key, is what
					// m_chRel is queried and updated with.
					ListViewItem	lvi = new ListViewItem(chValue.m_DisplayName);
					lvi.SubItems.Add(new ListViewItem.ListViewSubItem(lvi, ""));
					lvi.SubItems.Add(new ListViewItem.ListViewSubItem(lvi, ""));
					lvi.Tag = chItem;

					PrepareXmlTVChannelsLvItem(lvi);
					m_alXmlTVChannels.Add(lvi);
				}
			}
			else
			{
				foreach(string chName in m_chRel.Keys)
				{
					ChItemData chItem = new ChItemData();
					chItem.Channel = null;

					ListViewItem lvi = new ListViewItem(chName);
					lvi.SubItems.Add(new ListViewItem.ListViewSubItem(lvi, ""));
					lvi.SubItems.Add(new ListViewItem.ListViewSubItem(lvi, ""));
					lvi.Tag = chItem;

					PrepareXmlTVChannelsLvItem(lvi);
					m_alXmlTVChannels.Add(lvi);
				}
			}

			XmlTVChannelList.VirtualListSize = m_alXmlTVChannels.Count;
		}

		/// <summary>
		/// Adds only channel nodes to the combo, descending into nested root nodes; other node
		/// types are skipped.
		/// </summary>
		protected void FillXmlTVChannelsListRecursively(CEPGCtrl.__NodeCollection nodes)
		{
			foreach(CEPGCtrl.__ANode node in nodes)
			{
				switch(node.Type)
				{
					case CEPGCtrl.__ANode.EType.Channel:
						ProgDVBChannelsCombo.Items.Add
						(
							new ProgDVBChannelItem((CEPGCtrl.TunningParams.EPGChannel)node)
						);
						break;
					case CEPGCtrl.__ANode.EType.Root:
						FillXmlTVChannelsListRecursively(((CEPGCtrl.__NodeRoot)node).Nodes);
						break;
				}
			}
		}

		protected void OnProgDVBChanged()
		{
			// Entries 0 and 1 are fixed; real channels follow from index 2 in tree order. Stored
			// chIndex values depend on this layout, so rows must be prepared after the combo is
			// filled.
			ProgDVBChannelsCombo.Items.Clear();
			ProgDVBChannelsCombo.Items.Add("");
			ProgDVBChannelsCombo.Items.Add(Strings.ChannelDoesNotExist);

			CEPGCtrl.__NodeFavorites fav = CEPGCtrl.Manager.This.Favorites;

			// Without favorites, or when GetTransportStream returns false, only the two fixed
			// entries exist and every mapped row gets chIndex -1.
			if(fav != null && fav.m_Parameters.GetTransportStream())
			{
				FillXmlTVChannelsListRecursively(fav.Nodes);
			}
		}

		/// <summary>
		/// Loads the selected row's indices into the editors, then places the editors over the
		/// row's second and third columns.
		/// </summary>
		protected void OnSelectedChannelChanged()
		{
			if(XmlTVChannelList.SelectedIndices.Count > 0)
			{
				int i = XmlTVChannelList.SelectedIndices[0];
				ChItemData chData = (ChItemData)XmlTVChannelList.Items[i].Tag;

				m_channelsComboRefreshing = true;
				// chIndex -1 leaves the combo with no selection.
				ProgDVBChannelsCombo.SelectedIndex = chData.chIndex;
				TimeShiftUpDown.SelectedIndex = chData.tzIndex;
				m_channelsComboRefreshing = false;

				int w0 = XmlTVChannelList.Columns[0].Width;
				int w1 = XmlTVChannelList.Columns[1].Width;
				int w2 = XmlTVChannelList.Columns[2].Width;

				// Item rectangles are in the list's client coordinates, which is why the editors
				// are reparented into the list.
				Rectangle	rc = XmlTVChannelList.GetItemRect(i);
				ListViewItem	topItem = XmlTVChannelList.TopItem;

				// The selected row is above the first visible row, so the editors are hidden
				// rather than drawn over the header or another row.
				if(topItem != null && XmlTVChannelList.GetItemRect(topItem.Index).Top > rc.Top)
				{
					TimeShiftUpDown.Visible = ProgDVBChannelsCombo.Visible = false;
					return;
				}

				// The combo covers the second column and the up-down the third, each inset by 2
				// pixels so the grid lines stay visible.
				rc.X += w0 + 2;
				// Example: a row at X 0, Y 40 with widths 200, 200 and 100 puts the combo at X
				// 202, Y 38, width 198, and the up-down at X 402, width 98.
				rc.Y -= 2;
				rc.Width = w1-2;
				ProgDVBChannelsCombo.SetBounds(rc.X, rc.Y, rc.Width, rc.Height);
				rc.X += w1;
				rc.Width = w2-2;
				TimeShiftUpDown.SetBounds(rc.X, rc.Y, rc.Width, rc.Height);

				TimeShiftUpDown.Visible = ProgDVBChannelsCombo.Visible = true;
			}
			else
			{
				TimeShiftUpDown.Visible = ProgDVBChannelsCombo.Visible = false;
			}
		}

		private void OnActivated(object sender, EventArgs e)
		{
			if(!m_activated)
			{
				try
				{
					m_activated = true;

					// Passing false returns the window's own system menu so that it can be
					// modified.
					IntPtr hMenu = GetSystemMenu(Handle, false);
					int menuItemCount = GetMenuItemCount(hMenu);
					// Removes the last system menu item by position; runs once, guarded by
					// m_activated, because Activated fires every time the form regains focus.
					RemoveMenu(hMenu, menuItemCount-1, MF_BYPOSITION);

					// Column widths split the client width 2:2:1, for example 500 pixels gives
					// 200, 200 and 100.
					XmlTVChannelList.Columns[0].Width = XmlTVChannelList.ClientSize.Width * 2/5;
					XmlTVChannelList.Columns[1].Width = XmlTVChannelList.ClientSize.Width * 2/5;
					XmlTVChannelList.Columns[2].Width = XmlTVChannelList.ClientSize.Width * 1/5;

					if(m_alXmlTVChannels.Count > 0)
					{
						// Selecting the first row makes the editors appear at once instead of
						// waiting for a click.
						XmlTVChannelList.SelectedIndices.Add(0);
						((ListViewItem)m_alXmlTVChannels[0]).Selected = true;
						((ListViewItem)m_alXmlTVChannels[0]).Focused = true;
					
						// Reparenting into the list makes the editor bounds relative to the list's
						// client area, matching GetItemRect coordinates.
						ProgDVBChannelsCombo.Parent = XmlTVChannelList;
						TimeShiftUpDown.Parent = XmlTVChannelList;

						// Called again after reparenting, because any positioning done while
						// selecting above used the editors' old parent.
						OnSelectedChannelChanged();
					}
				}
				catch(Exception ex)
				{
					// A failure stops setup partway, and since m_activated is already set, setup
					// is not retried.
					MessageBox.Show(ex.Message);
				}
			}
		}

		/// <summary>
		/// The list runs in virtual mode and takes every item from m_alXmlTVChannels by index.
		/// </summary>
		private void OnXmlTVChannelListRetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
		{
			// Returns the stored object itself, so changes made through Items[i] persist in the
			// backing list.
			e.Item = (ListViewItem)m_alXmlTVChannels[e.ItemIndex];
		}

		private void OnXmlTVChannelListSelectedIndexChanged(object sender, EventArgs e)
		{
			if(XmlTVChannelList.SelectedIndices.Count > 0)
			{
				// Scrolls the selected row into view so that its editors have a place to be drawn.
				XmlTVChannelList.EnsureVisible(XmlTVChannelList.SelectedIndices[0]);
			}
			OnSelectedChannelChanged();
		}

		/// <summary>
		/// Bound to ColumnWidthChanging, so the editors follow a column border while it is being
		/// dragged.
		/// </summary>
		private void OnXmlTVChannelListColumnWidthChanged(object sender, ColumnWidthChangingEventArgs e)
		{
			OnSelectedChannelChanged();
		}

		/// <summary>
		/// Bound to ColumnWidthChanged, so the final widths are applied once the resize ends.
		/// </summary>
		private void OnXmlTVChannelListColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
		{
			OnSelectedChannelChanged();
		}

		private void XmlTVChannelListScrolled(object sender, EventArgs e)
		{
			// Editors sit inside the list, so scrolling must reposition them and repaint the rows
			// they left.
			OnSelectedChannelChanged();
			// Repaints the whole list, since the editors may have covered any row.
			XmlTVChannelList.Invalidate();
		}

		private void OnProgDVBChannelsComboSelectedIndexChanged(object sender, EventArgs e)
		{
			// Set while OnSelectedChannelChanged loads the row's values into the editors, so those
			// programmatic changes are not written back into the relations.
			if(m_channelsComboRefreshing)
				return;

			// Assumes a selected row; the editors are only visible with a selection, so user
			// changes arrive only then.
			int						i = XmlTVChannelList.SelectedIndices[0];
			// In virtual mode this goes through OnXmlTVChannelListRetrieveVirtualItem and returns
			// the backing item.
			ListViewItem			lvi = XmlTVChannelList.Items[i];
			ChItemData				chItem = (ChItemData)lvi.Tag;

			// A value of -1 matches none of the branches below, so the relation stays as it is
			// while the time shift is still written.
			int chIndex = ProgDVBChannelsCombo.SelectedIndex;

			// Index 0 deletes the relation, index 1 keeps it with a null channel, a higher index
			// maps to that combo channel; this must mirror the three cases in
			// PrepareXmlTVChannelsLvItem.
			if(chIndex == 0)
				m_chRel.Remove(lvi.Text);
			else if(chIndex == 1)
				m_chRel[lvi.Text] = null;
			else if(chIndex > 1)
				m_chRel[lvi.Text] = ((ProgDVBChannelItem)ProgDVBChannelsCombo.Items[chIndex]).m_channel;

			// Inverse of the index mapping in PrepareXmlTVChannelsLvItem: index 15 stores
			// (12-15)*60 = -180 minutes.
			m_chRel.SetTimeShift(lvi.Text, (12-TimeShiftUpDown.SelectedIndex)*60);

			PrepareXmlTVChannelsLvItem(lvi);
			// Repaints only the edited row.
			XmlTVChannelList.Invalidate(XmlTVChannelList.GetItemRect(i));
		}
	}
}
