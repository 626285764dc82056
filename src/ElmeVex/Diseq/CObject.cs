/*
 * Forms the base node of a tree of device objects linked through numbered ports, with a parent
 * link pointing up. The base has no ports, and subclasses supply GetPortCount, GetPort and
 * SetPort. The generic methods walk the ports recursively to build tree nodes and menu items, save
 * and load, search for channels and gather scan points. On load, CreateByIniKey reads a section's
 * ID to choose LNB, switch, positioner or tuner. It then calls that object's Load, which rebuilds
 * the object's children the same way.
 */
using System;
using System.Windows.Forms;
using IniFiles;
using MeldaTraEngine;
using ElmeVex.ChFormat;
using ElmeVex.Diseq.Dialogs;

namespace ElmeVex.Diseq
{
    class CObject
    {
        private CObject m_Parent;
        public CObject(CObject Parent) { this.m_Parent = Parent; }
        public virtual int GetPortCount() { return 0; }
        public virtual void SetPort(int idx, CObject child) { }
        public virtual CObject GetPort(int idx) { return null; }
        public virtual EObjID GetID() { return EObjID.Base; }
        public virtual bool ShowDialog(IWin32Window owner) { return true; }
        public CObject GetParent() { return m_Parent; }
        public virtual void SetParent(CObject parent) { m_Parent = parent; }
        /// <summary>
        /// Compares by reference and returns the first matching port index, or -1.
        /// </summary>
        public int FindObject(CObject obj)
        {
            for (int i = 0; i < GetPortCount(); i++)
                if (GetPort(i) == obj)
                    return i;

            return -1;
        }
        /// <summary>
        /// An empty port shows image 5 and the text "empty", with no Tag and no children.
        /// </summary>
        public void SetEmptyNode(TreeNode node) { node.ImageIndex = 5; node.SelectedImageIndex = 5; node.Text = "empty"; node.Tag = null; node.Nodes.Clear(); }
        /// <summary>
        /// Children add their nodes to the same collection passed in. Each null port adds one
        /// "empty" node.
        /// </summary>
        public virtual void CreateTreeNode(TreeNodeCollection nodes)
        {
            for (int i = 0; i < GetPortCount(); i++)
                if (GetPort(i) != null)
                    GetPort(i).CreateTreeNode(nodes);
                else
                    SetEmptyNode(nodes.Add("empty"));
        }
        public virtual void CreateMenuItem(ToolStripItemCollection menus, EventHandler scan_event)
        {
            for (int i = 0; i < GetPortCount(); i++)
                if (GetPort(i) != null)
                    GetPort(i).CreateMenuItem(menus, scan_event);
        }
        /// <summary>
        /// Keys nest by port index: an object saved under "K" saves port 1 under "K_1", and that
        /// child's port 0 under "K_1_0". Null ports write nothing.
        /// </summary>
        protected virtual void Save(CIniFile ini, string key)
        {
            ini.WriteInt(key, "ID", (int)GetID());
            for (int i = 0; i < GetPortCount(); i++)
                if (GetPort(i) != null)
                {
                    string key_s = key+"_"+i.ToString();
                    GetPort(i).Save(ini, key_s);
                }
        }
        /// <summary>
        /// Every port is set, including null results, so existing children are replaced. A section
        /// that is absent reads its ID as 0 and yields null unless 0 is one of the handled IDs.
        /// </summary>
        protected virtual void Load(CIniFile ini, string key)
        {
            for (int i = 0; i < GetPortCount(); i++)
            {
                string key_s = key+"_"+i.ToString();
                SetPort(i, CreateByIniKey(this, ini, key_s));
            }
        }
        public CObject CreateByIniKey(CObject parent, CIniFile ini, string key)
        {
            EObjID idd = (EObjID)ini.ReadInt(key, "ID", 0);
            CObject ret = null;
            switch (idd)
            {
                case EObjID.LNB: ret = new CLnb(parent); break;
                case EObjID.Switch: ret = new CSwitch(parent); break;
                case EObjID.Positioner: ret = new CPositioner(parent); break;
                case EObjID.Tuner: ret = new CTuner(parent); break;
                default: break;
            }
            if (null != ret)
            {
                // The child is constructed with its parent before Load, so its subtree can read
                // and link back upward.
                ret.Load(ini, key);
            }

            return ret;
        }

        public virtual bool IsTreeComplited()
        {
            return false;
        }
        public virtual CDiseqTreeItem GetDiseqTreeItem(CObject child)
        {
            // Passes the request to the parent with this object as the child. At a root with no
            // parent this throws unless a subclass overrides it.
            return GetParent().GetDiseqTreeItem(this);
        }

        public virtual CDiseqTreeItem FindObjectForChannel(CChannelID id, EObjectFindMode mode)
        {
            CDiseqTreeItem ret = null;
            // Searches depth-first in port order and stops at the first non-null result.
            for (int i = 0; ret == null && i < GetPortCount(); i++)
                if (GetPort(i) != null)
                    ret = GetPort(i).FindObjectForChannel(id, mode);
            return ret;
        }

        /// <summary>
        /// The base adds nothing itself. It passes ParentPoint unchanged to each non-null child.
        /// </summary>
        public virtual void GetScanPoints(CDynamicListFilterItem ParentPoint, System.Collections.ArrayList list)
        {
            for (int i = 0; i < GetPortCount(); i++)
                if (GetPort(i) != null)
                    GetPort(i).GetScanPoints(ParentPoint, list);
        }

    }
}
