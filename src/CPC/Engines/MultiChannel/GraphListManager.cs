/*
 * Keeps the UI-side list of engine graphs in step with the current engine. RefreshGraphList2 pulls
 * a GraphDescriptionList from Main.Engines.Current. While service page mode is on, it drops the
 * timeshift blank page from that list. It then informs the channel store, timeshift and EPG,
 * stores the descriptions, display rectangle and maximum count, and lets a derived class rebuild
 * its windows through UpdateTabControlWindowList. m_Graphs holds the last received descriptions,
 * while m_PlaybackGraphs holds the IDs that already have windows. Lookups and PIP toggling read
 * both lists and reach live graphs through Main.GetGraph.
 */
namespace CPC.Engines.MultiChannel
{
    using System;
    using System.Collections.Generic;
    using BaseEngine;
    using BaseTypes;
    using EngineWrapper;
    using CPC.Engines.Storage;
    using PritaRio.MultiChannel;

    public abstract class GraphListManager
    {
        /// <summary>
        /// Null until a refresh delivers a non-null list, and set back to null by ClearAllGraphs;
        /// the readers in this class check for null first.
        /// </summary>
        protected GraphDescription[] m_Graphs;
        private int m_MaxCount;
        private GraphID m_CurrentGraphID;
        /// <summary>
        /// Nesting count for service page mode; while it is above zero, each refresh hides the
        /// FirstMainVisibleForTimeshift graph.
        /// </summary>
        private int m_ServiceCounter;

        protected int m_MainDisplayLeft;
        protected int m_MainDisplayTop;
        protected int m_MainDisplayRight;
        protected int m_MainDisplayBottom;

        /// <summary>
        /// IDs of graphs that have windows. A derived UpdateTabControlWindowList adds and prunes
        /// them, and ClearAllGraphs empties the list. Its order is the cycling order used by the
        /// Disable toggle.
        /// </summary>
        protected List<GraphID> m_PlaybackGraphs = new List<GraphID>();

        /// <summary>
        /// Called when a PIP toggle other than Disable is asked for while only one playback graph
        /// with a channel exists.
        /// </summary>
        protected abstract void OnRemoveOfLastPlaybackGraph();
        protected abstract void ChangeCurrentGraphForOSD(GraphID currentGraphID);

        public int GetGraphCount()
        {
            return m_Graphs != null ? m_Graphs.Length : 0;
        }

        public GraphID CurrentGraph
        {
            get { return this.m_CurrentGraphID; }
        }

        public int GetMaxGraphCount()
        {
            return this.m_MaxCount;
        }


        /// <summary>
        /// Enables are counted, so each one needs a matching DisableServicePageMode before the
        /// hidden timeshift graph comes back.
        /// </summary>
        public void EnableServicePageMode()
        {
            m_ServiceCounter++;
        }

        public void DisableServicePageMode()
        {
            // An extra disable at zero is ignored; reaching zero forces a refresh so the list is
            // rebuilt without hiding.
            if (m_ServiceCounter > 0)
            {
                m_ServiceCounter--;
                if (m_ServiceCounter == 0)
                {
                    RefreshGraphList2(GraphID.Invalid());
                }
            }
        }

        public GraphListManager()
        {
            m_CurrentGraphID = GraphID.Invalid();
        }

        /// <summary>
        /// Linear search with GraphID.Equals; returns the first match, or null when there are no
        /// descriptions or none match.
        /// </summary>
        public GraphDescription GetGraphDescription(GraphID graphID)
        {
            if (m_Graphs == null)
                return null;

            foreach (GraphDescription des in m_Graphs)
            {
                if (des.m_GraphID.Equals(graphID))
                    return des;
            }

            return null;
        }

