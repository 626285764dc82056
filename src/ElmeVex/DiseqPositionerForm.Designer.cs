using System;

namespace ElmeVex
{
    partial class DiseqPositionerForm
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button StoreButton;
        private System.Windows.Forms.Button GotoButton;
        private System.Windows.Forms.Button WestButton;
        private System.Windows.Forms.Button StopButton;
        private System.Windows.Forms.Button EastButton;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button WestLimitButton;
        private System.Windows.Forms.Button ResetLimitButton;
        private System.Windows.Forms.Button EastLimitButton;
        private System.Windows.Forms.Button OkButton;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ProgressBar QualityProgressBar;
        private System.Windows.Forms.ProgressBar LevelProgressBar;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox TransponderListComboBox;
        private System.Windows.Forms.ComboBox SatelliteComboBox;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Button UsalsButton1;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.RadioButton LevelATradioButton1;
        private System.Windows.Forms.RadioButton QualityATradioButton1;
        private System.Windows.Forms.ProgressBar ATprogressBar1;
        private System.Windows.Forms.Button StartATbutton1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown ATStepsnumericUpDown1;
        private System.Windows.Forms.NumericUpDown PositionNumericUpDown1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DiseqPositionerForm));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.PositionNumericUpDown1 = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.WestButton = new System.Windows.Forms.Button();
            this.StopButton = new System.Windows.Forms.Button();
            this.EastButton = new System.Windows.Forms.Button();
            this.StoreButton = new System.Windows.Forms.Button();
            this.GotoButton = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.WestLimitButton = new System.Windows.Forms.Button();
            this.ResetLimitButton = new System.Windows.Forms.Button();
            this.EastLimitButton = new System.Windows.Forms.Button();
            this.OkButton = new System.Windows.Forms.Button();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.TransponderListComboBox = new System.Windows.Forms.ComboBox();
            this.SatelliteComboBox = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.QualityProgressBar = new System.Windows.Forms.ProgressBar();
            this.LevelProgressBar = new System.Windows.Forms.ProgressBar();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.UsalsButton1 = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.ATStepsnumericUpDown1 = new System.Windows.Forms.NumericUpDown();
            this.ATprogressBar1 = new System.Windows.Forms.ProgressBar();
            this.StartATbutton1 = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.QualityATradioButton1 = new System.Windows.Forms.RadioButton();
            this.LevelATradioButton1 = new System.Windows.Forms.RadioButton();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PositionNumericUpDown1)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ATStepsnumericUpDown1)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.PositionNumericUpDown1);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.WestButton);
            this.groupBox1.Controls.Add(this.StopButton);
            this.groupBox1.Controls.Add(this.EastButton);
            this.groupBox1.Controls.Add(this.StoreButton);
            this.groupBox1.Controls.Add(this.GotoButton);
            resources.ApplyResources(this.groupBox1, ConstantStrings.GetTextAt906Len18());
            this.groupBox1.Name = ConstantStrings.GetTextAt906Len18();
            this.groupBox1.TabStop = false;
            // 
            // PositionNumericUpDown1
            // 
            resources.ApplyResources(this.PositionNumericUpDown1, ConstantStrings.GetTextAt634Len44());
            this.PositionNumericUpDown1.Name = ConstantStrings.GetTextAt634Len44();
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, ConstantStrings.GetTextAt506Len12());
            this.label2.Name = ConstantStrings.GetTextAt506Len12();
            // 
            // WestButton
            // 
            resources.ApplyResources(this.WestButton, ConstantStrings.GetTextAt230Len20());
            this.WestButton.Name = ConstantStrings.GetTextAt230Len20();
            this.WestButton.UseVisualStyleBackColor = true;
            this.WestButton.Click += new System.EventHandler(this.WestButton_Click);
            // 
            // StopButton
            // 
            resources.ApplyResources(this.StopButton, ConstantStrings.GetTextAt108Len20());
            this.StopButton.Name = ConstantStrings.GetTextAt108Len20();
            this.StopButton.UseVisualStyleBackColor = true;
            this.StopButton.Click += new System.EventHandler(this.StopButton_Click);
            // 
            // EastButton
            // 
            resources.ApplyResources(this.EastButton, ConstantStrings.GetTextAt886Len20());
            this.EastButton.Name = ConstantStrings.GetTextAt886Len20();
            this.EastButton.UseVisualStyleBackColor = true;
            this.EastButton.Click += new System.EventHandler(this.EastButton_Click);
            // 
            // StoreButton
            // 
            resources.ApplyResources(this.StoreButton, ConstantStrings.GetTextAt566Len22());
            this.StoreButton.Name = ConstantStrings.GetTextAt566Len22();
            this.StoreButton.UseVisualStyleBackColor = true;
            this.StoreButton.Click += new System.EventHandler(this.StoreButton_Click);
            // 
            // GotoButton
            // 
            resources.ApplyResources(this.GotoButton, ConstantStrings.GetTextAt432Len20());
            this.GotoButton.Name = ConstantStrings.GetTextAt432Len20();
            this.GotoButton.UseVisualStyleBackColor = true;
            this.GotoButton.Click += new System.EventHandler(this.GotoButton_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.WestLimitButton);
            this.groupBox2.Controls.Add(this.ResetLimitButton);
            this.groupBox2.Controls.Add(this.EastLimitButton);
            resources.ApplyResources(this.groupBox2, ConstantStrings.GetTextAt172Len18());
            this.groupBox2.Name = ConstantStrings.GetTextAt172Len18();
            this.groupBox2.TabStop = false;
            // 
            // WestLimitButton
            // 
            resources.ApplyResources(this.WestLimitButton, ConstantStrings.GetTextAt78Len30());
            this.WestLimitButton.Name = ConstantStrings.GetTextAt78Len30();
            this.WestLimitButton.UseVisualStyleBackColor = true;
            this.WestLimitButton.Click += new System.EventHandler(this.WestLimitButton_Click);
            // 
            // ResetLimitButton
            // 
            resources.ApplyResources(this.ResetLimitButton, ConstantStrings.GetTextAt738Len32());
            this.ResetLimitButton.Name = ConstantStrings.GetTextAt738Len32();
            this.ResetLimitButton.UseVisualStyleBackColor = true;
            this.ResetLimitButton.Click += new System.EventHandler(this.ResetLimitButton_Click);
            // 
            // EastLimitButton
            // 
            resources.ApplyResources(this.EastLimitButton, ConstantStrings.GetTextAt402Len30());
            this.EastLimitButton.Name = ConstantStrings.GetTextAt402Len30();
            this.EastLimitButton.UseVisualStyleBackColor = true;
            this.EastLimitButton.Click += new System.EventHandler(this.EastLimitButton_Click);
            // 
            // OkButton
            // 
            this.OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.OkButton, ConstantStrings.GetTextAt924Len16());
            this.OkButton.Name = ConstantStrings.GetTextAt924Len16();
            this.OkButton.UseVisualStyleBackColor = true;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.label5);
            this.groupBox4.Controls.Add(this.label4);
            this.groupBox4.Controls.Add(this.TransponderListComboBox);
            this.groupBox4.Controls.Add(this.SatelliteComboBox);
            this.groupBox4.Controls.Add(this.label7);
            this.groupBox4.Controls.Add(this.label6);
            this.groupBox4.Controls.Add(this.QualityProgressBar);
            this.groupBox4.Controls.Add(this.LevelProgressBar);
            resources.ApplyResources(this.groupBox4, ConstantStrings.GetTextAt128Len18());
            this.groupBox4.Name = ConstantStrings.GetTextAt128Len18();
            this.groupBox4.TabStop = false;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, ConstantStrings.GetTextAt970Len12());
            this.label5.Name = ConstantStrings.GetTextAt970Len12();
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, ConstantStrings.GetTextAt874Len12());
            this.label4.Name = ConstantStrings.GetTextAt874Len12();
            // 
            // TransponderListComboBox
            // 
            this.TransponderListComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.TransponderListComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.TransponderListComboBox, ConstantStrings.GetTextAt588Len46());
            this.TransponderListComboBox.Name = ConstantStrings.GetTextAt588Len46();
            this.TransponderListComboBox.SelectedIndexChanged += new System.EventHandler(this.TransponderListComboBox_SelectedIndexChanged);
            // 
            // SatelliteComboBox
            // 
            this.SatelliteComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.SatelliteComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.SatelliteComboBox, ConstantStrings.GetTextAt278Len34());
            this.SatelliteComboBox.Name = ConstantStrings.GetTextAt278Len34();
            this.SatelliteComboBox.SelectedIndexChanged += new System.EventHandler(this.SatelliteComboBox_SelectedIndexChanged);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, ConstantStrings.GetTextAt0Len12());
            this.label7.Name = ConstantStrings.GetTextAt0Len12();
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, ConstantStrings.GetTextAt802Len12());
            this.label6.Name = ConstantStrings.GetTextAt802Len12();
            // 
            // QualityProgressBar
            // 
            resources.ApplyResources(this.QualityProgressBar, ConstantStrings.GetTextAt530Len36());
            this.QualityProgressBar.Name = ConstantStrings.GetTextAt530Len36();
            // 
            // LevelProgressBar
            // 
            resources.ApplyResources(this.LevelProgressBar, ConstantStrings.GetTextAt350Len32());
            this.LevelProgressBar.Name = ConstantStrings.GetTextAt350Len32();
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 500;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // UsalsButton1
            // 
            resources.ApplyResources(this.UsalsButton1, ConstantStrings.GetTextAt1020Len24());
            this.UsalsButton1.Name = ConstantStrings.GetTextAt1020Len24();
            this.UsalsButton1.UseVisualStyleBackColor = true;
            this.UsalsButton1.Click += new System.EventHandler(this.UsalsButton1_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.ATStepsnumericUpDown1);
            this.groupBox3.Controls.Add(this.ATprogressBar1);
            this.groupBox3.Controls.Add(this.StartATbutton1);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Controls.Add(this.QualityATradioButton1);
            this.groupBox3.Controls.Add(this.LevelATradioButton1);
            resources.ApplyResources(this.groupBox3, ConstantStrings.GetTextAt482Len18());
            this.groupBox3.Name = ConstantStrings.GetTextAt482Len18();
            this.groupBox3.TabStop = false;
            // 
            // ATStepsnumericUpDown1
            // 
            resources.ApplyResources(this.ATStepsnumericUpDown1, ConstantStrings.GetTextAt678Len42());
            this.ATStepsnumericUpDown1.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.ATStepsnumericUpDown1.Name = ConstantStrings.GetTextAt678Len42();
            this.ATStepsnumericUpDown1.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            // 
            // ATprogressBar1
            // 
            resources.ApplyResources(this.ATprogressBar1, ConstantStrings.GetTextAt250Len28());
            this.ATprogressBar1.Name = ConstantStrings.GetTextAt250Len28();
            // 
            // StartATbutton1
            // 
            resources.ApplyResources(this.StartATbutton1, ConstantStrings.GetTextAt12Len28());
            this.StartATbutton1.Name = ConstantStrings.GetTextAt12Len28();
            this.StartATbutton1.UseVisualStyleBackColor = true;
            this.StartATbutton1.Click += new System.EventHandler(this.StartATbutton1_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, ConstantStrings.GetTextAt156Len12());
            this.label1.Name = ConstantStrings.GetTextAt156Len12();
            // 
            // QualityATradioButton1
            // 
            resources.ApplyResources(this.QualityATradioButton1, ConstantStrings.GetTextAt814Len42());
            this.QualityATradioButton1.Name = ConstantStrings.GetTextAt814Len42();
            this.QualityATradioButton1.UseVisualStyleBackColor = true;
            // 
            // LevelATradioButton1
            // 
            resources.ApplyResources(this.LevelATradioButton1, ConstantStrings.GetTextAt312Len38());
            this.LevelATradioButton1.Checked = true;
            this.LevelATradioButton1.Name = ConstantStrings.GetTextAt312Len38();
            this.LevelATradioButton1.TabStop = true;
            this.LevelATradioButton1.UseVisualStyleBackColor = true;
            // 
            // DiseqPositionerForm
            // 
            resources.ApplyResources(this, ConstantStrings.GetTextAt146Len10());
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.UsalsButton1);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.OkButton);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = ConstantStrings.GetTextAt982Len38();
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Shown += new System.EventHandler(this.DiseqPositionerForm_Shown);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PositionNumericUpDown1)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ATStepsnumericUpDown1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
