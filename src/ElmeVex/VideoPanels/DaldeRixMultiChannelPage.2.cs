/*
 * Wraps the manager's all-channels tab page as a service page that shows several video panels at
 * once through the MultiVideoControl held as the page's first control. The constructor attaches
 * the main form's context menu, adds the page to the manager's tab control and checks the PIP tool
 * button, which RemovePage unchecks again. Selecting the page switches every graph to
 * multi-channel rendering and refreshes the control's items.
 */
using DaldeRix.Skins;
using IxroTor.Tools;
using System.Windows.Forms;
using UIC.IPTV;

namespace ElmeVex.VideoPanels
{
    class DaldeRixMultiChannelPage : ServicePage
    {
        MultiVideoControl m_MultiVideoControl;
        public DaldeRixMultiChannelPage(Manager m) : base(m, PLoc.P.GetString("All"), "AllChannels", m.m_AllTabPage)
        {
            m_Manager = m;
            m_TabPage.BackColor = PanelsSkinParams.BackColor; 
            // The cast needs the tab page's first control to be a MultiVideoControl, or
            // construction throws InvalidCastException.
            m_MultiVideoControl = (MultiVideoControl)m_TabPage.Controls[0];
            m_MultiVideoControl.ContextMenuStrip = m_Manager.m_MainForm.MultiVideoWindowControlContextMenuStrip;
            // The tab page keeps a reference back to this page object in its Tag.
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
            BaseEngine.AllGraphs.MultiChannelRendering(true);
            m_MultiVideoControl.RefreshItems();
        }

        public MultiVideoControl GetMultiVideoControl()
        {
            return m_MultiVideoControl;
        }
        public override void OnMouseClick(Control panel, MouseEventArgs e2)
        {
            MultiVideoControl mvc = GetMultiVideoControl();
            mvc.SelectedPanel = (SkinPanel)panel;

            // The graph is looked up by the GraphID in the panel's PanelTag; when no graph is
            // returned, only the panel selection above takes effect.
            BaseEngine.Graph graph = CPC.Engines.Main.GetGraph(((PanelTag)panel.Tag).GraphID);
            graph?.Select();
        }
    }
}
