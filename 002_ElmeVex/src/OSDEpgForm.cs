/*
 * Shows an on-screen programme guide for the channel that is current when the form loads, with one
 * row per EPG event and the selected event's description below. Load builds the rows from
 * EpgStorage while holding its lock. It then applies change events, which the storage callback
 * only queues, every 500 ms on the form's timer through ProcessDataUpdate, and redraws. Remote
 * keys move the selection with wrap-around or jump to the event airing now. Closing stops the
 * timer, unsubscribes from storage and disables it.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using ProgDvbEngineAPI;
using MinoBex;
using DaldeRix.Skins;

namespace ElmeVex
{
	public class OSDEpgForm : BaseOsdForm
	{
		private System.ComponentModel.IContainer components;
		private DaldeRix.Skins.SkinListView EventList;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private DaldeRix.Skins.SkinLabel skinLabel1;
		private DaldeRix.Skins.SkinPanel skinPanel1;
		private DaldeRix.Skins.SkinLabel EventText;

		/// <summary>
		/// Stays -1 until the channel is found in storage; ProcessDataUpdate retries the lookup
		/// while it is negative.
		/// </summary>
		private int					m_chIndex = -1;
		/// <summary>
		/// Change events queued by OnUpdateEpgEvent and drained by m_timer_Tick under the storage
		/// lock.
		/// </summary>
		private ArrayList			m_rowUpdates = new ArrayList();

		private Timer m_timer = new Timer();
		private CChannelID m_channel_id;

		public OSDEpgForm()
		{
            InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSDEpgForm));
			DaldeRix.Skins.SkinRegionCollection skinRegionCollection1 = new DaldeRix.Skins.SkinRegionCollection(491, 117);
			this.EventList = new DaldeRix.Skins.SkinListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.skinLabel1 = new DaldeRix.Skins.SkinLabel();
			this.skinPanel1 = new DaldeRix.Skins.SkinPanel();
			this.EventText = new DaldeRix.Skins.SkinLabel();
			this.skinPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// EventList
			// 
			this.EventList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.columnHeader1,
				this.columnHeader2,
				this.columnHeader3});
			resources.ApplyResources(this.EventList, "EventList");
			this.EventList.FullRowSelect = true;
			this.EventList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.EventList.HideSelection = false;
			this.EventList.MultiSelect = false;
			this.EventList.Name = "EventList";
			this.EventList.UseCompatibleStateImageBehavior = false;
			this.EventList.View = System.Windows.Forms.View.Details;
			this.EventList.SelectedIndexChanged += new System.EventHandler(this.EventList_SelectedIndexChanged);
			// 
			// columnHeader1
			// 
			resources.ApplyResources(this.columnHeader1, "columnHeader1");
			// 
			// columnHeader2
			// 
			resources.ApplyResources(this.columnHeader2, "columnHeader2");
			// 
			// columnHeader3
			// 
			resources.ApplyResources(this.columnHeader3, "columnHeader3");
			// 
			// skinLabel1
			// 
			this.skinLabel1.BackColor = System.Drawing.Color.DeepSkyBlue;
			resources.ApplyResources(this.skinLabel1, "skinLabel1");
			this.skinLabel1.Name = "skinLabel1";
			// 
			// skinPanel1
			// 
			resources.ApplyResources(this.skinPanel1, "skinPanel1");
			this.skinPanel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.skinPanel1.Controls.Add(this.EventText);
			this.skinPanel1.Name = "skinPanel1";
			this.skinPanel1.SkinRegions = skinRegionCollection1;
			// 
			// EventText
			// 
			resources.ApplyResources(this.EventText, "EventText");
			this.EventText.Name = "EventText";
			// 
			// OSDEpgForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.skinPanel1);
			this.Controls.Add(this.skinLabel1);
			this.Controls.Add(this.EventList);
			this.Left = 50;
			this.Name = "OSDEpgForm";
			this.Top = 30;
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OSDEpgForm_FormClosed);
			this.Load += new System.EventHandler(this.OSDEpgForm_Load);
			this.skinPanel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private void OSDEpgForm_Load(object sender, EventArgs e)
		{
			m_channel_id = MinoBex.Engine.GetCurrentChannel().m_ID;

			EpgStorage sotrage = EpgStorage._m;
			sotrage.Lock();
			sotrage.DataChangedEvent += new EpgStorage.EpgDataChangedEvent(OnUpdateEpgEvent);
			sotrage.Enable(true);

			// The lookup is done under the lock so the index and channel data match the snapshot
			// used for the initial fill.
			m_chIndex = sotrage.GetChannelIndexByChannelID(m_channel_id);
			EpgChannelData channelData = sotrage[m_chIndex];
			if(channelData!=null)
			{
				// One args object is reused for every row, which works because ProcessDataUpdate
				// keeps only TelecastData, not the args.
				EpgStorage.EpgDataChangedEventArgs data = new EpgStorage.EpgDataChangedEventArgs();
				data.Type = EpgStorage.EpgDataChangeType.New;
				data.ChannelIndex = m_chIndex;

				EventList.BeginUpdate();
				for(int i=0; i<channelData.Count; i++)
				{
					data.DataIndex = i;
					data.TelecastData = channelData[i];
					ProcessDataUpdate(data);
				}
				EventList.EndUpdate();

				ReiseDrawOSD();
			}

			// Events queued during the initial fill are dropped, since the rows were just built
			// from the locked storage contents.
			m_rowUpdates.Clear();
			sotrage.UnLock();

			m_timer.Interval = 500;
			m_timer.Tick += new EventHandler(m_timer_Tick);
			m_timer.Start();

		}

		private void m_timer_Tick(object sender, EventArgs e)
		{
			// Holds the storage lock while replaying, so the queued data indexes refer to the same
			// storage state as the list.
			EpgStorage._m.Lock();

			foreach(EpgStorage.EpgDataChangedEventArgs data in m_rowUpdates)
			{
				ProcessDataUpdate(data);
			}

			m_rowUpdates.Clear();
			EpgStorage._m.UnLock();
			ReiseDrawOSD();
		}

		private void ProcessDataUpdate(EpgStorage.EpgDataChangedEventArgs e)
		{
			EpgStorage sotrage = EpgStorage._m;
			if(m_chIndex < 0)
				m_chIndex = sotrage.GetChannelIndexByChannelID(m_channel_id);

			// Events for other channels are ignored, as are all events while the channel index
			// stays unresolved.
			if(m_chIndex != e.ChannelIndex)
				return;

			if(e.Type == EpgStorage.EpgDataChangeType.New)
			{
				ListViewItem row = new ListViewItem();
				row.Text = e.TelecastData.m_Time.ToShortDateString() + "   " + e.TelecastData.m_Time.ToLongTimeString();
				row.SubItems.Add(e.TelecastData.m_Duration.ToString());
				row.SubItems.Add(e.TelecastData.Caption);
				row.Tag = e.TelecastData;

				// Inserting at DataIndex keeps rows in storage order; inserting at index 2 into
				// five rows shifts old rows 2 to 4 down to 3 to 5.
				EventList.Items.Insert(e.DataIndex, row);
			}
			else if(e.Type == EpgStorage.EpgDataChangeType.Update)
			{
				ListViewItem row = EventList.Items[e.DataIndex];
				row.Text = e.TelecastData.m_Time.ToShortDateString() + "   " + e.TelecastData.m_Time.ToLongTimeString();
				// Pads the row so sub-items 1 and 2 exist before they are written.
				while(row.SubItems.Count < 3)
					row.SubItems.Add("");
				row.SubItems[1].Text = e.TelecastData.m_Duration.ToString();
				row.SubItems[2].Text = e.TelecastData.Caption;
				row.Tag = e.TelecastData;
			}
		}

		private void OnUpdateEpgEvent(EpgStorage storage, EpgStorage.EpgDataChangedEventArgs e)
		{
			// Only queues the event; list changes happen on the next timer tick.
			m_rowUpdates.Add(e);
		}

		private void OSDEpgForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			m_timer.Stop();
			m_timer.Dispose();
			EpgStorage sotrage = EpgStorage._m;
			sotrage.DataChangedEvent -= new EpgStorage.EpgDataChangedEvent(OnUpdateEpgEvent);
			sotrage.Enable(false);
		}

		private void SelectItem(int index)
		{
			EventList.FocusedItem = EventList.Items[index];
			EventList.FocusedItem.Selected = true;
			EventList.FocusedItem.EnsureVisible();
		}

		public override bool SendRcKey(COSDManager.EKeys key)
		{
			switch(key)
			{
				case COSDManager.EKeys.Key_NOW:
				{
					int index = -1;
					DateTime now = DateTime.Now;
					for(int i=0; i<EventList.Items.Count && index==-1; i++)
					{
						EpgTelecastData td = (EpgTelecastData)EventList.Items[i].Tag;
						// Matches an event whose start is at or before now and whose end is at or
						// after it; a 20:00 start with a one-hour duration matches at 20:30. The
						// loop stops at the first match.
						if(td.m_Time <= now && td.m_Time+td.m_Duration >= now)
							index = i;
					}
					
					if(index == -1)
						System.Media.SystemSounds.Beep.Play();
					else
						SelectItem(index);
				}
				break;
				case COSDManager.EKeys.Key_TAB_UP:
				{
					if(EventList.Items.Count > 0)
					{
						// With no focus, Up starts from the last row, so five rows select row 3; a
						// single row wraps back to row 0.
						if(EventList.FocusedItem == null)
							EventList.FocusedItem = EventList.Items[EventList.Items.Count - 1];

						int index = EventList.FocusedItem.Index - 1;
						if(index < 0)
							index = EventList.Items.Count - 1;
						SelectItem(index);
					}
				}
				break;
				case COSDManager.EKeys.Key_TAB_DOWN:
				{
					if(EventList.Items.Count > 0)
					{
						// With no focus, Down starts from row 0 and selects row 1, or wraps to row
						// 0 when only one row exists.
						if(EventList.FocusedItem == null)
							EventList.FocusedItem = EventList.Items[0];

						int index = EventList.FocusedItem.Index + 1;
						if(index >= EventList.Items.Count)
							index = 0;
						SelectItem(index);
					}
				}
				break;
			 }

			 // Returns false for every key, including those it handled.
			 return false;
		}

		private void EventList_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(EventList.FocusedItem == null)
			{
				EventText.Text = "";
				return;
			}

			// The row's Tag holds the EpgTelecastData set in ProcessDataUpdate.
			EpgTelecastData td = (EpgTelecastData)EventList.FocusedItem.Tag;
			EventText.Text = td.Description;
		}

		public override bool IsDialogWnd()
		{
			return true;
		}

	}
}
