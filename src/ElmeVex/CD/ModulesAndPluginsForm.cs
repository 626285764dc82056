/*
 * Lists plugins and BDA device modules together in one list view, and lets the user open a popup
 * of a plugin's submenu or the settings dialog of a module. When the form is shown, the list is
 * filled with top-level plugin entries, then modules, and each row's Tag holds its source object.
 * The Properties button and a double-click share one handler, which branches on the type of that
 * Tag. CreatePluginMenuTree builds skinned menu items recursively and stores each plugin ID in
 * Tag, so one static click handler can forward the ID to CPluginMenuItem.MenuClick.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MinoBex;
using DaldeRix.Skins;
using ElmeVex.bc;

namespace ElmeVex.CD
{
	public partial class ModulesAndPluginsForm : Form
	{
		List<CModuleInfo> m_Modules = null;
		CPluginMenuItem m_Plugins = null;
		
		/// <summary>
		/// Walks the node depth-first and appends one item per node to menus. A separator node adds
		/// a separator and returns, so its sub-items are never built.
		/// </summary>
		public static void CreatePluginMenuTree(ToolStripItemCollection menus, CPluginMenuItem plug_tr)
		{
			if (plug_tr.m_bSeparator)
			{
				SkinToolStripSeparator sep = new SkinToolStripSeparator();
				menus.Add(sep);
				return;
			}

			SkinToolStripMenuItem it = new SkinToolStripMenuItem();
            if (plug_tr.m_Capttion != null)
            {
                it.Text = plug_tr.m_Capttion;
            }
            // This check runs after the caption is copied, so a placeholder caption is swapped for
            // localized text.
            if (it.Text == CPluginMenuItem.NoPluginsCaption)
            {
                it.Text = Loc.GetString( "MainForm_No_plugins" );
            }
			menus.Add(it);
			// Items with ID 0 get no click handler but still carry the ID in Tag.
			if (plug_tr.m_ID!=0)
			{
				it.Click +=new EventHandler(PluiginsToolStripMenuItem_Click);
			}
			it.Tag = plug_tr.m_ID;
			if (plug_tr.m_bSeparator)
			{
				it.Text = "-";
			}
			it.Checked = plug_tr.m_bChecked;
			it.Enabled = !plug_tr.m_bGrayed;
            if (plug_tr.m_SubItems != null)
            {
                for (int a = 0; a < plug_tr.m_SubItems.Length; a++)
                {
                    CreatePluginMenuTree(it.DropDownItems, plug_tr.m_SubItems[a]);
                }
            }
		}
		 
		private static  void PluiginsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Tag always holds the boxed int set in CreatePluginMenuTree, so the unboxing cast
			// matches.
			int id = (int)((ToolStripItem)sender).Tag;
			if (id > 0)
			{
				CPluginMenuItem.MenuClick(id);
			}
		}
		
		public ModulesAndPluginsForm()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
			
			DialogPositionStore.Registration(this);
		}
		 
		void PropertiesButton2_Click(object sender, EventArgs e)
		{
            // Runs only with exactly one row selected.
            if (listView1.SelectedItems.Count != 1) return;
            ListViewItem it = listView1.SelectedItems[0];

            if (it.Tag is CPluginMenuItem)
            {
                CPluginMenuItem p = (CPluginMenuItem)it.Tag;
                ContextMenuStrip m = new ContextMenuStrip();
                if (p.m_SubItems != null)
                {
                    foreach (CPluginMenuItem mit in p.m_SubItems)
                    {
                        CreatePluginMenuTree(m.Items, mit);
                    }
                }
                
                // Opens the popup just below the row by adding the row height to its top-left
                // screen point.
                Point pt = listView1.PointToScreen(it.Position);
                pt.Y += it.Bounds.Height;
                m.Show(pt);
            }
            else
            {
                // Any row that is not a plugin is taken to be a module.
                CModuleInfo n = (CModuleInfo)it.Tag;
                BDASettingsForm.ShowModuleDialog(this, n);
            }
		}

		void button1_Click(object sender, EventArgs e)
		{
			Close();
		}
		
		void ModulesAndPluginsForm_Shown(object sender, EventArgs e)
		{
			Text = Loc.GetWpfString( "CD.Modules.Text" );
			PropertiesButton2.Text = Loc.GetWpfString( "CD.Modules.Properties" );
			CloseButton1.Text = Loc.GetWpfString( "CD.Modules.Close" );
			
			// Cleared on each Shown so the list is rebuilt without duplicate rows.
			listView1.Items.Clear();
			m_Plugins = CPluginMenuItem.GetPluginsMenuTree();
            if (m_Plugins != null && m_Plugins.m_SubItems != null)
            {
                foreach (CPluginMenuItem pl in m_Plugins.m_SubItems)
                {
                    if (pl.m_Capttion != CPluginMenuItem.NoPluginsCaption)
                    {
                        ListViewItem cl = new ListViewItem(pl.m_Capttion);
                        cl.Tag = pl;
                        listView1.Items.Add(cl);
                    }
                }
            }
			m_Modules = Modules.GetList(EModuleClass.modcls_BdaDevice,true);
			foreach (CModuleInfo m in m_Modules)
			{
				ListViewItem li = new ListViewItem(m.m_Name);
				li.Tag = m;
				listView1.Items.Add(li);
			}
		}
		
		void listView1_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			PropertiesButton2.Enabled = (listView1.SelectedItems.Count == 1);
		}
	}
}
