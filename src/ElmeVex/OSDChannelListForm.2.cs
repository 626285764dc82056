/*
 * Shows an on-screen copy of the main channel list's current tree and lets a remote control move
 * through it. Load copies the tree's two levels (top nodes and their direct children) into this
 * form's skinned tree view and picks a node to select. SendRcKey then moves the selection with up
 * and down, opens a group or changes channel with blue, and cycles the main list's tab pages with
 * left and right. After each tab switch the tree is copied again. Copied nodes keep the source
 * nodes' Tag values, so a leaf holds the same channel object as the main list.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using Microsoft.Win32; 
using ElmeVex.ChList; 
using ElmeVex.Actions; 
using ProgDvbNet.WinFormTools;
using DaldeRix.Skins;

namespace ElmeVex
{
    public class OSDChannelListForm : BaseOsdForm 
    {
        #region From designer

        private System.ComponentModel.IContainer components;
        private DaldeRix.Skins.SkinTreeView TreeView1;
        private DaldeRix.Skins.SkinLabel TreeNameLabel;
        private DaldeRix.Skins.SkinLabel skinLabel1;

        #endregion
		
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
		
        #region Designer
        private void InitializeComponent()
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
            this.TreeView1.MultiSelect = DaldeRix.Skins.TreeViewMultiSelect.None;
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
        #endregion

        #region Construction
        public override bool IsDialogWnd()
        {
            return true;
        }

        public OSDChannelListForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Assigned after InitializeComponent, so the image indexes copied from the source
            // nodes pick icons from the shared channel tree image list.
            TreeView1.ImageList = GlobalResources.m_ChannelTreeImageList;
        }
        #endregion
        #region Form events
        private void OSDChannelListForm_Load(object sender, System.EventArgs e)
        {
            // Copying at Load rather than in the constructor makes the tree match the main list at
            // the moment the form is shown.
            GetTreeViewCopy();
        }
        #endregion

        #region Private
        /// <summary>
        /// Nodes below the second level are not copied. Only second-level nodes are compared with
        /// the source selection. If the source has a top-level node selected, or nothing selected,
        /// the first top node is chosen instead.
        /// </summary>
        private void GetTreeViewCopy()
        {
            ChTreeView SrcTree = (ChTreeView) ChannelList._m.GetCurrentTree();
            // Clearing and refilling inside BeginUpdate and EndUpdate keeps the view from
            // redrawing once per added node.
            TreeView1.BeginUpdate();
            TreeView1.Nodes.Clear();
            TreeNode TreeToSelect = null;
            if (SrcTree != null)
            {
                foreach (TreeNode node1 in SrcTree.Nodes)
                {
                    TreeNode newnode1 = TreeView1.Nodes.Add(node1.Text);
                    // Setting SelectedImageIndex to the same value stops the icon from changing
                    // when the node is highlighted.
                    newnode1.ImageIndex = newnode1.SelectedImageIndex = node1.ImageIndex;
                    newnode1.Tag = node1.Tag;
                    foreach (TreeNode node2 in node1.Nodes)
                    {
                        TreeNode newnode2 = newnode1.Nodes.Add(node2.Text);
                        newnode2.Tag = node2.Tag;
                        newnode2.ImageIndex = newnode2.SelectedImageIndex = node2.ImageIndex;
                        if (SrcTree.SelectedNode == node2) 
                        {
                            TreeToSelect = newnode2;
                        }
                    }
                }
                TreeNameLabel.Text = SrcTree.m_Parameters.m_Caption;
                if (TreeToSelect == null && TreeView1.Nodes.Count > 0)
                {
                    TreeToSelect = TreeView1.Nodes[0];
                }
            }
            else
            {
                // With no current tree the view stays empty, the caption is blank and nothing gets
                // selected.
                TreeNameLabel.Text = "";
            }
            TreeView1.EndUpdate();
            if (TreeToSelect != null)
            {
                TreeView1.SelectedNode = TreeToSelect;
                // A child node cannot show until its parent is expanded. Top-level nodes need no
                // expanding.
                if (TreeToSelect.Parent != null)
                {
                    TreeToSelect.Parent.Expand(); //Важно! Чтобы список вытянулся
                    TreeToSelect.EnsureVisible(); //Делаем видимым
                }
            }
        }
        #endregion

        #region Processing keys
        /// <summary>
        /// Blue returns on its own and never reaches the base handler. Arrow keys and any other key
        /// fall through to base.SendRcKey at the end.
        /// </summary>
        public override bool SendRcKey(COSDManager.EKeys key)
        {
            TreeNode node = TreeView1.SelectedNode;
            switch (key)
            {
                case COSDManager.EKeys.VK_BLUE:
                    #region EKeys.VK_BLUE
                    {
                        if (node == null)
                        {
                            return true;
                        }
                        // A null Tag marks a group node. Blue expands or collapses it and returns
                        // false.
                        if (node.Tag == null)
                        {
                            node.Toggle();
                            return false; 
                        }
                        // A non-null Tag is cast to CChannel, and its m_ID is passed to the
                        // channel change action.
                        MinoBex.CChannel eChannel = (MinoBex.CChannel)node.Tag;
                        CActionList._m.OnChannelChangeByID(eChannel.m_ID, false);
                        return true;
                    }
                    #endregion

                case COSDManager.EKeys.VK_UP:
                    #region EKeys.VK_UP
                    if (node != null)
                    {
                        // PrevVisibleNode skips the children of collapsed groups. On the first
                        // node it returns null, so the selection stays where it is.
                        node = node.PrevVisibleNode;
                        if (node != null)
                        {
                            TreeView1.SelectedNode = node;
                        }
                    }
                    break;
                    #endregion

                case COSDManager.EKeys.VK_DOWN:
                    #region EKeys.VK_DOWN
                    
                    if (node != null)
                    {
                        node = node.NextVisibleNode;
                        if (node != null)
                        {
                            TreeView1.SelectedNode = node;
                        }
                    }
                    break;
                    #endregion

                case COSDManager.EKeys.VK_LEFT:
                case COSDManager.EKeys.VK_RIGHT:
                    #region EKeys.VK_
                    // With one tab page or none there is nothing to cycle, so the key goes
                    // straight to the base handler.
                    if (ChannelList._m.GetTabControl() != null && ChannelList._m.GetTabControl().TabPages.Count > 1)
                    {
                        int NewIndex = ChannelList._m.GetTabControl().SelectedIndex;
                        if (key == COSDManager.EKeys.VK_LEFT)
                        {
                            NewIndex--;
                        }
                        else
                        {
                            NewIndex++;
                        }
                        // Wraps around both ends. With 3 pages, left from index 0 gives -1, which
                        // becomes 2. Right from index 2 gives 3, which becomes 0.
                        if (NewIndex < 0)
                        {
                            NewIndex = ChannelList._m.GetTabControl().TabPages.Count -1;
                        }
                        if (NewIndex >= ChannelList._m.GetTabControl().TabPages.Count)
                        {
                            NewIndex = 0;
                        }
                        ChannelList._m.GetTabControl().SelectedIndex = NewIndex;
                        // Changing the tab changes which tree GetCurrentTree returns, so the copy
                        // is rebuilt.
                        GetTreeViewCopy();
                    }
                    break;
                    #endregion
            }
            return base.SendRcKey(key);
        }
        #endregion
    }
}
