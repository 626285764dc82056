/*
 * Tracks background recording graphs and passes their status on to UI pages. Each
 * BackGroundChannelState pairs a graph identifier with a page that implements the nested callback
 * interface, and it relays caption, record-status and per-second panel updates to that page.
 * BackgroundRecordGraghCollection is a list of these states. It finds entries by graph identifier,
 * asks Main for the live graph objects to check recording or close them, and passes the per-second
 * tick to every entry. BackgroundPageStatic adds lazy creation of one background record page
 * through a creator and forgets that page when it is removed.
 */
using System;
using System.Collections.Generic;

using BaseEngine;

namespace CPC.Engines.MultiChannel
{
    public class BackGroundChannelState
    {
        public interface IBackgroundRecordUiPage
        {
            void IBackgroundRecordUiPage_UpdateMainCaption(string s);
            void IBackgroundRecordUiPage_UpdateRecordStatus(bool is_recording);
            void IBackgroundRecordUiPage_UpdatePanelStatus();
        }
        /// <summary>
        /// Not null-checked, so each forwarding method below needs the constructor to have received
        /// a non-null page.
        /// </summary>
        public IBackgroundRecordUiPage _UiPage = null;
        public BaseEngine.GraphID m_Graph;

        public BackGroundChannelState(IBackgroundRecordUiPage UiPage, BaseEngine.GraphID gr)
        {
            _UiPage = UiPage;
            m_Graph = gr;
        }

        public void UpdateMainCaption(string s)
        {
            _UiPage.IBackgroundRecordUiPage_UpdateMainCaption(s);
        }

        public void UpdateRecordStatus(bool is_recording)
        {
            _UiPage.IBackgroundRecordUiPage_UpdateRecordStatus(is_recording);
        }

        public void Timer_PerSecond()
        {
            _UiPage.IBackgroundRecordUiPage_UpdatePanelStatus();
        }
    }

    public class BackgroundRecordGraghCollection : List<BackGroundChannelState>
    {
        public BackgroundRecordGraghCollection()
            : base()
        {
        }

        /// <summary>
        /// Linear search using GraphID.Equals: returns the first match, or null when no entry has
        /// that graph.
        /// </summary>
        public BackGroundChannelState FindBgChannelPanel(BaseEngine.GraphID graph)
        {
            foreach (BackGroundChannelState bgChannelPanel in this)
            {
                if (bgChannelPanel.m_Graph.Equals(graph))
                    return bgChannelPanel;
            }
            return null;
        }

        /// <summary>
        /// Returns true at the first tracked graph that Main can still resolve and whose
        /// IsAnyRecordingInGraph result is non-null; graphs Main no longer finds are skipped.
        /// </summary>
        public bool IsRecording()
        {
            foreach (BackGroundChannelState bgChannelPanel in this)
            {
                BaseEngine.Graph graph = Main.GetGraph(bgChannelPanel.m_Graph);
                if (graph != null)
                    if (graph.IsAnyRecordingInGraph() != null)
                        return true;
            }
            return false;
        }

        /// <summary>
        /// Does nothing when the graph is not in the list.
        /// </summary>
        public void UpdateRecordStatusOfCurrentGraph(BaseEngine.GraphID graph, bool is_recording)
        {
            BackGroundChannelState bgPanel = FindBgChannelPanel(graph);
            if (bgPanel != null)
                bgPanel.UpdateRecordStatus(is_recording);
        }

        public void CloseAllGraphs()
        {
            // Runs from the end, so indexes not yet visited stay correct even if Close removes an
            // entry from this list.
            for (int i = this.Count - 1; i >= 0; i--)
            {
                BaseEngine.Graph graph = Main.GetGraph(this[i].m_Graph);
                if (graph != null)
                    graph.Close();
            }
        }

        public void Timer_PerSecond()
        {
            foreach (BackGroundChannelState bgState in this)
                bgState.Timer_PerSecond();
        }
    }

    public class BackgroundPageStatic : BackgroundRecordGraghCollection
    {
        /// <summary>
        /// Created on the first AddGraph and cleared by OnRemovePage, so this object holds at most
        /// one page at a time.
        /// </summary>
        private IBackgroundRecordPage m_Page = null;
        private IMultiChannelCreater m_Creater = null;

        public BackgroundPageStatic(IMultiChannelCreater cr)
        {
            m_Creater = cr;
        }

        public void AddGraph(MultiChannelManagerBase m, GraphDescription descr)
        {
            // After OnRemovePage has cleared the field, the next AddGraph creates a fresh page
            // through the creator.
            if (m_Page == null)
                m_Page = m_Creater.IMultiChannelCreater_CreateBackgroundRecordPage(m, this);
            m_Page.AddGraph(descr);
        }

        public void OnRemovePage(IBaseVideoWindow b)
        {
            // Reference comparison: only removal of the page this object created clears the field;
            // other windows are ignored.
            if (b == m_Page)
            {
                UILog.Log("VP: BackgroundRecords removed");
                m_Page = null;
            }
        }
    }
}
