/*
 * Represents a URL-based source in the device tree with a caption, a codepage and a numeric id. It
 * saves and restores these to an INI file. The id is written into each scan node it produces, so
 * CheckDiseqTreeItem can later match a node back to this source. The id is created once, from the
 * current time, the first time a URL is assigned to a source that has no id yet.
 */
using System;
using System.Windows.Forms;
using System.IO;
using DaldeRix.Skins;

namespace ElmeVex.Diseq
{
	public class CUrlSource : CObject
	{
		public string Url
        {
            get { return m_Url; }
            set
            {
                m_Url = value;
                // The id is set only while zero, so later URL edits keep the same id and existing
                // scan nodes still match through CheckDiseqTreeItem.
                if (m_UrlID == 0)
                    m_UrlID = (ulong)DateTime.Now.ToFileTime();
            }
        }
        string m_Url;
        public int Codepage {get { return m_Codepage; } set {  m_Codepage = value; } }
        private int m_Codepage=-1;

        public string Caption
		{
			get
			{
				if (!string.IsNullOrEmpty(m_Caption))
					return m_Caption;
				//try get caption from url
				string s = Path.GetFileNameWithoutExtension(m_Url);
				if (string.IsNullOrEmpty(s)) 
					return m_Url;
				else
				{
					if (s[0] == '~')
						s = s.Substring(1);
					return s;
				}
			}
			set { m_Caption = value; }
		}
		string m_Caption;
        ulong m_UrlID;

        public CUrlSource(CObject Parent, string name, string url)
            : this(Parent)
        {
            Url = url;
            m_Caption = name;
        }

        public CUrlSource(CObject Parent) :base(Parent)
        {
        }

        public override EObjID GetID() { return EObjID.UrlSource; }
        public override string GetToolTip() { return m_Url; }
        public override bool IsForRemove() { return true; }
        public override void CreateTreeNode(TreeNodeCollection nodes)
        {
            TreeNode node = nodes.Add("", Caption, 8, 8);
            node.Tag = this;
            m_TreeNode = node;
        }
        public override bool ShowDialog(IWin32Window owner) { return CMyOptions._m.m_pDialogs.UrlSourceSettingDlg(owner,this); }

        protected override void Save(IniFiles.CIniFile ini, string key) {
            base.Save(ini, key);
            ini.WriteString(key, "Url", m_Url);
            ini.WriteString(key, "Caption", m_Caption);
            ini.WriteString(key, "UrlID", m_UrlID.ToString());
            ini.WriteInt(key, "Codepage", m_Codepage);
        }
        protected override void Load(IniFiles.CIniFile ini, string key) {
            // This assigns the field directly, bypassing the Url setter, so loading never
            // generates a new id.
            m_Url = ini.ReadString(key, "Url", "");
            m_Caption = ini.ReadString(key, "Caption", "");
            string s = ini.ReadString(key, "UrlID", "0");
            // If parsing fails, TryParse leaves m_UrlID at 0, so the next Url assignment creates a
            // fresh id.
            ulong.TryParse(s, out m_UrlID);
            // The current value, which is -1 on a new instance, serves as the default when the key
            // is absent.
            m_Codepage = ini.ReadInt(key, "Codepage", m_Codepage);
            base.Load(ini, key);
        }


        public override void CreateMenuItem(ToolStripItemCollection menus, EventHandler scan_event)
        {
            SkinToolStripMenuItem item = new SkinToolStripMenuItem();
            item.Text = Caption;
            menus.Add(item);
            // The click handler receives the menu item as sender, and its Tag carries the prepared
            // scan node.
            item.Tag = GetTvSourceNode(null);
            item.Click += scan_event;
        }

        public override void GetScanPoints(System.Collections.Generic.List<TvSourceNode> list, bool only_for_Scanner)
        {
            list.Add(GetTvSourceNode(null));
        }
        /// <summary>
        /// Only a source with a non-empty URL counts as complete.
        /// </summary>
        public override bool IsTreeComplited() { return !string.IsNullOrEmpty(m_Url); }
        
        public override TvSourceNode GetTvSourceNode(CObject child)
        {
            TvSourceNode node = GetParent().GetTvSourceNode(this);
            // The URL id is stored in the device id's m_DllID, which is the same field
            // CheckDiseqTreeItem compares.
            node.DiseqTreeItem.m_DeviceID.m_DllID = m_UrlID;
            node.m_Object = this; 
            return node;
        }
        public bool CheckDiseqTreeItem(TvSourceNode item)
        {
            return m_UrlID == item.DiseqTreeItem.m_DeviceID.m_DllID;
        }
    }
}
