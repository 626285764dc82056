namespace ElmeVex
{
    partial class RecordClipParamsForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.FileNameLabel1 = new System.Windows.Forms.Label();
            this.FileNameTextBox1 = new System.Windows.Forms.TextBox();
            this.FinalizationActionLabel5 = new System.Windows.Forms.Label();
            this.FinalizationActionComboBox = new System.Windows.Forms.ComboBox();
            this.Closebutton1 = new System.Windows.Forms.Button();
            this.OKbutton1 = new System.Windows.Forms.Button();
            this.CancelButton1 = new System.Windows.Forms.Button();
            this.StopButton1 = new System.Windows.Forms.Button();
            this.EnableStopAftercheckBox1 = new System.Windows.Forms.CheckBox();
            this.EpgEventsComboBox1 = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.StartTimeLabel1 = new System.Windows.Forms.Label();
            this.Durationlabel1 = new System.Windows.Forms.Label();
            this.AndLabel2 = new System.Windows.Forms.Label();
            this.DurationDaysTextBox1 = new System.Windows.Forms.TextBox();
            this.DaysLabel2 = new System.Windows.Forms.Label();
            this.DurationTime = new System.Windows.Forms.DateTimePicker();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.EpgEventlabel1 = new System.Windows.Forms.Label();
            this.EndClipTimelabel2 = new System.Windows.Forms.Label();
            this.EndDate = new System.Windows.Forms.DateTimePicker();
            this.EndTime = new System.Windows.Forms.DateTimePicker();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // FileNameLabel1
            // 
            this.FileNameLabel1.AutoSize = true;
            this.FileNameLabel1.Location = new System.Drawing.Point(10, 16);
            this.FileNameLabel1.Name = "FileNameLabel1";
            this.FileNameLabel1.Size = new System.Drawing.Size(58, 13);
            this.FileNameLabel1.TabIndex = 0;
            this.FileNameLabel1.Text = "File name :";
            // 
            // FileNameTextBox1
            // 
            this.FileNameTextBox1.Location = new System.Drawing.Point(13, 32);
            this.FileNameTextBox1.Name = "FileNameTextBox1";
            this.FileNameTextBox1.Size = new System.Drawing.Size(508, 20);
            this.FileNameTextBox1.TabIndex = 0;
            // 
            // FinalizationActionLabel5
            // 
            this.FinalizationActionLabel5.AutoSize = true;
            this.FinalizationActionLabel5.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.FinalizationActionLabel5.Location = new System.Drawing.Point(9, 118);
            this.FinalizationActionLabel5.Name = "FinalizationActionLabel5";
            this.FinalizationActionLabel5.Size = new System.Drawing.Size(208, 13);
            this.FinalizationActionLabel5.TabIndex = 27;
            this.FinalizationActionLabel5.Text = "Perform action after recording is complete :";
            // 
            // FinalizationActionComboBox
            // 
            this.FinalizationActionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.FinalizationActionComboBox.FormattingEnabled = true;
            this.FinalizationActionComboBox.Location = new System.Drawing.Point(12, 134);
            this.FinalizationActionComboBox.Name = "FinalizationActionComboBox";
            this.FinalizationActionComboBox.Size = new System.Drawing.Size(324, 21);
            this.FinalizationActionComboBox.TabIndex = 7;
            // 
            // Closebutton1
            // 
            this.Closebutton1.Location = new System.Drawing.Point(473, 279);
            this.Closebutton1.Name = "Closebutton1";
            this.Closebutton1.Size = new System.Drawing.Size(75, 23);
            this.Closebutton1.TabIndex = 5;
            this.Closebutton1.Text = "Cancel";
            this.Closebutton1.UseVisualStyleBackColor = true;
            this.Closebutton1.Click += new System.EventHandler(this.Closebutton1_Click);
            // 
            // OKbutton1
            // 
            this.OKbutton1.Location = new System.Drawing.Point(392, 279);
            this.OKbutton1.Name = "OKbutton1";
            this.OKbutton1.Size = new System.Drawing.Size(75, 23);
            this.OKbutton1.TabIndex = 4;
            this.OKbutton1.Text = "OK";
            this.OKbutton1.UseVisualStyleBackColor = true;
            this.OKbutton1.Click += new System.EventHandler(this.OKbutton1_Click);
            // 
            // CancelButton1
            // 
            this.CancelButton1.Location = new System.Drawing.Point(103, 279);
            this.CancelButton1.Name = "CancelButton1";
            this.CancelButton1.Size = new System.Drawing.Size(205, 23);
            this.CancelButton1.TabIndex = 3;
            this.CancelButton1.Text = "Stop recording and remove file";
            this.CancelButton1.UseVisualStyleBackColor = true;
            this.CancelButton1.Click += new System.EventHandler(this.CancelButton1_Click);
            // 
            // StopButton1
            // 
            this.StopButton1.Location = new System.Drawing.Point(12, 279);
            this.StopButton1.Name = "StopButton1";
            this.StopButton1.Size = new System.Drawing.Size(85, 23);
            this.StopButton1.TabIndex = 2;
            this.StopButton1.Text = "Stop";
            this.StopButton1.UseVisualStyleBackColor = true;
            this.StopButton1.Click += new System.EventHandler(this.StopButton1_Click);
            // 
            // EnableStopAftercheckBox1
            // 
            this.EnableStopAftercheckBox1.AutoSize = true;
            this.EnableStopAftercheckBox1.Location = new System.Drawing.Point(19, 24);
            this.EnableStopAftercheckBox1.Name = "EnableStopAftercheckBox1";
            this.EnableStopAftercheckBox1.Size = new System.Drawing.Size(59, 17);
            this.EnableStopAftercheckBox1.TabIndex = 0;
            this.EnableStopAftercheckBox1.Text = "Enable";
            this.EnableStopAftercheckBox1.UseVisualStyleBackColor = true;
            this.EnableStopAftercheckBox1.CheckedChanged += new System.EventHandler(this.EnableStopAftercheckBox1_CheckedChanged);
            // 
            // EpgEventsComboBox1
            // 
            this.EpgEventsComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.EpgEventsComboBox1.FormattingEnabled = true;
            this.EpgEventsComboBox1.Location = new System.Drawing.Point(12, 80);
            this.EpgEventsComboBox1.Name = "EpgEventsComboBox1";
            this.EpgEventsComboBox1.Size = new System.Drawing.Size(508, 21);
            this.EpgEventsComboBox1.TabIndex = 6;
            this.EpgEventsComboBox1.SelectedIndexChanged += new System.EventHandler(this.EpgEventsComboBox1_SelectedIndexChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.StartTimeLabel1);
            this.groupBox1.Controls.Add(this.FileNameLabel1);
            this.groupBox1.Controls.Add(this.FileNameTextBox1);
            this.groupBox1.Location = new System.Drawing.Point(12, 8);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(536, 89);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // StartTimeLabel1
            // 
            this.StartTimeLabel1.AutoSize = true;
            this.StartTimeLabel1.Location = new System.Drawing.Point(28, 64);
            this.StartTimeLabel1.Name = "StartTimeLabel1";
            this.StartTimeLabel1.Size = new System.Drawing.Size(36, 13);
            this.StartTimeLabel1.TabIndex = 2;
            this.StartTimeLabel1.Text = "From :";
            // 
            // Durationlabel1
            // 
            this.Durationlabel1.AutoSize = true;
            this.Durationlabel1.Location = new System.Drawing.Point(232, 48);
            this.Durationlabel1.Name = "Durationlabel1";
            this.Durationlabel1.Size = new System.Drawing.Size(53, 13);
            this.Durationlabel1.TabIndex = 38;
            this.Durationlabel1.Text = "Duration :";
            // 
            // AndLabel2
            // 
            this.AndLabel2.AutoSize = true;
            this.AndLabel2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.AndLabel2.Location = new System.Drawing.Point(377, 49);
            this.AndLabel2.Name = "AndLabel2";
            this.AndLabel2.Size = new System.Drawing.Size(13, 13);
            this.AndLabel2.TabIndex = 4;
            this.AndLabel2.Text = "+";
            // 
            // DurationDaysTextBox1
            // 
            this.DurationDaysTextBox1.Location = new System.Drawing.Point(400, 45);
            this.DurationDaysTextBox1.Name = "DurationDaysTextBox1";
            this.DurationDaysTextBox1.Size = new System.Drawing.Size(29, 20);
            this.DurationDaysTextBox1.TabIndex = 5;
            this.DurationDaysTextBox1.TextChanged += new System.EventHandler(this.DurationDaysTextBox1_TextChanged);
            // 
            // DaysLabel2
            // 
            this.DaysLabel2.AutoSize = true;
            this.DaysLabel2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.DaysLabel2.Location = new System.Drawing.Point(435, 49);
            this.DaysLabel2.Name = "DaysLabel2";
            this.DaysLabel2.Size = new System.Drawing.Size(31, 13);
            this.DaysLabel2.TabIndex = 36;
            this.DaysLabel2.Text = "Days";
            // 
            // DurationTime
            // 
            this.DurationTime.CustomFormat = "HH:mm";
            this.DurationTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.DurationTime.Location = new System.Drawing.Point(291, 45);
            this.DurationTime.Name = "DurationTime";
            this.DurationTime.ShowUpDown = true;
            this.DurationTime.Size = new System.Drawing.Size(77, 20);
            this.DurationTime.TabIndex = 3;
            this.DurationTime.ValueChanged += new System.EventHandler(this.DurationTime_ValueChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.EpgEventlabel1);
            this.groupBox2.Controls.Add(this.EndClipTimelabel2);
            this.groupBox2.Controls.Add(this.EndDate);
            this.groupBox2.Controls.Add(this.EndTime);
            this.groupBox2.Controls.Add(this.EnableStopAftercheckBox1);
            this.groupBox2.Controls.Add(this.Durationlabel1);
            this.groupBox2.Controls.Add(this.EpgEventsComboBox1);
            this.groupBox2.Controls.Add(this.DurationTime);
            this.groupBox2.Controls.Add(this.AndLabel2);
            this.groupBox2.Controls.Add(this.DaysLabel2);
            this.groupBox2.Controls.Add(this.FinalizationActionLabel5);
            this.groupBox2.Controls.Add(this.FinalizationActionComboBox);
            this.groupBox2.Controls.Add(this.DurationDaysTextBox1);
            this.groupBox2.Location = new System.Drawing.Point(13, 103);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(535, 170);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Clip";
            // 
            // EpgEventlabel1
            // 
            this.EpgEventlabel1.AutoSize = true;
            this.EpgEventlabel1.Location = new System.Drawing.Point(9, 64);
            this.EpgEventlabel1.Name = "EpgEventlabel1";
            this.EpgEventlabel1.Size = new System.Drawing.Size(59, 13);
            this.EpgEventlabel1.TabIndex = 42;
            this.EpgEventlabel1.Text = "Stop after :";
            // 
            // EndClipTimelabel2
            // 
            this.EndClipTimelabel2.AutoSize = true;
            this.EndClipTimelabel2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.EndClipTimelabel2.Location = new System.Drawing.Point(205, 24);
            this.EndClipTimelabel2.Name = "EndClipTimelabel2";
            this.EndClipTimelabel2.Size = new System.Drawing.Size(80, 13);
            this.EndClipTimelabel2.TabIndex = 41;
            this.EndClipTimelabel2.Text = "End date/time :";
            // 
            // EndDate
            // 
            this.EndDate.Location = new System.Drawing.Point(291, 19);
            this.EndDate.Name = "EndDate";
            this.EndDate.Size = new System.Drawing.Size(137, 20);
            this.EndDate.TabIndex = 1;
            this.EndDate.ValueChanged += new System.EventHandler(this.EndDate_ValueChanged);
            // 
            // EndTime
            // 
            this.EndTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.EndTime.Location = new System.Drawing.Point(443, 19);
            this.EndTime.Name = "EndTime";
            this.EndTime.ShowUpDown = true;
            this.EndTime.Size = new System.Drawing.Size(77, 20);
            this.EndTime.TabIndex = 2;
            this.EndTime.ValueChanged += new System.EventHandler(this.EndDate_ValueChanged);
            // 
            // RecordClipParamsForm
            // 
            this.ClientSize = new System.Drawing.Size(559, 314);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.StopButton1);
            this.Controls.Add(this.CancelButton1);
            this.Controls.Add(this.OKbutton1);
            this.Controls.Add(this.Closebutton1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RecordClipParamsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Recording parameters";
            this.Shown += new System.EventHandler(this.RecordClipParamsForm_Shown);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label FileNameLabel1;
        private System.Windows.Forms.TextBox FileNameTextBox1;
        private System.Windows.Forms.Label FinalizationActionLabel5;
        private System.Windows.Forms.ComboBox FinalizationActionComboBox;
        private System.Windows.Forms.Button Closebutton1;
        private System.Windows.Forms.Button OKbutton1;
        private System.Windows.Forms.Button CancelButton1;
        private System.Windows.Forms.Button StopButton1;
        private System.Windows.Forms.CheckBox EnableStopAftercheckBox1;
        private System.Windows.Forms.ComboBox EpgEventsComboBox1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label Durationlabel1;
        private System.Windows.Forms.Label AndLabel2;
        private System.Windows.Forms.TextBox DurationDaysTextBox1;
        private System.Windows.Forms.Label DaysLabel2;
        private System.Windows.Forms.DateTimePicker DurationTime;
        private System.Windows.Forms.Label StartTimeLabel1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label EndClipTimelabel2;
        private System.Windows.Forms.DateTimePicker EndDate;
        private System.Windows.Forms.DateTimePicker EndTime;
        private System.Windows.Forms.Label EpgEventlabel1;
    }
}
