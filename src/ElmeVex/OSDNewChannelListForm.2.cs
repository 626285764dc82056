/*
 * Shows an on-screen dialog for moving through channel lists, their folders and their channels
 * with remote-control keys, and for filtering channels by typed digits. m_Level picks what is
 * shown. Initialize rebuilds m_SourceNodeList for that level from m_CurrentTree and m_CurrentNode,
 * sizes the virtual list view to match, and reselects the current entry. The view's node index is
 * used directly as an index into m_SourceNodeList, so the two must stay in step. SendRcKey changes
 * the level or the filter and calls Initialize again. IsRequestClose opens the first match once
 * digit entry has paused.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DaldeRix.Skins;
using DaldeRix.Skins.Channels;
using DaldeRix.Skins.StyleModes.ChannelNodeStyleSettings;


namespace ElmeVex
{
    public partial class OSDNewChannelListForm : OSDMenuForm
    {
        /// <summary>
        /// Releases the designer's component container, which owns the image list, before the base
        /// form disposes itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Builds the list view, its image list and four labels, sets pixel bounds for compact and
        /// large channel rows, and wires the view's events and the form's Load and FormClosed
        /// handlers. AutoScaleMode is None, so these bounds are not rescaled.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSDNewChannelListForm));
            this.ChannelListView = new DaldeRix.Skins.OSDChannelListView();
            this.ChannelTreeImageList = new System.Windows.Forms.ImageList(this.components);
            this.skinLabel1 = new DaldeRix.Skins.SkinLabel();
            this.ChannelListNameLabel = new DaldeRix.Skins.SkinLabel();
            this.NumberTextBox = new DaldeRix.Skins.SkinLabel();
            this.skinLabel2 = new DaldeRix.Skins.SkinLabel();
            this.SuspendLayout();
            // 
            // ChannelListView
            // 
            this.ChannelListView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ChannelListView.ChannelCompactStyle.Height = 20;
            this.ChannelListView.ChannelCompactStyle.Selected.Number.Visible = false;
            this.ChannelListView.ChannelCompactStyle.Unselected.Caption.Bounds = new System.Drawing.Rectangle(21, 0, 1036, 25);
            this.ChannelListView.ChannelCompactStyle.Unselected.Caption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.ChannelListView.ChannelCompactStyle.Unselected.Description.ForeColor = System.Drawing.Color.DimGray;
            this.ChannelListView.ChannelCompactStyle.Unselected.Logo.Bounds = new System.Drawing.Rectangle(1056, 2, 40, 21);
            this.ChannelListView.ChannelCompactStyle.Unselected.Number.DigitsCount = 0;
            this.ChannelListView.ChannelCompactStyle.Unselected.Number.Visible = false;
            this.ChannelListView.ChannelCompactStyle.Unselected.Type.Bounds = new System.Drawing.Rectangle(1, 0, 18, 18);
            this.ChannelListView.ChannelLargeStyle.Height = 30;
            this.ChannelListView.ChannelLargeStyle.Unselected.Caption.Bounds = new System.Drawing.Rectangle(60, 1, 886, 13);
            this.ChannelListView.ChannelLargeStyle.Unselected.Caption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.ChannelListView.ChannelLargeStyle.Unselected.Description.Bounds = new System.Drawing.Rectangle(60, 17, 1001, 12);
            this.ChannelListView.ChannelLargeStyle.Unselected.Description.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.ChannelListView.ChannelLargeStyle.Unselected.Description.ShadowColor = System.Drawing.Color.DimGray;
            this.ChannelListView.ChannelLargeStyle.Unselected.EpgState.Bounds = new System.Drawing.Rectangle(0, 21, 55, 5);
            this.ChannelListView.ChannelLargeStyle.Unselected.Logo.Bounds = new System.Drawing.Rectangle(1066, 1, 40, 28);
            this.ChannelListView.ChannelLargeStyle.Unselected.Number.Bounds = new System.Drawing.Rectangle(1, 1, 35, 15);
            this.ChannelListView.ChannelLargeStyle.Unselected.Number.DigitsCount = 0;
            this.ChannelListView.ChannelLargeStyle.Unselected.Number.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ChannelListView.ChannelLargeStyle.Unselected.Type.Bounds = new System.Drawing.Rectangle(36, 1, 18, 18);
            this.ChannelListView.FolderStyle.CollapsedImage = ((System.Drawing.Image)(resources.GetObject("ChannelListView.FolderStyle.CollapsedImage")));
            this.ChannelListView.FolderStyle.ExpendedImage = ((System.Drawing.Image)(resources.GetObject("ChannelListView.FolderStyle.ExpendedImage")));
            this.ChannelListView.FolderStyle.Height = 20;
            this.ChannelListView.FolderStyle.Unselected.BackColor = System.Drawing.Color.LightSkyBlue;
            this.ChannelListView.FolderStyle.Unselected.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.ChannelListView.ImageList = this.ChannelTreeImageList;
            resources.ApplyResources(this.ChannelListView, "ChannelListView");
            this.ChannelListView.Name = "ChannelListView";
            this.ChannelListView.ScrollBarStyleSettings.HScrollBarVisibility = DaldeRix.Skins.ScrollBarVisibility.Hidden;
            this.ChannelListView.UpdateNode += new DaldeRix.Skins.UpdateChannelInfoEventHandler(this.ChannelListView_UpdateNode);
            this.ChannelListView.SelectedNodeChanged += new System.EventHandler(this.ChannelListView_SelectedNodeChanged);
            this.ChannelListView.RetriveVirtualChannelNode += new DaldeRix.Skins.RetrieveVirtualChannelNodeEventHandler(this.ChannelListView_RetriveVirtualChannelNode);
            // 
            // ChannelTreeImageList
            // 
            this.ChannelTreeImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ChannelTreeImageList.ImageStream")));
            this.ChannelTreeImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.ChannelTreeImageList.Images.SetKeyName(0, "DTVtest.ico");
            this.ChannelTreeImageList.Images.SetKeyName(1, "VirtualSignalCharacter.ico");
            this.ChannelTreeImageList.Images.SetKeyName(2, "PID.ico");
            this.ChannelTreeImageList.Images.SetKeyName(3, "");
            this.ChannelTreeImageList.Images.SetKeyName(4, null);
            this.ChannelTreeImageList.Images.SetKeyName(5, null);
            this.ChannelTreeImageList.Images.SetKeyName(6, null);
            // 
            // skinLabel1
            //
            this.skinLabel1.BackColor = System.Drawing.Color.DeepSkyBlue;
            resources.ApplyResources(this.skinLabel1, "skinLabel1");
            this.skinLabel1.ImageOpacity = 0;
            this.skinLabel1.ImageStretch = DaldeRix.Skins.ImageStretchType.Stretch;
            this.skinLabel1.Name = "skinLabel1";
            // 
            // ChannelListNameLabel
            // 
            this.ChannelListNameLabel.BackColor = System.Drawing.Color.LightBlue;
            resources.ApplyResources(this.ChannelListNameLabel, "ChannelListNameLabel");
            this.ChannelListNameLabel.ImageOpacity = 0;
            this.ChannelListNameLabel.ImageStretch = DaldeRix.Skins.ImageStretchType.Stretch;
            this.ChannelListNameLabel.Name = "ChannelListNameLabel";
            // 
            // NumberTextBox
            // 
            this.NumberTextBox.BackColor = System.Drawing.Color.White;
            this.NumberTextBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.NumberTextBox, "NumberTextBox");
            this.NumberTextBox.ImageOpacity = 0;
            this.NumberTextBox.ImageStretch = DaldeRix.Skins.ImageStretchType.Stretch;
            this.NumberTextBox.Name = "NumberTextBox";
            // 
            // skinLabel2
            // 
            resources.ApplyResources(this.skinLabel2, "skinLabel2");
            this.skinLabel2.BackColor = System.Drawing.Color.DeepSkyBlue;
            this.skinLabel2.ImageOpacity = 0;
            this.skinLabel2.ImageStretch = DaldeRix.Skins.ImageStretchType.Stretch;
            this.skinLabel2.Name = "skinLabel2";
            // 
            // OSDNewChannelListForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.NumberTextBox);
            this.Controls.Add(this.skinLabel2);
            this.Controls.Add(this.ChannelListNameLabel);
            this.Controls.Add(this.skinLabel1);
            this.Controls.Add(this.ChannelListView);
            this.Left = 160;
            this.Name = "OSDNewChannelListForm";
            this.Top = 38;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OSDNewChannelListForm_FormClosed);
            this.Load += new System.EventHandler(this.OSDNewChannelListForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }


        #region Public

        /// <summary>
        /// Reports to the OSDMenuForm base that this form behaves as a dialog.
        /// </summary>
        public override bool IsDialogWnd()
        {
            return true;
        }

        /// <summary>
        /// Auto-hide is turned off; the only timed action in this form is the digit-entry timeout
        /// in IsRequestClose.
        /// </summary>
        public override bool IsAutoHideMode()
        {
            return false;
        }

        #endregion

        #region Private, protected

        private TabControl Tree
        {
            // The cast throws InvalidCastException if general.ProgDvbNet is not a ProgDvbNetWin.
            get { return ((ElmeVex.ProgDvbNetWin)general.ProgDvbNet)._TabChannels; }
        }

        #endregion

        #region Private members

        /// <summary>
        /// When true, a typed number is matched against all channels through GetChannelsByFilter;
        /// when false, only against m_CurrentTree. The constructor replaces this default with the
        /// manager's setting.
        /// </summary>
        private bool m_bGlobalNumberMode = true;
        /// <summary>
        /// Time of the last digit key, or DateTime.MaxValue when no number entry is pending. With
        /// MaxValue, now minus this value is negative, so the three-second check in IsRequestClose
        /// never passes.
        /// </summary>
        private DateTime m_LastNumberEnter = DateTime.MaxValue;

        /// <summary>
        /// ChannelLists shows every tree, Folders shows the top nodes of m_CurrentTree, Mask shows
        /// the matches for the typed digits, and Channels2 shows the children of one container.
        /// </summary>
        enum ELevel { ChannelLists, Folders, Mask, Channels2 };
        private ELevel m_Level;
        private ProgDvbNetTreeManager.Entries.ETreeList m_CurrentTree = null;
        private ProgDvbNetTreeManager.TreeNode m_CurrentNode = null;

        /// <summary>
        /// Holds the real tree nodes in display order. Entry i backs view node i.
        /// </summary>
        List<ProgDvbNetTreeManager.TreeNode> m_SourceNodeList = new List<ProgDvbNetTreeManager.TreeNode>();
        /// <summary>
        /// Filled by Initialize with one new TreeNode built from each entry of m_SourceNodeList, in
        /// the same order.
        /// </summary>
        List<ProgDvbNetTreeManager.TreeNode> m_CopySourceNodeList = new List<ProgDvbNetTreeManager.TreeNode>();

        #endregion

        public OSDNewChannelListForm()
		{
			InitializeComponent();

            // The global-or-local filter mode comes from the manager setting, overriding the field
            // initializer.
            m_bGlobalNumberMode = general.ProgDvbNet.manager.m_bCreateChannelListInGlobalMode;
            ChannelListView.ExpandMode = ExpandMode.Hierarchic;

            m_bForDesign = false;
            if ( m_bForDesign )
            {
                ChannelListView.VirtualSize = 10;
                m_RadomForDesign	= new Random();
            };

            // Starts with no pending number entry, so the timeout in IsRequestClose stays idle.
            m_LastNumberEnter = DateTime.MaxValue;
    	}

        /// <summary>
        /// Clears the view and both lists, then refills m_SourceNodeList for m_Level. selIndex
        /// defaults to 0, so the first entry is selected whenever the current tree or node is not
        /// found.
        /// </summary>
        private void Initialize()
        {
            ChannelListView.ClearAndDisposeNodes();
            m_SourceNodeList.Clear();
            m_CopySourceNodeList.Clear();

            {
                int selIndex = 0;
                switch (m_Level)
                {
                    case ELevel.ChannelLists:
                        // Each tree is wrapped in a new TreeNode that carries the list. At this
                        // level the open-key handler casts Source back to ETreeList.
                        foreach (ProgDvbNetTreeManager.Entries.ETreeList TreeItem in general.ProgDvbNet.m_TreeList)
                        {
                            ProgDvbNetTreeManager.TreeNodeCollection masterNode = new ProgDvbNetTreeManager.TreeNodeCollection();
                            ProgDvbNetTreeManager.TreeNode SourceNode = new ProgDvbNetTreeManager.TreeNode(TreeItem.m_Parameters.Name, masterNode, TreeItem);
                            m_SourceNodeList.Add(SourceNode);

                            if (TreeItem == this.m_CurrentTree)
                            {
                                selIndex = m_SourceNodeList.Count - 1;
                            }
                        }
                        break;

                    case ELevel.Folders:
                        if (m_CurrentTree != null)
                        {
                            ProgDvbNetTreeManager.TreeNode curContainer = null;
                            if (m_CurrentNode != null)
                            {
                                // A node without a Container is itself a top node. Otherwise the
                                // parent of its collection is the top node to reselect, so
                                // stepping back up keeps the folder that was open highlighted.
                                curContainer = m_CurrentNode.Container == null ? m_CurrentNode : m_CurrentNode.ParentNodes.Parent;
                            }

                            foreach (ProgDvbNetTreeManager.TreeNode node in m_CurrentTree.Nodes)
                            {
                                m_SourceNodeList.Add(node);

                                if (curContainer == node)
                                {
                                    selIndex = m_SourceNodeList.Count - 1;
                                }
                            }
                        }
                        break;

                    case ELevel.Mask:
                        {
                            // The typed digits in NumberTextBox become the filter mask.
                            int masksum = ProgDvbNetTreeManager.FilterMask.FromString(NumberTextBox.Text);

                            ProgDvbNetTreeManager.Entries.ETreeList ChannelList = new ProgDvbNetTreeManager.Entries.ETreeList();

                            if (m_bGlobalNumberMode)
                            {
                                general.ProgDvbNet.GetChannelsByFilter(ChannelList, masksum);
                            }
                            else
                            {
                                if (m_CurrentTree != null)
                                {
                                    ChannelList.AppendChildsByFilter(m_CurrentTree, masksum, null);
                                }
                            }

                            // Matches may come grouped under folder nodes. These are flattened one
                            // level, and each entry is mapped through Source back to the real tree
                            // node, so the list holds tree nodes rather than filter copies.
                            foreach (ProgDvbNetTreeManager.TreeNode copynode in ChannelList)
                            {
                                if (copynode.Type == ProgDvbNetTreeManager.TreeNode.EType.Folder)
                                {
                                    foreach (ProgDvbNetTreeManager.TreeNode chnode in copynode.Nodes)
                                    {
                                        ProgDvbNetTreeManager.TreeNode node = (ProgDvbNetTreeManager.TreeNode)chnode.Source;
                                        m_SourceNodeList.Add(node);

                                        if (node == m_CurrentNode)
                                        {
                                            selIndex = m_SourceNodeList.Count - 1;
                                        }
                                    }
                                }
                                else
                                {
                                    ProgDvbNetTreeManager.TreeNode node = (ProgDvbNetTreeManager.TreeNode)copynode.Source;
                                    m_SourceNodeList.Add(node);
                                    if (node == m_CurrentNode)
                                    {
                                        selIndex = m_SourceNodeList.Count - 1;
                                    }
                                }
                            }
                        }
                        break;

                    case ELevel.Channels2:
                        if (m_CurrentTree != null)
                        {
                            // The children shown belong to the current node if it is a folder, to
                            // its container if it is a channel that has one, and otherwise to the
                            // tree itself.
                            ProgDvbNetTreeManager.TreeNode container = m_CurrentTree;
                            if (m_CurrentNode != null)
                            {
                                if (m_CurrentNode.Type == ProgDvbNetTreeManager.TreeNode.EType.Folder)
                                {
                                    container = m_CurrentNode;
                                }
                                else
                                {
                                    if (m_CurrentNode.Container != null)
                                    {
                                        container = m_CurrentNode.Container;
                                    }
                                };
                            }

                            if (container != null)
                            {
                                foreach (ProgDvbNetTreeManager.TreeNode node in container.Nodes)
                                {
                                    m_SourceNodeList.Add(node);
                                    if (node == m_CurrentNode)
                                    {
                                        selIndex = m_SourceNodeList.Count - 1;
                                    }
                                }
                            }
                        }
                        break;

                }

                foreach (ProgDvbNetTreeManager.TreeNode node in m_SourceNodeList)
                {
                    m_CopySourceNodeList.Add(new ProgDvbNetTreeManager.TreeNode(node));
                }

                // Setting the virtual size makes the view create one node per source entry.
                ChannelListView.VirtualSize = m_SourceNodeList.Count;

                // Guards the empty case: with no entries, selIndex 0 is not below Count 0, so
                // nothing is selected.
                if (selIndex < m_SourceNodeList.Count)
                {
                    ChannelListView.SelectedNode = ChannelListView.Nodes[selIndex];
                }
            }

        }

        /// <summary>
        /// Clears the typed number and the path label, then reads the main window's current tree
        /// and its selected node to choose the starting level.
        /// </summary>
        private void OSDNewChannelListForm_Load(object sender, EventArgs e)
        {
            NumberTextBox.Text = "";
            ChannelListNameLabel.Text = "";

            m_CurrentTree = general.ProgDvbNet.GetCurrentTree();
            if (m_CurrentTree != null)
            {
                m_CurrentNode = m_CurrentTree._Parent.GetSelectedNode();
            }

            m_Level = ELevel.ChannelLists;

            // With no selected node, the tree lists are shown. A node inside a container opens its
            // container's channels, and a top-level node opens the tree's folders.
            if (m_CurrentNode == null)
            {
                m_Level = ELevel.ChannelLists;
            }
            else if (m_CurrentNode.Container != null)
            {
                m_Level = ELevel.Channels2;
            }
            else
            {
                m_Level = ELevel.Folders;
            }

            Initialize();
        }

        /// <summary>
        /// Returns the number of listed entries and sets node to the first one. When the list is
        /// empty, node keeps what the caller passed; both callers pass null.
        /// </summary>
        int GetFilteredNodeCount(ref ProgDvbNetTreeManager.TreeNode node)
        {
            if ( m_SourceNodeList.Count > 0 )
            {
                node = m_SourceNodeList[0];
            };

            return m_SourceNodeList.Count;
        }

        /// <summary>
        /// Every key cancels the pending number timeout, and the selected view node is mapped to
        /// its source node before the key is handled.
        /// </summary>
        public override bool SendRcKey(ElmeVex.general.EKeys key)
        {
            DaldeRix.Skins.Channels.ChannelNode ChNode = ChannelListView.SelectedNode;
            m_LastNumberEnter = DateTime.MaxValue;

            m_CurrentNode = ChNode == null ? null : m_SourceNodeList[ChNode.Index];
            switch (key)
            {
                case ElmeVex.general.EKeys.k_0:
                case ElmeVex.general.EKeys.k_1:
                case ElmeVex.general.EKeys.k_2:
                case ElmeVex.general.EKeys.k_3:
                case ElmeVex.general.EKeys.k_4:
                case ElmeVex.general.EKeys.k_5:
                case ElmeVex.general.EKeys.k_6:
                case ElmeVex.general.EKeys.k_7:
                case ElmeVex.general.EKeys.k_8:
                case ElmeVex.general.EKeys.k_9:
                    // Each digit key's integer value is appended, so pressing 1 then 2 gives "12",
                    // and the filter is rebuilt at the Mask level.
                    NumberTextBox.Text = NumberTextBox.Text + ((int)key).ToString();
                    m_Level = ELevel.Mask;
                    Initialize();
                    {
                        ProgDvbNetTreeManager.TreeNode n1 = null;
                        // A single match is opened at once, and the method returns without calling
                        // the base. Otherwise the three-second timer starts.
                        if (GetFilteredNodeCount(ref n1) == 1 && n1 != null)
                        {
                            n1.PerformClick(ElmeVex.general.EMouseButtons.Left);
                            return true;
                        }
                    }
                    m_LastNumberEnter = DateTime.Now;
                    break;

                case ElmeVex.general.EKeys.Back:
                    // While digits remain, Back deletes the last one. Deleting the final digit
                    // leaves the filter and returns to the Folders level.
                    if (NumberTextBox.Text.Length > 0)
                    {
                        NumberTextBox.Text = NumberTextBox.Text.Substring(0, NumberTextBox.Text.Length - 1);
                        if (NumberTextBox.Text.Length == 0)
                        {
                            m_Level = ELevel.Folders;
                        }
                        Initialize();
                    }
                    else
                    {
                        // With no digits typed, Back moves up one level. Channels that sit
                        // directly under the tree root go straight to the tree lists. In Mask with
                        // an empty number, newLevel equals m_Level and nothing is rebuilt.
                        ELevel newLevel = m_Level;
                        if (m_Level == ELevel.Folders)
                        {
                            newLevel = ELevel.ChannelLists;
                        }
                        else if (m_Level == ELevel.Channels2)
                        {
                            if (m_CurrentNode == null || m_CurrentNode.IsRootNode())
                            {
                                newLevel = ELevel.ChannelLists;
                            }
                            else
                            {
                                newLevel = ELevel.Folders;
                            }
                        }
                        else if (m_Level == ELevel.ChannelLists)
                        {
                            general.ProgDvbNet.OsdInfoLog("The first list is selected");
                            return true;
                        }

                        if (newLevel != m_Level)
                        {
                            m_Level = newLevel;
                            Initialize();
                        }
                    }
                    break;

                case ElmeVex.general.EKeys.k_101:
                case ElmeVex.general.EKeys.k_103:
                    // Either of these two keys opens the selected entry. A tree opens its folders,
                    // a folder opens its channels, and a channel is clicked after its network list
                    // is selected.
                    if (m_CurrentNode != null)
                    {
                        if (m_Level == ELevel.ChannelLists)
                        {
                            m_Level = ELevel.Folders;
                            m_CurrentTree = (ProgDvbNetTreeManager.Entries.ETreeList)m_CurrentNode.Source;
                            // Clearing the node makes the newly opened tree show its first folder
                            // selected.
                            m_CurrentNode = null;
                            Initialize();
                        }
                        else
                        {
                            if (m_CurrentNode.Type == ProgDvbNetTreeManager.TreeNode.EType.Folder)
                            {
                                m_Level = ELevel.Channels2;
                                Initialize();
                            }
                            else
                            {
                                if (m_CurrentNode.ToChannelBase().m_Parameters != null)
                                {
                                    general.ProgDvbNet.SelectList(m_CurrentNode.ToChannelBase().m_Parameters.m_NetworkListName, false);
                                }
                                m_CurrentNode.PerformClick(ElmeVex.general.EMouseButtons.Left);
                                return true;
                            }
                        }
                    }
                    break;

                case ElmeVex.general.EKeys.Up:
                    if (ChannelListView.SelectedNode == null)
                    {
                        if (ChannelListView.Nodes.Count > 0)
                        {
                            ChannelListView.SelectedNode = ChannelListView.Nodes[ChannelListView.Nodes.Count - 1];
                        }
                    }
                    else

                    {
                        // Moves up with wrap-around: with 5 nodes and index 0 selected, (0 - 1 +
                        // 5) % 5 gives 4, the last node.
                        int idx = (ChannelListView.SelectedNode.Index - 1 + ChannelListView.Nodes.Count) % ChannelListView.Nodes.Count;
                        ChannelListView.SelectedNode = ChannelListView.Nodes[idx];
                    }
                    break;

                case ElmeVex.general.EKeys.Down:
                    if (ChannelListView.SelectedNode == null)
                    {
                        if (ChannelListView.Nodes.Count > 0)
                        {
                            ChannelListView.SelectedNode = ChannelListView.Nodes[0];
                        }
                    }
                    else
                    {
                        // Moves down with wrap-around: with 5 nodes and index 4 selected, (4 + 1)
                        // % 5 gives 0.
                        int idx = (ChannelListView.SelectedNode.Index + 1) % ChannelListView.Nodes.Count;
                        ChannelListView.SelectedNode = ChannelListView.Nodes[idx];
                    }
                    break;
            }

            // Every key that did not return early is also passed to the base form.
            return base.SendRcKey(key);
        }

        /// <summary>
        /// Disposes the view's nodes when the form closes, as Initialize does before each rebuild.
        /// </summary>
        private void OSDNewChannelListForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            ChannelListView.ClearAndDisposeNodes();
        }

        public override bool IsRequestClose(DateTime now, TimeSpan visible_time)
        {
            // When more than three seconds have passed since the last digit, the first match is
            // clicked and the form asks to close. For example, a digit at 12:00:00 is acted on at
            // the first check after 12:00:03.
            if (now - m_LastNumberEnter > TimeSpan.FromSeconds(3))
            {
                ProgDvbNetTreeManager.TreeNode n1 = null;
                if (GetFilteredNodeCount(ref n1) > 0 && n1 != null)
                {
                    n1.PerformClick(ElmeVex.general.EMouseButtons.Left);
                    return true;
                }
            }

            return base.IsRequestClose(now, visible_time);
        }

        private void ChannelListView_SelectedNodeChanged(object sender, EventArgs e)
        {
            // Shows the selected entry's path in the label. The label stays empty at the tree-list
            // level, where entries are wrapped lists.
            DaldeRix.Skins.Channels.ChannelNode node = ChannelListView.SelectedNode;

            if (node == null)
            {
                ChannelListNameLabel.Text = "";
            }
            else
            {
                if (m_Level == ELevel.ChannelLists)
                {
                    ChannelListNameLabel.Text = "";
                }
                else
                {
                    ProgDvbNetTreeManager.TreeNode pnode = m_SourceNodeList[node.Index];
                    // Starts with the channel's parameter name, or an empty string when it has
                    // none, then appends each container's text up to the root. A channel "A" under
                    // folder "News" under root "Sat" gives "A / News / Sat".
                    string _name = pnode.ToChannelBase().m_Parameters == null ? "" : pnode.ToChannelBase().m_Parameters.Name;
                    while (!pnode.IsRootNode())
                    {
                        pnode = pnode.Container;
                        _name += " / " + pnode.Text;
                    }
                    ChannelListNameLabel.Text = _name;
                }
            }

        }

    }
}
