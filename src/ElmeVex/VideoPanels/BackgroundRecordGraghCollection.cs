/*
 * Holds per-graph background channel states and resolves each stored GraphID against the engine's
 * live graphs through ProgEngineWrapper.Owner; states whose graph cannot be found are skipped
 * rather than treated as errors.
 */
using System;
using System.Collections.Generic;
using BaseEngine;
using EngineWrapper;

namespace ElmeVex.VideoPanels
{
    public class BackgroundRecordGraghCollection : List<BackGroundChannelState>
    {
        /// <summary>
        /// Linear search by GraphID equality; returns the first matching state, or null when none
        /// matches.
        /// </summary>
        public BackGroundChannelState FindBgChannelPanel(GraphID graph)
        {
            foreach (BackGroundChannelState i in this)
            {
                if (i.m_Graph.Equals(graph))
                    return i;
            }

            return null;
        }

        public bool IsRecording()
        {
            foreach (BackGroundChannelState bg in this)
            {
                Graph g = ProgEngineWrapper.Owner.FindGraphByID(bg.m_Graph);
                // A non-null result from IsAnyRecordingInGraph counts as recording, so the scan
                // stops at the first recording graph.
                if (g != null && g.IsAnyRecordingInGraph() != null)
                        return true;
            }

            return false;
        }

        public void UpdateRecordStatusOfCurrentGraph(GraphID graph, bool is_recording)
        {
            BackGroundChannelState bg = FindBgChannelPanel(graph);
            // Graphs without a stored state are silently ignored.
            if (bg != null)
            {
                bg.UpdateRecordStatus(is_recording);
            }
        }

        public void CloseAllGraphs()
        {
            // Walks indices backwards, so if closing a graph removes its entry from this list, the
            // indices still to be visited stay valid.
            for (int i = this.Count - 1; i >= 0; i--)
            {
                Graph b_graph = ProgEngineWrapper.Owner.FindGraphByID(this[i].m_Graph);
                if (b_graph != null)
                {
                    b_graph.Close();
                }
            }
        }

        public void Timer_PerSecond()
        {
            foreach (BackGroundChannelState i in this)
            {
                i.Timer_PerSecond();
            }
        } 
    }
}
