/*
 * Shows a small fixed-size dialog where the user picks OSD or GUI with two radio buttons, both of
 * which update one flag. OK and Cancel close it through their DialogResult values, and callers
 * read IsOSD after the dialog closes.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace XSkinEditor
{
    public class ChooseFormDialog : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.RadioButton osdRadioButton;
        private System.Windows.Forms.RadioButton guiRadioButton;
        private System.Windows.Forms.Button cancelButton;

        /// <summary>
        /// Starts false, so if neither radio button is ever checked, IsOSD reports the GUI choice.
        /// </summary>
        private bool _isOSD;

        /// <summary> 
        /// Clean up any resources being used. 
        /// </summary> 
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) { components.Dispose(); }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor. 
        /// </summary> 
        private void InitializeComponent()
        {
            this.okButton = new System.Windows.Forms.Button();
            this.osdRadioButton = new System.Windows.Forms.RadioButton();
            this.guiRadioButton = new System.Windows.Forms.RadioButton();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // okButton 
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(12, 58);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(70, 30);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // osdRadioButton 
            // 
            this.osdRadioButton.AutoSize = true;
            this.osdRadioButton.Location = new System.Drawing.Point(95, 12);
            this.osdRadioButton.Name = "osdRadioButton";
            this.osdRadioButton.Size = new System.Drawing.Size(56, 21);
            this.osdRadioButton.TabIndex = 0;
            this.osdRadioButton.TabStop = true;
            this.osdRadioButton.Text = "OSD";
            this.osdRadioButton.UseVisualStyleBackColor = true;
            this.osdRadioButton.CheckedChanged += new System.EventHandler(this.osdRadioButton_CheckedChanged);
            // 
            // guiRadioButton 
            // 
            this.guiRadioButton.AutoSize = true;
            this.guiRadioButton.Location = new System.Drawing.Point(21, 12);
            this.guiRadioButton.Name = "guiRadioButton";
            this.guiRadioButton.Size = new System.Drawing.Size(50, 21);
            this.guiRadioButton.TabIndex = 0;
            this.guiRadioButton.TabStop = true;
            this.guiRadioButton.Text = "GUI";
            this.guiRadioButton.UseVisualStyleBackColor = true;
            this.guiRadioButton.CheckedChanged += new System.EventHandler(this.guiRadioButton_CheckedChanged);
            // 
            // cancelButton 
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(88, 58);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(70, 30);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // ChooseFormDialog 
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(174, 99);
            this.ControlBox = false;
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.guiRadioButton);
            this.Controls.Add(this.osdRadioButton);
            this.Controls.Add(this.okButton);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChooseFormDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Choose type";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        public ChooseFormDialog()
        {
            _isOSD = false;
            InitializeComponent();
        }

        public bool IsOSD
        {
            get { return _isOSD; }
        }

        /// <summary>
        /// Both handlers read osdRadioButton.Checked instead of the sender, so whichever button
        /// fires, the flag ends up matching the OSD button's state.
        /// </summary>
        private void guiRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            _isOSD = osdRadioButton.Checked;
        }
        private void osdRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            _isOSD = osdRadioButton.Checked;
        }
    }
}
