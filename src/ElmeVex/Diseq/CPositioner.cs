/*
 * Sits between its parent and a single child stored in m_Port, whatever index is passed.
 * Completeness checks and menu building pass straight through to that child. Items built on the
 * way up or found on the way down get m_bPositioner set. The settings dialog needs the device id
 * of the tuner found above it.
 */
using System;
using System.Windows.Forms;
using MinoBex;

namespace ElmeVex.Diseq
{
    class CPositioner : CObject
    {
        private CObject m_Port;

        public CPositioner(CObject Parent) : base(Parent) { }

        public override int GetPortCount()
        {
            return 1;
        }

        public override void SetPort(int idx, CObject child)
        {
            m_Port = child;
        }

        public override CObject GetPort(int idx)
        {
            return m_Port;
        }

        public override EObjID GetID()
        {
            return EObjID.Positioner;
        }

        /// <summary>
        /// The base call gets root.Nodes, so anything it adds nests under the Positioner node.
        /// </summary>
        public override void CreateTreeNode(TreeNodeCollection nodes)
        {
            TreeNode root = nodes.Add("", "Positioner", 3, 3);
            root.Tag = this;
            base.CreateTreeNode(root.Nodes);
        }

        /// <summary>
        /// The positioner counts as complete only when its port is filled and that subtree is
        /// complete.
        /// </summary>
        public override bool IsTreeComplited()
        {
            return GetPort(0) != null && GetPort(0).IsTreeComplited();
        }

        public override void CreateMenuItem(ToolStripItemCollection menus, EventHandler scan_event)
        {
            if (GetPort(0) != null)
            {
                GetPort(0).CreateMenuItem(menus, scan_event);
            }
        }
        public override CDiseqTreeItem GetDiseqTreeItem(CObject child)
        {
            CDiseqTreeItem item = GetParent().GetDiseqTreeItem(this);
            item.m_bPositioner = true;
            return item;
        }

        public override CDiseqTreeItem FindObjectForChannel(CChannelID id, EObjectFindMode mode)
        {
            // The flag is set only on a found item, because a null result means no LNB below
            // matched.
            CDiseqTreeItem item = base.FindObjectForChannel(id, mode);
            if (item != null)
            {
                item.m_bPositioner = true;
            }
            return item;
        }

        /// <summary>
        /// The walk up relies on a Tuner being somewhere above this object.
        /// </summary>
        public override bool ShowDialog(IWin32Window owner)
        {
            CObject p = GetParent();
            while (p.GetID() != EObjID.Tuner)
            {
                p = p.GetParent();
            }

            DiseqPositionerForm dlg = new DiseqPositionerForm(((CTuner)p).m_DeviceID);
            return dlg.ShowDialog(owner) == DialogResult.OK;
        }
    }
}
