/*
 * A virtual channel tree control: it builds control nodes only when the base view raises
 * RetrieveVirtualChannelNode. Each one is built from m_SourceTree, and its Tag points back to the
 * source Node. ApplyNewChannelTree and UpdateMask swap m_SourceTree and call TotalRecreate, which
 * drops all control nodes and sets the top-level count. BeginUpdate and EndUpdate must bracket
 * changes to the tree: the first turns the saved view state into tree nodes, the second turns them
 * back into indices of the changed tree. In mask mode m_OriginalSourceTree holds the full list
 * while m_SourceTree is a filtered copy.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BaseTypes;
using ChList;
using ChList.Tree;
using DaldeRix.Skins;
using DaldeRix.Skins.Channels;

namespace ElmeVex.PEWrapper
{
    /// <summary>
    /// The channel tree of the main window. One control is shared by all channel list tabs
    /// (ChannelListWF moves it to the selected page) and shows the tree given to
    /// ApplyNewChannelTree. Nodes are built on demand: two levels, folders and their items; each
    /// control node's Tag is its tree node.
    /// </summary>
    public class ChTreeGuiControl : GUIChannelListView, IUIChannelTree
    {
        /// <summary>
        /// Name that each new control is given in its constructor.
        /// </summary>
        static public string m_TreeViewDefaultName = "TreeViewName";
        static public string m_TabPageDefaultName = "TabPageName";
        /// <summary>The right-click menu of the tree, set by the main window.</summary>
        static public ContextMenuStrip m_ChannelListMenu = null;
        /// <summary>Any wheel turn over a tree control.</summary>
        public static event EventHandler AnyMouseWheel;

        /// <summary>
        /// The tree the control shows: null shows nothing, and in mask mode this is the filtered
        /// copy.
        /// </summary>
        public ChannelTree m_SourceTree;
        /// <summary>The full tree while a filtered copy is shown (mask mode).</summary>
        ChannelTree m_OriginalSourceTree;
        /// <summary>
        /// Last mask applied; passing the same mask again skips the rebuild.
        /// </summary>
        string m_Mask;
        /// <summary>
        /// State saved by BeginUpdate; null when no update is open, and EndUpdate then does
        /// nothing.
        /// </summary>
        ChannelListViewState m_BeginUpdateViewState;
        /// <summary>
        /// Entry 0 is the first visible node (possibly null); the rest are the expanded folders.
        /// </summary>
        readonly List<Node> m_BeginUpdateNodes = new List<Node>();
        /// <summary>
        /// One-shot delay before a single redraw; see StartCompitedUpdateTimer.
        /// </summary>
        readonly Timer m_CompitedUpdateTimer = new Timer();

        public ChTreeGuiControl()
        {
            Name = m_TreeViewDefaultName;
            Dock = DockStyle.Fill;
            // The menu reference is read once here, so set m_ChannelListMenu before creating
            // controls; a later change does not reach existing ones.
            ContextMenuStrip = m_ChannelListMenu;
            ImageList = GlobalResources.m_ChannelTreeImageList;
            UpdateInterval = 2500;
            NodeTextChanged += LabelEditEventProc;
            NodeMouseClick += ChangeChannelSingleClick;
            NodeMouseDoubleClick += ChangeChannelDblClick;
            RetrieveVirtualChannelNode += ChannelListView_RetriveVirtualChannelNode;
            CompleteRetrieveVirtualChannelNode += ChTreeGuiControl_CompleteRetriveVirtualChannelNode;
            m_CompitedUpdateTimer.Interval = 500;
            // Stopping in the tick makes the timer fire once per Start.
            m_CompitedUpdateTimer.Tick += (s, e) => { m_CompitedUpdateTimer.Stop(); Invalidate(); };
        }

        protected override void Dispose(bool disposing)
        {
            // the nodes are managed objects: not touched from the finalizer
            if (disposing)
            {
                // The timer goes first so no tick can invalidate while the nodes are being
                // cleared.
                m_CompitedUpdateTimer.Dispose();
                ClearAndDisposeNodes();
            }
            base.Dispose(disposing);
        }

        /// <summary>Shows the tree (null: nothing); a mask in force is dropped.</summary>
        public void ApplyNewChannelTree(ChannelTree tree)
        {
            // The mask is dropped first, so IsMaskMode is false for the new tree.
            m_OriginalSourceTree = null;
            m_Mask = null;
            m_SourceTree = tree;
            // A null tree keeps the previous Mode.
            if (tree != null) UpdateStyle();
            TotalRecreate();
        }

        /// <summary>One redraw after a batch of node updates (e.g. logos).</summary>
        public void StartCompitedUpdateTimer()
        {
            // Stop then Start restarts the 500 ms wait: calls at 0, 300 and 600 ms give one redraw
            // at about 1100 ms.
            m_CompitedUpdateTimer.Stop();
            m_CompitedUpdateTimer.Start();
        }

        #region IUIChannelTree
        public void TotalRecreate()
        {
            ClearAndDisposeNodes();
            // Only the top-level count is set; children are built as the view asks for them.
            VirtualSize = m_SourceTree == null ? 0 : m_SourceTree.Nodes.Count;
        }

        /// <summary>null refreshes all nodes.</summary>
        public void RefreshDataInNodes(Node node)
        {
            if (node == null)
            {
                // The parameterless overload is used for a null node.
                ResetChannels();
                return;
            }
            // Nodes of another tree, such as the full list during mask mode, are ignored.
            if (node.ParentChannelTree != m_SourceTree) return;
            ChannelNode cnode = GetControlNode(node);
            // When GetControlNode finds no control node, nothing is refreshed.
            if (cnode != null) ResetChannels(cnode);
        }

        /// <summary>
        /// Keeps the first visible node and the expanded folders as tree nodes, so EndUpdate finds
        /// them again after the tree changed.
        /// </summary>
        public void BeginUpdate()
        {
            // Cleared so entries from an earlier call cannot mix with this one.
            m_BeginUpdateNodes.Clear();
            m_BeginUpdateViewState = SaveState();
            var fv = m_BeginUpdateViewState.FirstVisibleNode;
            ChannelNode n = null;
            // The saved indices are range-checked, and a Parent below 0 means a top-level node;
            // otherwise n stays null.
            if (fv.Parent >= 0 && fv.Parent < Nodes.Count && fv.Item >= 0 && fv.Item < Nodes[fv.Parent].Nodes.Count)
                n = Nodes[fv.Parent].Nodes[fv.Item];
            else if (fv.Parent < 0 && fv.Item >= 0 && fv.Item < Nodes.Count)
                n = Nodes[fv.Item];
            // Entry 0 is added even when null, so EndUpdate can always read index 0.
            m_BeginUpdateNodes.Add(GetMyNode(n));
            // With no tree, only the first visible node is kept.
            if (m_SourceTree == null) return;
            // Folder indices past the end of the tree are skipped.
            foreach (int i in m_BeginUpdateViewState.ExpandedFolders)
                if (i < m_SourceTree.Nodes.Count) m_BeginUpdateNodes.Add(m_SourceTree.Nodes[i]);
        }

        /// <summary>Nodes no longer in the tree are dropped.</summary>
        public void EndUpdate()
        {
            // A second EndUpdate, or one without BeginUpdate, returns here because the state is
            // cleared just below.
            if (m_BeginUpdateViewState == null) return;
            var s = m_BeginUpdateViewState;
            m_BeginUpdateViewState = null;
            // If the tree was removed meanwhile, the saved state is dropped and the view emptied.
            if (m_SourceTree == null) { TotalRecreate(); return; }
            s.VirtualSize = m_SourceTree.Nodes.Count;
            Node fn = m_BeginUpdateNodes[0];
            // A node that no longer belongs to this tree resets the first visible node to -1.
            if (fn != null && fn.ParentChannelTree != m_SourceTree) fn = null;
            s.FirstVisibleNode.Item = fn == null ? -1 : fn.Index;
            // A child keeps its folder index, e.g. item 3 of folder 2 gives Item 3, Parent 2; a
            // top-level node gives Parent -1.
            s.FirstVisibleNode.Parent = fn != null && !fn.IsTopLevel ? fn.Parent.Index : -1;
            s.ExpandedFolders.Clear();
            // Starts at 1 to skip the first-visible entry.
            for (int i = 1; i < m_BeginUpdateNodes.Count; i++)
                if (m_BeginUpdateNodes[i].ParentChannelTree == m_SourceTree)
                    s.ExpandedFolders.Add(m_BeginUpdateNodes[i].Index);
            // Old control nodes are cleared so RestoreState rebuilds them from the changed tree.
            ClearAndDisposeNodes();
            RestoreState(s);
        }

        public void SelectNode(Node node)
        {
            // A null node clears the selection; a node with no control node also selects nothing.
            SelectedNode = node == null ? null : GetControlNode(node);
        }

        public Node GetSelectedNode()
        {
            // Null when nothing is selected.
            return GetMyNode(SelectedNode);
        }

        /// <summary>The selected nodes; without a selection, currentNode alone (or null).</summary>
        public List<Node> GetSelectedNodes(Node currentNode = null)
        {
            var sel = SelectedNodes;
            if (sel == null || sel.Length == 0)
                return currentNode == null ? null : new List<Node> { currentNode };
            var list = new List<Node>();
            // Each control node is turned back into its source node through its Tag.
            foreach (var n in sel) list.Add(GetMyNode(n));
            return list;
        }

        public void UpdateStyle()
        {
            if (m_SourceTree != null)
                Mode = m_SourceTree.m_Parameters.m_bCompactStyle ? ChannelListViewMode.Short : ChannelListViewMode.Long;
        }

        public void OnChangeCaption(string caption, ChannelTree tree)
        {
            var page = Parent as TabPage;
            // The caption is set only when this control sits on a TabPage whose Tag is that tree.
            if (page != null && page.Tag == tree) page.Text = caption;
        }

        public ChannelTree GetSourceTree()
        {
            return m_SourceTree;
        }
        #endregion

        public static Node GetMyNode(ChannelNode node)
        {
            // The Tag holds the source Node set when the control node was built.
            return node == null ? null : (Node)node.Tag;
        }

        /// <summary>Control node of a top level node or of its direct child; else null.</summary>
        public ChannelNode GetControlNode(Node node)
        {
            // A node from another tree has no control node here.
            if (node == null || node.ParentChannelTree != m_SourceTree) return null;
            if (node.IsTopLevel)
                return node.Index < Nodes.Count ? Nodes[node.Index] : null;
            // Only two levels are shown, so deeper nodes give null.
            if (node.Parent.IsTopLevel && node.Parent.Index < Nodes.Count)
            {
                var folder = Nodes[node.Parent.Index];
                if (node.Index < folder.Nodes.Count) return folder.Nodes[node.Index];
            }
            return null;
        }

        /// <summary>
        /// Number shown at a channel, by the list's number mode: satellite position, channel
        /// number, else the position in the list.
        /// </summary>
        public static void GetDaldeRixChannelNumberStyleForChannel(ChannelTree tree, ChannelInfo info, Channel channel)
        {
            // Mode is a set of flags, checked in order below.
            EChannelNumberMode m = tree.m_Parameters.m_ChannelNumberMode;
            if (m == EChannelNumberMode.Nothing)
            {
                info.ChannelListNumberMode = ChannelListNumberMode.None;
                return;
            }
            // Satellite position wins, and only for DVB_S channels.
            if ((m & EChannelNumberMode.ShowSatPositions) != 0 && channel.m_TunerType == ETunerTypes.DVB_S)
            {
                info.Number = channel.m_ID.Position;
                info.ChannelListNumberMode = ChannelListNumberMode.SourceNumber;
                return;
            }
            // Used only when the number is above 0: with both flags set, a non-DVB_S channel
            // numbered 0 gets DefaultIndex.
            if ((m & EChannelNumberMode.ShowChannelNumbers) != 0 && channel.m_ChannelNumber > 0)
            {
                info.Number = channel.m_ChannelNumber;
                info.ChannelListNumberMode = ChannelListNumberMode.ChannelNumber;
                return;
            }
            info.ChannelListNumberMode = ChannelListNumberMode.DefaultIndex;
        }

        void ChannelListView_RetriveVirtualChannelNode(object sender, RetrieveVirtualChannelNodeEventArgs e)
        {
            // A null parent asks for a top-level node; otherwise the child comes from the parent's
            // source node.
            NodesCollection c = e.Parent == null ? m_SourceTree.Nodes : GetMyNode(e.Parent).Nodes;
            Node n = c[e.Index];
            if (n.Channel != null)
            {
                var info = new ChannelInfo();
                info.Caption = n.Channel.m_Caption;
                info.FavoriteAttr = n.Channel.QuickIsFavorites;
                info.Type = (int)n.Channel.GetImageIndex();
                info.EpgState = -1;
                GetDaldeRixChannelNumberStyleForChannel(m_SourceTree, info, n.Channel);
                e.Node = new ChannelNode(info);
            }
            else if (n.Nodes != null && n.Nodes.Count > 0 || n.Type == Node.EType.Folder)
            {
                // Any node with children is a folder, as is a Folder-type node with none.
                e.Node = new ChannelNode(n.Text);
                // Children are built lazily; null Nodes gives an empty folder.
                e.Node.VirtualSize = n.Nodes == null ? 0 : n.Nodes.Count;
            }
            else
            {
                // Neither channel nor folder: the caption only, with no number.
                var info = new ChannelInfo();
                info.Caption = n.Text;
                info.EpgState = -1;
                info.ChannelListNumberMode = ChannelListNumberMode.None;
                e.Node = new ChannelNode(info);
            }
            // Every branch sets the Tag that GetMyNode relies on.
            e.Node.Tag = n;
        }

        /// <summary>The logo is fetched once per control node.</summary>
        void ChTreeGuiControl_CompleteRetriveVirtualChannelNode(object sender, ChannelNodeEventArgs e)
        {
            Node n = GetMyNode(e.Node);
            // Skips folders, nodes without info and nodes whose logo is already loaded.
            if (n == null || n.Channel == null || e.Node.Info == null || e.Node.Info.IsLogoLoaded) return;
            e.Node.Info.Logo = ChannelLogosManagerBC._m.GetImage(n.Channel);
            // Set even if GetImage returned null, so there is no retry for this control node.
            e.Node.Info.IsLogoLoaded = true;
        }

        /// <summary>A rejected rename puts the old text back.</summary>
        void LabelEditEventProc(object sender, ChannelNodeEventArgs e)
        {
            Node n = GetMyNode(e.Node);
            // Unchanged text does not call OnRename.
            if (n == null || n.Text == e.Node.Text) return;
            // If OnRename returns false, the source text is written back to the control node.
            if (!m_SourceTree.OnRename(n, e.Node.Text))
                e.Node.Text = n.Text;
        }

        void ChangeChannelDblClick(object sender, ChannelNodeMouseClickEventArgs e)
        {
            // Acts only when single-click selection is off, so the two handlers never both act for
            // one option value.
            if (!CMyOptions._m.UI.m_bSingleClickChannelSelect)
                ClickOnChannel2(e.Node, BaseEngine.ESetChildChannelMode.Normal);
        }

        void ChangeChannelSingleClick(object sender, ChannelNodeMouseClickEventArgs e)
        {
            // Single click acts only with the left button.
            if (CMyOptions._m.UI.m_bSingleClickChannelSelect && e.Button == MouseButtons.Left)
                ClickOnChannel2(e.Node, BaseEngine.ESetChildChannelMode.Normal);
        }

        /// <summary>A channel is played; a folder opens or closes.</summary>
        public bool ClickOnChannel2(ChannelNode node, BaseEngine.ESetChildChannelMode mode)
        {
            // Null node: nothing happens and false is returned.
            if (node == null) return false;
            // The node is selected before it is played or toggled.
            SelectedNode = node;
            Node n = GetMyNode(node);
            // For a channel, true means ActionList_SetChannel returned non-null.
            if (n.Channel != null)
                return UIApi._m.ActionList_SetChannel(new UIApi.CSetChannelParams(n.Channel.m_ID, mode)) != null;
            // A folder toggles between open and closed, and the method returns true.
            if (node.IsExpanded) node.Collapse();
            else node.Expand();
            return true;
        }

        /// <summary>Only the sign matters; 0 scrolls down.</summary>
        public void MyMouseWheel(int v)
        {
            // Each call scrolls by DefaultDeltaValue, whatever the size of v.
            if (v > 0) ScrollUp(DefaultDeltaValue);
            else ScrollDown(DefaultDeltaValue);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // The base scrolls first, then the static event is raised with this control as sender.
            base.OnMouseWheel(e);
            if (AnyMouseWheel != null) AnyMouseWheel(this, e);
        }

        /// <summary>In mask mode, the type of the full list.</summary>
        public Type GetListType()
        {
            if (m_SourceTree == null) return null;
            // In mask mode the type of the full list is used, since the filtered copy is a plain
            // ChannelTree.
            return (m_OriginalSourceTree ?? m_SourceTree).GetType();
        }

        public bool IsMaskMode()
        {
            return m_OriginalSourceTree != null;
        }

        /// <summary>
        /// A mask shows a filtered copy of the list, all folders open; null or "" shows the list
        /// again.
        /// </summary>
        public void UpdateMask(string s)
        {
            // Clearing the mask outside mask mode does nothing.
            if (string.IsNullOrEmpty(s))
            {
                if (m_OriginalSourceTree != null)
                {
                    m_Mask = null;
                    m_SourceTree = m_OriginalSourceTree;
                    m_OriginalSourceTree = null;
                    TotalRecreate();
                }
                return;
            }
            // No tree, or the same mask again, means no work.
            if (m_SourceTree == null || m_Mask == s) return;
            // The first mask saves the full tree and makes an empty copy with its parameters, so
            // style and numbering match.
            if (m_OriginalSourceTree == null)
            {
                m_OriginalSourceTree = m_SourceTree;
                m_SourceTree = new ChannelTree();
                m_SourceTree.m_Parameters = m_OriginalSourceTree.m_Parameters;
            }
            m_Mask = s;
            Node strict = null;
            // Refills the copy from the full tree with the mask; the method does not use strict
            // afterwards.
            m_SourceTree.CopyFrom(m_OriginalSourceTree, 0, m_Mask, ref strict);
            TotalRecreate();
            // Run after TotalRecreate so the new folders exist to be expanded.
            ExpandAll();
            // Selection is cleared, since the old control nodes are gone.
            SelectedNodes = new ChannelNode[0];
            // Scrolls to the top of the filtered list when it has nodes.
            if (Nodes.Count > 0) SetFirstVisibleNode(Nodes[0]);
        }
    }
}
