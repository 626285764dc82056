/*
 * Dialog that edits one SchedulerSimpleEvent passed in through m_Event, which must be set before
 * the form is shown. OnShownForm copies the event into the controls, and OnSelectedIndexChanged
 * adapts the parameter box to the chosen action. The OK handler writes the values back and
 * recreates the external scheduler task when the checkbox is ticked.
 */
namespace ElmeVex
{
	using System;
	using System.Windows.Forms;
	using ElmeVex.Actions;
	
	using ChannelDescriptor = EngineApiWrapper.ChannelDescriptor;
	using Skins = DaldeRix.Skins;
	using Format = System.String;
	

	/// <summary>
	/// Dialog for editing a simple scheduler event.
	/// </summary>
    internal partial class SchedulerEventForm : Form
    {      
        /// <summary>
        /// The event being edited; it is changed in place when OK is pressed.
        /// </summary>
        public SchedulerSimpleEvent m_Event = null;

        private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox EventParam;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox EventCommand;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.DateTimePicker EventDate;
		private System.Windows.Forms.DateTimePicker EventTime;
		private System.Windows.Forms.Button Okbutton1;
		private System.Windows.Forms.Button Canbutton1;
		private System.Windows.Forms.Label ParamHint;
		private System.Windows.Forms.CheckBox StartProgDvbByMsSchedulerCheckBox1;

        public SchedulerEventForm()
        {
            InitializeComponent();
			Skins.Colors._m.ApplySkin(this);
        }

        private void OnShownForm(object sender, EventArgs e)
        {
			// Only actions flagged as scheduler actions are listed; the event's saved command, or
			// else the first, is preselected, which fails if there are none.
			EventCommand.Items.Clear();
			int selIndex = 0;
			foreach (AppAction act in AppActions._m.m_Actions)
			{
				if (act.IsSchedulerAction())
				{
					// The event stores an action's save name while the list shows captions, so
					// matching uses save names.
					if (act.GetSaveName() == m_Event.m_Command)
						selIndex = EventCommand.Items.Count;
					EventCommand.Items.Add(act.GetCaption());
				}
			}
			EventCommand.SelectedIndex = selIndex;

			EventDate.Value = m_Event.m_Time;
			EventTime.Value = m_Event.m_Time;
			EventParam.Text = m_Event.m_Param;
			
			StartProgDvbByMsSchedulerCheckBox1.Checked = EpgStorage._m.m_MsScheduler.TaskExists(m_Event.MsSchedulerID);
		}
        
        private void Okbutton1_Click(object sender, EventArgs e)
        {
			m_Event.m_Param = EventParam.Text;
			// The combo box holds captions, so the action is looked up by caption and its save
			// name is stored; if nothing matches, the command becomes empty.
			AppAction act = AppActions._m.GetActionByName(EventCommand.Text);
			m_Event.m_Command = act == null ? "" : act.GetSaveName();
			// Takes the date from one picker and the time of day from the other.
			m_Event.m_Time = new System.DateTime(EventDate.Value.Year, EventDate.Value.Month, EventDate.Value.Day, EventTime.Value.Hour, EventTime.Value.Minute, EventTime.Value.Second);

			// Any existing task is deleted first. When the box is ticked, a new task is set ten
			// seconds before the event, and an empty ID makes the dialog show a message.
			EpgStorage._m.m_MsScheduler.DeleteTask(m_Event.m_MsSchedulerID);
			if ( this.StartProgDvbByMsSchedulerCheckBox1.Checked == true )
			{
				m_Event.m_MsSchedulerID = EpgStorage._m.m_MsScheduler.CreateTask(m_Event.m_Time - new TimeSpan(0, 0, 10));
				if ( m_Event.m_MsSchedulerID == "" )
				{
					MessageBox.Show(Common.LangRes.Strings.GetString(ElmeVex.Properties.Resources.RES_STR_SCHEEVTFRM_1), Common.LangRes.Strings.GetString(ElmeVex.Properties.Resources.RES_STR_SCHEEVTFRM_2), MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
        }

		private void OnSelectedIndexChanged(object sender, EventArgs e)
		{
			AppAction act = AppActions._m.GetActionByName(EventCommand.Text);
			// Parameter entry is enabled only for actions that take a parameter.
			EventParam.Enabled = act.GetParamType() != EParamType.None;
			ParamHint.Text = act.GetParamHint();
			if ( act.GetParamType() == EParamType.Int32 )
			{
				// For an integer parameter, an empty box is prefilled with the current channel's
				// ID between two resource delimiters.
				if ( EventParam.Text.Length == 0 )
				{
					ChannelDescriptor uid = EpgStorage.GetCurrentChannelId();
					if ( uid != null )
					{
						EventParam.Text = ElmeVex.Properties.Resources.RES_STR_SCHEEVTFRM_3 + uid.m_Id + ElmeVex.Properties.Resources.RES_STR_SCHEEVTFRM_3;
					}
				}
			}
		}

		private void OnLoad(object sender, System.EventArgs e)
		{
	
		}
	}
}
