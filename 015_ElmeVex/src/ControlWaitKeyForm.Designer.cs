namespace ElmeVex
{
    partial class ControlWaitKeyForm
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlWaitKeyForm));
            this.CanButton = new System.Windows.Forms.Button();
            this.Okbutton1 = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // CanButton
            // 
            this.CanButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.CanButton, "CanButton");
            this.CanButton.Name = "CanButton";
            this.CanButton.UseVisualStyleBackColor = true;
            // 
            // Okbutton1
            // 
            resources.ApplyResources(this.Okbutton1, "Okbutton1");
            this.Okbutton1.Name = "Okbutton1";
            this.Okbutton1.UseVisualStyleBackColor = true;
            this.Okbutton1.Click += new System.EventHandler(this.Okbutton1_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // ControlWaitKeyForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.Okbutton1);
            this.Controls.Add(this.CanButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ControlWaitKeyForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.ControlWaitKeyForm_MouseClick);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ControlWaitKeyForm_MouseClick);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ControlWaitKeyForm_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button CanButton;
        private System.Windows.Forms.Button Okbutton1;
        private System.Windows.Forms.Label label1;
    }
}
