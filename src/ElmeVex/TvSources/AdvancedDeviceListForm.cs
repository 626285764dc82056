/*
 * Shows tuner devices and their attached equipment in a tree, with details of the selected entry
 * and a set of actions offered as stacked buttons and as a right-click menu. On load the form
 * reads and sorts the device list, then builds the tree from the nodes CManager._m creates plus
 * extra nodes for devices that have no tuner node. Each selection change refreshes the action
 * buttons and the info list. Actions are created with the form itself, which implements
 * ActionManager so they can reach the tree, the device list and a rebuild. The manager's tree is
 * saved after every action and on OK, and reloaded on Cancel, while the splitter position is kept
 * in the ini file.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using MeldaTraEngine;
using IniFiles;
using ElmeVex.Diseq;
using GlobalResources;
using ElmeVex;
using ElmeVex.bc;

namespace ElmeVex.TvSources
{
    public partial class AdvancedDeviceListForm : Form, ActionManager
    {
        #region [ActionManager] implement

        /// <summary>
        /// Hands out the live tree control, so changes made through it show directly in the form.
        /// </summary>
        public TreeView ActionManager_GetTree()
        {
            return TreeView;
        }

        public IWin32Window ActionManager_GetParent()
        {
            return this;
        }

        public void ActionManager_AplyDeviceList()
        {
            SendEnabledList();
        }

        /// <summary>
        /// Expects on and off to alternate: a second on before off would store the wait cursor
        /// itself as the one to restore.
        /// </summary>
        public void ActionManager_WaitMode(bool on)
        {
            if (on)
            {
                m_oldCursor = this.Cursor;
                this.Cursor = Cursors.WaitCursor;
            }
            else
            {
                this.Cursor = m_oldCursor;
            }
        }

        /// <summary>
        /// Linear search matching both m_DllID and m_SubID (the tuner type is not compared);
        /// returns null when no device matches.
        /// </summary>
        public CDeviceInfo ActionManager_FindDevice(CDeviceID id)
        {
            foreach (CDeviceInfo info in m_Devices)
            {
                if (id.m_DllID == info.m_ID.m_DllID && id.m_SubID == info.m_ID.m_SubID)
                    return info;
            }
            return null;
        }
        
        public void ActionManager_RecreateTree()
        {
            RecreateTreeView();
        }

        #endregion


        public AdvancedDeviceListForm()
        {
            InitializeComponent();
            DialogPositionStore.Registration(this);
        }

        /// <summary>
        /// Orders root tuner nodes and assumes every node's Tag is a CTuner, since the cast throws
        /// otherwise. Devices with m_ApiVersion 200 or more come first: for 150 against 210, a=0,
        /// b=1, q=-1, so it returns 1 and the 150 node sorts later. Ties fall back to file name,
        /// then to m_Name2.
        /// </summary>
        static int stCompareTunerNodes(TreeNode nx, TreeNode ny)
        {
            CDeviceInfo dx = ((CTuner)nx.Tag).m_DeviceInfo;
            CDeviceInfo dy = ((CTuner)ny.Tag).m_DeviceInfo;

            int a = (dx.m_ApiVersion < 200) ? 0 : 1;
            int b = (dy.m_ApiVersion < 200) ? 0 : 1;
            int q = a - b;
            if (q != 0) return -q;
            if (dx.m_FileName != dy.m_FileName) return string.Compare(dx.m_FileName, dy.m_FileName);
            return string.Compare(dx.m_Name2, dy.m_Name2);
        }
       
        /// <summary>
        /// Rebuilds from scratch: the manager adds its nodes, the roots are sorted, then devices
        /// without a tuner node are appended around a separator node.
        /// </summary>
        void RecreateTreeView()
        {
            TreeView.Nodes.Clear();
            ((CObject)CManager._m).CreateTreeNode(TreeView.Nodes);
            SimpleButton1.Enabled = CManager._m.IsGoodForSimple();
            List<TreeNode> l = new List<TreeNode>();
            foreach (TreeNode n in TreeView.Nodes)
                l.Add(n);
            // The roots are sorted in a detached list and added back, because a TreeNodeCollection
            // has no sort that takes a comparison.
            l.Sort(stCompareTunerNodes);
            TreeView.Nodes.Clear();
            for (int i = 0; i < l.Count; i++)
                TreeView.Nodes.Add(l[i]);

            // ii is the insertion point just after the tuner nodes. With 3 tuner nodes the
            // separator is added at index 3, and an enabled device inserted at 3 pushes it to 4,
            // so enabled devices end up above the separator and disabled ones below it.
            int ii = TreeView.Nodes.Count;
            bool first = true;
            // A device is skipped when some tuner node already carries the same m_DllID and
            // m_SubID.
            for (int i = 0; i < m_Devices.Count; i++)
            {
                TreeNode fnd = null;
                foreach (TreeNode n in l)
                {
                    if (!(n.Tag is CTuner))
                        continue;
                    CTuner t = (CTuner)n.Tag;
                    if (t.m_DeviceID.m_DllID != m_Devices[i].m_ID.m_DllID)
                        continue;
                    if (t.m_DeviceID.m_SubID != m_Devices[i].m_ID.m_SubID)
                        continue;
                    fnd = n;
                    break;
                }

                if (fnd != null)
                    continue;

                // The separator uses image index 0 and is added only once, before the first
                // unmatched device; DrawNode paints it as a caption and BeforeSelect blocks
                // selecting it.
                if (first)
                {
                    TreeView.Nodes.Add("", "", 0, 0);
                    first = false;
                }

                // Indexes into imageList1: default 1 (device_disable.png), DontWorks 3, Fine 2,
                // NotCanStart 4.
                int ind = 1;
                switch (m_Devices[i].m_State)
                {
                    case EDeviceState.DontWorks: ind = 3; break;
                    case EDeviceState.Fine: ind = 2; break;
                    case EDeviceState.NotCanStart: ind = 4; break;
                }

                TreeNode ss = new TreeNode(m_Devices[i].m_Name2);
                ss.ImageIndex = ind;
                ss.SelectedImageIndex = ind;
                if (Action.IsDeviceEnabled(m_Devices[i].m_State))
                    TreeView.Nodes.Insert(ii++, ss);
                else
                    TreeView.Nodes.Add(ss);
                // The CDeviceInfo Tag is what UpdateInfo and ActionManager callers read back from
                // these plain device nodes.
                ss.Tag = m_Devices[i];
            }

            TreeView.ExpandAll();
            UpdateColors();
        }

        /// <summary>
        /// Turns root tuner nodes red when their tuner appears in the manager's not-completed list
        /// and resets the rest to the tree's colour; child nodes are not visited.
        /// </summary>
        void UpdateColors()
        {
            List<CTuner> l = ElmeVex.Diseq.CManager._m.GetNotComplitedTuners();
            foreach (TreeNode n in TreeView.Nodes)
            {
                if (n.Tag == null) continue;
                if (!(n.Tag is CTuner)) continue;
                CTuner t = (CTuner)n.Tag;
                bool a = (t != null)&&(l.IndexOf(t)>=0);
                n.ForeColor = a ? Color.Red : TreeView.ForeColor;
                if (a && (n == TreeView.SelectedNode))
                    TreeView.SelectedNode = n;
            }
        }

        /// <summary>
        /// TempButton3 is only a template: its bounds become the slot for the first action button
        /// and its parent becomes the host panel, and then it is removed.
        /// </summary>
        private void NewDeviceListForm_Load(object sender, EventArgs e)
        {
            m_MapButton = TempButton3.Bounds;
            m_ActionButtonsPanel = TempButton3.Parent;
            m_ActionButtonsPanel.Controls.Remove(TempButton3);

            // The device list must be loaded and sorted before RecreateTreeView, which matches
            // tuner nodes against m_Devices.
            CDeviceInfo.GetList(m_Devices, false);
            SortDevices();
            // Called directly so the value column fills the list before the form is shown.
            InfoListView1_Resize(null, null);
            RecreateTreeView();

            // Takes a snapshot before any edits; the OK handler later calls CheckAndAddNewChannel
            // on the same object.
            m_ScanPositions.SaveStatus();
            CIniFile ini = new CIniFile(CMyOptions.GetConfigName());
            // Falls back to the designer's splitter distance when the ini has no value.
            splitContainer1.SplitterDistance = ini.ReadInt("NewDeviceList", "Splitter", splitContainer1.SplitterDistance);
        }
        
        #region [UI & Controls]
        
        /// <summary>
        /// Fills the value column: row 0 type or equipment tooltip, 1 file name, 2 version with API
        /// version in brackets, 3 author, 4 capabilities.
        /// </summary>
        void UpdateInfo()
        {
            TreeNode n = TreeView.SelectedNode;
            // Device details come only from a root node; selecting any child leaves info null.
            if (n != null && n.Parent != null)
                n = null;

            if (n != null && n.Tag == null)
                n = null;

            CDeviceInfo info = null;
            if (n != null)
            {
                if (n.Tag is CTuner)
                    info = ((CTuner)n.Tag).m_DeviceInfo;

                if (n.Tag is CDeviceInfo)
                    info = (CDeviceInfo)n.Tag;
            }

            // Row 0 first takes the tooltip of a selected LNB, switch or positioner (or of the LNB
            // above the selected node) and is then overwritten by the tuner type when a root
            // device is selected.
            InfoListView1.Items[0].SubItems[1].Text = "";
            n = TreeView.SelectedNode;
            if (n != null)
            {
                if (n.Parent != null && n.Parent.Tag is CLnb)
                    n = n.Parent;
                if (n.Tag != null)
                {
                    if (n.Tag is CLnb || n.Tag is CSwitch || n.Tag is CPositioner)
                        InfoListView1.Items[0].SubItems[1].Text = ((CObject)n.Tag).GetToolTip();
                }
            }


            if (info != null)
            {
                switch (info.m_ID.m_Type)
                {
                    case ETunerTypes.Analog: InfoListView1.Items[0].SubItems[1].Text = "Analog TV"; break;
                    case ETunerTypes.Atsc: InfoListView1.Items[0].SubItems[1].Text = "ATSC"; break;
                    case ETunerTypes.Cable: InfoListView1.Items[0].SubItems[1].Text = "DVB-C"; break;
                    case ETunerTypes.Satellite: InfoListView1.Items[0].SubItems[1].Text = "DVB-S"; break;
                    case ETunerTypes.Terrestrial: InfoListView1.Items[0].SubItems[1].Text = "DVB-T"; break;
                    case ETunerTypes.Ip: InfoListView1.Items[0].SubItems[1].Text = "IPTV"; break;
                    case ETunerTypes.Isdbt: InfoListView1.Items[0].SubItems[1].Text = "ISDB-T"; break;
                    case ETunerTypes.Mpeg2: InfoListView1.Items[0].SubItems[1].Text = "MPEG2"; break;
                    case ETunerTypes.OnlineStream: InfoListView1.Items[0].SubItems[1].Text = "OnlineTV"; break;
                }
            }

            InfoListView1.Items[1].SubItems[1].Text = (info == null) ? "" : info.m_FileName;
            InfoListView1.Items[2].SubItems[1].Text = (info == null) ? "" : string.Format("{0} [{1}]", Engine.VersionAsString(info.m_Version), Engine.VersionAsString(info.m_ApiVersion));
            InfoListView1.Items[3].SubItems[1].Text = (info == null) ? "" : info.m_Author;
            // Each set flag adds its localized name plus ", " (the network flag adds no comma).
            // With CanDiseq and CanCI set, "A, B, " is trimmed to "A, B," and then cut to "A, B".
            string s = "";
            if (info != null)
            {
                if ((info.m_Caps & ETunerCaps.CanDiseq) != 0)
                    s += Strings.GetString("Device_Caps_DiseqCmd") + ", ";
                if ((info.m_Caps & ETunerCaps.CanRemoteControl) != 0)
                    s += Strings.GetString("Device_Caps_RemoteControl") + ", ";
                if ((info.m_Caps & ETunerCaps.CanLnbPower) != 0)
                    s += Strings.GetString("Device_Caps_LnbPower") + ", ";

                if ((info.m_Caps & ETunerCaps.CanCI) != 0)
                    s += Strings.GetString("Device_Caps_CI") + ", ";
                if ((info.m_Caps & ETunerCaps.CanCAM) != 0)
                    s += Strings.GetString("Device_Caps_TS") + ", ";
                if ((info.m_Caps & ETunerCaps.CanCasDriven) != 0)
                    s += Strings.GetString("Device_Caps_FullTS") + ", ";
                if ((info.m_Caps & ETunerCaps.IsAccessNetwork) != 0)
                    s += Strings.GetString("Device_Caps_Network");
                s = s.Trim();
                if (s.Length > 0 && s[s.Length - 1] == ',')
                    s = s.Substring(0, s.Length - 1);
            }
            InfoListView1.Items[4].SubItems[1].Text = s;
        }

        /// <summary>
        /// With the header hidden, the two columns act as label and value, and the value column
        /// takes whatever width the label column leaves.
        /// </summary>
        private void InfoListView1_Resize(object sender, EventArgs e)
        {
            InfoListView1.Columns[1].Width = InfoListView1.ClientSize.Width - InfoListView1.Columns[0].Width;
        }

        private void TreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            UpdateActionList();
            UpdateInfo();
        }

        #endregion


        #region [Action]

        /// <summary>
        /// m_Devices holds the full device list in stCompareDevices order; m_Actions is filled on
        /// the first selection change.
        /// </summary>
        List<CDeviceInfo> m_Devices = new List<CDeviceInfo>();
        List<Action> m_Actions = new List<Action>();

        /// <summary>
        /// Stores only the enabled devices through CDeviceInfo.Set, then reloads and re-sorts the
        /// list, reloads the manager's tree and rebuilds the view.
        /// </summary>
        void SendEnabledList()
        {
            List<CDeviceInfo> l = new List<CDeviceInfo>();
            foreach (CDeviceInfo info in m_Devices)
            {
                if (Action.IsDeviceEnabled(info.m_State))
                    l.Add(info);
            }
            CDeviceInfo.Set(l);
            CDeviceInfo.GetList(m_Devices, false);
            SortDevices();
            ElmeVex.Diseq.CManager._m.LoadTree(null);
            RecreateTreeView();
        }

        /// <summary>
        /// Same ordering as stCompareTunerNodes, so the device list and the root tuner nodes line
        /// up.
        /// </summary>
        static int stCompareDevices(CDeviceInfo x, CDeviceInfo y)
        {
            int a = (x.m_ApiVersion < 200) ? 0 : 1;
            int b = (y.m_ApiVersion < 200) ? 0 : 1;
            int q = a - b;
            if (q != 0) return -q;
            if (x.m_FileName != y.m_FileName) return string.Compare(x.m_FileName, y.m_FileName);
            return string.Compare(x.m_Name2, y.m_Name2);
        }

        void SortDevices()
        {
            m_Devices.Sort(stCompareDevices);
        }

        /// <summary>
        /// Returns the first action in m_Actions order that currently has a button, which is the
        /// first action found possible at the last refresh.
        /// </summary>
        Action FindFirstAction()
        {
            foreach (Action a in m_Actions)
            {
                if (a.m_Button == null)
                    continue;
                return a;
            }
            return null;
        }

        Rectangle m_MapButton;
        Control m_ActionButtonsPanel;

        /// <summary>
        /// Actions are created once, in a fixed order that sets their top-to-bottom order. Each
        /// possible action gets a button in the next slot: with the template at Y=10 and height 23,
        /// the slots fall at 10, 38 and 66. Buttons of impossible actions are removed and disposed,
        /// so they are built again with a fresh caption later.
        /// </summary>
        void UpdateActionList()
        {
            if (m_Actions.Count == 0)
            {
                m_Actions.Add(new EnableAction(this));
                m_Actions.Add(new TransponderListSelectionAction(this));
                m_Actions.Add(new PropertiesAction(this));
                m_Actions.Add(new AddLnbAction(this));
                m_Actions.Add(new AddSwitchAction(this));
                m_Actions.Add(new AddPositionerAction(this));
                m_Actions.Add(new DisableAction(this));
                m_Actions.Add(new RemoveAction(this));
                m_Actions.Add(new PositionerAction(this));
            }

            Rectangle m = m_MapButton;
            int zi = 0;
            foreach (Action a in m_Actions)
            {
                if (a.IsPossible())
                {
                    if (a.m_Button == null)
                    {
                        a.m_Button = new Button();
                        a.m_Button.Text = a.GetCaption();
                        m_ActionButtonsPanel.Controls.Add(a.m_Button);
                        a.m_Button.Tag = a;
                        a.m_Button.Click += new EventHandler(ActionButton_Click);
                    }
                    a.m_Button.Bounds = m;
                    a.m_Button.TabIndex = zi;
                    a.m_Button.Visible = true;
                    m.Y += m_MapButton.Height + 5;
                    zi++;
                }
                else
                {
                    if (a.m_Button != null)
                    {
                        m_ActionButtonsPanel.Controls.Remove(a.m_Button);
                        a.m_Button.Dispose();
                        a.m_Button = null;
                    }
                }
            }
        }
        #endregion
        
        #region public enum [EMode]

        /// <summary>
        /// Only Advanced is written by this form, to the "Mode" key on closing.
        /// </summary>
        public enum EMode
        {
            Unknow,
            Advanced,
            Simple,
        }
        #endregion

        #region [controls handlers]

        /// <summary>
        /// Records the selection as child indices from the selected node up to its root, runs the
        /// action and saves the tree, then walks the indices back down from the root. The walk
        /// stops at the first level that has too few nodes, so the selection falls back to the
        /// deepest node still present at that path. Indices are used because a rebuild replaces the
        /// node objects.
        /// </summary>
        void DoAction(Action act)
        {
            if (act == null)
                return;
            List<int> l = new List<int>();
            TreeNode n = TreeView.SelectedNode;
            while (n != null)
            {
                l.Add(n.Index);
                n = n.Parent;
            }

            act.Do();

            ElmeVex.Diseq.CManager._m.SaveTree(null);

            TreeNodeCollection cl = TreeView.Nodes;
            n = null;
            for (int i = l.Count - 1; i >= 0; i--)
            {
                if (cl.Count <= l[i]) break;
                n = cl[l[i]];
                cl = n.Nodes;
            }

            // Assigning the node it already holds raises no AfterSelect, so the handler is called
            // by hand to refresh the buttons and the info.
            bool not_changed = TreeView.SelectedNode == n;
            TreeView.SelectedNode = n;
            if (not_changed)
                TreeView_AfterSelect(null, null);
        }

        /// <summary>
        /// Double-click runs the first available action, the same one as the top button.
        /// </summary>
        private void TreeView_DoubleClick(object sender, EventArgs e)
        {
            Action act = FindFirstAction();
            if (act == null)
                return;
            DoAction(act);
        }

        /// <summary>
        /// Shared by the panel buttons and the context menu items; the action is read from the
        /// sender's Tag.
        /// </summary>
        void ActionButton_Click(object sender, EventArgs e)
        {
            if (sender is Button)
            {
                Action act = (Action)((Button)sender).Tag;
                DoAction(act);
            }

            if (sender is ToolStripItem)
            {
                Action act = (Action)((ToolStripItem)sender).Tag;
                DoAction(act);
            }
        }

        /// <summary>
        /// The button's DialogResult closes the dialog; this handler first saves the tree and then
        /// runs the scan-position check with the form as owner.
        /// </summary>
        private void Okbutton2_Click(object sender, EventArgs e)
        {
            ElmeVex.Diseq.CManager._m.SaveTree(null);
            m_ScanPositions.CheckAndAddNewChannel(this);
        }

        /// <summary>
        /// Reloads the manager's tree with the same LoadTree(null) call SendEnabledList uses.
        /// </summary>
        private void CancelButton1_Click(object sender, EventArgs e)
        {
            ElmeVex.Diseq.CManager._m.LoadTree(null);
        }

        /// <summary>
        /// The localized separator caption, fetched on the first draw and cached.
        /// </summary>
        string m_DisabledDevices = null;

        /// <summary>
        /// The tree is fully owner-drawn, but only the separator (image 0) is painted here, as a
        /// filled background with the caption centred; all other nodes use default drawing.
        /// </summary>
        private void TreeView_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            e.DrawDefault = e.Node.ImageIndex != 0;
            if (e.DrawDefault)
                return;
            SolidBrush brushB = new SolidBrush(BackColor);
            SolidBrush brushF = new SolidBrush(ForeColor);
            StringFormat z = new StringFormat();
            z.Alignment = StringAlignment.Center;
            z.LineAlignment = StringAlignment.Center;
            e.Graphics.FillRectangle(brushB, e.Bounds);
            if (m_DisabledDevices == null)
                m_DisabledDevices = Strings.GetString("NewDeviceTree_Disabled_modules");
            e.Graphics.DrawString(m_DisabledDevices, TreeView.Font, brushF, e.Bounds, z);
            brushB.Dispose();
            brushF.Dispose();
            z.Dispose();
        }

        /// <summary>
        /// Makes the separator unselectable by mouse or keyboard.
        /// </summary>
        private void TreeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            e.Cancel = e.Node.ImageIndex == 0;
        }
        
        private void NewDeviceListForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CIniFile ini = new CIniFile(CMyOptions.GetConfigName());
            ini.WriteInt("NewDeviceList", "Splitter", splitContainer1.SplitterDistance);
            ini.WriteInt("NewDeviceList", "Mode", (int)EMode.Advanced);
        }

        /// <summary>
        /// A right click selects the node under the cursor, which raises AfterSelect and refreshes
        /// the actions, and then rebuilds the menu from the actions possible for that node.
        /// </summary>
        private void TreeView_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                TreeNode n = TreeView.GetNodeAt(TreeView.PointToClient(Control.MousePosition));
                if (n != null)
                {
                    TreeView.SelectedNode = n;
                    TreeViewContextMenu.Items.Clear();
                    foreach (Action a in m_Actions)
                    {
                        if (a.IsPossible())
                        {
                            ToolStripItem item = TreeViewContextMenu.Items.Add(a.GetCaption());
                            item.Tag = a;
                            item.Click += new EventHandler(ActionButton_Click);
                        }
                    }
                    TreeViewContextMenu.Show(Control.MousePosition);
                }
            }
        }


        #endregion


        /// <summary>
        /// The cursor saved when wait mode turns on and restored when it turns off.
        /// </summary>
        Cursor m_oldCursor;
        /// <summary>
        /// Snapshot taken on load and checked by the OK handler.
        /// </summary>
        CScanPostions m_ScanPositions = new CScanPostions();
    }
}
