/*
 * Dialog for a single internet TV or radio stream channel. The constructor keeps the channel and
 * looks up its online-channel entry by bouquet name to decide whether the channel is custom. The
 * OK button is enabled only while the name and URL pass a simple check that runs on every edit of
 * either box.
 */
using System;
using System.Windows.Forms;

namespace ElmeVex
{
    /// <summary>
    /// dialog for change name or url for Internet TV stream
    /// </summary>
    public partial class InternetTvChannelPropertiesForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// True when no channel is given, no online entry exists for it, or that entry is marked
        /// custom.
        /// </summary>
        private bool m_bIsCustom = true;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox UrlTextBox2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox NameTextBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox SiteTextBox3;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox BitrateTextBox5;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox CountryTextBox4;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox DescriptionTextBox6;
        private System.Windows.Forms.Button OkButton1;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.RadioButton RadioRadioButton1;
        private System.Windows.Forms.RadioButton TvRadioButton1;
        private System.Windows.Forms.Button CancelButton1;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox ChNumberTextBox;
        private System.Windows.Forms.CheckBox AdultChannelCheckBox1;
        private System.Windows.Forms.CheckBox CanUpdateCheckBox1;
        private System.Windows.Forms.TextBox GenreTtextBox1;
        private System.Windows.Forms.Label label7;

        public InternetTvChannelPropertiesForm(ElmeVex.BetaTuner.MumudvbChannel channel)
        {
            // Reset before the lookup so a null channel leaves the dialog in custom mode.
            m_bIsCustom = true;

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            m_Channel = channel;
            if (m_Channel != null)
            {
                m_OnlineChannel = EPG.OnlineChannels.OnlineChannel.GetOnlineChannel(m_Channel.BouquetName, m_Channel);
                m_bIsCustom = (m_OnlineChannel == null || m_OnlineChannel.IsCustom);
            }
            ElmeVex.Utilities.LanguageUtility.TranslateWindow(this);
        }

