/*
 * Models an LNB in the tree of receiving equipment: its local oscillator and switch frequencies,
 * power flag, LNB type and an ordered list of satellite positions, each paired with an alias.
 * Index 0 of that list is the default position, and SetDefaultPosition moves or inserts an entry
 * there. Switches and positioners reach this object through the overridden CObject methods.
 * GetDiseqTreeItem asks the parent chain for an item and adds the LNB settings,
 * FindObjectForChannel builds an item for a listed satellite position, and GetScanPoints emits one
 * point per position. Save and Load store the list as one semicolon-joined string beside the
 * numeric settings.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using MinoBex;
using ProgDvbNet.ChFormat;

namespace ElmeVex.Diseq
{
    class CLnb : CObject
    {
        public ELnbTypes m_LnbType;
        /// <summary>
        /// These three defaults are repeated literally in Load, so a change here needs the same
        /// change there.
        /// </summary>
        public int m_LOF1 = 9750000;
        public int m_LOF2 = 10600000;
        public int m_Switch = 11700000;
        public bool m_bPower = true;
        /// <summary>
        /// Holds CPositionInfo entries, and element 0 is the default position. After Load the list
        /// always has at least one entry.
        /// </summary>
        public ArrayList m_PositionArray = new ArrayList();

        /// <summary>
        /// Value is the satellite position that is passed to GetSatelliteName and compared with a
        /// channel's m_SatPosition, and Alias is what ends up in m_PositionerPos.
        /// </summary>
        public class CPositionInfo
        {
            public int Value;
            public int Alias;
            public CPositionInfo(int v, int a) { Value = v; Alias = a; }
        }

        public CLnb(CObject Parent) : base(Parent) { }

        public override EObjID GetID()
        {
            return EObjID.LNB;
        }

        /// <summary>
        /// The root node shows the default position with image 1, so the loop starts at 1 and adds
        /// only the other positions as children with image 4.
        /// </summary>
        public override void CreateTreeNode(TreeNodeCollection nodes)
        {
            TreeNode root = nodes.Add("", CManager.Manager.GetSatelliteName(GetDefaultPosition()), 1, 1);
            for (int i = 1; i < m_PositionArray.Count; ++i)
            {
                CPositionInfo info = m_PositionArray[i] as CPositionInfo;
                root.Nodes.Add("", CManager.Manager.GetSatelliteName(info.Value), 4, 4);
            }
            root.Tag = this;
        }
        
        public override bool ShowDialog(IWin32Window owner)
        {
            LnbSettingsForm dlg = new LnbSettingsForm(this);
            return dlg.ShowDialog(owner) == DialogResult.OK;
        }

        /// <summary>
        /// Returns -1 when the list is empty.
        /// </summary>
        public int GetDefaultPosition()
        {
            if (m_PositionArray.Count != 0)
            {
                return ((CPositionInfo)m_PositionArray[0]).Value;
            }
            return -1;
        }

        /// <summary>
        /// Negative ids are ignored, and an id that is already first leaves the list unchanged. For
        /// example, with [(130,2),(192,5)], SetDefaultPosition(192) finds i=1, keeps alias 5 and
        /// yields [(192,5),(130,2)]. An id not in the list is inserted at the front with alias 0.
        /// </summary>
        public void SetDefaultPosition(int id)
        {
            if (id < 0)
            {
                return;
            }

            int i = -1;
            for (int k = 0; k < m_PositionArray.Count; ++k)
            {
                if (((CPositionInfo)m_PositionArray[k]).Value == id)
                {
                    i = k;
                    break;
                }
            }
            if (i == 0)
            {
                return;
            }
            
            if (i < 0)
            {
                m_PositionArray.Insert(0, new CPositionInfo(id, 0));
            }
            else
            {
                int alias = ((CPositionInfo)m_PositionArray[i]).Alias;
                m_PositionArray.RemoveAt(i);
                m_PositionArray.Insert(0, new CPositionInfo(id, alias));
            }
        }

        /// <summary>
        /// Writes value;alias pairs joined by ';', so [(192,5),(130,2)] gives "192;5;130;2". An
        /// empty list gives "".
        /// </summary>
        string GetPositionsAsString()
        {
            string s = "";
            foreach (CPositionInfo info in m_PositionArray)
            {
                if (s.Length > 0)
                {
                    s += ";";
                }
                s += info.Value.ToString() + ";" + info.Alias.ToString();
            }
            return s;
        }

        /// <summary>
        /// Reads tokens in pairs, and an odd trailing token is dropped because the loop stops at
        /// Length-1, so "192;5;130" yields only (192,5). An empty string splits into one token and
        /// yields no pairs, and the fallback then adds (0,0).
        /// </summary>
        void SetPositionsAsString(string s)
        {
            m_PositionArray.Clear();
            string[] array = s.Split(';');
            for (int i = 0; i < array.Length - 1; i += 2)
            {
                m_PositionArray.Add(new CPositionInfo(GlobalResources.SafeToInt(array[i + 0]), GlobalResources.SafeToInt(array[i + 1])));
            }
            if (m_PositionArray.Count == 0)
            {
                m_PositionArray.Add(new CPositionInfo(0, 0));
            }
        }

        protected override void Save(IniFiles.CIniFile ini, string key)
        {
            base.Save(ini, key);
            ini.WriteString(key, "ListName", GetPositionsAsString());
            ini.WriteInt(key, "LOF1", m_LOF1);
            ini.WriteInt(key, "LOF2", m_LOF2);
            ini.WriteInt(key, "Switch", m_Switch);
            ini.WriteBool(key, "Power", m_bPower);
            ini.WriteInt(key, "Type", (int)m_LnbType);
        }

        /// <summary>
        /// Fields are reset first so that keys missing from the ini give the defaults instead of
        /// values left over from an earlier load. Unlike Save, the base part is handled last here.
        /// </summary>
        protected override void Load(IniFiles.CIniFile ini, string key)
        {
            m_LOF1 = 9750000;
            m_LOF2 = 10600000;
            m_Switch = 11700000;
            m_bPower = true;
            m_LnbType = default(ELnbTypes);
            SetPositionsAsString(ini.ReadString(key, "ListName", ""));
            m_LOF1 = ini.ReadInt(key, "LOF1", m_LOF1);
            m_LOF2 = ini.ReadInt(key, "LOF2", m_LOF2);
            m_Switch = ini.ReadInt(key, "Switch", m_Switch);
            m_bPower = ini.ReadBool(key, "Power", m_bPower);
            m_LnbType = (ELnbTypes)ini.ReadInt(key, "Type", (int)m_LnbType);
            base.Load(ini, key);
        }

        /// <summary>
        /// Returns the alias of the first entry whose Value matches, or -1 when none does.
        /// FindObjectForChannel treats a result of -1 or below as "position not on this LNB".
        /// </summary>
        public int FindAliasByPosition(int pos)
        {
            foreach (CPositionInfo info in m_PositionArray)
            {
                if (info.Value == pos)
                {
                    return info.Alias;
                }
            }
            return -1;
        }

        /// <summary>
        /// Adds one menu item per position, labelled with the satellite name. Each item's Tag is a
        /// tree item built through the parent chain, with this position and its alias filled in,
        /// for the scan handler to read.
        /// </summary>
        public override void CreateMenuItem(ToolStripItemCollection menus, EventHandler scan_event)
        {
            foreach (CPositionInfo value in m_PositionArray)
            {
                DaldeRix.Skins.SkinToolStripMenuItem mnu = new DaldeRix.Skins.SkinToolStripMenuItem();
                mnu.Text = CManager.Manager.GetSatelliteName(value.Value);
                menus.Add(mnu);
                CDiseqTreeItem diseq = GetDiseqTreeItem(this);
                diseq.m_Position = value.Value;
                diseq.m_PositionerPos = FindAliasByPosition(value.Value);
                mnu.Tag = diseq;
                mnu.Click += new EventHandler(scan_event);
            }
        }
        /// <summary>
        /// Emits one scan point per listed position, taking the device id and LNB index from the
        /// parent's point.
        /// </summary>
        public override void GetScanPoints(CDynamicListFilterItem ParentPoint, ArrayList list)
        {
            for (int i = 0; i < m_PositionArray.Count; ++i)
            {
                CDynamicListFilterItem item = default(CDynamicListFilterItem);
                item.m_DeviceID = ParentPoint.m_DeviceID;
                item.m_Lnb = ParentPoint.m_Lnb;
                item.m_Position = ((CPositionInfo)m_PositionArray[i]).Value;
                list.Add(item);
            }
        }

        public override bool IsTreeComplited() { return m_PositionArray.Count != 0; }

        /// <summary>
        /// The parent chain supplies the item first; this method then overwrites the LNB fields on
        /// it.
        /// </summary>
        public override CDiseqTreeItem GetDiseqTreeItem(CObject child)
        {
            CDiseqTreeItem item = GetParent().GetDiseqTreeItem(this);
            item.m_LnbType = m_LnbType;
            item.m_LOF1 = m_LOF1;
            item.m_LOF2 = m_LOF2;
            item.m_Switch = m_Switch;
            item.m_Power = m_bPower;
            return item;
        }

        /// <summary>
        /// In FirstLnb mode an item is built even when the position is not listed, and
        /// m_PositionerPos is then -1. In other modes null means the position is not on this LNB.
        /// Switch and positioner callers add their own fields to the returned item.
        /// </summary>
        public override CDiseqTreeItem FindObjectForChannel(CChannelID id, EObjectFindMode mode)
        {
            CDiseqTreeItem item = null;
            if (mode == EObjectFindMode.FirstLnb ||
                FindAliasByPosition(id.m_SatPosition) >= 0)
            {
                item = new CDiseqTreeItem();
                item.m_Position = id.m_SatPosition;
                item.m_PositionerPos = FindAliasByPosition(id.m_SatPosition);
                item.m_LnbType = m_LnbType;
                item.m_LOF1 = m_LOF1;
                item.m_LOF2 = m_LOF2;
                item.m_Switch = m_Switch;
                item.m_Power = m_bPower;
            }
            return item;
        }
    }
}
