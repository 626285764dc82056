/*
 * Tracks the graphs used for multi-channel playback and the descriptions of them supplied by a
 * derived class, and switches picture-in-picture among them. RefreshGraphList pulls a
 * GraphDescriptionList from GetGraphDescriptionList and hands it to the parent control. While
 * service page mode is on, it drops invalid entries from that list, then stores the display
 * rectangle, maximum count and description array. Service page mode is counted, so Enable and
 * Disable calls must pair up, and only the last Disable rebuilds the list. ActionPipRealization
 * and IsPressentGraphForChannel work on m_PlaybackGraphs, using the current graph as the anchor
 * for cycling, closing or searching.
 */
using System.Collections.Generic;
using PritaRio;
using BaseEngine;
using ElmeVex;

namespace PritaRio.MultiChannel
{
    public abstract class GraphListManager
    {
        /// <summary>
        /// Graphs now playing; PIP actions select or close entries here, and a refresh that yields
        /// no list empties it.
        /// </summary>
        protected List<Graph>     m_PlaybackGraphs = new List<Graph>();
        /// <summary>
        /// Holds the invalid graph from the constructor until SetCurrrentGraph replaces it.
        /// </summary>
        private Graph             m_CurrentGraph;

        /// <summary>
        /// Null before any refresh, or after one that yields no list; GetGraphCount reports that as
        /// 0.
        /// </summary>
        protected GraphDescription[] m_Graphs = null;

        /// <summary>
        /// Copied from m_MaxGraphsCount on each refresh that yields a list; otherwise it keeps its
        /// old value.
        /// </summary>
        private int               m_MaxCount        = 0;

        /// <summary>
        /// Nesting depth of service page mode; while it is above zero, each refresh drops invalid
        /// descriptions.
        /// </summary>
        private int               m_ServiceCounter = 0;
        protected abstract Graph CreateGraph_Invalid();
        protected abstract Graph CreateGraph_Current();
        protected abstract void  OnRemoveOfLastPlaybackGraph();
        protected abstract GraphDescriptionList GetGraphDescriptionList();
        protected abstract void OnSetMainDisplay(int l, int t, int r, int b);
        
        public int GetGraphCount()
        {
            return (m_Graphs == null) ? 0 : m_Graphs.Length;
        }

        public  Graph  CurrrentGraph { get { return m_CurrentGraph; } }

        protected void SetCurrrentGraph(Graph gr) { m_CurrentGraph = gr; }

        public int GetMaxGraphCount() { return m_MaxCount; }

        internal void EnableServicePageMode()
        {
            m_ServiceCounter++;
        }

        internal void DisableServicePageMode()
        {
            // A disable with no matching enable is ignored, so the counter never goes below zero.
            if (m_ServiceCounter > 0)
            {
                m_ServiceCounter--;
                // Only the call that ends the outermost service mode rebuilds the list, bringing
                // back entries hidden while it was on.
                if (m_ServiceCounter == 0)
                {
                    RefreshGraphList(null);
                }
            }
        }

        public GraphListManager()
        {
            // This virtual call runs the derived override before the derived constructor body, so
            // the override must not rely on fields set there.
            m_CurrentGraph = CreateGraph_Invalid();
        }

        public bool IsPressentGraphForChannel(BaseTypes.ChannelID id, bool bSetFocusIfFound)
        {
            // With no valid current graph, false is returned even if a playback graph shows the
            // channel.
            if (CurrrentGraph.IsInvalid()) return false;
            
            foreach (Graph gr in m_PlaybackGraphs)
            {
                BaseTypes.Channel ch = gr.GetCurrentChannel();
                // CompareIDes returning 0 means a match, and only the first matching graph is
                // selected and reported.
                if (ch != null && ch.m_ID.CompareIDes(id) == 0)
                {
                    if (bSetFocusIfFound)
                    {
                        gr.Select();
                    }
                    return true;
                }
            }
            return false;
        }

        public GraphDescription GetDescription(Graph graph)
        {
            if (graph == null || m_Graphs == null) return null;

            foreach (GraphDescription gd in m_Graphs)
                if (gd.m_ID.IsSame(graph)) return gd;

            return null;
        }