        private void NameTextBox1_TextChanged(object sender, EventArgs e)
        {
            // Wired to both the name and URL boxes. Example: a name of "A " trims to one character
            // and keeps OK disabled, as does a URL without "www" unless the URL box is read-only.
            OkButton1.Enabled = (UrlTextBox2.ReadOnly || UrlTextBox2.Text.IndexOf("www") >= 0) &&
                                 NameTextBox1.Text.Trim().Length > 1;
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InternetTvChannelPropertiesForm));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.CanUpdateCheckBox1 = new System.Windows.Forms.CheckBox();
            this.AdultChannelCheckBox1 = new System.Windows.Forms.CheckBox();
            this.label13 = new System.Windows.Forms.Label();
            this.ChNumberTextBox = new System.Windows.Forms.TextBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.RadioRadioButton1 = new System.Windows.Forms.RadioButton();
            this.TvRadioButton1 = new System.Windows.Forms.RadioButton();
            this.UrlTextBox2 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.NameTextBox1 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.GenreTtextBox1 = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.DescriptionTextBox6 = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.BitrateTextBox5 = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.CountryTextBox4 = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.SiteTextBox3 = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.OkButton1 = new System.Windows.Forms.Button();
            this.CancelButton1 = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.CanUpdateCheckBox1);
            this.groupBox1.Controls.Add(this.AdultChannelCheckBox1);
            this.groupBox1.Controls.Add(this.label13);
            this.groupBox1.Controls.Add(this.ChNumberTextBox);
            this.groupBox1.Controls.Add(this.groupBox3);
            this.groupBox1.Controls.Add(this.UrlTextBox2);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.NameTextBox1);
            this.groupBox1.Controls.Add(this.label1);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // CanUpdateCheckBox1
            // 
            resources.ApplyResources(this.CanUpdateCheckBox1, "CanUpdateCheckBox1");
            this.CanUpdateCheckBox1.Name = "CanUpdateCheckBox1";
            this.CanUpdateCheckBox1.UseVisualStyleBackColor = true;
            // 
            // AdultChannelCheckBox1
            // 
            resources.ApplyResources(this.AdultChannelCheckBox1, "AdultChannelCheckBox1");
            this.AdultChannelCheckBox1.Name = "AdultChannelCheckBox1";
            this.AdultChannelCheckBox1.UseVisualStyleBackColor = true;
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // ChNumberTextBox
            // 
            resources.ApplyResources(this.ChNumberTextBox, "ChNumberTextBox");
            this.ChNumberTextBox.Name = "ChNumberTextBox";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.RadioRadioButton1);
            this.groupBox3.Controls.Add(this.TvRadioButton1);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // RadioRadioButton1
            // 
            resources.ApplyResources(this.RadioRadioButton1, "RadioRadioButton1");
            this.RadioRadioButton1.Name = "RadioRadioButton1";
            this.RadioRadioButton1.TabStop = true;
            this.RadioRadioButton1.UseVisualStyleBackColor = true;
            // 
            // TvRadioButton1
            // 
            resources.ApplyResources(this.TvRadioButton1, "TvRadioButton1");
            this.TvRadioButton1.Name = "TvRadioButton1";
            this.TvRadioButton1.TabStop = true;
            this.TvRadioButton1.UseVisualStyleBackColor = true;
            // 
            // UrlTextBox2
            // 
            resources.ApplyResources(this.UrlTextBox2, "UrlTextBox2");
            this.UrlTextBox2.Name = "UrlTextBox2";
            this.UrlTextBox2.TextChanged += new System.EventHandler(this.NameTextBox1_TextChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // NameTextBox1
            // 
            resources.ApplyResources(this.NameTextBox1, "NameTextBox1");
            this.NameTextBox1.Name = "NameTextBox1";
            this.NameTextBox1.TextChanged += new System.EventHandler(this.NameTextBox1_TextChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.GenreTtextBox1);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.DescriptionTextBox6);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.BitrateTextBox5);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.CountryTextBox4);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.SiteTextBox3);
            this.groupBox2.Controls.Add(this.label3);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // GenreTtextBox1
            // 
            resources.ApplyResources(this.GenreTtextBox1, "GenreTtextBox1");
            this.GenreTtextBox1.Name = "GenreTtextBox1";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // DescriptionTextBox6
            // 
            resources.ApplyResources(this.DescriptionTextBox6, "DescriptionTextBox6");
            this.DescriptionTextBox6.Name = "DescriptionTextBox6";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // BitrateTextBox5
            // 
            resources.ApplyResources(this.BitrateTextBox5, "BitrateTextBox5");
            this.BitrateTextBox5.Name = "BitrateTextBox5";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // CountryTextBox4
            // 
            resources.ApplyResources(this.CountryTextBox4, "CountryTextBox4");
            this.CountryTextBox4.Name = "CountryTextBox4";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // SiteTextBox3
            // 
            resources.ApplyResources(this.SiteTextBox3, "SiteTextBox3");
            this.SiteTextBox3.Name = "SiteTextBox3";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // OkButton1
            // 
            this.OkButton1.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.OkButton1, "OkButton1");
            this.OkButton1.Name = "OkButton1";
            this.OkButton1.UseVisualStyleBackColor = true;
            this.OkButton1.Click += new System.EventHandler(this.OkButton1_Click);
            // 
            // CancelButton1
            // 
            this.CancelButton1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.CancelButton1, "CancelButton1");
            this.CancelButton1.Name = "CancelButton1";
            this.CancelButton1.UseVisualStyleBackColor = true;
            // 
            // InternetTvChannelPropertiesForm
            // 
            this.AcceptButton = this.OkButton1;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CancelButton1;
            this.Controls.Add(this.CancelButton1);
            this.Controls.Add(this.OkButton1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InternetTvChannelPropertiesForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.InternetTvChannelPropertiesForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
