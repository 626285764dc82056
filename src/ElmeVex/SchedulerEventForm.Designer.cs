namespace ElmeVex
{
	partial class SchedulerEventForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SchedulerEventForm));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.StartProgDvbByMsSchedulerCheckBox1 = new System.Windows.Forms.CheckBox();
			this.ParamHint = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.EventParam = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.EventCommand = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.EventDate = new System.Windows.Forms.DateTimePicker();
			this.EventTime = new System.Windows.Forms.DateTimePicker();
			this.Okbutton1 = new System.Windows.Forms.Button();
			this.Canbutton1 = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.StartProgDvbByMsSchedulerCheckBox1);
			this.groupBox1.Controls.Add(this.ParamHint);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.EventParam);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.EventCommand);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.EventDate);
			this.groupBox1.Controls.Add(this.EventTime);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// StartProgDvbByMsSchedulerCheckBox1
			// 
			resources.ApplyResources(this.StartProgDvbByMsSchedulerCheckBox1, "StartProgDvbByMsSchedulerCheckBox1");
			this.StartProgDvbByMsSchedulerCheckBox1.Name = "StartProgDvbByMsSchedulerCheckBox1";
			this.StartProgDvbByMsSchedulerCheckBox1.UseVisualStyleBackColor = true;
			// 
			// ParamHint
			// 
			resources.ApplyResources(this.ParamHint, "ParamHint");
			this.ParamHint.Name = "ParamHint";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// EventParam
			// 
			resources.ApplyResources(this.EventParam, "EventParam");
			this.EventParam.Name = "EventParam";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// EventCommand
			// 
			this.EventCommand.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.EventCommand.FormattingEnabled = true;
			resources.ApplyResources(this.EventCommand, "EventCommand");
			this.EventCommand.Name = "EventCommand";
			this.EventCommand.SelectedIndexChanged += new System.EventHandler(this.OnSelectedIndexChanged);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// EventDate
			// 
			resources.ApplyResources(this.EventDate, "EventDate");
			this.EventDate.Name = "EventDate";
			// 
			// EventTime
			// 
			this.EventTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			resources.ApplyResources(this.EventTime, "EventTime");
			this.EventTime.Name = "EventTime";
			this.EventTime.ShowUpDown = true;
			// 
			// Okbutton1
			// 
			this.Okbutton1.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.Okbutton1, "Okbutton1");
			this.Okbutton1.Name = "Okbutton1";
			this.Okbutton1.UseVisualStyleBackColor = true;
			this.Okbutton1.Click += new System.EventHandler(this.Okbutton1_Click);
			// 
			// Canbutton1
			// 
			this.Canbutton1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.Canbutton1, "Canbutton1");
			this.Canbutton1.Name = "Canbutton1";
			this.Canbutton1.UseVisualStyleBackColor = true;
			// 
			// SchedulerEventForm
			// 
			this.AcceptButton = this.Okbutton1;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.Canbutton1;
			this.Controls.Add(this.Canbutton1);
			this.Controls.Add(this.Okbutton1);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TvEventForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.OnLoad);
			this.Shown += new System.EventHandler(this.OnShownForm);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion


	}
}
