/*
 * Shows a ChannelTree as a virtual, skinned channel list and turns clicks, drags, renames and
 * filtering into operations on that tree. Control nodes are built only on demand: the base view
 * asks for a node by index, RetriveVirtualChannelNode builds it from the matching tree Node and
 * stores that Node in its Tag, and a completion handler then adds the logo and EPG state.
 * GetMyNode and GetControlNode convert between the two node kinds, and only two levels deep.
 * BeginUpdate and EndUpdate must bracket any change to the tree, so that the first visible node
 * and expanded folders, saved as Node references, can be mapped back to their new indices.
 * UpdateMask swaps in a filtered copy of the tree and keeps the full tree aside until the mask is
 * cleared.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DaldeRix.Skins;
using DaldeRix.Skins.Channels;
using BaseTypes;

namespace ElmeVex.ChList
{
    public class ChTreeGuiControl : GUIChannelListView, IChannelTreeParent
    {
        /// <summary>
        /// Like the next static, this handler is read only in the constructor, so it must be
        /// assigned before controls are created, and a later change does not reach existing
        /// controls.
        /// </summary>
        public static KeyPressEventHandler m_KeyPressEventHandler = null;
        public static EventHandler m_SelectedNodesChangedEventHandler = null;
        static public string m_TreeViewDefaultName = "TreeViewName";
        static public string m_TabPageDefaultName = "TabPageName";
        /// <summary>
        /// Applied in the constructor only when non-null; the menu below becomes the context menu
        /// of every control created after it is set.
        /// </summary>
        static public SkinObject m_SkinObject = null;
        static public SkinContextMenuStrip m_ChannelListMenu = null;
        public SkinTabPage m_Page;
        /// <summary>
        /// The tree the view reads from; while a mask is active it is the filtered copy, not the
        /// full tree.
        /// </summary>
        public ChannelTree m_SourceTree;
        /// <summary>
        /// Created on the first DragEnter; it ticks every 100 ms to auto-scroll or toggle folders
        /// while the cursor hovers during a drag.
        /// </summary>
        System.Windows.Forms.Timer m_DragAndDropTimer;
        ChannelListViewState m_BeginUpdateViewState;
        /// <summary>
        /// Filled by BeginUpdate: index 0 is the first visible node (it may be null), the rest are
        /// the expanded top-level folders.
        /// </summary>
        List<Node> m_BeginUpdateNodes = new List<Node>();
        /// <summary>
        /// The exact list object handed to DoDragDrop; DragDrop compares the dropped data against
        /// it by reference to accept only drags started in this control.
        /// </summary>
        List<Node> m_DropList;
        string m_DragTreeText = "";
        Point m_oldMousePosition;
        /// <summary>
        /// DateTime.MinValue means the cursor has not yet been seen resting in one place.
        /// </summary>
        DateTime m_SamePositionTime = DateTime.MinValue;

        //------------------------------------
        private string m_Mask;
        /// <summary>
        /// Non-null only in mask mode, where it holds the unfiltered tree that m_SourceTree was
        /// copied from.
        /// </summary>
        private ChannelTree m_OrigenalSourceTree;


        /// <summary>
        /// The page may be null, in which case the control has no tab page and IsInInterface
        /// reports false. The tree is told its parent before any event is wired. UpdateStyle and
        /// the caption both read the tree's parameters, so the tree must be set first.
        /// </summary>
        public ChTreeGuiControl(SkinTabPage page, ChannelTree tree)
        {
            m_Page = page;
            if (page != null)
            {
                m_Page.Name = ChTreeGuiControl.m_TabPageDefaultName;
            }
            this.Name = ChTreeGuiControl.m_TreeViewDefaultName;
            m_SourceTree = tree;
            m_SourceTree._Parent = this;
            this.Parent = page;
            this.Dock = DockStyle.Fill;
            this.ImageList = GlobalResources.m_ChannelTreeImageList;
            if (page != null)
            {
                // The page's Tag links it back to this control.
                page.Tag = this;
            }
            this.AllowDrop = true;
            NodeTextChanged += new ChannelNodeEventHandler(LabelEditEventProc);
            AllowDrop = true;
            ContextMenuStrip = ChTreeGuiControl.m_ChannelListMenu;
            NodeMouseClick += new ChannelNodeMouseClickEventHandler(ChangeChannelSingleClick);
            NodeMouseDoubleClick += new ChannelNodeMouseClickEventHandler(ChangeChannelDblClick);
            ItemDrag += new ChannelNodesDragEventHandler(treeView1_ItemDrag);
            DragEnter += new DragEventHandler(treeView1_DragEnter);
            DragOver += new DragEventHandler(treeView1_DragOver);
            DragDrop += new DragEventHandler(treeView1_DragDrop);
            QueryContinueDrag += new QueryContinueDragEventHandler(MyQueryContinueDragEventHandler);

            UpdateInterval = 2500;
            RetriveVirtualChannelNode += new RetrieveVirtualChannelNodeEventHandler(ChannelListView_RetriveVirtualChannelNode);
            CompleteRetriveVirtualChannelNode += new ChannelNodeEventHandler(ChTreeGuiControl_CompleteRetriveVirtualChannelNode);
            UpdateNode += new UpdateChannelInfoEventHandler(ChannelListView_UpdateNode);
            UpdateStyle();
            KeyPress += m_KeyPressEventHandler;
            SelectedNodesChanged += m_SelectedNodesChangedEventHandler;
            // Any existing nodes are dropped, and only the top-level count is handed to the view;
            // each control node is then requested through RetriveVirtualChannelNode when it is
            // needed.
            ClearAndDisposeNodes();
            VirtualSize = m_SourceTree.Nodes.Count;
            if (m_Page != null)
            {
                m_Page.Text = m_SourceTree.m_Parameters.m_Caption;
            }
            if (m_SkinObject != null)
            {
                SetSkinObject(m_SkinObject);
            }
        }
        protected override void Dispose(bool disposing)
        {
            // Control nodes are released before the base control is disposed.
            ClearAndDisposeNodes();
            base.Dispose(disposing);
        }
        /// <summary>
        /// A null node refreshes every channel. A node the tree no longer holds is ignored.
        /// Otherwise the control node is found by index, two levels at most: a child at index 3
        /// under top-level folder 1 maps to Nodes[1].Nodes[3].
        /// </summary>
        public void RefreshDataInNodes(Node node)
        {
            if (node == null)
            {
                ResetChannels();
                return;
            }
            if (!m_SourceTree.IsPressent(node))
            {
                return;
            }
            ChannelNode cnode = null;
            int i1 = node.Index;
            if (node.IsTopLevel)
            {
                cnode = Nodes[i1];
            }
            else
            {
                int i2 = i1;
                i1 = node.Parent.Index;
                cnode = Nodes[i1].Nodes[i2];
            }

            if (cnode != null)
            {
                ResetChannels(cnode);
            }
        }
        
        /// <summary>
        /// Drops all control nodes and sets the virtual size again, so the view rebuilds them
        /// lazily from whatever m_SourceTree now holds. UpdateMask relies on this after it swaps or
        /// refilters the tree.
        /// </summary>
        public void TotalRecreate()
        {
            ClearAndDisposeNodes();
            VirtualSize = m_SourceTree.Nodes.Count;
        }
        /// <summary>
        /// The engine's current channel is looked up again by ID in the channel list before it is
        /// searched for in this tree. Selection goes through the UI action rather than SelectNode,
        /// and nothing happens when any step finds nothing.
        /// </summary>
        public void SelectCurrentChannel()
        {
            Channel currentChannel = MinoBex.Engine.GetCurrentChannel();
            if (currentChannel != null)
            {
                currentChannel = ChannelList._m.FindChannel(currentChannel.m_ID);// нужно для каких-то множественных потокв в мультиплексах ITV
                if (currentChannel != null)
                {
                    Node node = m_SourceTree.FindChannel(currentChannel);
                    if (node != null)
                    {
                        UIApi._m.ActionList_SelectChannelInTree(node);
                    }
                }
            }
        }
        /// <summary>
        /// Saves the view state and turns its index-based parts into Node references, which stay
        /// valid while nodes are added or removed. Expanded folder indices are read as top-level
        /// indices of m_SourceTree. Each call must be followed by EndUpdate.
        /// </summary>
        public void BeginUpdate()
        {
            m_BeginUpdateNodes.Clear();
            m_BeginUpdateViewState = this.SaveState();
            ChannelNode n = null;
            if (m_BeginUpdateViewState.FirstVisibleNode.Parent >= 0)
            {
                n = Nodes[m_BeginUpdateViewState.FirstVisibleNode.Parent].Nodes[m_BeginUpdateViewState.FirstVisibleNode.Item];
            }
            else if (m_BeginUpdateViewState.FirstVisibleNode.Item < Nodes.Count && m_BeginUpdateViewState.FirstVisibleNode.Item >= 0)
            {
                n = Nodes[m_BeginUpdateViewState.FirstVisibleNode.Item];
            }
            // When no first visible node could be resolved, null is stored here, so the expanded
            // folders always start at index 1.
            m_BeginUpdateNodes.Add(ChTreeGuiControl.GetMyNode(n));
            for (int i = 0; i < m_BeginUpdateViewState.ExpandedFolders.Count; i++)
            {
                m_BeginUpdateNodes.Add(m_SourceTree.Nodes[m_BeginUpdateViewState.ExpandedFolders[i]]);
            }
        }
        /// <summary>
        /// Maps the saved references back to current indices and restores the state. For example, a
        /// folder expanded at index 5 that now sits at index 3, because two nodes above it were
        /// removed, is restored as expanded index 3. Nodes the tree no longer holds are dropped,
        /// and a missing first node becomes Item and Parent -1. The saved state is cleared at the
        /// end, so a second EndUpdate needs a new BeginUpdate first.
        /// </summary>
        public void EndUpdate()
        {
            m_BeginUpdateViewState.VirtualSize = m_SourceTree.Nodes.Count;
            Node fn = m_SourceTree.IsPressent(m_BeginUpdateNodes[0]) ? m_BeginUpdateNodes[0] : null;
            m_BeginUpdateViewState.FirstVisibleNode.Item = fn == null ? -1 : fn.Index;
            m_BeginUpdateViewState.FirstVisibleNode.Parent = ((fn != null) && (!fn.IsTopLevel)) ? fn.Parent.Index : -1;
            m_BeginUpdateViewState.ExpandedFolders.Clear();
            for (int i = 1; i < m_BeginUpdateNodes.Count; i++)
            {
                if (m_SourceTree.IsPressent(m_BeginUpdateNodes[i]))
                {
                    m_BeginUpdateViewState.ExpandedFolders.Add(m_BeginUpdateNodes[i].Index);
                }
            }
            this.RestoreState(m_BeginUpdateViewState);
            m_BeginUpdateViewState = null;
        }
        /// <summary>
        /// The Tag is the tree Node set when the control node was built in
        /// RetriveVirtualChannelNode.
        /// </summary>
        public static Node GetMyNode(ChannelNode node)
        {
            if (node != null)
            {
                return (Node)node.Tag;
            }
            return null;
        }
        /// <summary>
        /// Throws when the node belongs to another tree, for example the full tree while a filtered
        /// copy is shown. Returns null for nodes nested deeper than a child of a top-level node.
        /// </summary>
        public ChannelNode GetControlNode(Node node)
        {
            if (node == null)
            {
                return null;
            }
            if (node.ParentChannelTree != m_SourceTree)
            {
                throw new Exception("GetControlNode from not correct tree");
            }
            if (node.IsTopLevel)
            {
                return Nodes[node.Index];
            }
            else if (node.Parent.IsTopLevel)
            {
                return Nodes[node.Parent.Index].Nodes[node.Index];
            }

            return null;
        }

        /// <summary>
        /// Runs after a control node has been built and fills in the data that costs more to get.
        /// The logo is loaded once per node, guarded by IsLogoLoaded. If the EPG request returns
        /// false, IPTV channels get their status text from ItvFunctions instead, while other
        /// channels keep what the request returned.
        /// </summary>
        void ChTreeGuiControl_CompleteRetriveVirtualChannelNode(object sender, ChannelNodeEventArgs e)
        {
            Node _node = GetMyNode(e.Node);
            if (_node.Type == Node.EType.Channel)
            {
                Channel channel = _node.Channel;
                if (!e.Node.Info.IsLogoLoaded)
                {
                    e.Node.Info.Logo = ChannelLogosManager._m.GetImage(channel);
                    e.Node.Info.IsLogoLoaded = true;
                }
                String strState = "";
                int state = -1;
                if (!ChannelList._m.RaiseEpgChannelStateRequest(channel.m_ID, out strState, out state, false))
                {
                    if (channel.m_ID.m_DevID.m_Type == ETunerTypes.eIptv)
                    {
                        strState = ItvFunctions.GetStatusText(channel);
                    }
                }

                e.Node.Info.Description = strState;
                e.Node.Info.EpgState = state;
            }
        }


        /// <summary>
        /// Picks the number shown beside a channel. The flags are tested in a fixed order and the
        /// first that applies wins: source position for satellite channels, then a positive channel
        /// number, then a value taken from the bitrate for network devices, and otherwise the
        /// default index.
        /// </summary>
        public static void GetDaldeRixChannelNumberStyleForChannel(ChannelTree tree, ChannelInfo info, Channel channel)
        {
            ChFormat.EChannelNumberMode channelNumberMode = tree.m_Parameters.m_ChannelNumberMode;
            if (channelNumberMode == ChFormat.EChannelNumberMode.None)
            {
                info.ChannelListNumberMode = ChannelListNumberMode.None;
                return;
            }
            if ((channelNumberMode & ChFormat.EChannelNumberMode.Number) != 0 && channel.m_ID.m_DevID.m_Type == ETunerTypes.eSatellite)
            {
                info.Number = channel.m_ID.GetPosition2();
                info.ChannelListNumberMode = ChannelListNumberMode.SourceNumber;
                return;
            }
            if ((channelNumberMode & ChFormat.EChannelNumberMode.SatChNum) != 0 && channel.m_ChannelNumber > 0)
            {
                info.Number = channel.m_ChannelNumber;
                info.ChannelListNumberMode = ChannelListNumberMode.ChannelNumber;
                return;
            }
            if ((channelNumberMode & ChFormat.EChannelNumberMode.ChNum) != 0 && channel.m_Bitrate > 0 && channel.m_ID.m_DevID.IsNetDevice())
            {
                // A right shift by 10 divides by 1024, so a bitrate of 2048000 is shown as 2000.
                info.Number = (channel.m_Bitrate >> 10);
                info.ChannelListNumberMode = ChannelListNumberMode.ChannelCount;
                return;
            }
            info.ChannelListNumberMode = ChannelListNumberMode.DefaultIndex;
        }
        
        /// <summary>
        /// Builds the control node that the view asks for. A non-null parent is used as a top-level
        /// index in the source tree, which limits the view to two levels. Logo and EPG state are
        /// left for the completion handler.
        /// </summary>
        void ChannelListView_RetriveVirtualChannelNode(object sender, RetrieveVirtualChannelNodeEventArgs e)
        {
            NodesCollection c = m_SourceTree.Nodes;
            if (e.Parent != null)
            {
                c = m_SourceTree.Nodes[e.Parent.Index].Nodes;
            }
            Node _node = c[e.Index];
            switch (_node.Type)
            {
                case Node.EType.Folder:
                    {
                        e.Node = new ChannelNode(_node.Text);
                        // The children of a folder are also virtual: only their count is given
                        // here, and each child is requested when the folder is shown expanded.
                        e.Node.VirtualSize = _node.Nodes.Count;
                    }
                    break;
                case Node.EType.Url:
                    {
                        ChannelInfo info = new ChannelInfo();
                        info.Caption = _node.Text;
                        info.Logo = null;
                        info.Number = 0;
                        info.ChannelListNumberMode = ChannelListNumberMode.None;
                        // URL entries take their icon from the file extension of their caption.
                        info.Type = (int)PlaylistTreeView.GetImageByExt(info.Caption);
                        info.EpgState = -1;
                        e.Node = new ChannelNode(info);
                    }
                    break;
                case Node.EType.Channel:
                    {
                        ChannelInfo info = new ChannelInfo();
                        Channel channel = _node.Channel;
                        info.Caption = channel.m_Caption;
                        info.FavoriteAttr = channel.IsFlag(EChFlags.Favourited);
                        info.Type = (int)channel.GetImageIndex();
                        GetDaldeRixChannelNumberStyleForChannel(m_SourceTree, info, channel);
                        e.Node = new ChannelNode(info);
                    }
                    break;
            }
            // Every built node keeps its tree Node here; GetMyNode and all event handlers depend
            // on it.
            e.Node.Tag = _node;
        }
        /// <summary>
        /// Called by the base view to refresh a node. Setting Updated tells the view whether
        /// anything changed. Playlist trees and non-channel nodes are never refreshed, and a
        /// channel is marked updated only when its EPG state or description text differs from what
        /// is shown.
        /// </summary>
        void ChannelListView_UpdateNode(object sender, UpdateChannelInfoEventArgs e)
        {
            e.Updated = false;
            if (m_SourceTree == null || m_SourceTree is PlaylistTreeView)
            {
                return;
            }
            Node _node = GetMyNode(e.Node);
            if (_node.Type != Node.EType.Channel)
            {
                return;
            }
            String strState = "";
            int state = -1;
            if (!ChannelList._m.RaiseEpgChannelStateRequest(_node.Channel.m_ID, out strState, out state, false))
            {
                if (_node.Channel.m_ID.m_DevID.m_Type == ETunerTypes.eIptv)
                {
                    strState = ItvFunctions.GetStatusText(_node.Channel);
                }
            }
            e.Updated = ((e.Node.Info.EpgState != state) || (e.Node.Info.Description != strState));
            if (e.Updated)
            {
                e.Node.Info.Description = strState;
                e.Node.Info.EpgState = state;
            }
        }
        /// <summary>
        /// Double clicks switch channels only when the single-click option is off; the single-click
        /// handler below covers the opposite case. Holding Alt requests preview mode. Both use the
        /// current cursor position in screen coordinates, not the event arguments.
        /// </summary>
        void ChangeChannelDblClick(object sender, EventArgs e)
        {
            if (!CMyOptions._m.UI.m_bSingleClickChannelSelect)
            {
                ChangeChannelClick(MousePosition, ModifierKeys == Keys.Alt ? MinoBex.ESetChildChannelMode.Preview : MinoBex.ESetChildChannelMode.Normal);
            }
        }
        void ChangeChannelSingleClick(object sender, MouseEventArgs e)
        {
            if (CMyOptions._m.UI.m_bSingleClickChannelSelect && e.Button == MouseButtons.Left)
            {
                ChangeChannelClick(MousePosition, ModifierKeys == Keys.Alt ? MinoBex.ESetChildChannelMode.Preview : MinoBex.ESetChildChannelMode.Normal);
            }
        }
        /// <summary>
        /// Selects the node first. Channels, URLs and any other type run the node's own action,
        /// whose result is returned. Folders toggle between expanded and collapsed unless the mode
        /// is SingleClick, and they always return true. A null node returns false.
        /// </summary>
        public bool ClickOnChannel2(ChannelNode node, MinoBex.ESetChildChannelMode mode)
        {
            if (node != null)
            {
                SelectNode(node);
                Node _node = GetMyNode(node);
                switch (_node.Type)
                {
                    case Node.EType.Channel:
                    case Node.EType.Url:
                    default:
                        {
                            return _node.Do(mode, false);
                        }
                    case Node.EType.Folder:
                        {
                            if (mode != MinoBex.ESetChildChannelMode.SingleClick)
                            {
                                if (node.IsExpanded)
                                {
                                    node.Collapse();
                                }
                                else
                                {
                                    node.Expand();
                                }
                            }
                            return true;
                        }
                }
            }
            return false;
        }
        
        /// <summary>
        /// Takes a point in screen coordinates and returns false when no node lies under it.
        /// </summary>
        public bool ChangeChannelClick(Point p, MinoBex.ESetChildChannelMode mode)
        {
            ChannelNode node = GetNodeAt(PointToClient(p));
            return node != null && ClickOnChannel2(node, mode);
        }
        public void UpdateStyle()
        {
            // Compact style in the tree parameters gives the short row layout; otherwise rows use
            // the long layout.
            ChannelListViewMode mode = (m_SourceTree.m_Parameters.m_bCompactStyle ? ChannelListViewMode.Short : ChannelListViewMode.Long);
            this.Mode = mode;
        }
        public bool IsInInterface()
        {
            return m_Page != null;
        }
        public ChannelTree GetSourceTree()
        {
            return m_SourceTree;
        }
        public void SelectNode(Node node)
        {
            SelectedNode = node == null ? null : GetControlNode(node);
        }
        public Node GetSelectedNode()
        {
            return ChTreeGuiControl.GetMyNode(this.SelectedNode);
        }
        /// <summary>
        /// Nodes that GetControlNode cannot map, such as ones nested too deep, become null entries
        /// in the array handed to the view.
        /// </summary>
        public void SelectNodes(List<Node> selected_list)
        {
            ChannelNode[] selected_control = new ChannelNode[selected_list.Count];
            for (int i = 0; i < selected_list.Count; i++)
            {
                selected_control[i] = GetControlNode(selected_list[i]);
            }
            this.SelectedNodes = selected_control;
        }
        /// <summary>
        /// Returns null, not an empty list, when the view reports no selection array.
        /// </summary>
        public List<Node> GetSelectedNodes()
        {
            if (SelectedNodes == null)
            {
                return null;
            }
            List<Node> list = new List<Node>();
            for (int i = 0; i < SelectedNodes.Length; i++)
            {
                list.Add(ChTreeGuiControl.GetMyNode(SelectedNodes[i]));
            }
            return  list;
        }
        public void Expand(Node node)
        {
            if (node != null)
            {
                ChannelNode cnode = GetControlNode(node);
                if (cnode != null)
                {
                    cnode.Expand();
                }
            }
        }


        /// <summary>
        /// If the pressed node is not already selected, the selection is replaced by that node, so
        /// the drag always carries the node under the cursor. A text copy of the whole tree is
        /// taken before the move, and DeleteNodesAndInsertFromText later uses it to rebuild the
        /// moved nodes.
        /// </summary>
        private void treeView1_ItemDrag(object sender, ChannelNodesDragEventArgs e)
        {
            // Set the drag node and initiate the DragDrop
            Point p = PointToClient(MousePosition);
            ChannelNode n = GetNodeAt(p);
            if (e.Buttons == MouseButtons.Left && n != null)
            {
                if (this.SelectedNodes.Length == 0 || Array.IndexOf(this.SelectedNodes, n) < 0)
                {
                    SelectedNode = GetNodeAt(p);
                }
                m_DragTreeText = m_SourceTree.CopyToText();
                m_DropList = new List<Node>();
                for (int i = 0; i < this.SelectedNodes.Length; i++)
                {
                    m_DropList.Add(GetMyNode(this.SelectedNodes[i]));
                }
                DoDragDrop(m_DropList, DragDropEffects.Move);
            }
        }
        /// <summary>
        /// Only a List&lt;Node&gt; payload is accepted. The hover timer starts here and is stopped
        /// by the drop or by QueryContinueDrag when the drag ends.
        /// </summary>
        private void treeView1_DragEnter(object sender, DragEventArgs e)
        {
            List<Node> list = (List<Node>)e.Data.GetData(typeof(List<Node>));
            if (list != null)
            {
                e.Effect = e.AllowedEffect;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
            if (m_DragAndDropTimer == null)
            {
                m_DragAndDropTimer = new System.Windows.Forms.Timer();
                m_DragAndDropTimer.Interval = 100;
                m_DragAndDropTimer.Tick += new EventHandler(DragAndDropTimerTick);
            }
            m_DragAndDropTimer.Start();
        }

        /// <summary>
        /// Once the cursor has rested for more than 900 ms, a rest inside the 10-pixel band at the
        /// top or bottom scrolls on every tick. With a client height of 300, Y = 295 gives 300 -
        /// 295 = 5, which is below 10, so the list scrolls down. In between, the folder under the
        /// cursor is toggled and the timer resets, so it toggles again only after another rest.
        /// </summary>
        private void DragAndDropTimerTick(object sender, EventArgs e)
        {
            int c = 10;
            Point p = MousePosition;
            if (p == m_oldMousePosition)
            {
                if (m_SamePositionTime == DateTime.MinValue)
                {
                    m_SamePositionTime = DateTime.Now;
                }
                else if (DateTime.Now - m_SamePositionTime > TimeSpan.FromMilliseconds(900))
                {
                    Point cp = PointToClient(p);
                    if (ClientRectangle.Contains(cp))
                    {
                        if (cp.Y < c)
                        {
                            this.ScrollUp(DefaultDeltaValue);
                        }
                        else if (this.ClientRectangle.Bottom - cp.Y < c)
                        {
                            this.ScrollDown(DefaultDeltaValue);
                        }
                        else
                        {
                            ChannelNode n = GetNodeAt(cp);
                            Node _n = ChTreeGuiControl.GetMyNode(n);
                            if (_n != null && _n.Type == Node.EType.Folder)
                            {
                                if (n.IsExpanded)
                                {
                                    n.Collapse();
                                }
                                else
                                {
                                    n.Expand();
                                }
                                m_SamePositionTime = DateTime.MinValue;
                            }
                        }
                    }
                }
            }
            else
            {
                m_SamePositionTime = DateTime.MinValue;
            }
            m_oldMousePosition = p;
        }
        private void treeView1_DragOver(object sender, DragEventArgs e)
        {
            List<Node> list = (List<Node>)e.Data.GetData(typeof(List<Node>));
            if (list != null)
            {
                e.Effect = e.AllowedEffect;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }
        /// <summary>
        /// A drop below the midpoint of the target inserts after it. With a node top of 40 and a
        /// height of 20, a drop at Y 52 gives 12 &gt; 10, so it goes below. Dropping on empty space
        /// passes a null target and inserts downward. If the move throws, the tree is reloaded
        /// through Load. The target is expanded afterwards.
        /// </summary>
        private void treeView1_DragDrop(object sender, DragEventArgs e)
        {
            if (m_DragAndDropTimer != null)
            {
                m_DragAndDropTimer.Stop();
            }
            Point targetPoint = PointToClient(new Point(e.X, e.Y));
            ChannelNode targetNode = GetNodeAt(targetPoint);
            Node _targetNode = ChTreeGuiControl.GetMyNode(targetNode);
            List<Node> dragList = (List<Node>)e.Data.GetData(typeof(List<Node>));
            // Dropping onto one of the dragged nodes, or nodes not dragged from this control, is
            // refused with a beep.
            if (dragList != null && dragList == m_DropList && m_DropList.IndexOf(_targetNode) < 0)
            {
                if (e.Effect == DragDropEffects.Move)
                {
                    bool ToDown = true;
                    if (targetNode != null)
                    {
                        Rectangle nr = GetVisibleNodeBounds(targetNode);
                        int p = targetPoint.Y - nr.Top;
                        ToDown = p > (nr.Height / 2);
                    }
                    try
                    {
                        m_SourceTree.DeleteNodesAndInsertFromText(m_DropList, m_DragTreeText, ChTreeGuiControl.GetMyNode(targetNode), ToDown);
                    }
                    catch
                    {
                        m_SourceTree.Load();
                    }
                }
                if (targetNode != null)
                {
                    targetNode.Expand();
                }
            }
            else
            {
                UILog.Log("treeView1_DragDrop error!");
                GuiSounds.ErrorBeep();
            }
            m_DragTreeText = "";
        }
        /// <summary>
        /// Stops the hover timer when the drag is dropped or cancelled anywhere, including outside
        /// this control, where DragDrop is not raised.
        /// </summary>
        private void MyQueryContinueDragEventHandler(object sender, QueryContinueDragEventArgs e)
        {
            if (e.Action != DragAction.Continue)
            {
                if (m_DragAndDropTimer != null)
                {
                    m_DragAndDropTimer.Stop();
                }
            }
        }
        #region LabelEdit
        /// <summary>
        /// Edits that leave the text unchanged are ignored. If the tree rejects the rename, the
        /// label goes back to the node's current text and an error beep sounds.
        /// </summary>
        public void LabelEditEventProc(object sender, ChannelNodeEventArgs e)
        {
            Node _node = ChTreeGuiControl.GetMyNode(e.Node);
            if (_node.Text == e.Node.Text)
            {
                return;
            }
            if (!m_SourceTree.OnRename(_node, e.Node.Text))
            {
                e.Node.Text = _node.Text;
                GuiSounds.ErrorBeep();
            }
        }
        #endregion
        /// <summary>
        /// Only the sign of the wheel value matters; each call scrolls one default step.
        /// </summary>
        public void MyMouseWheel(int v)
        {
            if (v > 0)
            {
                ScrollUp(DefaultDeltaValue);
            }
            else
            {
                ScrollDown(DefaultDeltaValue);
            }
        }
        /// <summary>
        /// In mask mode the type of the full tree is reported, since the filtered copy is always a
        /// plain ChannelTree.
        /// </summary>
        public Type GetListType()
        {
            if (m_SourceTree == null)
            {
                return null;
            }
            if (m_OrigenalSourceTree != null)
            {
                return m_OrigenalSourceTree.GetType();
            }
            return m_SourceTree.GetType();
        }
        public bool IsMaskMode()
        {
            return m_OrigenalSourceTree != null;
        }
        /// <summary>
        /// A null or empty mask restores the full tree, and does so only when a mask was active.
        /// The first non-empty mask keeps the full tree aside and creates a copy that shares its
        /// parameters. The copy is refiltered only when the mask text changes, and after that the
        /// view is rebuilt, every folder is expanded, the selection is cleared, the list scrolls to
        /// the top and the current channel is selected again if it passed the filter.
        /// </summary>
        public void UpdateMask(String s)
        {
            if ((s == null || s == ""))
            {
                if (m_OrigenalSourceTree != null)
                {
                    m_Mask = "";
                    m_SourceTree = m_OrigenalSourceTree;
                    m_OrigenalSourceTree = null;
                    TotalRecreate();
                }
            }
            else
            {
                if (m_OrigenalSourceTree == null)
                {
                    m_OrigenalSourceTree = m_SourceTree;
                    m_SourceTree = new ChannelTree();
                    m_SourceTree.m_Parameters = m_OrigenalSourceTree.m_Parameters;
                    m_SourceTree._Parent = m_OrigenalSourceTree.Parent;
                }
                if (m_Mask != s)
                {
                    m_Mask = s;
                    m_SourceTree.CopyFrom(m_OrigenalSourceTree, 0, m_Mask);
                    TotalRecreate();
                    ExpandAll();
                    SelectedNodes = new ChannelNode[] { };
                    if (Nodes.Count > 0)
                    {
                        SetFirstVisibleNode(Nodes[0]);
                    }
                    SelectCurrentChannel();
                }
            }
        }
    }
}
