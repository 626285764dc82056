/*
 * Shows background graphs as a scrollable vertical stack of status panels, one per graph. AddGraph
 * builds a panel, docks it into m_BlackPanel and records it in m_BackGroundPanels, and the later
 * lookups, caption updates, recording checks and per-second refreshes walk that list, matching
 * graphs with IsSame. RemoveGraphIfNeed takes a panel out of both places together, and removing
 * the last one removes the whole page without closing any graph.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using MinoBex;

namespace ElmeVex.VideoPanels
{
    class BackgroundPage : BaseVideoPage
    {

        /// <summary>
        /// Kept in step with m_BlackPanel.Controls: panels are added to and removed from both
        /// together.
        /// </summary>
        private List<BackGroundChannelStatePanel> m_BackGroundPanels = new List<BackGroundChannelStatePanel>();

        public BackgroundPage(Manager m) :
            base(m, Loc.GetString("BackgroundRecords"), "BackgroundPanel", null)
        {
            UILog.Log("VP: BackgroundRecords created");

            m_BlackPanel.BackColor = m_TabPage.BackColor;
            m_BlackPanel.ForeColor = m_TabPage.ForeColor;
            m_BlackPanel.AutoScroll = true;
        }

        public override bool SelectGraphOnPage(MinoBex.CGraph current)
        {
            BackGroundChannelStatePanel selected = FindBgChannelPanel(current);

            // Walks Controls rather than the list and casts each child, so only these panels may
            // live in m_BlackPanel; with no match, every panel loses focus.
            foreach (BackGroundChannelStatePanel p in m_BlackPanel.Controls)
                p.SetFocus(p == selected);
            
            return ( selected != null );
        }

        public void AddGraph(CGraphDescription descr)
        {
            BackGroundChannelStatePanel bg_panel = new BackGroundChannelStatePanel(descr.m_ID, descr.m_Caption, this, m_Manager.m_GlobalStatusBar.StatusBar_ChannelStatus.ImageList);

            m_BlackPanel.Controls.Add(bg_panel);
            bg_panel.Dock = DockStyle.Top;
            // Top-docked controls at the front of the z-order dock last, so each new panel lands
            // below the earlier ones.
            bg_panel.BringToFront();
            m_BackGroundPanels.Add(bg_panel);

            // Runs after the list grows, because the height is derived from the panel count.
            UpdateMinSizeForScroller();
        }

        public BackGroundChannelStatePanel FindBgChannelPanel( CGraph graph )
        {
            // Returns the first panel whose graph matches, or null when none does.
            foreach( BackGroundChannelStatePanel bgp in m_BackGroundPanels )
                if( bgp.m_Graph.IsSame(graph) )
                    return bgp;
   
            return null;
        }

        public override bool UpdateCaptionIfPresent(CGraph current, string page_text)
        {
            BackGroundChannelStatePanel panel = FindBgChannelPanel(current);

            if (panel == null)
                return false;

            panel.MainCaption.Text = page_text;

            return true;
        }

        public override bool IsRecording()
        {
            foreach( BackGroundChannelStatePanel bg in m_BackGroundPanels )
                if( bg.m_Graph.Record.IsRecording() )
                    return true;

            return false;
        }

        public override void Timer_PerSecond()
        {
            foreach( BackGroundChannelStatePanel bg in m_BackGroundPanels )
                bg.UpdatePanelStatus();
        }

        private void UpdateMinSizeForScroller()
        {
            int min_width = 0, min_height = 0;

            // A fixed width: 1000 / 2 - 60 = 440.
            min_width += 1000 / 2 - 60;
            // Takes every panel to be as tall as the first; for example, 3 panels of 50 px give
            // 150. Index 0 needs a non-empty list.
            min_height += m_BackGroundPanels[0].Height * m_BackGroundPanels.Count;

            m_BlackPanel.AutoScrollMinSize = new Size(min_width, min_height);
        }

        public override bool RemoveGraphIfNeed(CGraph graph)
        {
            BackGroundChannelStatePanel panel = FindBgChannelPanel(graph);

            if (panel != null)
            {
                m_BlackPanel.Controls.Remove(panel);
                m_BackGroundPanels.Remove(panel);

                if (m_BackGroundPanels.Count > 0)
                {
                    UpdateMinSizeForScroller();
                }
                else
                {
                    // Passes false so the graphs stay open; true tells the caller the page is
                    // gone.
                    RemovePage(false);
                    return true;
                }
            }
            
            return false;
        }

        public override void RemovePage(bool closeGraphsInEngine)
        {
            if (closeGraphsInEngine)
                for (int i = 0; i < m_BackGroundPanels.Count; ++i )
                    m_BackGroundPanels[i].m_Graph.Close();

            base.RemovePage(closeGraphsInEngine);
        }

    }
}
