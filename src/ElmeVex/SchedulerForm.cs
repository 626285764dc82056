/*
 * Shows the shared event list of CSchedulerClass._m in a list view and lets the user add, edit,
 * delete, clear and run its events. Every change is made on the shared list itself, followed by
 * Sort and RaiseOnListChangedEvent; the form subscribes on load, so each change rebuilds the view
 * through RefreshList. OK saves the list, while Cancel removes the tasks of the current events
 * from m_MsScheduler, reloads the list and registers new tasks for reloaded events that carry a
 * task id. ToEPGButton passes a selected recording to an EPG form, either the owning one or a new
 * one.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace ElmeVex
{
    public partial class SchedulerForm : Form
    {
        public SchedulerForm()
        {
            InitializeComponent();
            FormTranslator.Translate(this);
        }

        /// <summary>
        /// An index past the end falls back to row 0, e.g. 5 rows and index 7 selects the first
        /// row; an empty list selects nothing. Selected is set as well as focus because the button
        /// handlers read SelectedItems.
        /// </summary>
        private void SelectItem(int index)
        {
            if (index >= listView1.Items.Count)
                index = 0;
            if (listView1.Items.Count > 0)
            {
                listView1.FocusedItem = listView1.Items[index];
                listView1.FocusedItem.Selected = true;
                listView1.FocusedItem.EnsureVisible();
            }
        }

        /// <summary>
        /// Appends sub-items, so the item must be fresh. Record rows get an empty third column so
        /// every row has three columns. An event of neither type gets only its Tag. The Tag lets
        /// the handlers map a row back to its event.
        /// </summary>
        private ListViewItem FillItem(ListViewItem item, SchedulerEvent schedulerEvent)
        {
            if(schedulerEvent is SchedulerSimpleEvent)
            {
                SchedulerSimpleEvent simpleEvent = (SchedulerSimpleEvent)schedulerEvent;
                item.Text = simpleEvent.m_Time.ToShortDateString() + ResourceKeys.DateTimeSeparator() + simpleEvent.m_Time.ToLongTimeString();
                CommandDescriptor command = CommandRegistry._m.GetCommand(simpleEvent.m_Command);
                item.SubItems.Add(command.GetCaption());
                item.SubItems.Add(simpleEvent.m_Param);
            }
            else if (schedulerEvent is SchedulerRecordEvent)
            {
                SchedulerRecordEvent recordEvent = (SchedulerRecordEvent)schedulerEvent;
                item.Text = recordEvent.ToDateTimeString();
                item.SubItems.Add(recordEvent.ToInfoString());
                item.SubItems.Add("");
            }
            item.Tag = schedulerEvent;
            return item;
        }

        private void RefreshList()
        {
            // The focused event is kept by reference because Clear discards the old rows. After
            // the rebuild the row holding the same object is reselected, or row 0 if it is gone,
            // as after a delete.
            SchedulerEvent focusedEvent = listView1.FocusedItem == null ? null : (SchedulerEvent) listView1.FocusedItem.Tag;
            ListViewItem focusedItem = null;
            listView1.Items.Clear();
            foreach (SchedulerEvent schedulerEvent in CSchedulerClass._m.GetList())
            {
                ListViewItem item = FillItem(new ListViewItem(), schedulerEvent);
                listView1.Items.Add(item);
                if (focusedEvent == schedulerEvent)
                    focusedItem = item;
            }
            SelectItem(focusedItem == null ? 0 : focusedItem.Index);
        }

        /// <summary>
        /// Selects the first record row on the same channel whose time range overlaps EpgEvent:
        /// each start lies before the other's finish. E.g. 20:00–21:00 overlaps 20:30–22:00, but
        /// 19:00–20:00 does not overlap 20:00–21:00. EpgEvent is cleared afterwards so it applies
        /// once.
        /// </summary>
        private void SelectEpgEvent()
        {
            if (EpgEvent != null)
            {
                SchedulerRecordEvent recordEvent;
                foreach (ListViewItem item in listView1.Items)
                {
                    if (item.Tag is SchedulerRecordEvent)
                    {
                        recordEvent = (SchedulerRecordEvent)item.Tag;
                        if (EpgEvent.m_ChannelName == recordEvent.m_ChannelName && EpgEvent.m_StartTime < recordEvent.m_FinishTime && EpgEvent.m_FinishTime > recordEvent.m_StartTime)
                        {
                            SelectItem(item.Index);
                            break;
                        }
                    }
                }
                EpgEvent = null;
            }
        }

        private void OnSchedulerListChanged()
        {
            RefreshList();
        }

        private void SchedulerForm_Load(object sender, EventArgs e)
        {
            // Subscribes before the first refresh so later list changes rebuild this view;
            // SchedulerFormClosed unsubscribes so the shared scheduler stops calling a closed
            // form.
            CSchedulerClass._m.OnListChanged += OnSchedulerListChanged;
            RefreshList();
            SelectEpgEvent();
        }

        private void SchedulerFormClosed(object sender, FormClosedEventArgs e)
        {
            CSchedulerClass._m.OnListChanged -= OnSchedulerListChanged;
        }

        /// <summary>
        /// A new simple event starts at the current time and joins the list only when the dialog
        /// returns OK.
        /// </summary>
        private void AddButton1Click(object sender, EventArgs e)
        {
            SchedulerEventForm form = new SchedulerEventForm();
            form.m_Event = new SchedulerSimpleEvent();
            form.m_Event.m_Time = DateTime.Now;
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                CSchedulerClass._m.GetList().Add(form.m_Event);
                CSchedulerClass._m.Sort();
                CSchedulerClass._m.RaiseOnListChangedEvent();
            }
        }

        private void Okbutton1_Click(object sender, EventArgs e)
        {
            CSchedulerClass._m.Save();
        }

        private void CAnbutton2_Click(object sender, EventArgs e)
        {
            // Task ids that are null or empty mean no task is registered for that event; new tasks
            // are timed 10 seconds before the event's Time.
            foreach(SchedulerEvent schedulerEvent in CSchedulerClass._m.GetList())
            {
                EpgStorage._m.m_MsScheduler.DeleteTask(schedulerEvent.MsSchedulerID);
            }
            CSchedulerClass._m.Load();
            foreach (SchedulerEvent schedulerEvent in CSchedulerClass._m.GetList())
            {
                if (schedulerEvent.MsSchedulerID != null && schedulerEvent.MsSchedulerID != "")
                {
                    schedulerEvent.MsSchedulerID = EpgStorage._m.m_MsScheduler.CreateTask(schedulerEvent.Time - new TimeSpan(0, 0, 10));
                }
            }
        }

        private void listView1_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            Editbutton1.Enabled = listView1.SelectedItems.Count > 0;
            DeleteButton1.Enabled = listView1.SelectedItems.Count > 0;
            // Execute stays disabled for record rows because ExecuteButton1Click only runs simple
            // events; Clear depends on the whole list, not on the selection.
            ExecuteButton1.Enabled = listView1.SelectedItems.Count > 0 && !(listView1.SelectedItems[0].Tag is SchedulerRecordEvent);
            ClearButton.Enabled = listView1.Items.Count > 0;
        }

        /// <summary>
        /// Also runs on double-click. The edit forms get the listed object itself, so their changes
        /// apply in place and OK only needs to sort and notify.
        /// </summary>
        private void Editbutton1Click(object sender, EventArgs e)
        {
            if (listView1.SelectedItems.Count != 1)
                return;
            SchedulerEvent schedulerEvent = (SchedulerEvent)listView1.SelectedItems[0].Tag;
            if (schedulerEvent is SchedulerSimpleEvent)
            {
                SchedulerEventForm eventForm = new SchedulerEventForm();
                eventForm.m_Event = (SchedulerSimpleEvent)schedulerEvent;
                if (eventForm.ShowDialog(this) == DialogResult.OK)
                {
                    CSchedulerClass._m.Sort();
                    CSchedulerClass._m.RaiseOnListChangedEvent();
                }
            }
            else if (schedulerEvent is SchedulerRecordEvent)
            {
                SchedulerRecordForm recordForm = new SchedulerRecordForm();
                recordForm.m_Event = (SchedulerRecordEvent)schedulerEvent;
                if (recordForm.ShowDialog(this) == DialogResult.OK)
                {
                    CSchedulerClass._m.Sort();
                    CSchedulerClass._m.RaiseOnListChangedEvent();
                }
            }
        }
        
        /// <summary>
        /// The event's scheduled task is deleted before the event leaves the list.
        /// </summary>
        private void DeleteButton1Click(object sender, EventArgs e)
        {
            if (listView1.SelectedItems.Count != 1)
                return;
            SchedulerEvent schedulerEvent = (SchedulerEvent)listView1.SelectedItems[0].Tag;
            EpgStorage._m.m_MsScheduler.DeleteTask(schedulerEvent.MsSchedulerID);
            CSchedulerClass._m.GetList().Remove(schedulerEvent);
            CSchedulerClass._m.RaiseOnListChangedEvent();
        }

        /// <summary>
        /// Record events are ignored here even if selected.
        /// </summary>
        private void ExecuteButton1Click(object sender, EventArgs e)
        {
            if (listView1.SelectedItems.Count != 1)
                return;
            SchedulerEvent schedulerEvent = (SchedulerEvent)listView1.SelectedItems[0].Tag;
            if (schedulerEvent is SchedulerSimpleEvent)
                schedulerEvent.Execute();
        }

        private void ClearButton_Click(object sender, EventArgs e)
        {
            // The confirmation defaults to No (Button2); on Yes every event's task is deleted
            // before the list is cleared.
            if (MessageBox.Show(Localization.Strings.GetString(ResourceKeys.ClearSchedulerMessageKey()), Localization.Strings.GetString(ResourceKeys.ClearSchedulerCaptionKey()),
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                foreach (SchedulerEvent schedulerEvent in CSchedulerClass._m.GetList())
                {
                    EpgStorage._m.m_MsScheduler.DeleteTask(schedulerEvent.MsSchedulerID);
                }
                CSchedulerClass._m.GetList().Clear();
                CSchedulerClass._m.RaiseOnListChangedEvent();
            }
        }

        /// <summary>
        /// The new event is read from form.m_Event, which this method does not set.
        /// </summary>
        private void addRecordButton_Click(object sender, EventArgs e)
        {
            SchedulerRecordForm form = new SchedulerRecordForm();
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                CSchedulerClass._m.GetList().Add(form.m_Event);
                CSchedulerClass._m.Sort();
                CSchedulerClass._m.RaiseOnListChangedEvent();
            }
        }

        private void ToEPGButton_Click(object sender, EventArgs e)
        {
            // Saves first, before the list is handed on. With m_fromEPG the owner is cast to
            // EpgForm, receives the selection, and ReturnToEpg is set before closing. Otherwise
            // this form hides while a new EpgForm runs modally; if that form sets m_toScheduler,
            // the EpgEvent selection is applied and this form shows again, otherwise it closes.
            CSchedulerClass._m.Save();
            SchedulerRecordEvent selectedEvent = null;
            if (listView1.SelectedItems.Count == 1 && listView1.SelectedItems[0].Tag is SchedulerRecordEvent)
                selectedEvent = (SchedulerRecordEvent)listView1.SelectedItems[0].Tag;
            if (m_fromEPG)
            {
                ReturnToEpg = true;
                EpgForm ownerForm = (EpgForm)Owner;
                ownerForm.m_evScheduler = selectedEvent;
                Close();
            }
            else
            {
                EpgForm epgForm = new EpgForm();
                epgForm.m_fromScheduler = true;
                epgForm.m_evScheduler = selectedEvent;
                this.Hide();
                epgForm.ShowDialog(this);
                if (epgForm.m_toScheduler)
                {
                    SelectEpgEvent();
                    Show();
                }
                else
                    Close();
            }
        }

        /// <summary>
        /// Set by the caller when this form is opened from an EPG form; ReturnToEpg is set when the
        /// EPG button closes it on that path.
        /// </summary>
        public bool m_fromEPG, ReturnToEpg;
        /// <summary>
        /// Recording to select on load or after returning from the EPG; cleared once applied.
        /// </summary>
        public SchedulerRecordEvent EpgEvent;

		private System.Windows.Forms.ListView listView1;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.Button Addbutton1;
		private System.Windows.Forms.Button Editbutton1;
		private System.Windows.Forms.Button DeleteButton1;
		private System.Windows.Forms.Button ClearButton;
		private System.Windows.Forms.Button ExecuteButton1;
		private System.Windows.Forms.Button Okbutton1;
		private System.Windows.Forms.Button CAnbutton2;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button addRecordButton;
        private System.Windows.Forms.Button ToEPGButton;
    }
}
