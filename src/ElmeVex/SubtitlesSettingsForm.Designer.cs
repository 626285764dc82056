namespace ElmeVex
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class SubtitlesSettingsForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SubtitlesSettingsForm));
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.HDRectLabel1 = new System.Windows.Forms.Label();
            this.SdHeighttextBox4 = new System.Windows.Forms.TextBox();
            this.SdWidthtextBox3 = new System.Windows.Forms.TextBox();
            this.SdLeftTextBox2 = new System.Windows.Forms.TextBox();
            this.SdToptextBox1 = new System.Windows.Forms.TextBox();
            this.SDbutton1 = new System.Windows.Forms.Button();
            this.HDgroupBox3 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.HdHeighttextBox1 = new System.Windows.Forms.TextBox();
            this.HdWidthtextBox2 = new System.Windows.Forms.TextBox();
            this.HdLefttextBox3 = new System.Windows.Forms.TextBox();
            this.HdToptextBox4 = new System.Windows.Forms.TextBox();
            this.HDbutton1 = new System.Windows.Forms.Button();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.fontDialog1 = new System.Windows.Forms.FontDialog();
            this.PreviewLabel = new System.Windows.Forms.Label();
            this.OKButton1 = new System.Windows.Forms.Button();
            this.Cancelbutton1 = new System.Windows.Forms.Button();
            this.BackColorButton = new System.Windows.Forms.Button();
            this.ColorButton = new System.Windows.Forms.Button();
            this.Colorlabel2 = new System.Windows.Forms.Label();
            this.BackColorLabel2 = new System.Windows.Forms.Label();
            this.groupBox2.SuspendLayout();
            this.HDgroupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.HDRectLabel1);
            this.groupBox2.Controls.Add(this.SdHeighttextBox4);
            this.groupBox2.Controls.Add(this.SdWidthtextBox3);
            this.groupBox2.Controls.Add(this.SdLeftTextBox2);
            this.groupBox2.Controls.Add(this.SdToptextBox1);
            this.groupBox2.Controls.Add(this.SDbutton1);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            this.groupBox2.Enter += new System.EventHandler(this.SDgroupBox2_Enter);
            // 
            // HDRectLabel1
            // 
            resources.ApplyResources(this.HDRectLabel1, "HDRectLabel1");
            this.HDRectLabel1.Name = "HDRectLabel1";
            // 
            // SdHeighttextBox4
            // 
            resources.ApplyResources(this.SdHeighttextBox4, "SdHeighttextBox4");
            this.SdHeighttextBox4.Name = "SdHeighttextBox4";
            this.SdHeighttextBox4.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // SdWidthtextBox3
            // 
            resources.ApplyResources(this.SdWidthtextBox3, "SdWidthtextBox3");
            this.SdWidthtextBox3.Name = "SdWidthtextBox3";
            this.SdWidthtextBox3.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // SdLeftTextBox2
            // 
            resources.ApplyResources(this.SdLeftTextBox2, "SdLeftTextBox2");
            this.SdLeftTextBox2.Name = "SdLeftTextBox2";
            this.SdLeftTextBox2.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // SdToptextBox1
            // 
            resources.ApplyResources(this.SdToptextBox1, "SdToptextBox1");
            this.SdToptextBox1.Name = "SdToptextBox1";
            this.SdToptextBox1.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // SDbutton1
            // 
            resources.ApplyResources(this.SDbutton1, "SDbutton1");
            this.SDbutton1.Name = "SDbutton1";
            this.SDbutton1.UseVisualStyleBackColor = true;
            this.SDbutton1.Click += new System.EventHandler(this.fontButton_Click);
            // 
            // HDgroupBox3
            // 
            this.HDgroupBox3.Controls.Add(this.label1);
            this.HDgroupBox3.Controls.Add(this.HdHeighttextBox1);
            this.HDgroupBox3.Controls.Add(this.HdWidthtextBox2);
            this.HDgroupBox3.Controls.Add(this.HdLefttextBox3);
            this.HDgroupBox3.Controls.Add(this.HdToptextBox4);
            this.HDgroupBox3.Controls.Add(this.HDbutton1);
            resources.ApplyResources(this.HDgroupBox3, "HDgroupBox3");
            this.HDgroupBox3.Name = "HDgroupBox3";
            this.HDgroupBox3.TabStop = false;
            this.HDgroupBox3.Enter += new System.EventHandler(this.HDgroupBox3_Enter);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // HdHeighttextBox1
            // 
            resources.ApplyResources(this.HdHeighttextBox1, "HdHeighttextBox1");
            this.HdHeighttextBox1.Name = "HdHeighttextBox1";
            this.HdHeighttextBox1.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // HdWidthtextBox2
            // 
            resources.ApplyResources(this.HdWidthtextBox2, "HdWidthtextBox2");
            this.HdWidthtextBox2.Name = "HdWidthtextBox2";
            this.HdWidthtextBox2.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // HdLefttextBox3
            // 
            resources.ApplyResources(this.HdLefttextBox3, "HdLefttextBox3");
            this.HdLefttextBox3.Name = "HdLefttextBox3";
            this.HdLefttextBox3.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // HdToptextBox4
            // 
            resources.ApplyResources(this.HdToptextBox4, "HdToptextBox4");
            this.HdToptextBox4.Name = "HdToptextBox4";
            this.HdToptextBox4.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // HDbutton1
            // 
            resources.ApplyResources(this.HDbutton1, "HDbutton1");
            this.HDbutton1.Name = "HDbutton1";
            this.HDbutton1.UseVisualStyleBackColor = true;
            this.HDbutton1.Click += new System.EventHandler(this.fontButton_Click);
            // 
            // PreviewLabel
            // 
            this.PreviewLabel.BackColor = System.Drawing.SystemColors.WindowText;
            this.PreviewLabel.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            resources.ApplyResources(this.PreviewLabel, "PreviewLabel");
            this.PreviewLabel.Name = "PreviewLabel";
            this.PreviewLabel.Paint += new PaintEventHandler(this.PreviewLabel_Paint);
            // 
            // OKButton1
            // 
            this.OKButton1.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.OKButton1, "OKButton1");
            this.OKButton1.Name = "OKButton1";
            this.OKButton1.UseVisualStyleBackColor = true;
            this.OKButton1.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // Cancelbutton1
            // 
            this.Cancelbutton1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.Cancelbutton1, "Cancelbutton1");
            this.Cancelbutton1.Name = "Cancelbutton1";
            this.Cancelbutton1.UseVisualStyleBackColor = true;
            // 
            // BackColorButton
            // 
            this.BackColorButton.BackColor = System.Drawing.SystemColors.ActiveCaption;
            resources.ApplyResources(this.BackColorButton, "BackColorButton");
            this.BackColorButton.Name = "BackColorButton";
            this.BackColorButton.UseVisualStyleBackColor = false;
            this.BackColorButton.Click += new System.EventHandler(this.ColorButton_Click);
            // 
            // ColorButton
            // 
            this.ColorButton.BackColor = System.Drawing.SystemColors.ActiveCaption;
            resources.ApplyResources(this.ColorButton, "ColorButton");
            this.ColorButton.Name = "ColorButton";
            this.ColorButton.UseVisualStyleBackColor = false;
            this.ColorButton.Click += new System.EventHandler(this.ColorButton_Click);
            // 
            // Colorlabel2
            // 
            resources.ApplyResources(this.Colorlabel2, "Colorlabel2");
            this.Colorlabel2.Name = "Colorlabel2";
            // 
            // BackColorLabel2
            // 
            resources.ApplyResources(this.BackColorLabel2, "BackColorLabel2");
            this.BackColorLabel2.Name = "BackColorLabel2";
            // 
            // SubtitlesSettings
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.BackColorLabel2);
            this.Controls.Add(this.Colorlabel2);
            this.Controls.Add(this.BackColorButton);
            this.Controls.Add(this.ColorButton);
            this.Controls.Add(this.Cancelbutton1);
            this.Controls.Add(this.OKButton1);
            this.Controls.Add(this.PreviewLabel);
            this.Controls.Add(this.HDgroupBox3);
            this.Controls.Add(this.groupBox2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SubtitlesSettings";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Shown += new System.EventHandler(this.SubtitlesSettings_Shown);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.HDgroupBox3.ResumeLayout(false);
            this.HDgroupBox3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        private GroupBox groupBox2;
        private GroupBox HDgroupBox3;
        private ColorDialog colorDialog1;
        private Button SDbutton1;
        private Button HDbutton1;
        private FontDialog fontDialog1;
        private Label HDRectLabel1;
        private TextBox SdHeighttextBox4;
        private TextBox SdWidthtextBox3;
        private TextBox SdLeftTextBox2;
        private TextBox SdToptextBox1;
        private Label label1;
        private TextBox HdHeighttextBox1;
        private TextBox HdWidthtextBox2;
        private TextBox HdLefttextBox3;
        private TextBox HdToptextBox4;
        private Label PreviewLabel;
        private Button OKButton1;
        private Button Cancelbutton1;
        private Button BackColorButton;
        private Button ColorButton;
        private Label Colorlabel2;
        private Label BackColorLabel2;
        private bool m_HDMode = true;
        private bool set_parameters_mode = false;

    }
}
