/*
 * Shows a copy of the main tree form's channel tree that is driven by remote-control keys.
 * UpdateTreeView rebuilds the local tree from the tree form's current tab and restores its
 * selection. It runs on Load and again after each tab switch. SendRcKey maps Ok to toggling a
 * group or changing channel, Up and Down to moving across visible nodes, and Left and Right to
 * cycling the tree form's tabs.
 */
using ElmeVex;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IPXpress;


namespace ElmeVex
{
	public partial class OSDChannelListForm : OSDForm
	{
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSDChannelListForm));
			this.TreeView1 = new DaldeRix.Skins.SkinTreeView();
			this.TreeNameLabel = new DaldeRix.Skins.SkinLabel();
			this.skinLabel1 = new DaldeRix.Skins.SkinLabel();
			this.SuspendLayout();
			// 
			// TreeView1
			// 
			this.TreeView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.TreeView1.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
			resources.ApplyResources(this.TreeView1, "TreeView1");
			this.TreeView1.FullRowSelect = true;
			this.TreeView1.HideSelection = false;
			this.TreeView1.MultiSelect = DaldeRix.Skins.TreeViewMultiSelect.Division;
			this.TreeView1.Name = "TreeView1";
			this.TreeView1.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            ((System.Windows.Forms.TreeNode)(resources.GetObject("TreeView1.Nodes")))});
			this.TreeView1.UnselnodeBorderColor = System.Drawing.Color.Black;
			// 
			// TreeNameLabel
			// 
			resources.ApplyResources(this.TreeNameLabel, "TreeNameLabel");
			this.TreeNameLabel.Name = "TreeNameLabel";
			// 
			// skinLabel1
			// 
			this.skinLabel1.BackColor = System.Drawing.Color.DeepSkyBlue;
			resources.ApplyResources(this.skinLabel1, "skinLabel1");
			this.skinLabel1.Name = "skinLabel1";
			// 
			// OSDChannelListForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.skinLabel1);
			this.Controls.Add(this.TreeNameLabel);
			this.Controls.Add(this.TreeView1);
			this.Left = 50;
			this.Name = "OSDChannelListForm";
			this.Top = 20;
			this.Load += new System.EventHandler(this.OSDChannelListForm_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
			
		}
		public override bool IsDialogWnd()
		{
			return true;
		}
		public OSDChannelListForm()
		{
			components = null;
			InitializeComponent();

			// Set after InitializeComponent so that the image indices copied in UpdateTreeView
			// point into the same image list as the source tree.
			this.TreeView1.ImageList = ChannelTreeView.m_ChannelTreeImageList;
		}
		#region Message Handlers
		void OSDChannelListForm_Load(object sender, System.EventArgs e)
		{
			UpdateTreeView();
		}
		void UpdateTreeView()
		{
			ChannelTreeView TrForm = (ChannelTreeView)Global._m.GetTreeForm();

			this.TreeView1.BeginUpdate();

            // Clear old tree.
            this.TreeView1.Nodes.Clear();

            TreeNode selectNode = null;
            if (TrForm != null)
            {
                // Only two levels are copied, the top-level nodes and their direct children. Text,
                // image index and the Tag reference are copied across.
                foreach (TreeNode node in TrForm.Nodes)
                {
					TreeNode n1 = this.TreeView1.Nodes.Add(node.Text);
					n1.SelectedImageIndex = n1.ImageIndex = node.ImageIndex;
					n1.Tag = node.Tag;

                    foreach (TreeNode node_sub1 in node.Nodes)
                    {
						TreeNode n2 = n1.Nodes.Add(node_sub1.Text);
						n2.Tag = node_sub1.Tag;
						n2.SelectedImageIndex = n2.ImageIndex = node_sub1.ImageIndex;

                        // Only a selected child node is matched. If the source selection is a
                        // top-level node or there is none, the first top-level node is used below.
                        if (TrForm.SelectedNode == node_sub1)
                        {
                            // Update selection.
                            selectNode = n2;
                        }
                    }
                }
				this.TreeNameLabel.Text = TrForm.m_Parameters.m_Nicname;

                if((selectNode == null) && (this.TreeView1.Nodes.Count > 0))
					selectNode = this.TreeView1.Nodes[0];
            }
            else
            {
				this.TreeNameLabel.Text = "";
            }

			this.TreeView1.EndUpdate();

            if (selectNode != null)
            {
				this.TreeView1.SelectedNode = selectNode;

				if(selectNode.Parent != null)
				{
					selectNode.Parent.Expand();
				    selectNode.EnsureVisible();
				}
            }
		}
		#endregion Message Handlers

		#region Overrides
		public override bool SendRcKey(Global.EKeys key)
		{
			TreeNode node = this.TreeView1.SelectedNode;
			switch(key)
			{
			case Global.EKeys.RC_Ok:
				if(node == null) return true;
				// A null Tag marks a group node, which is expanded or collapsed. Any other Tag is
				// cast to Vchannel, and its key drives the channel change.
				if(node.Tag == null)
				{
					node.Toggle();
					return false;
				}
				else
				{
					Vchannel ch = (Vchannel)node.Tag;
					Global._m.OnChannelChangeByID(ch.m_Key,Global.CONTROL_OPRATION.NORMAL);
					return true;
				}
			case Global.EKeys.RC_Up:
				if(node != null)
				{
					node = node.PrevVisibleNode;
					if(node != null) this.TreeView1.SelectedNode = node;
				}
				break;
			case Global.EKeys.RC_down:
				if(node != null)
				{
					node = node.NextVisibleNode;
					if(node != null) this.TreeView1.SelectedNode = node;
				}
				break;
			case Global.EKeys.RC_Left:
			case Global.EKeys.RC_Right:
				if(Global._m.GetTreeForm() != null && Global._m.GetTreeForm().TabPages.Count > 1)
				{
					int selIndex = Global._m.GetTreeForm().SelectedIndex;
					if(key == Global.EKeys.RC_Left)
						selIndex --;
					else
						selIndex ++;
					// Wraps at both ends. With three tabs, Left from index 0 gives -1, which
					// becomes 2, and Right from 2 gives 3, which becomes 0.
					if(selIndex < 0)
						selIndex = Global._m.GetTreeForm().TabPages.Count - 1;
					if(selIndex >= Global._m.GetTreeForm().TabPages.Count)
						selIndex = 0;
					Global._m.GetTreeForm().SelectedIndex = selIndex;

					UpdateTreeView();
				}
				break;
			}
			// Up, Down, Left, Right and unhandled keys all fall through to the base handler.
			return base.SendRcKey(key);
		}
		#endregion
	}
}
