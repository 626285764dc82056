namespace ElmeVex.TvSources
{
    partial class SimpleDeviceListForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SimpleDeviceListForm));
            this.MainPanel = new System.Windows.Forms.GroupBox();
            this.SatPanel = new System.Windows.Forms.Panel();
            this.SatOptionsButton = new System.Windows.Forms.Button();
            this.LnbButton = new System.Windows.Forms.Button();
            this.SatelliteCheckBox = new System.Windows.Forms.CheckBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.CancelButton8 = new System.Windows.Forms.Button();
            this.OkButton11 = new System.Windows.Forms.Button();
            this.AdvancedButton1 = new System.Windows.Forms.Button();
            this.MainPanel.SuspendLayout();
            this.SatPanel.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // MainPanel
            // 
            this.MainPanel.Controls.Add(this.SatPanel);
            this.MainPanel.Controls.Add(this.panel2);
            resources.ApplyResources(this.MainPanel, "MainPanel");
            this.MainPanel.Name = "MainPanel";
            this.MainPanel.TabStop = false;
            // 
            // SatPanel
            // 
            this.SatPanel.Controls.Add(this.SatOptionsButton);
            this.SatPanel.Controls.Add(this.LnbButton);
            this.SatPanel.Controls.Add(this.SatelliteCheckBox);
            resources.ApplyResources(this.SatPanel, "SatPanel");
            this.SatPanel.Name = "SatPanel";
            // 
            // SatOptionsButton
            // 
            resources.ApplyResources(this.SatOptionsButton, "SatOptionsButton");
            this.SatOptionsButton.Name = "SatOptionsButton";
            this.SatOptionsButton.UseVisualStyleBackColor = true;
            // 
            // LnbButton
            // 
            resources.ApplyResources(this.LnbButton, "LnbButton");
            this.LnbButton.Name = "LnbButton";
            this.LnbButton.UseVisualStyleBackColor = true;
            // 
            // SatelliteCheckBox
            // 
            resources.ApplyResources(this.SatelliteCheckBox, "SatelliteCheckBox");
            this.SatelliteCheckBox.Name = "SatelliteCheckBox";
            this.SatelliteCheckBox.UseVisualStyleBackColor = true;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.button1);
            this.panel2.Controls.Add(this.button2);
            this.panel2.Controls.Add(this.checkBox1);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // button2
            // 
            resources.ApplyResources(this.button2, "button2");
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // checkBox1
            // 
            resources.ApplyResources(this.checkBox1, "checkBox1");
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // CancelButton8
            // 
            this.CancelButton8.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.CancelButton8, "CancelButton8");
            this.CancelButton8.Name = "CancelButton8";
            this.CancelButton8.UseVisualStyleBackColor = true;
            // 
            // OkButton11
            // 
            this.OkButton11.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.OkButton11, "OkButton11");
            this.OkButton11.Name = "OkButton11";
            this.OkButton11.UseVisualStyleBackColor = true;
            this.OkButton11.Click += new System.EventHandler(this.OkButton11_Click);
            // 
            // AdvancedButton1
            // 
            this.AdvancedButton1.DialogResult = System.Windows.Forms.DialogResult.Retry;
            resources.ApplyResources(this.AdvancedButton1, "AdvancedButton1");
            this.AdvancedButton1.Name = "AdvancedButton1";
            this.AdvancedButton1.UseVisualStyleBackColor = true;
            // 
            // SimpleDeviceListForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.AdvancedButton1);
            this.Controls.Add(this.OkButton11);
            this.Controls.Add(this.CancelButton8);
            this.Controls.Add(this.MainPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SimpleDeviceListForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.SimpleDeviceListForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SimpleDeviceListForm_FormClosing);
            this.MainPanel.ResumeLayout(false);
            this.SatPanel.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox MainPanel;
        private System.Windows.Forms.Button CancelButton8;
        private System.Windows.Forms.Button OkButton11;
        private System.Windows.Forms.Button AdvancedButton1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.Panel SatPanel;
        private System.Windows.Forms.Button SatOptionsButton;
        private System.Windows.Forms.Button LnbButton;
        private System.Windows.Forms.CheckBox SatelliteCheckBox;
    }
}
