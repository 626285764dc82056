/*
 * Edits two settings of an InternetTv object, a maximum bandwidth and a cache buffer size, in a
 * fixed-size modal dialog. The constructor builds the controls, stores the object and applies
 * language strings. The Shown handler then copies the object's values into the text boxes, and the
 * OK handler parses them back into its fields. The cache buffer is shown in thousands and stored
 * in units, so loading divides by 1000 and saving multiplies by 1000. The proxy button opens a
 * separate proxy settings dialog owned by this form, independent of the InternetTv object.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Media;

namespace ElmeVex
{
	public partial class InternetTVForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label MaximumBandwidthLabel1;
		private System.Windows.Forms.Label MSlabel1;
		private System.Windows.Forms.TextBox CacheBufferTextBox1;
		private System.Windows.Forms.Label CacheBufferlabel1;
		private System.Windows.Forms.TextBox MaximumBandwidth;
		private System.Windows.Forms.Label ZeroForlabel1;
		private System.Windows.Forms.Label BPSlabel1;
		private System.Windows.Forms.Button ProxyButton;
		private System.Windows.Forms.Button OKbutton1;
		private System.Windows.Forms.Button CancelButton2;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public InternetTVForm(ProgDtvRtspSourceNet.InternetTv itv)
		{
			//
			// Required for Windows Form Designer support
			//
			components = null;
			InitializeComponent();
			// m_ITV is set after InitializeComponent but is first read in the Shown handler, so
			// the text boxes are filled only once the form is displayed.
			m_ITV = itv;
			Program.SmartStrings.ApplyLanguageOnForm(this);
		}

		private void InternetTVForm_Shown(object sender, System.EventArgs e)
		{
			// Without an InternetTv object, the fields and OK are disabled, leaving only Cancel
			// and the proxy settings.
			if (m_ITV == null)
			{
				MaximumBandwidth.Enabled = false;
				CacheBufferTextBox1.Enabled = false;
				OKbutton1.Enabled = false;
			}
			else
			{
				MaximumBandwidth.Text = m_ITV.m_MaximumBandwidthBps.ToString();
				// The field shows the stored size divided by 1000, truncated: 5999 shows as 5 and
				// is saved back as 5000.
				CacheBufferTextBox1.Text = (m_ITV.m_CacheBufferSize / 1000).ToString();
			}
		}

		private void ProxyButton_Click(object sender, System.EventArgs e)
		{
			ProxySettingsForm psf = new ProxySettingsForm();
			// Shown modally with this form as owner; its dialog result is not read here.
			psf.ShowDialog(this);
		}

		private void OkButton_Click(object sender, System.EventArgs e)
		{
			if (m_ITV != null)
			{
				m_ITV.m_MaximumBandwidthBps = Utils.ParseInt(MaximumBandwidth.Text);
				// This reverses the display scaling, so entering 3 stores 3000.
				m_ITV.m_CacheBufferSize = Utils.ParseInt(CacheBufferTextBox1.Text) * 1000;
				// The result is read from m_ITV after the assignments above.
				if (!m_ITV.LastTaskSucceeded())
				{
					if (m_ITV.m_LastTaskName == ProgDtvRtspSourceNet.TaskName.SetInternetTv)
					{
						SystemSounds.Beep.Play();
						// When the last task was SetInternetTv and it failed, the dialog beeps and stays open
						// instead of closing with OK.
						this.DialogResult = DialogResult.None;
					}
				}
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// The constructor sets components to null and InitializeComponent never assigns
				// it, so this branch is skipped and only the base disposal runs.
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		/// <summary>
		/// OKbutton1 and CancelButton2 carry DialogResult values, so either click closes the modal
		/// dialog unless a handler resets DialogResult first.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InternetTVForm));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.ZeroForlabel1 = new System.Windows.Forms.Label();
			this.BPSlabel1 = new System.Windows.Forms.Label();
			this.MaximumBandwidth = new System.Windows.Forms.TextBox();
			this.MaximumBandwidthLabel1 = new System.Windows.Forms.Label();
			this.MSlabel1 = new System.Windows.Forms.Label();
			this.CacheBufferTextBox1 = new System.Windows.Forms.TextBox();
			this.CacheBufferlabel1 = new System.Windows.Forms.Label();
			this.ProxyButton = new System.Windows.Forms.Button();
			this.OKbutton1 = new System.Windows.Forms.Button();
			this.CancelButton2 = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.ZeroForlabel1);
			this.groupBox1.Controls.Add(this.BPSlabel1);
			this.groupBox1.Controls.Add(this.MaximumBandwidth);
			this.groupBox1.Controls.Add(this.MaximumBandwidthLabel1);
			this.groupBox1.Controls.Add(this.MSlabel1);
			this.groupBox1.Controls.Add(this.CacheBufferTextBox1);
			this.groupBox1.Controls.Add(this.CacheBufferlabel1);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// ZeroForlabel1
			// 
			resources.ApplyResources(this.ZeroForlabel1, "ZeroForlabel1");
			this.ZeroForlabel1.Name = "ZeroForlabel1";
			// 
			// BPSlabel1
			// 
			resources.ApplyResources(this.BPSlabel1, "BPSlabel1");
			this.BPSlabel1.Name = "BPSlabel1";
			// 
			// MaximumBandwidth
			// 
			resources.ApplyResources(this.MaximumBandwidth, "MaximumBandwidth");
			this.MaximumBandwidth.Name = "MaximumBandwidth";
			// 
			// MaximumBandwidthLabel1
			// 
			resources.ApplyResources(this.MaximumBandwidthLabel1, "MaximumBandwidthLabel1");
			this.MaximumBandwidthLabel1.Name = "MaximumBandwidthLabel1";
			// 
			// MSlabel1
			// 
			resources.ApplyResources(this.MSlabel1, "MSlabel1");
			this.MSlabel1.Name = "MSlabel1";
			// 
			// CacheBufferTextBox1
			// 
			resources.ApplyResources(this.CacheBufferTextBox1, "CacheBufferTextBox1");
			this.CacheBufferTextBox1.Name = "CacheBufferTextBox1";
			// 
			// CacheBufferlabel1
			// 
			resources.ApplyResources(this.CacheBufferlabel1, "CacheBufferlabel1");
			this.CacheBufferlabel1.Name = "CacheBufferlabel1";
			// 
			// ProxyButton
			// 
			resources.ApplyResources(this.ProxyButton, "ProxyButton");
			this.ProxyButton.Name = "ProxyButton";
			this.ProxyButton.UseVisualStyleBackColor = true;
			this.ProxyButton.Click += new System.EventHandler(this.ProxyButton_Click);
			// 
			// OKbutton1
			// 
			this.OKbutton1.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.OKbutton1, "OKbutton1");
			this.OKbutton1.Name = "OKbutton1";
			this.OKbutton1.UseVisualStyleBackColor = true;
			this.OKbutton1.Click += new System.EventHandler(this.OkButton_Click);
			// 
			// CancelButton2
			// 
			this.CancelButton2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.CancelButton2, "CancelButton2");
			this.CancelButton2.Name = "CancelButton2";
			this.CancelButton2.UseVisualStyleBackColor = true;
			// 
			// InternetTVForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.CancelButton2);
			this.Controls.Add(this.OKbutton1);
			this.Controls.Add(this.ProxyButton);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "InternetTVForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Shown += new System.EventHandler(this.InternetTVForm_Shown);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
