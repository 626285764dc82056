/*
 * Shows a fixed dialog for creating or editing a scheduled recording: start and finish date and
 * time, channel, telecast name, output file name, a finalization command and a channel type. The
 * Load handler fills the finalization list with ActionItem entries. The OK handler builds a new
 * SchedulerRecordEvent from the controls, rejects bad file names and resolves overlaps with
 * recordings already held by CSchedulerClass._m. It then either stores the result in m_Event or
 * copies it into the event being edited. Callers set m_Event beforehand to edit, and read it back
 * after a DialogResult of OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ElmeVex;

namespace ElmeVex
{
  /// <summary>
  /// The record form.
  /// </summary>
  class SchedulerRecordForm : System.Windows.Forms.Form
  {
    /// <summary>
    /// Combo box entry that pairs a finish command with its display text; ToString supplies the
    /// text the FinalizationAction list shows.
    /// </summary>
    private class ActionItem
    {
      public SchedulerRecordEvent.Command m_cmd;
      protected string m_caption;

      public ActionItem(SchedulerRecordEvent.Command cmd)
      {
        m_caption = "";
        m_cmd = cmd;
        if (cmd != SchedulerRecordEvent.Command.none)
        {
          // The caption comes from the action registered for the command; if no action is found,
          // the entry shows an empty caption.
          SchedulerRecordAction a = SchedulerRecordEvent.GetActionByCommand(cmd, null);
          m_caption = a == null ? "" : a.GetCaption();
        }
        else
        {
          // The none command has no action, so it gets the localized Noparameter text in angle
          // brackets.
          m_caption = "<" + GlobalGui.Strings.GetString("Noparameter") + ">";
        }
      }

      public override string  ToString()
      {
        return m_caption;
      }
    }

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.Button CancelButton1;
    private System.Windows.Forms.Button Okbutton;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.DateTimePicker StartDate;
    private System.Windows.Forms.DateTimePicker StartTime;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.DateTimePicker FinishDate;
    private System.Windows.Forms.DateTimePicker FinishTime;
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.TextBox ChannelNameBox;
    private System.Windows.Forms.Label ChannelHint;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.TextBox NameBox;
    private System.Windows.Forms.Label FileNameHint;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.TextBox FileNameBox;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.ComboBox FinalizationAction;
    private System.Windows.Forms.CheckBox StartMeldaTraByMsSchedulerCheckBox1;
    private System.Windows.Forms.ComboBox SetChannelTypeComboBox1;

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SchedulerRecordForm));
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.SetChannelTypeComboBox1 = new System.Windows.Forms.ComboBox();
      this.label5 = new System.Windows.Forms.Label();
      this.FinalizationAction = new System.Windows.Forms.ComboBox();
      this.FileNameHint = new System.Windows.Forms.Label();
      this.label6 = new System.Windows.Forms.Label();
      this.FileNameBox = new System.Windows.Forms.TextBox();
      this.label3 = new System.Windows.Forms.Label();
      this.NameBox = new System.Windows.Forms.TextBox();
      this.ChannelHint = new System.Windows.Forms.Label();
      this.label4 = new System.Windows.Forms.Label();
      this.ChannelNameBox = new System.Windows.Forms.TextBox();
      this.label2 = new System.Windows.Forms.Label();
      this.FinishDate = new System.Windows.Forms.DateTimePicker();
      this.FinishTime = new System.Windows.Forms.DateTimePicker();
      this.label1 = new System.Windows.Forms.Label();
      this.StartDate = new System.Windows.Forms.DateTimePicker();
      this.StartTime = new System.Windows.Forms.DateTimePicker();
      this.CancelButton1 = new System.Windows.Forms.Button();
      this.Okbutton = new System.Windows.Forms.Button();
      this.StartMeldaTraByMsSchedulerCheckBox1 = new System.Windows.Forms.CheckBox();
      this.groupBox1.SuspendLayout();
      this.SuspendLayout();
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.StartMeldaTraByMsSchedulerCheckBox1);
      this.groupBox1.Controls.Add(this.SetChannelTypeComboBox1);
      this.groupBox1.Controls.Add(this.label5);
      this.groupBox1.Controls.Add(this.FinalizationAction);
      this.groupBox1.Controls.Add(this.FileNameHint);
      this.groupBox1.Controls.Add(this.label6);
      this.groupBox1.Controls.Add(this.FileNameBox);
      this.groupBox1.Controls.Add(this.label3);
      this.groupBox1.Controls.Add(this.NameBox);
      this.groupBox1.Controls.Add(this.ChannelHint);
      this.groupBox1.Controls.Add(this.label4);
      this.groupBox1.Controls.Add(this.ChannelNameBox);
      this.groupBox1.Controls.Add(this.label2);
      this.groupBox1.Controls.Add(this.FinishDate);
      this.groupBox1.Controls.Add(this.FinishTime);
      this.groupBox1.Controls.Add(this.label1);
      this.groupBox1.Controls.Add(this.StartDate);
      this.groupBox1.Controls.Add(this.StartTime);
      resources.ApplyResources(this.groupBox1, "groupBox1");
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.TabStop = false;
      // 
      // SetChannelTypeComboBox1
      // 
      this.SetChannelTypeComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.SetChannelTypeComboBox1.FormattingEnabled = true;
      resources.ApplyResources(this.SetChannelTypeComboBox1, "SetChannelTypeComboBox1");
      this.SetChannelTypeComboBox1.Name = "SetChannelTypeComboBox1";
      this.SetChannelTypeComboBox1.SelectedIndexChanged += new System.EventHandler(this.SetChannelTypeComboBox1_SelectedIndexChanged);
      // 
      // label5
      // 
      resources.ApplyResources(this.label5, "label5");
      this.label5.Name = "label5";
      // 
      // FinalizationAction
      // 
      this.FinalizationAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.FinalizationAction.FormattingEnabled = true;
      resources.ApplyResources(this.FinalizationAction, "FinalizationAction");
      this.FinalizationAction.Name = "FinalizationAction";
      // 
      // FileNameHint
      // 
      resources.ApplyResources(this.FileNameHint, "FileNameHint");
      this.FileNameHint.Name = "FileNameHint";
      // 
      // label6
      // 
      resources.ApplyResources(this.label6, "label6");
      this.label6.Name = "label6";
      // 
      // FileNameBox
      // 
      resources.ApplyResources(this.FileNameBox, "FileNameBox");
      this.FileNameBox.Name = "FileNameBox";
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      // 
      // NameBox
      // 
      resources.ApplyResources(this.NameBox, "NameBox");
      this.NameBox.Name = "NameBox";
      // 
      // ChannelHint
      // 
      resources.ApplyResources(this.ChannelHint, "ChannelHint");
      this.ChannelHint.Name = "ChannelHint";
      // 
      // label4
      // 
      resources.ApplyResources(this.label4, "label4");
      this.label4.Name = "label4";
      // 
      // ChannelNameBox
      // 
      resources.ApplyResources(this.ChannelNameBox, "ChannelNameBox");
      this.ChannelNameBox.Name = "ChannelNameBox";
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // FinishDate
      // 
      resources.ApplyResources(this.FinishDate, "FinishDate");
      this.FinishDate.Name = "FinishDate";
      // 
      // FinishTime
      // 
      this.FinishTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
      resources.ApplyResources(this.FinishTime, "FinishTime");
      this.FinishTime.Name = "FinishTime";
      this.FinishTime.ShowUpDown = true;
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // StartDate
      // 
      resources.ApplyResources(this.StartDate, "StartDate");
      this.StartDate.Name = "StartDate";
      // 
      // StartTime
      // 
      this.StartTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
      resources.ApplyResources(this.StartTime, "StartTime");
      this.StartTime.Name = "StartTime";
      this.StartTime.ShowUpDown = true;
      // 
      // CancelButton1
      // 
      this.CancelButton1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      resources.ApplyResources(this.CancelButton1, "CancelButton1");
      this.CancelButton1.Name = "CancelButton1";
      this.CancelButton1.UseVisualStyleBackColor = true;
      // 
      // Okbutton
      // 
      resources.ApplyResources(this.Okbutton, "Okbutton");
      this.Okbutton.Name = "Okbutton";
      this.Okbutton.UseVisualStyleBackColor = true;
      this.Okbutton.Click += new System.EventHandler(this.Okbutton_Click);
      // 
      // StartMeldaTraByMsSchedulerCheckBox1
      // 
      resources.ApplyResources(this.StartMeldaTraByMsSchedulerCheckBox1, "StartMeldaTraByMsSchedulerCheckBox1");
      this.StartMeldaTraByMsSchedulerCheckBox1.Name = "StartMeldaTraByMsSchedulerCheckBox1";
      this.StartMeldaTraByMsSchedulerCheckBox1.UseVisualStyleBackColor = true;
      // 
      // SchedulerRecordForm
      // 
      this.AcceptButton = this.Okbutton;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.CancelButton1;
      this.Controls.Add(this.CancelButton1);
      this.Controls.Add(this.Okbutton);
      this.Controls.Add(this.groupBox1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "SchedulerRecordForm";
      this.Load += new System.EventHandler(this.SchedulerRecordForm_Load);
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.ResumeLayout(false);

    }
    #endregion

    public SchedulerRecordForm()
    {
        m_iniChannelName = "";
        m_iniChannelData = "";
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();
      // Runs after InitializeComponent, once every control it may relabel exists.
      GlobalGui.Strings.ApplyTo(this);
    }

    /// <summary>
    /// Null when adding a recording; after OK it holds the saved event, either the new one or the
    /// edited one updated in place.
    /// </summary>
    public SchedulerRecordEvent m_Event; // set if edit call

    /// <summary>
    /// Both start empty; the OK handler compares the channel box with m_iniChannelName to tell
    /// whether the user typed a different channel.
    /// </summary>
    protected string m_iniChannelName;
    protected string m_iniChannelData;

    private void Okbutton_Click(object sender, System.EventArgs e)
    {
      // fill result
      SchedulerRecordEvent NewEv = new SchedulerRecordEvent();
      ActionItem ai = ((ActionItem)FinalizationAction.SelectedItem);
      // The date comes from the date picker and the hour, minute and second from the time picker,
      // with milliseconds dropped; e.g. 5 March plus 20:15:30 gives 5 March 20:15:30.
      NewEv.m_StartTime = new System.DateTime(StartDate.Value.Year, StartDate.Value.Month, StartDate.Value.Day, StartTime.Value.Hour, StartTime.Value.Minute, StartTime.Value.Second);
      NewEv.m_FinishTime = new System.DateTime(FinishDate.Value.Year, FinishDate.Value.Month, FinishDate.Value.Day, FinishTime.Value.Hour,
                                                                 FinishTime.Value.Minute, FinishTime.Value.Second);
       // Unchanged channel text keeps the edited event's channel, or m_iniChannelData for a new
       // event; e.g. with both initial values empty and the box left empty, an edit keeps its old
       // channel.
       NewEv.m_ChannelName = (ChannelNameBox.Text != m_iniChannelName) ? ChannelNameBox.Text :
                             ((m_Event != null) ? m_Event.m_ChannelName : m_iniChannelData);
       NewEv.m_TelecastName = NameBox.Text;
       NewEv.m_FileName = FileNameBox.Text;
       NewEv.m_FinishCommand = (ai!=null) ? ai.m_cmd : SchedulerRecordEvent.Command.none;


       // Indexes 0, 1 and 2 map to the DVB, TV and radio types; any other index, such as -1 with
       // nothing selected, leaves the value the new event was created with.
       switch (SetChannelTypeComboBox1.SelectedIndex)
       {
           case 0:
               NewEv.m_SetChannelType = MeldaTraLib.CtDvb;
               break;
           case 1:
               NewEv.m_SetChannelType = MeldaTraLib.CtTv;
               break;
           case 2:
               NewEv.m_SetChannelType = MeldaTraLib.CtRadio;
               break;
       }

       // An empty file name passes; a non-empty one that FilterFileName would alter is rejected
       // and the dialog stays open.
       if (CSchedulerClass.FilterFileName(NewEv.m_FileName) != NewEv.m_FileName && NewEv.m_FileName != "")
       {
          MessageBox.Show(GlobalGui.Strings.GetString("IllegalFileNameCharacters"), GlobalGui.Strings.GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
           return;
       }
       SchedulerRecordEvent FindEv = null;
       bool isIntersect = true;
       // Each pass asks for one recording that overlaps the new times and handles it; the loop
       // repeats only after an overlap was merged and removed, so each overlap on the same channel
       // gets its own question.
       do
       {
           FindEv = CSchedulerClass._m.FindRecordIntersection(NewEv, m_Event);
           isIntersect = (FindEv!=null);
           if (isIntersect)
           {
               bool differChannel = (FindEv.m_ChannelName != NewEv.m_ChannelName);
               // Channel names are compared first; when both events resolve to channel IDs, the
               // IDs decide whether the channels differ and their transponders decide whether a
               // second tuner would be needed.
               bool isDifferentFeFrequency = differChannel;
               if (differChannel)
               {
                   BdaChannelInfo cd1 = new BdaChannelInfo(), cd2 = new BdaChannelInfo();
                   if (NewEv.GetChannelID(ref cd1) && FindEv.GetChannelID(ref cd2))
                   {
                       differChannel = (cd1.CompareTo(cd2) != 0);
                       isDifferentFeFrequency = (cd1.Transponder.CompareTo(cd2.Transponder) != 0);
                   }
               }
               if (differChannel)
               {
                   // The overlap can stand only with more than one tuner and a different
                   // transponder; it is then kept when at least one tuner is free, which also ends
                   // the search for further overlaps. In every other case the warning is shown and
                   // nothing is saved.
                   if (CSchedulerClass.m_TunerCount > 1 && isDifferentFeFrequency)
                       isIntersect = CSchedulerClass._m.GetFreeTunerCount() <= 0;
                   // A free tuner can take the other channel, so the recording is kept as it is.
                   if (!isIntersect) break;
                   MessageBox.Show(GlobalGui.Strings.GetString("IntersectMessage") + "\n" + FindEv.ToString(), GlobalGui.Strings.GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                   return;
               }
               // Same channel: Yes merges the two recordings, No ends the check and saves the new
               // event beside the found one.
               isIntersect = DialogResult.Yes == MessageBox.Show(GlobalGui.Strings.GetString("IntersectMessage")+"\n"+FindEv.ToString()+"\n"+GlobalGui.Strings.GetString("Accept"), GlobalGui.Strings.GetString("Error"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
               if (!isIntersect) break;
               // The merged span covers both recordings, e.g. found 20:00–21:00 and new
               // 20:30–22:00 give 20:00–22:00; the found event is then removed from the list.
               if (FindEv.m_StartTime < NewEv.m_StartTime) NewEv.m_StartTime = FindEv.m_StartTime;
               if (FindEv.m_FinishTime > NewEv.m_FinishTime) NewEv.m_FinishTime = FindEv.m_FinishTime;
               CSchedulerClass._m.GetList().Remove(FindEv);
           }
       } while (FindEv != null);
       if (m_Event == null)
       {
           m_Event = NewEv;
       }
       else
       {
           m_Event.m_StartTime = NewEv.m_StartTime;
           m_Event.m_FinishTime = NewEv.m_FinishTime;
           m_Event.m_ChannelName = NewEv.m_ChannelName;
           m_Event.m_TelecastName = NewEv.m_TelecastName;
           m_Event.m_FileName = NewEv.m_FileName;
           m_Event.m_FinishCommand = NewEv.m_FinishCommand;
           // Editing drops the event's existing Windows task; a new task is created below only if
           // the checkbox is ticked.
           EpgStorage._m.m_MsScheduler.DeleteTask(m_Event.m_MsSchedulerID);

       }

       if (StartMeldaTraByMsSchedulerCheckBox1.Checked)
       {
           // The task is scheduled ten seconds before the recording starts; an empty ID means
           // creation failed, which is reported but does not stop the save.
           m_Event.m_MsSchedulerID = EpgStorage._m.m_MsScheduler.CreateTask(m_Event.m_StartTime - new TimeSpan(0, 0, 10));
           if (m_Event.m_MsSchedulerID == "")
               MessageBox.Show(GlobalGui.Strings.GetString("ErrorCreateTaskInWindowsScheduler"), GlobalGui.Strings.GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Information);
       }
       CIniFile Ini = new CIniFile(GlobalSettings.GetIniFileName());
       Ini.IniWriteBool(EpgStorage.m_IniSection, "StartMeldaTraByOsTasks", StartMeldaTraByMsSchedulerCheckBox1.Checked);

        // Setting DialogResult closes a modally shown form; the early returns above leave the
        // dialog open.
        DialogResult = DialogResult.OK;
    }

    private void SchedulerRecordForm_Load(object sender, System.EventArgs e)
    {
	    // fill finalization action items
	    FinalizationAction.Items.Clear();
	    List<SchedulerRecordAction> s = SchedulerRecordEvent.GetActions();
	    // The trailing null becomes the none entry, placed last in the list.
	    s.Add(null);
	    foreach (SchedulerRecordAction a in s)
	    {
		    ActionItem ai = new ActionItem(a==null ? SchedulerRecordEvent.Command.none 
			    : a.GetCommand());
		    FinalizationAction.Items.Add(ai);
	    }

    }

    private void SetChannelTypeComboBox1_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Any type other than the first needs registration; without it the selection snaps back to
        // index 0, which re-enters this handler and then passes the check.
        if (SetChannelTypeComboBox1.SelectedIndex > 0 && GlobalGui.m_RegState == GlobalGui.ERegState.RegStateNone)
        {
            MessageBox.Show(GlobalGui.Strings.GetString("SetChannelTypeRegRequired"));
            SetChannelTypeComboBox1.SelectedIndex = 0;
        }
    }
  }
}