        public void ActionPipRealization(EPipToggleMode mode)
        {
            // With exactly one graph that shows a channel, the toggle ends PIP via
            // OnRemoveOfLastPlaybackGraph, except in OnlyOnedDemux mode, which leaves it alone.
            if (m_PlaybackGraphs.Count == 1 && m_PlaybackGraphs[0].GetCurrentChannel() != null)
            {
                if (mode != EPipToggleMode.ePTM_OnlyOnedDemux) OnRemoveOfLastPlaybackGraph();
            }
            else
            {
                switch (mode)
                {
                    case EPipToggleMode.ePTM_Forward:
                        Graph currentGraph = CurrrentGraph;
                        int i = -1;
                        for (int k = 0; i == -1 && k < m_PlaybackGraphs.Count; k++)
                        {
                            if (m_PlaybackGraphs[k].IsSame(currentGraph))
                            {
                                i = k;
                            }
                        }
                        // If the current graph is not in the playback list, the focus stays
                        // unchanged.
                        if (i < 0) return;

                        // next element in list ++ 
                        i = (i + 1) % m_PlaybackGraphs.Count;

                        // The index wraps: with 3 graphs and the current one at index 2, (2 + 1) %
                        // 3 = 0 selects the first.
                        m_PlaybackGraphs[i].Select();
                        break;
                    case EPipToggleMode.ePTM_OnePip:
                    case EPipToggleMode.ePTM_OnlyOnedDemux:
                        Graph currentTabFocuseWindowOwner = CurrrentGraph;
                        GraphDescription fgd = GetDescription(currentTabFocuseWindowOwner);

                        // When the focused graph lacks a valid description, the loop keeps
                        // overwriting its choice, so the graph of the last valid description is
                        // kept.
                        if(fgd == null || fgd.m_Type==GraphDescription.EType.eTypeInvalid)
                            for (int i2 = 0; m_Graphs != null && i2 < m_Graphs.Length; i2++)
                                if (m_Graphs[i2].m_Type!=GraphDescription.EType.eTypeInvalid)
                                    currentTabFocuseWindowOwner = m_Graphs[i2].m_ID;
                        
                        // Every playback graph other than the kept one is closed; k is stepped
                        // back after each Close so slot k is examined again.
                        for (int k = 0; k < m_PlaybackGraphs.Count; k++)
                        {
                            if (!m_PlaybackGraphs[k].IsSame(currentTabFocuseWindowOwner)) 
                            {
                                m_PlaybackGraphs[k].Close(); k--;
                            }
                        }
                        break;
                }
            }
        }

        protected virtual void UpdateTabControlWindowList(Graph current)
        {
            
        }
        public void RefreshGraphList(Graph currentGr)
        {
            // Default selection, replaced by the list's current graph when a list is returned.
            Graph                       toSelect      = CreateGraph_Current();
            GraphDescriptionList        graphList     = GetGraphDescriptionList();

            // The parent control is given the list before HideOneBlankPageIfPressentServicePage
            // alters it.
            CMyOptions._m.m_ParentControl.UpdatePlaybackChannelsList(graphList);
            HideOneBlankPageIfPressentServicePage(graphList);

            if (graphList != null && graphList.m_List != null)
            {
                OnSetMainDisplay(graphList.m_MainDisplayLeft,
                                      graphList.m_MainDisplayTop,
                                      graphList.m_MainDisplayRight,
                                      graphList.m_MainDisplayBottom);
                m_MaxCount         = graphList.m_MaxGraphsCount;
                toSelect           = graphList.m_CurrentGraph;
                m_Graphs           = graphList.m_List;
                UpdateTabControlWindowList(graphList.m_CurrentGraph);
            }
            else
            {
                // Without a list, the display rectangle is zeroed, playback graphs are dropped and
                // descriptions are cleared.
                OnSetMainDisplay(0, 0, 0, 0);
                
                m_PlaybackGraphs.Clear();
                m_Graphs           = null;
                return;
            }

            int m_Current = -1;
            // Finds the position of the graph to select in the playback list; the first match ends
            // the loop, and -1 remains if it is absent.
            for (int i = 0; m_Current == -1 && i < m_PlaybackGraphs.Count; i++)
            {
                if (m_PlaybackGraphs[i].IsSame(toSelect))
                {
                    m_Current = i;
                }
            }
        }

        private void HideOneBlankPageIfPressentServicePage(GraphDescriptionList graphList)
        {
            if (graphList == null || graphList.m_List == null || m_ServiceCounter==0) return;

            foreach (GraphDescription gr in graphList.m_List)
            {
                if (gr.m_Type == GraphDescription.EType.eTypeInvalid)
                {
                    // Example: with three entries and an invalid one at index 1, the new array
                    // holds entries 0 and 2; if the removed entry was current, entry 0 becomes
                    // current.
                    if (graphList.m_List.Length > 1)
                    {
                        GraphDescription[] gra = new GraphDescription[graphList.m_List.Length - 1];

                        for (int ix = 0, c = 0; ix < graphList.m_List.Length; ix++)
                        {
                            if (graphList.m_List[ix] != gr)
                                gra[c++] = graphList.m_List[ix];
                        }
                        graphList.m_List = gra;
                        if (gr.m_ID.IsSame(graphList.m_CurrentGraph))
                            graphList.m_CurrentGraph = gra[0].m_ID;
                    }
                    else
                    {
                        // A list made of just one invalid entry becomes empty, and a fresh invalid
                        // graph becomes current.
                        graphList.m_List = new GraphDescription[0];
                        graphList.m_CurrentGraph = CreateGraph_Invalid();
                    }
                }
            }
        }

    }
}
