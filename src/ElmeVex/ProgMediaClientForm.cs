/*
 * Configures a ProgDvbMediaClientNet object through a dialog with protocol, network interface,
 * multicast group, server address, port, password and format fields. The constructor builds the
 * controls, keeps the object and applies language strings. Apply and OK both call StreamingMedia
 * and then inspect the task last recorded on the object. A successful multicast start beeps, and
 * OK keeps the dialog open whenever the last task was a multicast start, whether it succeeded or
 * not. Choosing a protocol enables the multicast group box only for the item at index 1.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Media;


namespace ElmeVex
{
	public partial class ProgMediaClientForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label Portlabel5;
		private System.Windows.Forms.Label ServerIPlabel4;
		private System.Windows.Forms.Label MulticastGroupLabel3;
		private System.Windows.Forms.Label NetworkInterfacelabel2;
		private System.Windows.Forms.Label ProtocolLabel1;
		/// <summary>
		/// Holds three items loaded from resources, and DropDownList allows only choices from that
		/// list.
		/// </summary>
		private System.Windows.Forms.ComboBox FormatComboBox1;
		private System.Windows.Forms.ComboBox NetworkInterfaceComboBox1;
		/// <summary>
		/// Its three items come from resources in a fixed order that the SelectedIndexChanged
		/// handler depends on, and DropDownList prevents typed values, so SelectedIndex is the only
		/// input.
		/// </summary>
		private System.Windows.Forms.ComboBox ProtocolComboBox1;
		private System.Windows.Forms.Label Fromatlabel1;
		private System.Windows.Forms.Label UserPswlabel1;
		private System.Windows.Forms.Label AdminPswlabel1;
		private System.Windows.Forms.TextBox PortTextBox1;
		private System.Windows.Forms.TextBox AdminPasseordTextBox1;
		private System.Windows.Forms.TextBox UserPasswordTextBox1;
		private System.Windows.Forms.TextBox ServerIPtextBox2;
		private System.Windows.Forms.TextBox MulticastTextBox1;
		private System.Windows.Forms.Button OKbutton1;
		private System.Windows.Forms.Button CancelButton2;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Apply button, with no DialogResult set, so it runs the streaming steps without closing
		/// the dialog.
		/// </summary>
		private System.Windows.Forms.Button AplayButton3;

		/// <summary>
		/// Language strings are applied after InitializeComponent so every control exists before it
		/// is relabelled. If m_pmc is null, Apply does nothing.
		/// </summary>
		public ProgMediaClientForm(ProgDvbMediaClientNet pmc)
		{
			//
			// Required for Windows Form Designer support
			//
			components = null;
			InitializeComponent();
			// m_pmc is stored after InitializeComponent, and the Shown handler and the buttons
			// read it later.
			m_pmc = pmc;
			Program.SmartStrings.ApplyLanguageOnForm(this);
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// components stays null in this form because InitializeComponent never creates it,
				// so only the base disposal runs here.
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		/// <summary>
		/// NetworkInterfaceComboBox1 gets no items here, unlike the format and protocol lists, and
		/// only ProtocolComboBox1 has a selection handler.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgMediaClientForm));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.ServerIPtextBox2 = new System.Windows.Forms.TextBox();
			this.MulticastTextBox1 = new System.Windows.Forms.TextBox();
			this.PortTextBox1 = new System.Windows.Forms.TextBox();
			this.AdminPasseordTextBox1 = new System.Windows.Forms.TextBox();
			this.UserPasswordTextBox1 = new System.Windows.Forms.TextBox();
			this.FormatComboBox1 = new System.Windows.Forms.ComboBox();
			this.NetworkInterfaceComboBox1 = new System.Windows.Forms.ComboBox();
			this.ProtocolComboBox1 = new System.Windows.Forms.ComboBox();
			this.Fromatlabel1 = new System.Windows.Forms.Label();
			this.UserPswlabel1 = new System.Windows.Forms.Label();
			this.AdminPswlabel1 = new System.Windows.Forms.Label();
			this.Portlabel5 = new System.Windows.Forms.Label();
			this.ServerIPlabel4 = new System.Windows.Forms.Label();
			this.MulticastGroupLabel3 = new System.Windows.Forms.Label();
			this.NetworkInterfacelabel2 = new System.Windows.Forms.Label();
			this.ProtocolLabel1 = new System.Windows.Forms.Label();
			this.OKbutton1 = new System.Windows.Forms.Button();
			this.CancelButton2 = new System.Windows.Forms.Button();
			this.AplayButton3 = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.ServerIPtextBox2);
			this.groupBox1.Controls.Add(this.MulticastTextBox1);
			this.groupBox1.Controls.Add(this.PortTextBox1);
			this.groupBox1.Controls.Add(this.AdminPasseordTextBox1);
			this.groupBox1.Controls.Add(this.UserPasswordTextBox1);
			this.groupBox1.Controls.Add(this.FormatComboBox1);
			this.groupBox1.Controls.Add(this.NetworkInterfaceComboBox1);
			this.groupBox1.Controls.Add(this.ProtocolComboBox1);
			this.groupBox1.Controls.Add(this.Fromatlabel1);
			this.groupBox1.Controls.Add(this.UserPswlabel1);
			this.groupBox1.Controls.Add(this.AdminPswlabel1);
			this.groupBox1.Controls.Add(this.Portlabel5);
			this.groupBox1.Controls.Add(this.ServerIPlabel4);
			this.groupBox1.Controls.Add(this.MulticastGroupLabel3);
			this.groupBox1.Controls.Add(this.NetworkInterfacelabel2);
			this.groupBox1.Controls.Add(this.ProtocolLabel1);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// ServerIPtextBox2
			// 
			resources.ApplyResources(this.ServerIPtextBox2, "ServerIPtextBox2");
			this.ServerIPtextBox2.Name = "ServerIPtextBox2";
			// 
			// MulticastTextBox1
			// 
			resources.ApplyResources(this.MulticastTextBox1, "MulticastTextBox1");
			this.MulticastTextBox1.Name = "MulticastTextBox1";
			// 
			// PortTextBox1
			// 
			resources.ApplyResources(this.PortTextBox1, "PortTextBox1");
			this.PortTextBox1.Name = "PortTextBox1";
			// 
			// AdminPasseordTextBox1
			// 
			resources.ApplyResources(this.AdminPasseordTextBox1, "AdminPasseordTextBox1");
			this.AdminPasseordTextBox1.Name = "AdminPasseordTextBox1";
			// 
			// UserPasswordTextBox1
			// 
			resources.ApplyResources(this.UserPasswordTextBox1, "UserPasswordTextBox1");
			this.UserPasswordTextBox1.Name = "UserPasswordTextBox1";
			// 
			// FormatComboBox1
			// 
			this.FormatComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.FormatComboBox1.FormattingEnabled = true;
			this.FormatComboBox1.Items.AddRange(new object[] {
																 resources.GetString("FormatComboBox1.Items"),
																 resources.GetString("FormatComboBox1.Items1"),
																 resources.GetString("FormatComboBox1.Items2")});
			resources.ApplyResources(this.FormatComboBox1, "FormatComboBox1");
			this.FormatComboBox1.Name = "FormatComboBox1";
			// 
			// NetworkInterfaceComboBox1
			// 
			this.NetworkInterfaceComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.NetworkInterfaceComboBox1.FormattingEnabled = true;
			resources.ApplyResources(this.NetworkInterfaceComboBox1, "NetworkInterfaceComboBox1");
			this.NetworkInterfaceComboBox1.Name = "NetworkInterfaceComboBox1";
			// 
			// ProtocolComboBox1
			// 
			this.ProtocolComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ProtocolComboBox1.FormattingEnabled = true;
			this.ProtocolComboBox1.Items.AddRange(new object[] {
																   resources.GetString("ProtocolComboBox1.Items"),
																   resources.GetString("ProtocolComboBox1.Items1"),
																   resources.GetString("ProtocolComboBox1.Items2")});
			resources.ApplyResources(this.ProtocolComboBox1, "ProtocolComboBox1");
			this.ProtocolComboBox1.Name = "ProtocolComboBox1";
			this.ProtocolComboBox1.SelectedIndexChanged += new System.EventHandler(this.ProtocolComboBox1_SelectedIndexChanged);
			// 
			// Fromatlabel1
			// 
			resources.ApplyResources(this.Fromatlabel1, "Fromatlabel1");
			this.Fromatlabel1.Name = "Fromatlabel1";
			// 
			// UserPswlabel1
			// 
			resources.ApplyResources(this.UserPswlabel1, "UserPswlabel1");
			this.UserPswlabel1.Name = "UserPswlabel1";
			// 
			// AdminPswlabel1
			// 
			resources.ApplyResources(this.AdminPswlabel1, "AdminPswlabel1");
			this.AdminPswlabel1.Name = "AdminPswlabel1";
			// 
			// Portlabel5
			// 
			resources.ApplyResources(this.Portlabel5, "Portlabel5");
			this.Portlabel5.Name = "Portlabel5";
			// 
			// ServerIPlabel4
			// 
			resources.ApplyResources(this.ServerIPlabel4, "ServerIPlabel4");
			this.ServerIPlabel4.Name = "ServerIPlabel4";
			// 
			// MulticastGroupLabel3
			// 
			resources.ApplyResources(this.MulticastGroupLabel3, "MulticastGroupLabel3");
			this.MulticastGroupLabel3.Name = "MulticastGroupLabel3";
			// 
			// NetworkInterfacelabel2
			// 
			resources.ApplyResources(this.NetworkInterfacelabel2, "NetworkInterfacelabel2");
			this.NetworkInterfacelabel2.Name = "NetworkInterfacelabel2";
			// 
			// ProtocolLabel1
			// 
			resources.ApplyResources(this.ProtocolLabel1, "ProtocolLabel1");
			this.ProtocolLabel1.Name = "ProtocolLabel1";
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
			// AplayButton3
			// 
			resources.ApplyResources(this.AplayButton3, "AplayButton3");
			this.AplayButton3.Name = "AplayButton3";
			this.AplayButton3.UseVisualStyleBackColor = true;
			this.AplayButton3.Click += new System.EventHandler(this.AplayButton_Click);
			// 
			// ProgMediaClientForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.AplayButton3);
			this.Controls.Add(this.CancelButton2);
			this.Controls.Add(this.OKbutton1);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ProgMediaClientForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Shown += new System.EventHandler(this.ProgMediaClientForm_Shown);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

//======================================
		#region Private Methods
//======================================
//======================================
		#region AplayButton_Click
//======================================
		private void AplayButton_Click(Object sender, System.EventArgs e)
		{
			if (m_pmc != null)
			{
				// The checks below read the last task recorded on m_pmc, so they reflect this call
				// only if no other task runs in between.
				StreamingMedia();
				if (m_pmc.LastTaskSucceeded())
				{
					// Only a successful multicast start, with or without credentials, is signalled
					// by a beep.
					if (m_pmc.m_LastTaskName == DvbMediaClientNet.TaskName.StartStreamingInMulticast || m_pmc.m_LastTaskName == DvbMediaClientNet.TaskName.StartStreamingInMulticastWithCredentials)
					{
						SystemSounds.Beep.Play();
					}
				}
			}
		}
//======================================
		#endregion
		#region OKButton_Click
//======================================
		private void OkButton_Click(Object sender, System.EventArgs e)
		{
			// OK performs the same steps as Apply, passing no sender or event arguments.
			this.AplayButton_Click(null, null);
			// LastTaskSucceeded is not tested here, so a failed multicast start also keeps the
			// form open.
			if (m_pmc != null && (m_pmc.m_LastTaskName == DvbMediaClientNet.TaskName.StartStreamingInMulticast || m_pmc.m_LastTaskName == DvbMediaClientNet.TaskName.StartStreamingInMulticastWithCredentials))
			{
				// The button's DialogResult is OK, which would close the form after this handler.
				// None keeps it open when the last task was a multicast start.
				this.DialogResult = DialogResult.None;
			}
		}
		#endregion
//======================================
		#region ProtocolComboBox1_SelectedIndexChanged
//======================================
		private void ProtocolComboBox1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Relies on the resource order of the protocol items: index 1 must stay multicast, the
			// only protocol that uses the group address.
			MulticastTextBox1.Enabled = ProtocolComboBox1.SelectedIndex == 1; //Multicast
		}
		#endregion
		#endregion
	}
}
