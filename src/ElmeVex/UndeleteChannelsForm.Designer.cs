namespace ElmeVex
{
    partial class UndeleteChannelsForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UndeleteChannelsForm));
            this.panel1 = new System.Windows.Forms.Panel();
            this.AllButton1 = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.PurgeButton = new System.Windows.Forms.Button();
            this.Undeletebutton2 = new System.Windows.Forms.Button();
            this.CancelButton1 = new System.Windows.Forms.Button();
            this.panel3 = new System.Windows.Forms.Panel();
            this.ChannelsListView = new System.Windows.Forms.ListView();
            this.CaptionHeader = new System.Windows.Forms.ColumnHeader();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.AllButton1);
            this.panel1.Controls.Add(this.panel2);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // AllButton1
            // 
            resources.ApplyResources(this.AllButton1, "AllButton1");
            this.AllButton1.Name = "AllButton1";
            this.AllButton1.UseVisualStyleBackColor = true;
            this.AllButton1.Click += new System.EventHandler(this.AllButton1_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.PurgeButton);
            this.panel2.Controls.Add(this.Undeletebutton2);
            this.panel2.Controls.Add(this.CancelButton1);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // PurgeButton
            // 
            resources.ApplyResources(this.PurgeButton, "PurgeButton");
            this.PurgeButton.Name = "PurgeButton";
            this.PurgeButton.UseVisualStyleBackColor = true;
            this.PurgeButton.Click += new System.EventHandler(this.PurgeButton_Click);
            // 
            // Undeletebutton2
            // 
            resources.ApplyResources(this.Undeletebutton2, "Undeletebutton2");
            this.Undeletebutton2.Name = "Undeletebutton2";
            this.Undeletebutton2.UseVisualStyleBackColor = true;
            this.Undeletebutton2.Click += new System.EventHandler(this.Undeletebutton2_Click);
            // 
            // CancelButton1
            // 
            this.CancelButton1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.CancelButton1, "CancelButton1");
            this.CancelButton1.Name = "CancelButton1";
            this.CancelButton1.UseVisualStyleBackColor = true;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.ChannelsListView);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // ChannelsListView
            // 
            this.ChannelsListView.CheckBoxes = true;
            this.ChannelsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.CaptionHeader,
            this.columnHeader1});
            resources.ApplyResources(this.ChannelsListView, "ChannelsListView");
            this.ChannelsListView.FullRowSelect = true;
            this.ChannelsListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.ChannelsListView.Name = "ChannelsListView";
            this.ChannelsListView.UseCompatibleStateImageBehavior = false;
            this.ChannelsListView.View = System.Windows.Forms.View.Details;
            // 
            // CaptionHeader
            // 
            resources.ApplyResources(this.CaptionHeader, "CaptionHeader");
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // UndeleteChannelsForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel1);
            this.MinimizeBox = false;
            this.Name = "UndeleteChannelsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Shown += new System.EventHandler(this.UndeleteChannelsForm_Shown);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button AllButton1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button PurgeButton;
        private System.Windows.Forms.Button Undeletebutton2;
        private System.Windows.Forms.Button CancelButton1;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.ListView ChannelsListView;
        private System.Windows.Forms.ColumnHeader CaptionHeader;
        private System.Windows.Forms.ColumnHeader columnHeader1;
    }
}
