namespace ElmeVex.CD.EPG
{
    partial class EpgScannerForm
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EpgScannerForm));
            this.StateGroupBox1 = new System.Windows.Forms.GroupBox();
            this.TotalInBaseCounterlabel3 = new System.Windows.Forms.Label();
            this.TotalReceivedCounterlabel4 = new System.Windows.Forms.Label();
            this.ProgressTrLabel = new System.Windows.Forms.Label();
            this.TimeLeftlabel7 = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.Elapsedlabel6 = new System.Windows.Forms.Label();
            this.TotalInBaselabel2 = new System.Windows.Forms.Label();
            this.LeftTimeLabel = new System.Windows.Forms.Label();
            this.TotalReceivedLabel1 = new System.Windows.Forms.Label();
            this.ElapsedTimeLabel = new System.Windows.Forms.Label();
            this.TransponderTextBox2 = new System.Windows.Forms.TextBox();
            this.StopButton2 = new System.Windows.Forms.Button();
            this.QuailityLabel2 = new System.Windows.Forms.Label();
            this.Levellabel1 = new System.Windows.Forms.Label();
            this.QualityProgressBar = new System.Windows.Forms.ProgressBar();
            this.LevelProgressBar = new System.Windows.Forms.ProgressBar();
            this.SourceGroupBox1 = new System.Windows.Forms.GroupBox();
            this.SignalTimer = new System.Windows.Forms.Timer(this.components);
            this.StateGroupBox1.SuspendLayout();
            this.SourceGroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // StateGroupBox1
            // 
            this.StateGroupBox1.Controls.Add(this.TotalInBaseCounterlabel3);
            this.StateGroupBox1.Controls.Add(this.TotalReceivedCounterlabel4);
            this.StateGroupBox1.Controls.Add(this.ProgressTrLabel);
            this.StateGroupBox1.Controls.Add(this.TimeLeftlabel7);
            this.StateGroupBox1.Controls.Add(this.progressBar1);
            this.StateGroupBox1.Controls.Add(this.Elapsedlabel6);
            this.StateGroupBox1.Controls.Add(this.TotalInBaselabel2);
            this.StateGroupBox1.Controls.Add(this.LeftTimeLabel);
            this.StateGroupBox1.Controls.Add(this.TotalReceivedLabel1);
            this.StateGroupBox1.Controls.Add(this.ElapsedTimeLabel);
            resources.ApplyResources(this.StateGroupBox1, "StateGroupBox1");
            this.StateGroupBox1.Name = "StateGroupBox1";
            this.StateGroupBox1.TabStop = false;
            // 
            // TotalInBaseCounterlabel3
            // 
            resources.ApplyResources(this.TotalInBaseCounterlabel3, "TotalInBaseCounterlabel3");
            this.TotalInBaseCounterlabel3.Name = "TotalInBaseCounterlabel3";
            // 
            // TotalReceivedCounterlabel4
            // 
            resources.ApplyResources(this.TotalReceivedCounterlabel4, "TotalReceivedCounterlabel4");
            this.TotalReceivedCounterlabel4.Name = "TotalReceivedCounterlabel4";
            // 
            // ProgressTrLabel
            // 
            resources.ApplyResources(this.ProgressTrLabel, "ProgressTrLabel");
            this.ProgressTrLabel.Name = "ProgressTrLabel";
            // 
            // TimeLeftlabel7
            // 
            resources.ApplyResources(this.TimeLeftlabel7, "TimeLeftlabel7");
            this.TimeLeftlabel7.Name = "TimeLeftlabel7";
            // 
            // progressBar1
            // 
            resources.ApplyResources(this.progressBar1, "progressBar1");
            this.progressBar1.Name = "progressBar1";
            // 
            // Elapsedlabel6
            // 
            resources.ApplyResources(this.Elapsedlabel6, "Elapsedlabel6");
            this.Elapsedlabel6.Name = "Elapsedlabel6";
            // 
            // TotalInBaselabel2
            // 
            resources.ApplyResources(this.TotalInBaselabel2, "TotalInBaselabel2");
            this.TotalInBaselabel2.Name = "TotalInBaselabel2";
            // 
            // LeftTimeLabel
            // 
            resources.ApplyResources(this.LeftTimeLabel, "LeftTimeLabel");
            this.LeftTimeLabel.Name = "LeftTimeLabel";
            // 
            // TotalReceivedLabel1
            // 
            resources.ApplyResources(this.TotalReceivedLabel1, "TotalReceivedLabel1");
            this.TotalReceivedLabel1.Name = "TotalReceivedLabel1";
            // 
            // ElapsedTimeLabel
            // 
            resources.ApplyResources(this.ElapsedTimeLabel, "ElapsedTimeLabel");
            this.ElapsedTimeLabel.Name = "ElapsedTimeLabel";
            // 
            // TransponderTextBox2
            // 
            resources.ApplyResources(this.TransponderTextBox2, "TransponderTextBox2");
            this.TransponderTextBox2.Name = "TransponderTextBox2";
            this.TransponderTextBox2.ReadOnly = true;
            this.TransponderTextBox2.TabStop = false;
            // 
            // StopButton2
            // 
            this.StopButton2.DialogResult = System.Windows.Forms.DialogResult.Abort;
            resources.ApplyResources(this.StopButton2, "StopButton2");
            this.StopButton2.Name = "StopButton2";
            this.StopButton2.UseVisualStyleBackColor = true;
            // 
            // QuailityLabel2
            // 
            resources.ApplyResources(this.QuailityLabel2, "QuailityLabel2");
            this.QuailityLabel2.Name = "QuailityLabel2";
            // 
            // Levellabel1
            // 
            resources.ApplyResources(this.Levellabel1, "Levellabel1");
            this.Levellabel1.Name = "Levellabel1";
            // 
            // QualityProgressBar
            // 
            resources.ApplyResources(this.QualityProgressBar, "QualityProgressBar");
            this.QualityProgressBar.Name = "QualityProgressBar";
            // 
            // LevelProgressBar
            // 
            resources.ApplyResources(this.LevelProgressBar, "LevelProgressBar");
            this.LevelProgressBar.Name = "LevelProgressBar";
            // 
            // SourceGroupBox1
            // 
            this.SourceGroupBox1.Controls.Add(this.LevelProgressBar);
            this.SourceGroupBox1.Controls.Add(this.QualityProgressBar);
            this.SourceGroupBox1.Controls.Add(this.QuailityLabel2);
            this.SourceGroupBox1.Controls.Add(this.Levellabel1);
            this.SourceGroupBox1.Controls.Add(this.TransponderTextBox2);
            resources.ApplyResources(this.SourceGroupBox1, "SourceGroupBox1");
            this.SourceGroupBox1.Name = "SourceGroupBox1";
            this.SourceGroupBox1.TabStop = false;
            // 
            // SignalTimer
            // 
            this.SignalTimer.Interval = 250;
            this.SignalTimer.Tick += new System.EventHandler(this.SignalTimer_Tick);
            // 
            // EpgScannerForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.SourceGroupBox1);
            this.Controls.Add(this.StopButton2);
            this.Controls.Add(this.StateGroupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EpgScannerForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Shown += new System.EventHandler(this.EpgScannerForm_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EpgScannerForm_FormClosing);
            this.StateGroupBox1.ResumeLayout(false);
            this.StateGroupBox1.PerformLayout();
            this.SourceGroupBox1.ResumeLayout(false);
            this.SourceGroupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox StateGroupBox1;
        private System.Windows.Forms.TextBox TransponderTextBox2;
        private System.Windows.Forms.Label TotalInBaselabel2;
        private System.Windows.Forms.Label TotalReceivedLabel1;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Button StopButton2;
        private System.Windows.Forms.Label TimeLeftlabel7;
        private System.Windows.Forms.Label Elapsedlabel6;
        private System.Windows.Forms.Label ProgressTrLabel;
        private System.Windows.Forms.Label QuailityLabel2;
        private System.Windows.Forms.Label Levellabel1;
        private System.Windows.Forms.ProgressBar QualityProgressBar;
        private System.Windows.Forms.ProgressBar LevelProgressBar;
        private System.Windows.Forms.Label LeftTimeLabel;
        private System.Windows.Forms.Label ElapsedTimeLabel;
        private System.Windows.Forms.Label TotalInBaseCounterlabel3;
        private System.Windows.Forms.Label TotalReceivedCounterlabel4;
        private System.Windows.Forms.GroupBox SourceGroupBox1;
        private System.Windows.Forms.Timer SignalTimer;
    }
}
