/*
 * Models a DiSEqC switch whose port count follows its type: 4, 16, 2 or 2 ports, and 0 for any
 * other type. SetSwitchType reallocates m_Ports and empties it, so ShowDialog copies the old
 * children back after a type change. On the way up, GetDiseqTreeItem records which port leads to
 * the asking child. On the way down, FindObjectForChannel either uses the channel's LNB index as
 * the port or searches the ports in order. Only the type is persisted by this class.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using MinoBex;
using ProgDvbNet.ChFormat;

namespace ElmeVex.Diseq
{
    class CSwitch : CObject
    {
        private EDiseqTypes m_Type = EDiseqTypes.DISEQ_DISCEQ;
        private CObject[] m_Ports;

        public CSwitch(CObject Parent) : base(Parent) { }

        public override int GetPortCount()
        {
            switch (m_Type)
            {
                case EDiseqTypes.DISEQ_DISCEQ: return 4;
                case EDiseqTypes.DISEQ_RADIKAL: return 16;
                case EDiseqTypes.DISEQ_PRIMOTECK: return 2;
                case EDiseqTypes.DISEQ_MINIDISCEQ: return 2;
            }
            return 0;
        }

        /// <summary>
        /// There is no bounds check, so idx must be below GetPortCount.
        /// </summary>
        public override void SetPort(int idx, CObject child) { m_Ports[idx] = child; }

        public override CObject GetPort(int idx) { return m_Ports[idx]; }

        public override EObjID GetID()
        {
            return EObjID.Switch;
        }

        /// <summary>
        /// DISEQ_NONE leaves no array, and GetPortCount then returns 0, so loops over ports do
        /// nothing. Any other type gets a new, empty array.
        /// </summary>
        public void SetSwitchType(EDiseqTypes type)
        {
            m_Type = type;
            if (type == EDiseqTypes.DISEQ_NONE)
            {
                m_Ports = null;
            }
            else
            {
                m_Ports = new CObject[GetPortCount()];
            }
        }

        public EDiseqTypes GetSwitchType() { return m_Type; }

        public override void CreateTreeNode(TreeNodeCollection nodes)
        {
            TreeNode root = nodes.Add("", "Switch", 2, 2);
            root.Tag = this;
            base.CreateTreeNode(root.Nodes);
        }

        /// <summary>
        /// Children survive a type change up to the smaller size. Going from DISCEQ (4) to RADIKAL
        /// (16) keeps ports 0-3 and leaves 4-15 empty, and going from 16 to 2 keeps only ports 0
        /// and 1. Choosing DISEQ_NONE drops them all.
        /// </summary>
        public override bool ShowDialog(IWin32Window owner)
        {
            SwitchSettingsForm dlg = new SwitchSettingsForm();
            dlg.m_Type = m_Type;
            if (dlg.ShowDialog(owner) == DialogResult.OK)
            {
                CObject[] oldPorts = m_Ports;
                SetSwitchType(dlg.m_Type);
                if (oldPorts != null && m_Ports != null)
                {
                    Array.Copy(oldPorts, m_Ports, Math.Min(oldPorts.Length, m_Ports.Length));
                }
                return true;
            }
            return false;
        }

        protected override void Save(IniFiles.CIniFile ini, string key)
        {
            base.Save(ini, key);
            ini.WriteInt(key, "Type", (int)m_Type);
        }

        protected override void Load(IniFiles.CIniFile ini, string key)
        {
            // The type is applied before base.Load, so the port array already has its size when
            // the base part runs.
            SetSwitchType((EDiseqTypes)ini.ReadInt(key, "Type", (int)EDiseqTypes.DISEQ_DISCEQ));
            base.Load(ini, key);
        }

        /// <summary>
        /// Finds the child's port by reference and falls back to port 0 when the child is not among
        /// the ports.
        /// </summary>
        public override CDiseqTreeItem GetDiseqTreeItem(CObject child)
        {
            CDiseqTreeItem item = GetParent().GetDiseqTreeItem(this);
            item.m_DiseqType = m_Type;
            item.m_DiseqPort = 0;
            for (int i = 0; i < GetPortCount(); ++i)
            {
                if (GetPort(i) == child)
                {
                    item.m_DiseqPort = i;
                }
            }
            return item;
        }
        /// <summary>
        /// In the device modes the channel's m_LNB is used directly as a port index, and an
        /// out-of-range or empty port gives null. Other modes take the first port, in index order,
        /// whose subtree returns an item. Every hit is stamped with this switch's type.
        /// </summary>
        public override CDiseqTreeItem FindObjectForChannel(CChannelID id, EObjectFindMode mode)
        {
            CDiseqTreeItem item = null;
            if (mode == EObjectFindMode.FirstDevice ||
                mode == EObjectFindMode.AnyDevice)
            {
                if (id.m_LNB < GetPortCount() && GetPort(id.m_LNB) != null)
                {
                    item = GetPort(id.m_LNB).FindObjectForChannel(id, mode);
                    if (item != null)
                    {
                        item.m_DiseqPort = id.m_LNB;
                    }
                }
            }
            else
            {
                for (int i = 0; item == null && i < GetPortCount(); ++i)
                {
                    if (GetPort(i) != null )
                    {
                        item = GetPort(i).FindObjectForChannel(id, mode);
                        if (item != null)
                        {
                            item.m_DiseqPort = i;
                        }
                    }
                }
            }
            if (item != null)
            {
                item.m_DiseqType = m_Type;
            }
            return item;
        }

        /// <summary>
        /// One complete port subtree is enough for the whole switch to count as complete.
        /// </summary>
        public override bool IsTreeComplited()
        {
            for (int i = 0; i < GetPortCount(); ++i)
            {
                if (GetPort(i) != null && GetPort(i).IsTreeComplited())
                {
                    return true;
                }
            }
            return false;
        }

        public override void CreateMenuItem(ToolStripItemCollection menus, EventHandler scan_event)
        {
            base.CreateMenuItem(menus, scan_event);
        }
        /// <summary>
        /// The port index is written into ParentPoint before each recursion, and CLnb copies m_Lnb
        /// from it. So an LNB on port 2 with positions 192 and 130 adds two points, each with m_Lnb
        /// 2.
        /// </summary>
        public override void GetScanPoints(CDynamicListFilterItem ParentPoint, ArrayList list)
        {
            for (int i = 0; i < GetPortCount(); ++i)
            {
                ParentPoint.m_Lnb = i;
                if (GetPort(i) != null)
                {
                    GetPort(i).GetScanPoints(ParentPoint, list);
                }
            }
        }
    }
}
