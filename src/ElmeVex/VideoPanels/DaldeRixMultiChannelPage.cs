/*
 * Wraps the manager's "All" tab as a page that shows every channel in one skinned multi-video
 * control. It also ties the PiP tool button's checked state to the page's lifetime, checking it on
 * creation and clearing it on removal.
 */
using System.Windows.Forms;
using BaseEngine;
using IxroTor.Tools;

namespace ElmeVex.VideoPanels
{
    internal class DaldeRixMultiChannelPage : ServicePage
    {
    	DaldeRix.Skins.MultiVideoControl m_MultiVideoControl;
        public DaldeRixMultiChannelPage(Manager m)
            : base(m, PLoc.P.GetString("All"), "AllChannels", m.m_AllTabPage)
        {
            m_Manager = m;
            m_TabPage.BackColor = PanelsSkinParams.BackColor;
            // The All tab page must already hold the MultiVideoControl as its first child; the
            // cast fails otherwise.
            m_MultiVideoControl = (DaldeRix.Skins.MultiVideoControl)m_TabPage.Controls[0];
            m_MultiVideoControl.ContextMenuStrip = m_Manager.m_MainForm.MultiVideoWindowControlContextMenuStrip;
            // The tag lets code that holds the tab page get back to this page object.
            m_TabPage.Tag = this;
            m_Manager.m_TabControl.TabPages.Add(m_TabPage);
            m_Manager.m_MainForm.ToolButtonPip.Checked = true;
            CPC.UILog.Log("VP: DaldeRixMultiChannelPage created");
        }
		public override void RemovePage(bool closeGraphsInEngine)
			{
            m_Manager.m_MainForm.ToolButtonPip.Checked = false;
			base.RemovePage(closeGraphsInEngine);
			}
		public override bool IsMultiWindowControl()
			{
			return true;
			}

		public override void OnPageSelected()
			{
            AllGraphs.MultiChannelRendering(true);
            m_MultiVideoControl.RefreshItems();
            }
		public DaldeRix.Skins.MultiVideoControl GetMultiVideoControl()
			{
		    return m_MultiVideoControl;
			}

        public override void OnMouseClick(Control panel, MouseEventArgs e2)
        {
            var ipdv = GetMultiVideoControl();
            // The clicked control must be a SkinPanel whose Tag is a PanelTag. The graph is
            // selected only if the engine still has it.
            ipdv.SelectedPanel = (DaldeRix.Skins.SkinPanel)panel;
            Graph gr = CPC.Engines.Main.GetGraph(((PanelTag)panel.Tag).GraphID);
            if (gr != null ) gr.Select();
        }
   }
}
