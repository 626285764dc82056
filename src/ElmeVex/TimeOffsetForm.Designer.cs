namespace ElmeVex
{
    partial class TimeOffsetForm
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimeOffsetForm));
            this.listView1 = new ListViewScrolled();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.Okbutton1 = new System.Windows.Forms.Button();
            this.TimeShiftUpDown = new System.Windows.Forms.DomainUpDown();
            this.Cancelbutton1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.listView1.FullRowSelect = true;
            this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listView1.HideSelection = false;
            resources.ApplyResources(this.listView1, "listView1");
            this.listView1.Name = "listView1";
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.Scrolled += new System.EventHandler(this.listView1_Scrolled);
            this.listView1.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(this.listView1_ColumnWidthChanged);
            this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            this.listView1.RetrieveVirtualItem += new System.Windows.Forms.RetrieveVirtualItemEventHandler(this.listView1_RetrieveVirtualItem);
            this.listView1.ColumnWidthChanging += new System.Windows.Forms.ColumnWidthChangingEventHandler(this.listView1_ColumnWidthChanging);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // Okbutton1
            // 
            this.Okbutton1.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.Okbutton1, "Okbutton1");
            this.Okbutton1.Name = "Okbutton1";
            this.Okbutton1.UseVisualStyleBackColor = true;
            this.Okbutton1.Click += new System.EventHandler(this.Okbutton1_Click);
            // 
            // TimeShiftUpDown
            // 
            this.TimeShiftUpDown.BackColor = System.Drawing.SystemColors.Window;
            this.TimeShiftUpDown.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items1"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items2"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items3"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items4"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items5"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items6"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items7"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items8"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items9"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items10"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items11"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items12"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items13"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items14"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items15"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items16"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items17"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items18"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items19"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items20"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items21"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items22"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items23"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items24"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items25"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items26"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items27"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items28"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items29"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items30"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items31"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items32"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items33"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items34"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items35"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items36"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items37"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items38"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items39"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items40"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items41"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items42"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items43"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items44"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items45"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items46"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items47"));
            this.TimeShiftUpDown.Items.Add(resources.GetString("TimeShiftUpDown.Items48"));
            resources.ApplyResources(this.TimeShiftUpDown, "TimeShiftUpDown");
            this.TimeShiftUpDown.Name = "TimeShiftUpDown";
            this.TimeShiftUpDown.ReadOnly = true;
            this.TimeShiftUpDown.SelectedItemChanged += new System.EventHandler(this.TimeShiftUpDown_SelectedItemChanged);
            // 
            // Cancelbutton1
            // 
            this.Cancelbutton1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.Cancelbutton1, "Cancelbutton1");
            this.Cancelbutton1.Name = "Cancelbutton1";
            this.Cancelbutton1.UseVisualStyleBackColor = true;
            // 
            // TimeOffsetForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Cancelbutton1);
            this.Controls.Add(this.TimeShiftUpDown);
            this.Controls.Add(this.Okbutton1);
            this.Controls.Add(this.listView1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TimeOffsetForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Shown += new System.EventHandler(this.TimeOffsetForm_Shown);
            this.ResumeLayout(false);
        }

        private ListViewScrolled listView1;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.Button Okbutton1;
        private System.Windows.Forms.DomainUpDown TimeShiftUpDown;
        private System.Windows.Forms.Button Cancelbutton1;
    }
}
