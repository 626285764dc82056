/*
 * Lets the user give channels a time offset and saves those offsets. When the form is shown,
 * RefreshList fills m_List with one row per folder caption or channel and puts in the offsets
 * already stored in TimeOffsetTable._m. Selecting a row makes RefreshPositionTimeShiftCombo lay
 * the TimeShiftUpDown control over that row's second cell, and changing its value writes the new
 * offset to every selected channel row. OK builds a fresh table from the non-zero offsets, stores
 * it and makes it the current table.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ElmeVex
{
    public partial class TimeOffsetForm : Form
    {
        partial class ChItem
        {
            /// <summary>
            /// A row with m_Channel set is a channel; a row with it null is a caption row, which
            /// the handlers skip.
            /// </summary>
            public string m_FolderCaption;
            public TimeSpan m_Offset = TimeSpan.FromTicks(0);
        }
        /// <summary>
        /// Index i here is also row i in listView1; RefreshList and the handlers use one index for
        /// both.
        /// </summary>
        List<ChItem> m_List = new List<ChItem>();

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public TimeOffsetForm()
        {
            InitializeComponent();
            Common.ApplySkinToForm(this);
        }

        /// <summary>
        /// The list is filled only when the form is shown, so each showing rebuilds it from the
        /// current tree and table.
        /// </summary>
        private void TimeOffsetForm_Shown(object sender, EventArgs e)
        {
            RefreshList();
            listView1.SmallImageList = MainForm.m_ChannelTreeImageList;
        }

        ChItem AddChannel(ChannelInfo a_channel, TimeSpan a_offset)
        {
            ChItem item = new ChItem();
            item.m_Channel = a_channel;
            item.m_Offset = a_offset;
            m_List.Add(item);
            AddItem(item);
            return item;
        }

        ChItem AddCaption(string a_caption)
        {
            ChItem item = new ChItem();
            item.m_FolderCaption = a_caption;
            m_List.Add(item);
            AddItem(item);
            return item;
        }

        /// <summary>
        /// Zero shows as an empty cell; any other span uses TimeSpan.ToString, so 90 minutes shows
        /// as 01:30:00 and minus 30 minutes as -00:30:00.
        /// </summary>
        string OffsetToString(TimeSpan a_span )
        {
            if (a_span.Ticks == 0)
                return "";
            if (a_span.Ticks != 0)
                return a_span.ToString();
            return "";
        }

        /// <summary>
        /// Top-level channels come first, with no radio filter. Then each folder gets its full path
        /// as a caption, added just before its first non-radio direct child channel, so a folder
        /// with only radio channels gets no caption.
        /// </summary>
        void RefreshList()
        {
            m_List.Clear();
            CTrees tree = WindowsMediaPlayer._m.GetCurrentTree();
            if (tree != null)
            {
                for (int i0 = 0; i0 < tree.Nodes.Count; i0++)
                {
                    if (tree.Nodes[i0].Type == CTreeNode.EType.EChannel)
                    {
                        AddChannel(tree.Nodes[i0].GetChannel(), TimeSpan.Zero);
                    }
                }

                for (int i0 = 0; i0 < tree.Nodes.Count; i0++)
                {
                    if (tree.Nodes[i0].Type == CTreeNode.EType.EFolder)
                    {
                        bool folderAdded = false;
                        for (int i1 = 0; i1 < tree.Nodes[i0].GetChildNodes().Count; i1++)
                        {
                            if (tree.Nodes[i0].GetChildNodes()[i1].Type == CTreeNode.EType.EChannel)
                            {
                                ChannelInfo channel = tree.Nodes[i0].GetChildNodes()[i1].GetChannel();
                                if (channel.GetChannelType() != EChannelType.ERadio)
                                {
                                    if (!folderAdded)
                                    {
                                        folderAdded = true;
                                        AddCaption(tree.Nodes[i0].GetFullPath());
                                    }
                                    AddChannel(channel, TimeSpan.Zero);
                                }
                            }
                        }
                    }
                }
            }


            // Stored offsets that match a listed channel by its DVB identification overwrite that
            // row's zero offset and cell text. The rest are looked up through the network tree set
            // and, if found, are listed under one caption row added only once.
            bool unknownOffsetsAdded = false;
            for (int i = 0; i < TimeOffsetTable._m.m_List.Count; i++)
            {
                GUID_DVB_0x1C channelID = TimeOffsetTable._m.m_List[i].m_ChannelID;
                bool foundInList = false;
                for (int j = 0; j < m_List.Count; j++)
                {
                    if (m_List[j].m_Channel != null)
                    {
                        if (m_List[j].m_Channel.m_DVBIdentification.CompareTo(channelID) == 0)
                        {
                            foundInList = true;
                            m_List[j].m_Offset = TimeOffsetTable._m.m_List[i].m_Offset;
                            listView1.Items[j].SubItems[1].Text = OffsetToString(m_List[j].m_Offset);

                            break;
                        }
                    }
                }
                if (!foundInList)
                {
                    ChannelInfo channel = ((CTreesSetByNetwork)WindowsMediaPlayer._m).GetChannel(channelID);
                    if (channel != null)
                    {
                        if (!unknownOffsetsAdded)
                        {
                            AddCaption(l.UnknownChannelOffsets);
                            unknownOffsetsAdded = true;
                        }
                        AddChannel(channel, TimeOffsetTable._m.m_List[i].m_Offset);
                    }
                }
            }
        }

        /// <summary>
        /// Maps an offset to a control index in 30-minute steps. The designer adds 49 items, so
        /// halfCount is 24 and the range is ±12 hours, with index 0 as the largest positive shift.
        /// </summary>
        void SetTimeShiftComboBox( TimeSpan a_val )
        {
            int halfCount = TimeShiftUpDown.Items.Count / 2;

            // The cast binds before the division, so minutes are cut toward zero: 90 gives 3, 45
            // gives 1, -45 gives -1. Values past ±halfCount are clamped.
            int ind = (int)a_val.TotalMinutes / 30;
            if (ind > halfCount)
                ind = halfCount;
            if (ind < -halfCount)
                ind = -halfCount;

            // Example: 90 minutes gives index 24 - 3 = 21, and GetSelectedTimeShift turns 21 back
            // into (24 - 21) * 30 = 90 minutes.
            TimeShiftUpDown.SelectedIndex = halfCount - ind;
        }

        TimeSpan GetSelectedTimeShift()
        {
            int halfCount = TimeShiftUpDown.Items.Count / 2;
            int minutes = (halfCount - TimeShiftUpDown.SelectedIndex) * 30;
            return TimeSpan.FromMinutes(minutes);
        }

        /// <summary>
        /// Set while the code moves the control itself, so TimeShiftUpDown_SelectedItemChanged does
        /// not copy that value back onto the selected rows.
        /// </summary>
        protected bool m_channelsComboRefreshing = false;

        /// <summary>
        /// Called after selection, scroll and column-width changes so the control stays on the row
        /// it edits.
        /// </summary>
        void RefreshPositionTimeShiftCombo()
        {
            ListViewItem top = listView1.TopItem;
            int topIndex = top == null ? -1 : top.Index;

            int itemIndex = -1;

            for (int i = 0; i < listView1.SelectedIndices.Count; i++ )
            {
                int ind = listView1.SelectedIndices[i];
                // Picks the first selected channel row at or below the top visible row. Caption
                // rows and rows scrolled above the view are passed over.
                if (topIndex <= ind && m_List[ind].m_Channel != null)
                {
                    itemIndex = ind;
                    break;
                }
            }

            if (itemIndex > -1)
            {
                ChItem it = m_List[itemIndex];
                m_channelsComboRefreshing = true;
                SetTimeShiftComboBox(it.m_Offset);
                m_channelsComboRefreshing = false;

                Rectangle r = listView1.GetItemRect(itemIndex);
                // The control is hidden if the row sits above the top visible row.
                if (top == null || listView1.GetItemRect(top.Index).Top <= r.Top)
                {
                    Rectangle recordCol = listView1.Items[itemIndex].SubItems[1].Bounds;
                    // Moves the cell bounds from list coordinates into form coordinates by adding
                    // the list's position, so SetBounds places the control over the cell.
                    recordCol.X += r.X + listView1.Left;
                    recordCol.Y = r.Y + listView1.Top;
                    recordCol.Width += 3;
                    TimeShiftUpDown.SetBounds(recordCol.X, recordCol.Y, recordCol.Width, recordCol.Height);
                    TimeShiftUpDown.Visible = true;
                }
                else
                {
                    TimeShiftUpDown.Visible = false;
                }
            }
            else
            {
                TimeShiftUpDown.Visible = false;
            }
        }




        private void listView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshPositionTimeShiftCombo();
        }

        private void listView1_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            RefreshPositionTimeShiftCombo();
        }

        private void listView1_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
        {
            RefreshPositionTimeShiftCombo();
        }

        /// <summary>
        /// Returns early during a programmatic change or while the control is hidden. Otherwise one
        /// value goes to every selected channel row at once.
        /// </summary>
        private void TimeShiftUpDown_SelectedItemChanged(object sender, EventArgs e)
        {
            if (m_channelsComboRefreshing || !TimeShiftUpDown.Visible)
                return;

            TimeSpan newVal = GetSelectedTimeShift();

            foreach (int itemIndex in listView1.SelectedIndices)
            {
                if (m_List[itemIndex].m_Channel != null)
                {
                    m_List[itemIndex].m_Offset = newVal;
                    listView1.Items[itemIndex].SubItems[1].Text = OffsetToString(newVal);
                }
            }
        }

        /// <summary>
        /// Okbutton1 has DialogResult OK, so the form closes after this runs. Cancel leaves the
        /// stored table as it was.
        /// </summary>
        private void Okbutton1_Click(object sender, EventArgs e)
        {
            TimeOffsetTable newTable = new TimeOffsetTable();
            newTable.m_List.Clear();

            for (int i = 0; i < m_List.Count; i++)
            {
                // Caption rows and zero offsets are left out, so a channel set back to zero drops
                // out of the table.
                if (m_List[i].m_Channel != null && m_List[i].m_Offset.Ticks != 0)
                {
                    TimeOffsetTable.Item item = new TimeOffsetTable.Item();
                    item.m_ChannelID = m_List[i].m_Channel.m_DVBIdentification;
                    item.m_Offset = m_List[i].m_Offset;
                    newTable.m_List.Add(item);
                }
            }
            newTable.Replace();

            // The new and the old table are both passed to Store before the new one becomes
            // current, and then the playing info is refreshed from it.
            EpgStorage._m.Store(newTable, TimeOffsetTable._m);
            TimeOffsetTable._m = newTable;

            TimeOffsetTable._m.RefreshPlayingInfo();
        }

        private void listView1_Scrolled(object sender, EventArgs e)
        {
            RefreshPositionTimeShiftCombo();
        }
    }
}
