namespace ElmeVex
{
	partial class TeletextForm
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TeletextForm));
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.CountOfPages = new System.Windows.Forms.ToolStripStatusLabel();
			this.LastReceivedPageLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.CodePapeLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
			this.TeletextPictureBox = new System.Windows.Forms.PictureBox();
			this.TeletextContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.homeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.backToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.codepageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.codepage1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.savePageAsTextToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.SubPageUpDown = new System.Windows.Forms.NumericUpDown();
			this.PageUpDown = new System.Windows.Forms.NumericUpDown();
			this.BackButton = new System.Windows.Forms.Button();
			this.HomeButton = new System.Windows.Forms.Button();
			this.ExportFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.statusStrip1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.TeletextPictureBox)).BeginInit();
			this.TeletextContextMenu.SuspendLayout();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.SubPageUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PageUpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.CountOfPages,
			this.LastReceivedPageLabel,
			this.CodePapeLabel1});
			resources.ApplyResources(this.statusStrip1, "statusStrip1");
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.SizingGrip = false;
			// 
			// CountOfPages
			// 
			this.CountOfPages.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
			this.CountOfPages.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
			resources.ApplyResources(this.CountOfPages, "CountOfPages");
			this.CountOfPages.Name = "CountOfPages";
			// 
			// LastReceivedPageLabel
			// 
			this.LastReceivedPageLabel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
			this.LastReceivedPageLabel.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
			resources.ApplyResources(this.LastReceivedPageLabel, "LastReceivedPageLabel");
			this.LastReceivedPageLabel.Name = "LastReceivedPageLabel";
			// 
			// CodePapeLabel1
			// 
			resources.ApplyResources(this.CodePapeLabel1, "CodePapeLabel1");
			this.CodePapeLabel1.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
			this.CodePapeLabel1.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
			this.CodePapeLabel1.Name = "CodePapeLabel1";
			this.CodePapeLabel1.Spring = true;
			this.CodePapeLabel1.Click += new System.EventHandler(this.CodePapeLabel1_Click);
			// 
			// TeletextPictureBox
			// 
			this.TeletextPictureBox.BackColor = System.Drawing.Color.Black;
			this.TeletextPictureBox.ContextMenuStrip = this.TeletextContextMenu;
			resources.ApplyResources(this.TeletextPictureBox, "TeletextPictureBox");
			this.TeletextPictureBox.Name = "TeletextPictureBox";
			this.TeletextPictureBox.TabStop = false;
			this.TeletextPictureBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.TeletextPictureBox_MouseClick);
			// 
			// TeletextContextMenu
			// 
			this.TeletextContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.homeToolStripMenuItem,
			this.backToolStripMenuItem,
			this.codepageToolStripMenuItem,
			this.savePageAsTextToolStripMenuItem});
			this.TeletextContextMenu.Name = "ContextMenu";
			resources.ApplyResources(this.TeletextContextMenu, "TeletextContextMenu");
			this.TeletextContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.ContextMenu_Opening);
			// 
			// homeToolStripMenuItem
			// 
			this.homeToolStripMenuItem.Name = "homeToolStripMenuItem";
			resources.ApplyResources(this.homeToolStripMenuItem, "homeToolStripMenuItem");
			this.homeToolStripMenuItem.Click += new System.EventHandler(this.HomeButton_Click);
			// 
			// backToolStripMenuItem
			// 
			this.backToolStripMenuItem.Name = "backToolStripMenuItem";
			resources.ApplyResources(this.backToolStripMenuItem, "backToolStripMenuItem");
			this.backToolStripMenuItem.Click += new System.EventHandler(this.BackButton_Click);
			// 
			// codepageToolStripMenuItem
			// 
			this.codepageToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.codepage1ToolStripMenuItem});
			this.codepageToolStripMenuItem.Name = "codepageToolStripMenuItem";
			resources.ApplyResources(this.codepageToolStripMenuItem, "codepageToolStripMenuItem");
			// 
			// codepage1ToolStripMenuItem
			// 
			this.codepage1ToolStripMenuItem.Name = "codepage1ToolStripMenuItem";
			resources.ApplyResources(this.codepage1ToolStripMenuItem, "codepage1ToolStripMenuItem");
			this.codepage1ToolStripMenuItem.Click += new System.EventHandler(this.codepage1ToolStripMenuItem_Click);
			// 
			// savePageAsTextToolStripMenuItem
			// 
			this.savePageAsTextToolStripMenuItem.Name = "savePageAsTextToolStripMenuItem";
			resources.ApplyResources(this.savePageAsTextToolStripMenuItem, "savePageAsTextToolStripMenuItem");
			this.savePageAsTextToolStripMenuItem.Click += new System.EventHandler(this.savePageAsTextToolStripMenuItem_Click);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.panel2);
			this.panel1.Controls.Add(this.BackButton);
			this.panel1.Controls.Add(this.HomeButton);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.label2);
			this.panel2.Controls.Add(this.label1);
			this.panel2.Controls.Add(this.SubPageUpDown);
			this.panel2.Controls.Add(this.PageUpDown);
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Name = "panel2";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// SubPageUpDown
			// 
			resources.ApplyResources(this.SubPageUpDown, "SubPageUpDown");
			this.SubPageUpDown.Maximum = new decimal(new int[] {
			79,
			0,
			0,
			0});
			this.SubPageUpDown.Name = "SubPageUpDown";
			this.SubPageUpDown.ValueChanged += new System.EventHandler(this.PageUpDown_ValueChanged);
			// 
			// PageUpDown
			// 
			this.PageUpDown.CausesValidation = false;
			resources.ApplyResources(this.PageUpDown, "PageUpDown");
			this.PageUpDown.Maximum = new decimal(new int[] {
			999,
			0,
			0,
			0});
			this.PageUpDown.Minimum = new decimal(new int[] {
			100,
			0,
			0,
			0});
			this.PageUpDown.Name = "PageUpDown";
			this.PageUpDown.Value = new decimal(new int[] {
			100,
			0,
			0,
			0});
			this.PageUpDown.ValueChanged += new System.EventHandler(this.PageUpDown_ValueChanged);
			// 
			// BackButton
			// 
			resources.ApplyResources(this.BackButton, "BackButton");
			this.BackButton.Name = "BackButton";
			this.BackButton.UseVisualStyleBackColor = true;
			this.BackButton.Click += new System.EventHandler(this.BackButton_Click);
			// 
			// HomeButton
			// 
			resources.ApplyResources(this.HomeButton, "HomeButton");
			this.HomeButton.Name = "HomeButton";
			this.HomeButton.UseVisualStyleBackColor = true;
			this.HomeButton.Click += new System.EventHandler(this.HomeButton_Click);
			// 
			// ExportFileDialog1
			// 
			this.ExportFileDialog1.DefaultExt = "txt";
			resources.ApplyResources(this.ExportFileDialog1, "ExportFileDialog1");
			// 
			// TeletextForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.TeletextPictureBox);
			this.Controls.Add(this.statusStrip1);
			this.Controls.Add(this.panel1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TeletextForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.TeletextForm_Load);
			this.MaximizedBoundsChanged += new System.EventHandler(this.TeletextForm_MaximizedBoundsChanged);
			this.Shown += new System.EventHandler(this.TeletextForm_Shown);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.TeletextForm_FormClosed);
			this.ResizeEnd += new System.EventHandler(this.TeletextForm_ResizeEnd);
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.TeletextPictureBox)).EndInit();
			this.TeletextContextMenu.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.SubPageUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PageUpDown)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripStatusLabel LastReceivedPageLabel;
		private System.Windows.Forms.PictureBox TeletextPictureBox;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button BackButton;
		private System.Windows.Forms.Button HomeButton;
		private System.Windows.Forms.ToolStripStatusLabel CountOfPages;
		private System.Windows.Forms.ToolStripStatusLabel CodePapeLabel1;
		private System.Windows.Forms.ContextMenuStrip TeletextContextMenu;
		private System.Windows.Forms.ToolStripMenuItem homeToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem backToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem codepageToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem codepage1ToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem savePageAsTextToolStripMenuItem;
		private System.Windows.Forms.SaveFileDialog ExportFileDialog1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown SubPageUpDown;
		private System.Windows.Forms.NumericUpDown PageUpDown;
	}
}
