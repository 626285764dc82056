/*
 * Represents one tuner in a tree of CObject nodes, with a single port slot for a child object.
 * Satellite (DVB-S) tuners pass most work to the subtree under that port: tree nodes, completeness
 * checks, menus, channel lookup and scan points. Cable, terrestrial and ATSC tuners act as leaves
 * and keep a transponder list string that is edited in a dialog. Save and Load store the caption,
 * that list and the device ID under the tuner's ini key. GetDiseqTreeItem asks the parent chain to
 * build the item, then stamps this tuner's device ID on it.
 */
using System.Windows.Forms;

namespace ElmeVex.Diseq
{
    internal class CTuner : CObject
    {
        /// <summary>
        /// The one child slot; SetPort and GetPort ignore the index, so every index reads or writes
        /// this same field.
        /// </summary>
        private CObject m_Port;
        public MinoBex.CDeviceID m_DeviceID;
        public string m_DeviceName = "";
        public string m_CableTrList = "";

        public CTuner(CObject Parent) : base(Parent)
        {
        }

        public override int GetPortCount()
        {
            return 1;
        }

        public override void SetPort(int idx, CObject child)
        {
            this.m_Port = child;
        }

        public override CObject GetPort(int idx)
        {
            return this.m_Port;
        }

        public override CObject.EObjID GetID()
        {
            return CObject.EObjID.Tuner;
        }

        public override void CreateTreeNode(TreeNodeCollection nodes)
        {
            TreeNode node = nodes.Add("", this.m_DeviceName, 0, 0);
            node.Tag = this;
            // Only DVB-S tuners show their port subtree beneath their node; every other type
            // appears as a single node.
            if (this.m_DeviceID.m_Type == MinoBex.ETunerTypes.TT_DVB_S)
                base.CreateTreeNode(node.Nodes);
        }

        protected override void Save(IniFiles.CIniFile ini, string key)
        {
            base.Save(ini, key);
            ini.WriteString(key, "CableTransponderList", this.m_CableTrList);
            ini.WriteString(key, "Caption", this.m_DeviceName);
            ini.WriteDeviceID(key, "DevID", this.m_DeviceID);
        }

        protected override void Load(IniFiles.CIniFile ini, string key)
        {
            // A missing caption loads as "noname" and a missing list as empty, which makes
            // cable-type tuners report an incomplete tree.
            this.m_DeviceName = ini.ReadString(key, "Caption", "noname");
            this.m_CableTrList = ini.ReadString(key, "CableTransponderList", "");
            this.m_DeviceID = ini.ReadDeviceID(key, "DevID").m_ID;
            base.Load(ini, key);
        }

        public override bool ShowDialog(IWin32Window owner)
        {
            // Only these three types open the transponder list editor; other types return true
            // without showing anything.
            if (this.m_DeviceID.m_Type == MinoBex.ETunerTypes.TT_DVB_C ||
                this.m_DeviceID.m_Type == MinoBex.ETunerTypes.TT_DVB_T ||
                this.m_DeviceID.m_Type == MinoBex.ETunerTypes.TT_ATSC)
            {
                CableTrListForm form = new CableTrListForm();
                form.m_TunerType = this.m_DeviceID.m_Type;
                form.m_TransponderList = this.m_CableTrList;
                bool val = (form.ShowDialog(owner) == DialogResult.OK);
                // The stored list changes only on OK; a cancel returns false and keeps the old
                // list.
                if (val)
                    this.m_CableTrList = form.m_TransponderList;
                return val;
            }
            return true;
        }

        public override bool IsTreeComplited()
        {
            // DVB-S is complete only when a port child exists and its own subtree is complete; the
            // cable types need a non-empty list; stream, software and any unlisted type count as
            // complete.
            switch (this.m_DeviceID.m_Type)
            {
                case MinoBex.ETunerTypes.TT_DVB_S:
                    return (this.GetPort(0) != null) && this.GetPort(0).IsTreeComplited();
                case MinoBex.ETunerTypes.TT_DVB_C:
                case MinoBex.ETunerTypes.TT_DVB_T:
                case MinoBex.ETunerTypes.TT_ATSC:
                    return this.m_CableTrList.Length > 0;
                case MinoBex.ETunerTypes.TT_STREAM:
                case MinoBex.ETunerTypes.TT_SOFTWARE:
                    return true;
            }
            return true;
        }