        /// <summary>
        /// Метод вызывыается из UI потока.
        /// </summary>
        public bool IsPressentGraphForChannel(ChannelID id, bool bSetFocusIfFound)
        {
            // Returns false while no current graph is known, even if playback graphs exist.
            if (CurrentGraph.IsInvalid)
                return false;

            // Playback graphs are scanned in list order; the first whose current channel has the
            // same ID wins, and it gets focus only when bSetFocusIfFound is true.
            foreach (GraphID g in m_PlaybackGraphs)
            {
                Graph graph = Main.GetGraph(g);
                if (graph != null)
                {
                    Channel ch = graph.GetCurrentChannel();
                    {
                        if (ch != null && ch.m_ID.CompareIDes(id) == 0)
                        {
                            if (bSetFocusIfFound)
                                graph.Select();

                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Same search as GetGraphDescription: first match by GraphID.Equals, otherwise null.
        /// </summary>
        public GraphDescription GetDescription(GraphID graphID)
        {
            if (m_Graphs == null)
                return null;

            foreach (GraphDescription des in m_Graphs)
            {
                if (des.m_GraphID.Equals(graphID))
                    return des;
            }

            return null;
        }

        /// <summary>
        /// Returns a new list holding the same description objects; it is empty, not null, when
        /// there are none.
        /// </summary>
        public List<BaseEngine.GraphDescription> GetGraphDescriptions()
        {
            List<BaseEngine.GraphDescription> ret = new List<BaseEngine.GraphDescription>();
            if (m_Graphs != null)
                ret.AddRange(m_Graphs);
            return ret;
        }

        /// <summary>
        /// Disable moves focus to the next playback graph. NewRecord and SwitchViaPanel close every
        /// playback graph except the one to keep.
        /// </summary>
        public void ActionPipRealization(EPipToggleMode mode)
        {
            if (m_Graphs == null)
                return;

            // With exactly one playback graph that has a channel, PIP is unavailable; any mode
            // other than Disable reports this through OnRemoveOfLastPlaybackGraph and nothing else
            // happens.
            if (m_PlaybackGraphs.Count == 1 && Main.GetGraph(m_PlaybackGraphs[0]) != null && Main.GetGraph(m_PlaybackGraphs[0]).GetCurrentChannel() != null)
            {
                if (mode != EPipToggleMode.Disable)
                {
                    OnRemoveOfLastPlaybackGraph();
                }

                return; // PIP не доступен
            }

            GraphID currentGraphID = CurrentGraph;

            switch (mode)
            {
                case EPipToggleMode.Disable:
                    // Переключаемся на следующий видеографс
                    int _IndexOfCurrent = -1;
                    for (int i = 0; _IndexOfCurrent == -1 && i < m_PlaybackGraphs.Count; i++)
                    {
                        if (m_PlaybackGraphs[i].Equals(currentGraphID))
                            _IndexOfCurrent = i;
                    }

                    // The toggle does nothing when the current graph is not among the playback
                    // graphs.
                    if (_IndexOfCurrent < 0)
                        return;

                    // Wraps around: with three graphs and the current one at index 2, (2 + 1) % 3
                    // = 0 selects the first.
                    _IndexOfCurrent = (_IndexOfCurrent + 1) % m_PlaybackGraphs.Count;
                    
                    var gr = Main.GetGraph(m_PlaybackGraphs[_IndexOfCurrent]);
                    if (gr != null)
                    {
                        gr.Select();
                        return;
                    }

                    // If Main.GetGraph cannot find the next graph, nothing is selected.
                    break;

                case EPipToggleMode.NewRecord:
                case EPipToggleMode.SwitchViaPanel:
                    {
                        // When the current graph is the timeshift blank page, the graph kept open
                        // becomes the last non-timeshift entry in m_Graphs; if every entry is
                        // timeshift, the current ID stays.
                        if (GetDescription(currentGraphID) != null && GetDescription(currentGraphID).m_Type == GraphDescription.EType.FirstMainVisibleForTimeshift)
                        {
                            for (int i = 0; i < m_Graphs.Length; i++)
                            {
                                if (m_Graphs[i].m_Type != GraphDescription.EType.FirstMainVisibleForTimeshift)
                                    currentGraphID = m_Graphs[i].m_GraphID;
                            }
                        }

                        for (int i = 0; i < m_PlaybackGraphs.Count; i++)
                        {
                            if (!m_PlaybackGraphs[i].Equals(currentGraphID))
                            {
                                int countBefore = m_PlaybackGraphs.Count;
                                // Graphs that Main.GetGraph cannot find are not closed and stay in
                                // the list.
                                Graph g = Main.GetGraph(m_PlaybackGraphs[i]);
                                if (g != null)
                                    g.Close();

                                // Steps back only when Close removed the graph from
                                // m_PlaybackGraphs, so the entry now at this index is visited.
                                if (m_PlaybackGraphs.Count < countBefore)
                                    i--;
                            }
                        }
                    }

                    break;
            }

        }

        protected virtual void UpdateTabControlWindowList(GraphID current)
        {

        }

        /// <summary>
        /// With a channel set, the refresh passes the media player graph ID, so its status is reset
        /// if it is the current graph; otherwise it passes default(GraphID).
        /// </summary>
        public virtual void OnNotEngineSetChannel(bool notZeroChannel)
        {
            GraphID gID = notZeroChannel ? GraphID.MediaPlayerGraphID() : default(GraphID);
            RefreshGraphList2(gID);
        }

        public void RefreshGraphList2(GraphID updatedGraphID)
        {
            // Returns early and keeps all state unchanged when the application is closing, there
            // is no current engine, or the engine returns no list.
            if (Main.IsClosing)
                return;

            if (Main.Engines.Current == null)
                return;

            var dsList = Main.Engines.Current.Engine_GetGraphDescriptionList();
            if (dsList == null)
                return;

            ChannelsHistory._m.OnRefreshGraphInformation();
            // Stored before the comparison, so the status is reset only when updatedGraphID is the
            // engine's current graph.
            this.m_CurrentGraphID = dsList.m_CurrentGraph;

            if (m_CurrentGraphID.Equals(updatedGraphID))
            {
                if (GraphStatus.g_CurrentStatus != null)
                    GraphStatus.g_CurrentStatus.ResetStatus(dsList.m_CurrentGraph);
            }

            Main.AddNewGraphsIfNeedAndSelectCurrent(dsList.m_List, dsList.m_CurrentGraph);
            Main.Engines.OnSelectGraph(dsList.m_CurrentGraph);
            ParentControlBC._m.UpdatePlaybackChannelsList(dsList);

            // Runs after the graph and selection calls above, which therefore still see the
            // timeshift page. It may replace m_List and m_CurrentGraph, so everything from here on
            // sees the trimmed list.
            HideOneBlankPageIfPressentServicePage(dsList);
            // Taken again because the hiding step may have moved the current graph to the first
            // remaining entry or to Invalid.
            this.m_CurrentGraphID = dsList.m_CurrentGraph;
            CurrentChannelStore.OnUpdateGraphList(dsList.m_CurrentGraph, dsList.m_List);
            Channel cc = CurrentChannelStore.UI_GetCurrent_Channel(m_CurrentGraphID);
            HybridTimeShift._m.OnChannelChange3(m_CurrentGraphID, cc);

            // The EPG is switched only when its current channel differs from this graph's channel.
            if (cc != null)
            {
                if (EPG.EpgInstance.MainStorage.CurrentChannelID2.CompareIDes(cc.m_ID) != 0)
                    EPG.EpgInstance.OnChannelChange(cc.m_ID, cc.m_TunerType);
            }

            // After hiding, m_List can be an empty array rather than null; that still takes this
            // branch and stores zero graphs.
            if (dsList.m_List != null)
            {
                m_MainDisplayLeft = dsList.m_MainDisplayLeft;
                m_MainDisplayTop = dsList.m_MainDisplayTop;
                m_MainDisplayRight = dsList.m_MainDisplayRight;
                m_MainDisplayBottom = dsList.m_MainDisplayBottom;
                m_MaxCount = dsList.m_MaxGraphsCount;
                m_Graphs = dsList.m_List;
                this.UpdateTabControlWindowList(dsList.m_CurrentGraph);
            }
            else
            {
                // Нет графов
                m_MainDisplayLeft = m_MainDisplayTop = m_MainDisplayRight = m_MainDisplayBottom = 0;
                // m_MaxCount is not reset here and keeps its previous value.
                ClearAllGraphs();
            }

            ChangeCurrentGraphForOSD(m_CurrentGraphID);
        }

        public virtual void ClearAllGraphs()
        {
            m_PlaybackGraphs.Clear();
            m_Graphs = null;
        }

        /// <summary>
        /// True when any graph other than excludeGraphID is a DsChannel, File or FileTs entry;
        /// false when there are no descriptions.
        /// </summary>
        protected bool IsPressentNotEmptyGraphs(GraphID excludeGraphID)
        {
            if (m_Graphs == null)
                return false;

            foreach (GraphDescription g in m_Graphs)
            {
                if (g.m_GraphID.Equals(excludeGraphID))
                    continue;

                if (g.m_Type == GraphDescription.EType.DsChannel ||
                    g.m_Type == GraphDescription.EType.File ||
                    g.m_Type == GraphDescription.EType.FileTs)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Acts only while service page mode is on. The timeshift entry is matched by reference and
        /// left out of a copy one shorter. For example, [A, T, B] with T current becomes [A, B]
        /// with A current. A list holding only T becomes empty, with current set to Invalid.
        /// </summary>
        void HideOneBlankPageIfPressentServicePage(GraphDescriptionList graphList)
        {
            if (graphList != null && graphList.m_List != null && m_ServiceCounter > 0)
            {
                foreach (GraphDescription g in graphList.m_List)
                {
                    if (g.m_Type == GraphDescription.EType.FirstMainVisibleForTimeshift)
                    {
                        if (graphList.m_List.Length > 1)
                        {
                            GraphDescription[] rlist = new GraphDescription[graphList.m_List.Length - 1];
                            int i = 0;
                            int j = 0;
                            for (; i < graphList.m_List.Length; i++)
                            {
                                if ((object)(graphList.m_List[i]) == (object)g)
                                {
                                    continue;
                                }
                                rlist[j++] = graphList.m_List[i];
                            }

                            graphList.m_List = rlist;

                            if (g.m_GraphID.Equals(graphList.m_CurrentGraph))
                                graphList.m_CurrentGraph = rlist[0].m_GraphID;
                        }
                        else
                        {
                            graphList.m_List = new GraphDescription[0];
                            graphList.m_CurrentGraph = GraphID.Invalid();
                        }
                    }
                }
            }
        }
    }
}
