/*
 * A modal dialog that shows a skin description as a name box, a text summary and a screenshot, and
 * on reading builds a new description from the one shown plus the edited name.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DaldeRix.Skins;

namespace DaldeRix.SkinEditor
{
	/// <summary>
	/// Shows the description of the edited skin and lets the user rename it.
	/// </summary>
	public class InfoDialog : System.Windows.Forms.Form
	{
		SkinInfo _skinInfo;

		private System.Windows.Forms.TextBox nameTextBox;
		private System.Windows.Forms.Label infoLabel;
		private System.Windows.Forms.PictureBox pictureBox;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;

		public InfoDialog()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The getter gives a copy holding the edited name, so a cancelled dialog changes nothing.
		/// </summary>
		public SkinInfo SkinInfo
		{
			get
			{
				SkinInfo info = new SkinInfo();
				// With no description set, the result holds only the name, and mode, versions and
				// screenshot keep SkinInfo's defaults.
				if (_skinInfo != null) {
					info.Mode = _skinInfo.Mode;
					info.ApplicationVersion = _skinInfo.ApplicationVersion;
					info.InterfaceVersion = _skinInfo.InterfaceVersion;
					info.ScreenShot = _skinInfo.ScreenShot;
				}
				info.Name = this.nameTextBox.Text;
				return info;
			}
			set
			{
				_skinInfo = value;
				// A null value is shown as a blank description but stays null in the field, so the
				// getter later copies nothing from it.
				SkinInfo info = value ?? new SkinInfo();
				this.nameTextBox.Text = info.Name;
				this.infoLabel.Text = "Mode: " + info.Mode + "\nApplication: " + info.ApplicationVersion + "\nEditor: " + info.InterfaceVersion;
				this.pictureBox.Image = info.ScreenShot;
			}
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.nameTextBox = new System.Windows.Forms.TextBox();
			this.infoLabel = new System.Windows.Forms.Label();
			this.pictureBox = new System.Windows.Forms.PictureBox();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// nameTextBox
			// 
			this.nameTextBox.Location = new System.Drawing.Point(12, 12);
			this.nameTextBox.Size = new System.Drawing.Size(256, 20);
			this.nameTextBox.TabIndex = 0;
			// 
			// infoLabel
			// 
			this.infoLabel.Location = new System.Drawing.Point(12, 40);
			this.infoLabel.Size = new System.Drawing.Size(256, 60);
			// 
			// pictureBox
			// 
			this.pictureBox.Location = new System.Drawing.Point(12, 104);
			this.pictureBox.Size = new System.Drawing.Size(256, 196);
			this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(62, 310);
			this.okButton.Size = new System.Drawing.Size(75, 25);
			this.okButton.TabIndex = 1;
			this.okButton.Text = "OK";
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(143, 310);
			this.cancelButton.Size = new System.Drawing.Size(75, 25);
			this.cancelButton.TabIndex = 2;
			this.cancelButton.Text = "Cancel";
			// 
			// InfoDialog
			// 
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(280, 347);
			this.Controls.Add(this.nameTextBox);
			this.Controls.Add(this.infoLabel);
			this.Controls.Add(this.pictureBox);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Skin Information";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
