/*
 * Shows an on-screen list of EPG events with the selected event's description below it. While the
 * form is loaded it is registered with EPGStreamManager, and each event the manager reports is
 * added once, keyed by start time, in newest-first order. Remote-control keys move the selection,
 * and the selection-change handler updates the description text.
 */
using System;
using System.Windows.Forms;
using MinoBex;

namespace ElmeVex
{
	/// <summary>
	/// Summary description for OSDForm.
	/// </summary>
	public class OSDEpgForm : ElmeVex.BaseOsdForm,System.Collections.IComparer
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
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSDEpgForm));
			DaldeRix.Skins.SkinRegionCollection sskinRegionCollection = new DaldeRix.Skins.SkinRegionCollection(491, 117);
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
			this.skinPanel1.SkinRegions = sskinRegionCollection;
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
		#endregion

		public override bool IsDialogWnd()
		{
			return true;
		}
		
		public OSDEpgForm()
		{
			InitializeComponent();
		}

		private void OSDEpgForm_Load(object sender, System.EventArgs e)
		{
			// Registration lasts until FormClosed calls Disable, so events arrive only while the
			// form is open.
			MinoBex.EPGStreamManager.Enable(this,new MinoBex.EPGStreamManager.COnEpgRecordUpdate(OnUpdateEpgEvent));					
		}
		private void OnUpdateEpgEvent(MinoBex.CChannelID channel_id,MinoBex.CEPGEvent2 ev)
		{
			// An event whose start time matches an item already listed is dropped, so repeated
			// updates for the same event never add rows.
			foreach(ListViewItem item in EventList.Items)
			{
				MinoBex.CEPGEvent2 e2 = (MinoBex.CEPGEvent2)item.Tag;
				if (e2.m_Time == ev.m_Time)
					return;
			}
			int i;
			// Inserts before the first item that starts no later than the new event, which keeps
			// the list in descending time order. Example: with 20:00 and 18:00 listed, a 19:00
			// event gets i = 1 and lands between them.
			for(i=0;i<EventList.Items.Count;i++)
			{	
				if (((MinoBex.CEPGEvent2)(EventList.Items[i].Tag)).m_Time <= ev.m_Time)
					break;
			}
			ListViewItem new_item = new ListViewItem();
			new_item.Text = ev.m_Time.ToShortDateString() +"   "+ ev.m_Time.ToLongTimeString();
			new_item.SubItems.Add(ev.m_Duration.ToString());
			new_item.SubItems.Add(ev.GetCaption());
			new_item.Tag = ev;
			EventList.Items.Insert(i,new_item);
			RaiseDrawOSD("EventList");
		}

		private void OSDEpgForm_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
		{
			MinoBex.EPGStreamManager.Disable();
		}

		#region Class IComparer Members
		/// <summary>
		/// Orders two list items by their events' start times, ascending.
		/// </summary>
		public int Compare(object o1, object o2)
		{
			MinoBex.CEPGEvent2 ev1 = (MinoBex.CEPGEvent2)((ListViewItem)o1).Tag;
			MinoBex.CEPGEvent2 ev2 = (MinoBex.CEPGEvent2)((ListViewItem)o2).Tag;
			return ev1.m_Time.CompareTo(ev2.m_Time);
		}
		#endregion

		private void SelectItem(int index)
		{
			EventList.FocusedItem = EventList.Items[index];
			EventList.FocusedItem.Selected = true;
			EventList.FocusedItem.EnsureVisible();
		}
		public override bool SendRcKey(CPC.Actions.BaseAction.EOsdKeys key)
		{
			switch(key)
			{
				case CPC.Actions.BaseAction.EOsdKeys.OK:
				{
					int index_cur_event = -1;
					DateTime now = DateTime.Now;
					// OK selects the first listed event whose span from start to start plus
					// duration includes the current time, and beeps when none does.
					for(int i=0;i<EventList.Items.Count && index_cur_event == -1;i++)
					{
						MinoBex.CEPGEvent2 ev = (MinoBex.CEPGEvent2)EventList.Items[i].Tag;
						if (ev.m_Time <= now && (ev.m_Time+ev.m_Duration >= now))
							index_cur_event = i;
					}
					if (index_cur_event == -1)
						System.Media.SystemSounds.Beep.Play();
					else
						SelectItem(index_cur_event);
					break;
				}
				case CPC.Actions.BaseAction.EOsdKeys.Up:
					if (EventList.Items.Count > 0)
					{
						// With nothing focused, Up starts from the last item and Down from the
						// first. Both wrap around the ends of the list.
						if (EventList.FocusedItem == null)
							EventList.FocusedItem = EventList.Items[(EventList.Items.Count-1)];
						int index = EventList.FocusedItem.Index-1;
						if (index < 0)
							index = EventList.Items.Count-1;
						SelectItem(index);
					}
					break;
				case CPC.Actions.BaseAction.EOsdKeys.Down:
					if (EventList.Items.Count > 0)
					{
						if (EventList.FocusedItem == null)
							EventList.FocusedItem = EventList.Items[0];
						int index = EventList.FocusedItem.Index+1;
						if (index >= EventList.Items.Count)
							index = 0;
						SelectItem(index);
					}
					break;
			}
			// Returns false for every key, whether or not it was handled.
			return false;
		}

		private void EventList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Clears the description when no item is focused.
			if (EventList.FocusedItem == null)
			{
				EventText.Text = "";
				return;
			}
			MinoBex.CEPGEvent2 ev = (MinoBex.CEPGEvent2)EventList.FocusedItem.Tag;
			EventText.Text = ev.GetDescription();
		}
	}

}
