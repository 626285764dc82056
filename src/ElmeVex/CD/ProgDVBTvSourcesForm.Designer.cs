using System.Drawing;
using System.Windows.Forms;
namespace ElmeVex.CD
{
	public partial class ProgDVBTvSourcesForm
	{
		private global::System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Designer components are released only on explicit Dispose, not from the finalizer path.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.PagesTreeView1 = new System.Windows.Forms.TreeView();
			this.CurrentOptionsPanel = new System.Windows.Forms.Panel();
			this.CancelButton2 = new System.Windows.Forms.Button();
			this.OkButton2 = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer1
			// 
			this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.splitContainer1.Location = new System.Drawing.Point(12, 12);
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.PagesTreeView1);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.CurrentOptionsPanel);
			this.splitContainer1.Panel2.Controls.Add(this.CancelButton2);
			this.splitContainer1.Panel2.Controls.Add(this.OkButton2);
			this.splitContainer1.Size = new System.Drawing.Size(731, 445);
			this.splitContainer1.SplitterDistance = 242;
			this.splitContainer1.TabIndex = 10;
			// 
			// PagesTreeView1
			// 
			this.PagesTreeView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.PagesTreeView1.FullRowSelect = true;
			this.PagesTreeView1.HideSelection = false;
			this.PagesTreeView1.ItemHeight = 14;
			this.PagesTreeView1.Location = new System.Drawing.Point(0, 0);
			this.PagesTreeView1.Name = "PagesTreeView1";
			this.PagesTreeView1.Size = new System.Drawing.Size(243, 416);
			this.PagesTreeView1.TabIndex = 2;
			// 
			// CurrentOptionsPanel
			// 
			this.CurrentOptionsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.CurrentOptionsPanel.Location = new System.Drawing.Point(2, 3);
			this.CurrentOptionsPanel.Name = "CurrentOptionsPanel";
			this.CurrentOptionsPanel.Size = new System.Drawing.Size(483, 413);
			this.CurrentOptionsPanel.TabIndex = 14;
			// 
			// CancelButton2
			// 
			this.CancelButton2.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.CancelButton2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelButton2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.CancelButton2.Location = new System.Drawing.Point(329, 422);
			this.CancelButton2.Name = "CancelButton2";
			this.CancelButton2.Size = new System.Drawing.Size(75, 23);
			this.CancelButton2.TabIndex = 12;
			this.CancelButton2.Text = "Cancel";
			this.CancelButton2.UseVisualStyleBackColor = true;
			// 
			// OkButton2
			// 
			this.OkButton2.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.OkButton2.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OkButton2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.OkButton2.Location = new System.Drawing.Point(248, 422);
			this.OkButton2.Name = "OkButton2";
			this.OkButton2.Size = new System.Drawing.Size(75, 23);
			this.OkButton2.TabIndex = 11;
			this.OkButton2.Text = "OK";
			this.OkButton2.UseVisualStyleBackColor = true;
			this.OkButton2.Click += new System.EventHandler(this.OkButton_Click);
			// 
			// ProgDVBOptionsForm
			// 
			this.ClientSize = new System.Drawing.Size(755, 469);
			this.Controls.Add(this.splitContainer1);
			this.MinimizeBox = false;
			this.Name = "ProgDVBOptionsForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProgDVBOptionsForm_FormClosing);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel1.PerformLayout();
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
