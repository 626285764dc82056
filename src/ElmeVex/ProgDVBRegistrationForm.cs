/*
 * Shows a modal registration dialog. It displays read-only owner, hardware ID and status fields,
 * lets the user copy the hardware ID to the clipboard and paste a key from it, and checks that key
 * against m_Registration when OK is pressed. The OK and Cancel buttons carry DialogResult values,
 * so either one closes the form unless a handler resets DialogResult. GetRegistrationStatusString
 * is static and maps a registration state to localized text through Program.SmartStrings.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Diagnostics;

namespace ElmeVex
{
	public partial class ProgDVBRegistrationForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label OwnerLabel;
		private System.Windows.Forms.TextBox StatusTextBox1;
		private System.Windows.Forms.Label StatusLabel1;
		private System.Windows.Forms.TextBox HardwareIDTextBox1;
		private System.Windows.Forms.Label HardwareIDLabel1;
		private System.Windows.Forms.TextBox OwnerTextBox1;
		private System.Windows.Forms.Button CopyHIDButton1;
		private System.Windows.Forms.TextBox KeyTextBox;
		private System.Windows.Forms.Label KeyLabel;
		private System.Windows.Forms.Button PasteKeyButton1;
		private System.Windows.Forms.Button OkButton1;
		private System.Windows.Forms.Button CancelButton1;

		/// <summary>
		/// Becomes true only after OK accepts a key; nothing in this file sets it back to false.
		/// </summary>
		private bool m_IsKeyAcepted = false;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.LinkLabel UpdateLinkLabel1;
		private System.Windows.Forms.Timer timer1;

		public ProgDVBRegistrationForm()
		{
			InitializeComponent();
		}


		/// <summary>
		/// Runs while the form's DialogResult already holds the OK value assigned to OkButton1, so
		/// the dialog closes as OK unless this handler resets it. When the key box is disabled no
		/// check happens and the dialog closes as OK.
		/// </summary>
		private void OkButton_Click(object sender, System.EventArgs e)
		{
			if (KeyTextBox.Enabled)
			{
				// Keeps only letters and digits, so separators and spaces are dropped: "AB-12 cd"
				// becomes "AB12cd".
				System.Text.StringBuilder str = new System.Text.StringBuilder();
				String s = KeyTextBox.Text;
				for(int i = 0; i < s.Length; ++i)
				{
					if (Char.IsLetterOrDigit(s[i]))
					{
						str.Append(s[i]);
					}
				}
				m_Registration.m_Key = str.ToString();
				// The verdict is read from m_Registration right after the cleaned key is assigned.
				// A failed task and an unaccepted key both count as a rejection.
				if (!m_Registration.LastTaskSucceeded() || !m_Registration.IsTaskAccepted())
				{
					MessageBox.Show(this, Program.SmartStrings.GetString("IDS_REG_BADKEY"), Program.SmartStrings.GetString("IDS_REG_INVALIDKEY"), MessageBoxButtons.OK, MessageBoxIcon.Error);
					// Setting DialogResult back to None cancels the close started by the OK
					// button, so the user can correct the key.
					this.DialogResult = DialogResult.None;
				}
				else
				{
					MessageBox.Show(this, Program.SmartStrings.GetString("IDS_REG_ACCEPTEDKEY"), Program.SmartStrings.GetString("IDS_REG_NEWKEY"), MessageBoxButtons.OK, MessageBoxIcon.Information);
					m_IsKeyAcepted = true;
				}
			}
		}

//=======================================
		#region GetRegistrationStatusString 
//=======================================
		public static String GetRegistrationStatusString(ProgDvbRegistrationNet.RegistrationState state, int days)
		{
			// The days argument is used only for the timestamped state, where it fills the format
			// placeholder; the registered and permanent states share one message.
			switch(state)
            {
                case ProgDvbRegistrationNet.RegistrationState.RG_NOT_REGISTERED:
                    return Program.SmartStrings.GetString("IDS_REG_NOT_REGISTERED");
				case ProgDvbRegistrationNet.RegistrationState.RG_TIMESTAMPED:
					return String.Format(Program.SmartStrings.GetString("IDS_REG_TIMESTAMPED"), days);
				case ProgDvbRegistrationNet.RegistrationState.RG_DEMO_USER_OK:
					return Program.SmartStrings.GetString("IDS_REG_DEMO_USER_OK");
				case ProgDvbRegistrationNet.RegistrationState.RG_REGISTERED:
					return Program.SmartStrings.GetString("IDS_REG_REGISTERED");
				case ProgDvbRegistrationNet.RegistrationState.RG_PERMANENT:
					return Program.SmartStrings.GetString("IDS_REG_REGISTERED");
				case ProgDvbRegistrationNet.RegistrationState.RG_DEMO_DISPLAY_LOST:
					return Program.SmartStrings.GetString("IDS_REG_DEMO_DISPLAY_LOST");
				case ProgDvbRegistrationNet.RegistrationState.RG_DEMO_EXPIRED:
					return Program.SmartStrings.GetString("IDS_REG_DEMO_EXPIRED");
			}
			// Reached for any state that has no case above.
			return "";
		}
//=======================================
		#endregion
//=======================================
//====================================
		#region CopyHIDButton_Click 
//====================================
		private void CopyHIDButton_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Clipboard exceptions are swallowed, so a failure after Clear can leave the
				// clipboard empty without any message to the user.
				Clipboard.Clear();
				// With the copy flag false, the text is not kept on the clipboard after the
				// application exits; the call retries up to 5 times, 100 ms apart, while the
				// clipboard is busy.
				Clipboard.SetDataObject(HardwareIDTextBox1.Text, false, 5, 100);
			}
			catch{}
		}
//====================================
		#endregion
//====================================
		#region PasteKeyButton_Click
//====================================
		private void PasteKeyButton_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Replaces the whole contents of the key box. Removing separators happens later,
				// in OkButton_Click.
				KeyTextBox.Text = Clipboard.GetText();
			}
			catch{}
		}
//====================================
		#endregion	
//====================================
//====================================
		#region CancelButton_Click
//====================================
		private void CancelButton_Click(object sender, System.EventArgs e)
		{
		
		}
//====================================
		#endregion
//====================================
//====================================
		#region LinkLabel5_LinkClicked 
//====================================
		private void LinkLabel5_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				// Opens the localized update address with the system's default handler; any launch
				// error is ignored and the dialog stays open.
				Process.Start(Program.SmartStrings.GetString("IDS_UPDATEKEY_LINK"));
			}
			catch{}
		}
//====================================
		#endregion
//====================================
//====================================
		#region timer1_Tick 
//====================================
		private void timer1_Tick(object sender, System.EventArgs e)
		{

			String sProgZapServiceName = ProgDvbRegistrationNet.ProgDvbRegistrationNet.GetProgZapServiceName();
		}
//====================================
		#endregion
//====================================
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Owned components, such as timer1, are released only on explicit disposal and not on
			// the finalizer path.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgDVBRegistrationForm));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.UpdateLinkLabel1 = new System.Windows.Forms.LinkLabel();
			this.CopyHIDButton1 = new System.Windows.Forms.Button();
			this.KeyTextBox = new System.Windows.Forms.TextBox();
			this.KeyLabel = new System.Windows.Forms.Label();
			this.StatusTextBox1 = new System.Windows.Forms.TextBox();
			this.StatusLabel1 = new System.Windows.Forms.Label();
			this.HardwareIDTextBox1 = new System.Windows.Forms.TextBox();
			this.HardwareIDLabel1 = new System.Windows.Forms.Label();
			this.OwnerTextBox1 = new System.Windows.Forms.TextBox();
			this.OwnerLabel = new System.Windows.Forms.Label();
			this.PasteKeyButton1 = new System.Windows.Forms.Button();
			this.OkButton1 = new System.Windows.Forms.Button();
			this.CancelButton1 = new System.Windows.Forms.Button();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.UpdateLinkLabel1);
			this.groupBox1.Controls.Add(this.CopyHIDButton1);
			this.groupBox1.Controls.Add(this.KeyTextBox);
			this.groupBox1.Controls.Add(this.KeyLabel);
			this.groupBox1.Controls.Add(this.StatusTextBox1);
			this.groupBox1.Controls.Add(this.StatusLabel1);
			this.groupBox1.Controls.Add(this.HardwareIDTextBox1);
			this.groupBox1.Controls.Add(this.HardwareIDLabel1);
			this.groupBox1.Controls.Add(this.OwnerTextBox1);
			this.groupBox1.Controls.Add(this.OwnerLabel);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// UpdateLinkLabel1
			// 
			resources.ApplyResources(this.UpdateLinkLabel1, "UpdateLinkLabel1");
			this.UpdateLinkLabel1.Name = "UpdateLinkLabel1";
			this.UpdateLinkLabel1.TabStop = true;
			this.UpdateLinkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabel5_LinkClicked);
			// 
			// CopyHIDButton1
			// 
			resources.ApplyResources(this.CopyHIDButton1, "CopyHIDButton1");
			this.CopyHIDButton1.Name = "CopyHIDButton1";
			this.CopyHIDButton1.UseVisualStyleBackColor = true;
			this.CopyHIDButton1.Click += new System.EventHandler(this.CopyHIDButton_Click);
			// 
			// KeyTextBox
			// 
			resources.ApplyResources(this.KeyTextBox, "KeyTextBox");
			this.KeyTextBox.Name = "KeyTextBox";
			// 
			// KeyLabel
			// 
			resources.ApplyResources(this.KeyLabel, "KeyLabel");
			this.KeyLabel.Name = "KeyLabel";
			// 
			// StatusTextBox1
			// 
			resources.ApplyResources(this.StatusTextBox1, "StatusTextBox1");
			this.StatusTextBox1.Name = "StatusTextBox1";
			this.StatusTextBox1.ReadOnly = true;
			// 
			// StatusLabel1
			// 
			resources.ApplyResources(this.StatusLabel1, "StatusLabel1");
			this.StatusLabel1.Name = "StatusLabel1";
			// 
			// HardwareIDTextBox1
			// 
			resources.ApplyResources(this.HardwareIDTextBox1, "HardwareIDTextBox1");
			this.HardwareIDTextBox1.Name = "HardwareIDTextBox1";
			this.HardwareIDTextBox1.ReadOnly = true;
			// 
			// HardwareIDLabel1
			// 
			resources.ApplyResources(this.HardwareIDLabel1, "HardwareIDLabel1");
			this.HardwareIDLabel1.Name = "HardwareIDLabel1";
			// 
			// OwnerTextBox1
			// 
			resources.ApplyResources(this.OwnerTextBox1, "OwnerTextBox1");
			this.OwnerTextBox1.Name = "OwnerTextBox1";
			this.OwnerTextBox1.ReadOnly = true;
			// 
			// OwnerLabel
			// 
			resources.ApplyResources(this.OwnerLabel, "OwnerLabel");
			this.OwnerLabel.Name = "OwnerLabel";
			// 
			// PasteKeyButton1
			// 
			resources.ApplyResources(this.PasteKeyButton1, "PasteKeyButton1");
			this.PasteKeyButton1.Name = "PasteKeyButton1";
			this.PasteKeyButton1.UseVisualStyleBackColor = true;
			this.PasteKeyButton1.Click += new System.EventHandler(this.PasteKeyButton_Click);
			// 
			// OkButton1
			// 
			this.OkButton1.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.OkButton1, "OkButton1");
			this.OkButton1.Name = "OkButton1";
			this.OkButton1.UseVisualStyleBackColor = true;
			this.OkButton1.Click += new System.EventHandler(this.OkButton_Click);
			// 
			// CancelButton1
			// 
			this.CancelButton1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.CancelButton1, "CancelButton1");
			this.CancelButton1.Name = "CancelButton1";
			this.CancelButton1.UseVisualStyleBackColor = true;
			this.CancelButton1.Click += new System.EventHandler(this.CancelButton_Click);
			// 
			// timer1
			// 
			this.timer1.Interval = 2000;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// ProgDVBRegistrationForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.PasteKeyButton1);
			this.Controls.Add(this.CancelButton1);
			this.Controls.Add(this.OkButton1);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ProgDVBRegistrationForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Shown += new System.EventHandler(this.ProgDVBRegistrationForm_Shown);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ProgDVBRegistrationForm_FormClosed);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
