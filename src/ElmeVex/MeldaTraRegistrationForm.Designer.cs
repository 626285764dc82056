namespace ElmeVex
{
	partial class MeldaTraRegistrationForm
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MeldaTraRegistrationForm));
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
            this.OwnerLabel2 = new System.Windows.Forms.Label();
            this.PasteKeyButton1 = new System.Windows.Forms.Button();
            this.OkButton1 = new System.Windows.Forms.Button();
            this.CancelButton1 = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.PurchaseButton1 = new System.Windows.Forms.Button();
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
            this.groupBox1.Controls.Add(this.OwnerLabel2);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // UpdateLinkLabel1
            // 
            resources.ApplyResources(this.UpdateLinkLabel1, "UpdateLinkLabel1");
            this.UpdateLinkLabel1.Name = "UpdateLinkLabel1";
            this.UpdateLinkLabel1.TabStop = true;
            this.UpdateLinkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.UpdateLinkLabel1_LinkClicked);
            // 
            // CopyHIDButton1
            // 
            resources.ApplyResources(this.CopyHIDButton1, "CopyHIDButton1");
            this.CopyHIDButton1.Name = "CopyHIDButton1";
            this.CopyHIDButton1.UseVisualStyleBackColor = true;
            this.CopyHIDButton1.Click += new System.EventHandler(this.CopyHIDButton1_Click);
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
            // OwnerLabel2
            // 
            resources.ApplyResources(this.OwnerLabel2, "OwnerLabel2");
            this.OwnerLabel2.Name = "OwnerLabel2";
            // 
            // PasteKeyButton1
            // 
            resources.ApplyResources(this.PasteKeyButton1, "PasteKeyButton1");
            this.PasteKeyButton1.Name = "PasteKeyButton1";
            this.PasteKeyButton1.UseVisualStyleBackColor = true;
            this.PasteKeyButton1.Click += new System.EventHandler(this.PasteKeyButton1_Click);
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
            this.CancelButton1.Click += new System.EventHandler(this.CancelButton1_Click);
            // 
            // timer1
            // 
            this.timer1.Interval = 2000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // PurchaseButton1
            // 
            resources.ApplyResources(this.PurchaseButton1, "PurchaseButton1");
            this.PurchaseButton1.Name = "PurchaseButton1";
            this.PurchaseButton1.UseVisualStyleBackColor = true;
            this.PurchaseButton1.Click += new System.EventHandler(this.PurchaseButton1_Click);
            // 
            // MeldaTraRegistrationForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.PurchaseButton1);
            this.Controls.Add(this.PasteKeyButton1);
            this.Controls.Add(this.CancelButton1);
            this.Controls.Add(this.OkButton1);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MeldaTraRegistrationForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Shown += new System.EventHandler(this.MeldaTraRegistrationForm_Shown);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MeldaTraRegistrationForm_FormClosed);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label OwnerLabel2;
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
        private System.Windows.Forms.LinkLabel UpdateLinkLabel1;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Button PurchaseButton1;
	}
}
