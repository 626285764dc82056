/*
 * Keeps at most one PipPanelsPage, created on demand by either AddGraph overload only while the
 * manager's PipMode is Static; in any other mode both calls do nothing. OnRemovePage drops the
 * reference so a later call rebuilds the page.
 */
using System.Collections.Generic;
using BaseEngine;
using PritaRio;

using PritaRio.MultiChannel;

namespace ElmeVex.VideoPanels
{
    public class PipPanelsPageStatic
    {
        private PipPanelsPage m_PipPanelsPage = null;
        
        public void AddGraph(MultiChannelManagerBase m2, GraphDescription descr, GraphID wnd)
        {
            // The cast throws InvalidCastException if m2 is not a Manager.
            Manager m = (Manager)m2;
            
            if (m.PipMode == EPipMode.Static)
            {
                if (m_PipPanelsPage == null)
                    m_PipPanelsPage = new PipPanelsPage(m);

                // A null description still ensures the page exists, without adding a graph to it.
                if (descr != null)
                    m_PipPanelsPage.AddGraph(descr, wnd);
            }
        }

        public void AddGraph(Manager m, List<BlackPanel> bp)
        {
            if (m.PipMode == EPipMode.Static)
            {
                if (m_PipPanelsPage == null)
                    m_PipPanelsPage = new PipPanelsPage(m);

                m_PipPanelsPage.AddGraph(bp);
            }
        }

        public void OnRemovePage(BaseVideoPage b)
        {
            if (b == m_PipPanelsPage)
            {
                UILog.Log("VP: PipPanelsPage removed");
                m_PipPanelsPage = null;
            }
        }
    }
}
