/*
 * Represents an IP camera channel as a removable leaf in the device tree. It looks up its channel
 * from a channel id and shows that channel's caption and URL in the tooltip and tree node. For
 * scanning, it takes the node its parent builds and stamps it with the channel's device id.
 */
using System;
using System.Windows.Forms;
using DaldeRix.Skins;

namespace ElmeVex.Diseq
{
    public class CIpCamera : CObject
    {
        public BaseTypes.Channel m_Channel;
        BaseTypes.ChannelID m_ChannelID;
        public CIpCamera(CObject Parent, BaseTypes.ChannelID id) :this(Parent)
        {
            m_ChannelID = id;
            // FindChannel may give null, and every use of m_Channel here checks for that, falling
            // back to an empty caption or tooltip.
            m_Channel = ChList.ChannelList._m.FindChannel(id);
        }
        public CIpCamera(CObject Parent) :base(Parent)
        {
        }

        public override EObjID GetID() { return EObjID.IpCamera; }
        public override string GetToolTip()
        {
            if (m_Channel == null) return "";
            return m_Channel.m_Caption+" - " + m_Channel.m_Url;
        }
        public override bool IsForRemove() { return true; }
        public override void CreateTreeNode(TreeNodeCollection nodes)
        {
            TreeNode node = nodes.Add("", m_Channel != null ? m_Channel.m_Caption : "", 8, 8);
            node.Tag = this;
            m_TreeNode = node;
        }
        public override bool ShowDialog(IWin32Window owner) { return CMyOptions._m.m_pDialogs.IPCameraSettingDlg(owner, this); }

        /// <summary>
        /// Neither override calls the base versions or stores the channel id, so an instance
        /// restored through Load has no channel id or channel.
        /// </summary>
        protected override void Save(IniFiles.CIniFile ini, string key) {}
        protected override void Load(IniFiles.CIniFile ini, string key) {}

        public override void CreateMenuItem(ToolStripItemCollection menus, EventHandler scan_event)
        {
        }

        public override void GetScanPoints(System.Collections.Generic.List<TvSourceNode> list, bool only_for_Scanner)
        {
            // Cameras are left out of scanner-only lists and reported only when general source
            // lists are requested.
            if (!only_for_Scanner)
                list.Add(GetTvSourceNode(null));
        }
        public override bool IsTreeComplited() { return true; }

        public override TvSourceNode GetTvSourceNode(CObject child)
        {
            // The parent builds the node for this child; this object then overwrites the node's
            // device id with the channel's device id and sets itself as the node's object.
            TvSourceNode node = GetParent().GetTvSourceNode(this);
            node.DiseqTreeItem.m_DeviceID = m_ChannelID.m_DevID;
            node.m_Object = this;
            return node;
        }
    }
}
