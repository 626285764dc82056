/*
 * Exposes the current engine's graph list to callers, reading it again through GetList on every
 * query instead of caching it. The first handler added to Changed subscribes once to the engine's
 * after-change-graph event, if the default platform API already exists. Each engine event updates
 * the graph selection, parental control and the channel store before Changed handlers run.
 */
using System.Collections.Generic;
using BaseEngine;
using BaseTypes;
using CPC.Engines.ProgEngine;

namespace CPC.Engines.MultiChannel
{
    /// <summary>
    /// The engine's graph list as the UI sees it. Read from the current engine on each call;
    /// Changed is raised when the engine reports a change of its graphs.
    /// </summary>
    public class GraphDescriptionListStorage
    {
        public delegate void ChangedHandler(GraphID graphID);

        /// <summary>
        /// Shared instance; the engine subscription is owned by this object.
        /// </summary>
        public static GraphDescriptionListStorage _m = new GraphDescriptionListStorage();

        ChangedHandler _Changed;
        /// <summary>
        /// Set only after the engine subscription succeeds, so each later add of a handler tries
        /// again while the platform API is still null.
        /// </summary>
        bool _bSubscribed;

        public event ChangedHandler Changed
        {
            add
            {
                _Changed += value;
                if (!_bSubscribed && EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi != null)
                {
                    _bSubscribed = true;
                    EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi._BackApi.AfterChangeGraph_AddEvent(OnEngineGraphsChanged);
                }
            }
            // Removing the last handler keeps the engine subscription, so engine events still
            // update the selection and stores.
            remove { _Changed -= value; }
        }

        void OnEngineGraphsChanged(GraphID id)
        {
            // the core takes the engine's graphs and current graph first (as GraphListManager.RefreshGraphList2 does)
            GraphDescriptionList l = GetList();
            // With no current engine or no list, the updates are skipped but handlers are still
            // raised with the id.
            if (l != null)
            {
                Main.AddNewGraphsIfNeedAndSelectCurrent(l.m_List, l.m_CurrentGraph);
                Main.Engines.OnSelectGraph(l.m_CurrentGraph);
                Storage.ParentControlBC._m.UpdatePlaybackChannelsList(l);
                CurrentChannelStore.OnUpdateGraphList(l.m_CurrentGraph, l.m_List);
            }
            if (_Changed != null)
                _Changed(id);
        }

        GraphDescriptionList GetList()
        {
            IBaseEngine e = Main.Engines.Current;
            // Null when no engine is current; the engine may also return null.
            return e == null ? null : e.Engine_GetGraphDescriptionList();
        }

        public List<GraphDescription> GetGraphDescriptions()
        {
            GraphDescriptionList l = GetList();
            // A new list every call, empty when there is no data, so callers never get null and
            // changes to it do not reach the engine's array.
            return l == null || l.m_List == null ? new List<GraphDescription>() : new List<GraphDescription>(l.m_List);
        }

        /// <summary>
        /// Builds a full copy just to count it.
        /// </summary>
        public int Count { get { return GetGraphDescriptions().Count; } }

        public int MaxGraphCount
        {
            get
            {
                GraphDescriptionList l = GetList();
                return l == null ? 0 : l.m_MaxGraphsCount;
            }
        }

        public GraphID CurrentGraphID
        {
            get
            {
                GraphDescriptionList l = GetList();
                // Invalid when no engine is current.
                return l == null ? GraphID.Invalid() : l.m_CurrentGraph;
            }
        }

        public GraphDescription GetDescription(GraphID id)
        {
            foreach (GraphDescription d in GetGraphDescriptions())
                if (d.m_GraphID.Equals(id))
                    return d;
            // Also null when no engine is current, since the copy is then empty.
            return null;
        }

        /// <summary> any graph other than except that records in the background </summary>
        public bool IsAnyRecordGraphs(GraphID except)
        {
            foreach (GraphDescription d in GetGraphDescriptions())
                if (!d.m_GraphID.Equals(except) && !d.IsNotBackgroundPlayback)
                    return true;
            return false;
        }

        /// <summary> any graph other than except that plays something </summary>
        public bool IsPresentNotEmptyGraphs(GraphID except)
        {
            foreach (GraphDescription d in GetGraphDescriptions())
                if (!d.m_GraphID.Equals(except) && d.m_Type != GraphDescription.EType.Blank)
                    return true;
            return false;
        }

        public bool IsPresentGraphForChannel(ChannelID id)
        {
            foreach (GraphDescription d in GetGraphDescriptions())
                if (d.m_Type != GraphDescription.EType.Blank && d.m_ChannelID.CompareIDes(id) == 0)
                    return true;
            return false;
        }

        /// <summary> closes every graph but the current one </summary>
        public void ClearAllGraphs()
        {
            // Read once before the loop, and the loop walks a copy, so closing graphs cannot
            // disturb it; with no engine nothing is closed.
            GraphID cur = CurrentGraphID;
            foreach (GraphDescription d in GetGraphDescriptions())
                if (!d.m_GraphID.Equals(cur))
                    Main.Engines.OnCloseGraph(d.m_GraphID);
        }
    }
}
