/*
 * A modal dialog that changes the account password: the user types the old password, the new one
 * and the new one again, and OK passes old and new to ProgDvbClass.AccountMgr.ChangePassword.
 * Enter triggers OK and Escape cancels, because the form's AcceptButton and CancelButton point at
 * the two buttons.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace ElmeVex
{
    public class ChangePasswordForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox ConfirmPswtextBox3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox NewPswTextBox2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox OldPswtextBox1;
		private System.Windows.Forms.Button Okbutton1;
		private System.Windows.Forms.Button Cancelbutton;
        private System.Windows.Forms.Label label4;
	
		public ChangePasswordForm()
		{
            InitializeComponent();
			// Called after InitializeComponent so the controls have been created when the form is
			// passed to Localizer.
			Localizer.Localize(this);
		}

        #region event

        private void Okbutton1_Click(object sender, System.EventArgs e)
        {
            // The new and confirm fields are compared with ordinal string equality before
            // AccountMgr is called, so a mismatch never reaches ChangePassword and the dialog
            // stays open for another try.
            if (NewPswTextBox2.Text != ConfirmPswtextBox3.Text)
            {
                MessageBox.Show(Localizer.Strings.GetString("CHANGE_PSW_NEW_AND_CONFIRM_2_DIFFERENT"), Localizer.Strings.GetString("ERROR"),
				                MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return;
            }

            // Any false result is reported as a wrong old password, whatever the reason inside
            // ChangePassword.
            if (!ProgDvbClass.AccountMgr.ChangePassword(OldPswtextBox1.Text, NewPswTextBox2.Text))
            {
            	MessageBox.Show(Localizer.Strings.GetString("CHANGE_PSW_OLD_INPUT_INCORRECT"), Localizer.Strings.GetString("ERROR"),
                                MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return;
            }

            // Setting DialogResult closes a dialog shown with ShowDialog and returns OK to the
            // caller.
            DialogResult = DialogResult.OK;
        }
        #endregion

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		#region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChangePasswordForm));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.ConfirmPswtextBox3 = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.NewPswTextBox2 = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.OldPswtextBox1 = new System.Windows.Forms.TextBox();
			this.Okbutton1 = new System.Windows.Forms.Button();
			this.Cancelbutton = new System.Windows.Forms.Button();
			groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.ConfirmPswtextBox3);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.NewPswTextBox2);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.OldPswtextBox1);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// ConfirmPswtextBox3
			// 
			resources.ApplyResources(this.ConfirmPswtextBox3, "ConfirmPswtextBox3");
			this.ConfirmPswtextBox3.Name = "ConfirmPswtextBox3";
			this.ConfirmPswtextBox3.UseSystemPasswordChar = true;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// NewPswTextBox2
			// 
			resources.ApplyResources(this.NewPswTextBox2, "NewPswTextBox2");
			this.NewPswTextBox2.Name = "NewPswTextBox2";
			this.NewPswTextBox2.UseSystemPasswordChar = true;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// OldPswtextBox1
			// 
			resources.ApplyResources(this.OldPswtextBox1, "OldPswtextBox1");
			this.OldPswtextBox1.Name = "OldPswtextBox1";
			this.OldPswtextBox1.UseSystemPasswordChar = true;
			// 
			// Okbutton1
			// 
			resources.ApplyResources(this.Okbutton1, "Okbutton1");
			this.Okbutton1.Name = "Okbutton1";
			this.Okbutton1.UseVisualStyleBackColor = true;
			this.Okbutton1.Click += new System.EventHandler(this.Okbutton1_Click);
			// 
			// Cancelbutton
			// 
			this.Cancelbutton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.Cancelbutton, "Cancelbutton");
			this.Cancelbutton.Name = "Cancelbutton";
			this.Cancelbutton.UseVisualStyleBackColor = true;
			// 
			// ChangePasswordForm
			// 
			this.AcceptButton = this.Okbutton1;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.Cancelbutton;
			this.Controls.Add(this.Cancelbutton);
			this.Controls.Add(this.Okbutton1);
			this.Controls.Add(this.groupBox1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ChangePasswordForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			groupBox1.ResumeLayout(false);
			groupBox1.PerformLayout();
			this.ResumeLayout(false);
        }
		#endregion
    }
}