        public override void CreateMenuItem(ToolStripItemCollection menus, System.EventHandler scan_event)
        {
            // Cable types get a clickable item whose Tag comes from the parent chain through
            // GetDiseqTreeItem.
            if(this.m_DeviceID.m_Type == MinoBex.ETunerTypes.TT_ATSC || 
               this.m_DeviceID.m_Type == MinoBex.ETunerTypes.TT_DVB_C ||
               this.m_DeviceID.m_Type == MinoBex.ETunerTypes.TT_DVB_T)
            {
                DaldeRix.Skins.SkinToolStripMenuItem menuitem = new DaldeRix.Skins.SkinToolStripMenuItem();
                menuitem.Text = this.m_DeviceName;
                menus.Add(menuitem);
                menuitem.Click += scan_event;
                MinoBex.CDiseqTreeItem dti = GetDiseqTreeItem(null);
                dti.m_DeviceID = m_DeviceID;
                menuitem.Tag = dti;
            }
            else if(this.m_DeviceID.m_Type == MinoBex.ETunerTypes.TT_DVB_S)
            {
                // With two or more parent ports, a submenu named after this tuner is added and the
                // port's items go into it; with one port they go straight into the given menu.
                if (GetParent().GetPortCount() > 1)
                {
                    DaldeRix.Skins.SkinToolStripMenuItem menuitem2 = new DaldeRix.Skins.SkinToolStripMenuItem();
                    menuitem2.Text = m_DeviceName;
                    menus.Add(menuitem2);
                    menus = menuitem2.DropDownItems;
                }
                if (GetPort(0) != null)
                    GetPort(0).CreateMenuItem(menus, scan_event);
            }
            else
            {
                DaldeRix.Skins.SkinToolStripMenuItem menuitem3 = new DaldeRix.Skins.SkinToolStripMenuItem();
                menuitem3.Text = m_DeviceName;
                menus.Add(menuitem3);
                menuitem3.Click += scan_event;
                // Unlike the cable branch, this Tag is a new item built without asking the parent
                // chain, carrying only the device ID.
                MinoBex.CDiseqTreeItem dti = new MinoBex.CDiseqTreeItem();
                dti.m_DeviceID = m_DeviceID;
                menuitem3.Tag = dti;
            }
        }

        public override MinoBex.CDiseqTreeItem GetDiseqTreeItem(CObject child)
        {
            MinoBex.CDiseqTreeItem tree = GetParent().GetDiseqTreeItem(this);
            tree.m_DeviceID = m_DeviceID;
            return tree;
        }
        public override MinoBex.CDiseqTreeItem FindObjectForChannel(MinoBex.CChannelID id, EObjectFindMode mode) // поиск железяки для указанного канала
        {
            MinoBex.CDiseqTreeItem tree = null;
            switch (m_DeviceID.m_Type)
            {
                case MinoBex.ETunerTypes.TT_DVB_S:
                    // In FOR_PLAY mode the tuner matches only when Compare2 returns 0 against the
                    // channel's device ID; other modes skip that check.
                    if (mode != EObjectFindMode.FOR_PLAY || m_DeviceID.Compare2(id.m_DevID) == 0)
                        tree = base.FindObjectForChannel(id, mode);
                    break;
                case MinoBex.ETunerTypes.TT_ATSC:
                case MinoBex.ETunerTypes.TT_DVB_C:
                case MinoBex.ETunerTypes.TT_DVB_T:
                case MinoBex.ETunerTypes.TT_STREAM:
                    if (mode != EObjectFindMode.FOR_PLAY || m_DeviceID.Compare2(id.m_DevID) == 0)
                    {
                        // These types have no subtree to search, so a match is an empty tree item;
                        // TT_SOFTWARE and unlisted types leave tree null.
                        tree = new MinoBex.CDiseqTreeItem();
                    }
                    break;
            }
            if (tree != null)
                tree.m_DeviceID = m_DeviceID;
            return tree;
        }

        public override void GetScanPoints(ChFormat.CDynamicListFilterItem ParentPoint, System.Collections.ArrayList list)
        {
            // The incoming ParentPoint is discarded and each tuner starts a new filter item
            // carrying its device ID; DVB-S passes it down to be extended, other types add it as
            // one scan point.
            ParentPoint = new ChFormat.CDynamicListFilterItem();
            ParentPoint.m_DeviceID = m_DeviceID;
            if (m_DeviceID.m_Type == MinoBex.ETunerTypes.TT_DVB_S)
                base.GetScanPoints(ParentPoint, list);
            else
                list.Add(ParentPoint);
        }
    }
}
