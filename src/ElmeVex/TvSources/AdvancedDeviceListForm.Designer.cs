namespace ElmeVex.TvSources
{
    partial class AdvancedDeviceListForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdvancedDeviceListForm));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.TreeView = new System.Windows.Forms.TreeView();
            this.InfoListView1 = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.panel2 = new System.Windows.Forms.Panel();
            this.SimpleButton1 = new System.Windows.Forms.Button();
            this.Okbutton2 = new System.Windows.Forms.Button();
            this.CancelButton1 = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.TempButton3 = new System.Windows.Forms.Button();
            this.TreeViewContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "hide_rec.bmp");
            this.imageList1.Images.SetKeyName(1, "device_disable.png");
            this.imageList1.Images.SetKeyName(2, "device.png");
            this.imageList1.Images.SetKeyName(3, "device_disable_not_can_start.png");
            this.imageList1.Images.SetKeyName(4, "device_not_can_start.png");
            this.imageList1.Images.SetKeyName(5, "lnb.png");
            this.imageList1.Images.SetKeyName(6, "switch.png");
            this.imageList1.Images.SetKeyName(7, "positioner.png");
            this.imageList1.Images.SetKeyName(8, "sublnb.png");
            this.imageList1.Images.SetKeyName(9, "empty.png");
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.TreeView);
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.InfoListView1);
            // 
            // TreeView
            // 
            resources.ApplyResources(this.TreeView, "TreeView");
            this.TreeView.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawAll;
            this.TreeView.HideSelection = false;
            this.TreeView.ImageList = this.imageList1;
            this.TreeView.Name = "TreeView";
            this.TreeView.ShowRootLines = false;
            this.TreeView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.TreeView_MouseClick);
            this.TreeView.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.TreeView_DrawNode);
            this.TreeView.DoubleClick += new System.EventHandler(this.TreeView_DoubleClick);
            this.TreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TreeView_AfterSelect);
            this.TreeView.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.TreeView_BeforeSelect);
            // 
            // InfoListView1
            // 
            this.InfoListView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            resources.ApplyResources(this.InfoListView1, "InfoListView1");
            this.InfoListView1.FullRowSelect = true;
            this.InfoListView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.InfoListView1.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("InfoListView1.Items"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("InfoListView1.Items1"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("InfoListView1.Items2"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("InfoListView1.Items3"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("InfoListView1.Items4"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("InfoListView1.Items5")))});
            this.InfoListView1.MultiSelect = false;
            this.InfoListView1.Name = "InfoListView1";
            this.InfoListView1.UseCompatibleStateImageBehavior = false;
            this.InfoListView1.View = System.Windows.Forms.View.Details;
            this.InfoListView1.Resize += new System.EventHandler(this.InfoListView1_Resize);
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.SimpleButton1);
            this.panel2.Controls.Add(this.Okbutton2);
            this.panel2.Controls.Add(this.CancelButton1);
            this.panel2.Controls.Add(this.panel1);
            this.panel2.Name = "panel2";
            // 
            // SimpleButton1
            // 
            resources.ApplyResources(this.SimpleButton1, "SimpleButton1");
            this.SimpleButton1.DialogResult = System.Windows.Forms.DialogResult.Retry;
            this.SimpleButton1.Name = "SimpleButton1";
            this.SimpleButton1.UseVisualStyleBackColor = true;
            // 
            // Okbutton2
            // 
            resources.ApplyResources(this.Okbutton2, "Okbutton2");
            this.Okbutton2.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Okbutton2.Name = "Okbutton2";
            this.Okbutton2.UseVisualStyleBackColor = true;
            this.Okbutton2.Click += new System.EventHandler(this.Okbutton2_Click);
            // 
            // CancelButton1
            // 
            resources.ApplyResources(this.CancelButton1, "CancelButton1");
            this.CancelButton1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelButton1.Name = "CancelButton1";
            this.CancelButton1.UseVisualStyleBackColor = true;
            this.CancelButton1.Click += new System.EventHandler(this.CancelButton1_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.TempButton3);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // TempButton3
            // 
            resources.ApplyResources(this.TempButton3, "TempButton3");
            this.TempButton3.Name = "TempButton3";
            this.TempButton3.UseVisualStyleBackColor = true;
            // 
            // TreeViewContextMenu
            // 
            this.TreeViewContextMenu.Name = "TreeViewContextMenu";
            resources.ApplyResources(this.TreeViewContextMenu, "TreeViewContextMenu");
            // 
            // AdvancedDeviceListForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.panel2);
            this.MinimizeBox = false;
            this.Name = "AdvancedDeviceListForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.NewDeviceListForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.NewDeviceListForm_FormClosing);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TreeView TreeView;
        private System.Windows.Forms.ListView InfoListView1;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button Okbutton2;
        private System.Windows.Forms.Button CancelButton1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button TempButton3;
        private System.Windows.Forms.Button SimpleButton1;
        private System.Windows.Forms.ContextMenuStrip TreeViewContextMenu;
    }
}
