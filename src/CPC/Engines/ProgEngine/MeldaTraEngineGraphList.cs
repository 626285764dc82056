/*
 * Keeps the engine's graphs in insertion order, plus an optionally selected current graph. Lookups
 * compare IDs with GraphID.Equals, and Current falls back to the first graph when none is
 * selected. AddNewGraph is the only method here that inserts, and it ignores duplicate IDs.
 * AddNewGraphsIfNeedAndSelectCurrent creates missing graphs through a factory, and OnCloseGraph
 * moves the selection to a neighbouring graph before removing one.
 */
using System;
using System.Collections.Generic;
using BaseEngine;

namespace CPC.Engines.ProgEngine
{
    public class MeldaTraEngineGraphList
    {
        private List<MeldaTraGraph> _Graphs = new List<MeldaTraGraph>();
        private MeldaTraGraph _Current;
        private EnginePlatformApiCPCImp _Api;

        /// <summary>
        /// Returns the live list itself, not a copy, so callers that may change it while iterating
        /// copy it first.
        /// </summary>
        public List<MeldaTraGraph> All
        {
            get
            {
                return _Graphs;
            }
        }

        public MeldaTraEngineGraphList(GraphID graphid, EnginePlatformApiCPCImp api)
        {
            _Api = api;
        }

        /// <summary>
        /// An explicit selection wins, then the first graph, then null. For example, graphs [A, B]
        /// with no selection give A.
        /// </summary>
        public MeldaTraGraph Current
        {
            get
            {
                if (_Current != null)
                    return _Current;

                if (_Graphs.Count > 0)
                    return _Graphs[0];

                return null;
            }
        }

        #region public MeldaTraGraph GetByIDorCurrent(GraphID id)
        /// <summary>
        /// With no match it falls back to Current, which may be an unrelated graph or null.
        /// </summary>
        public MeldaTraGraph GetByIDorCurrent(GraphID id)
        {
            foreach (var a in _Graphs)
            {
                if (a.ID.Equals(id)) return a;
            }
            return this.Current;
        }

        #endregion

        #region public MeldaTraGraph GetByIDorZeroGraphs(GraphID id)

        /// <summary>
        /// The second pass matches a graph whose own ID is the current marker, not the selected
        /// _Current. With no match it returns null instead of falling back to the first graph.
        /// </summary>
        public MeldaTraGraph GetByIDorZeroGraphs(GraphID id)
        {
            foreach (var a in _Graphs)
            {
                if (a.ID.Equals(id)) return a;
            }

            foreach (var a in _Graphs)
            {
                if (a.ID.IsCurrent) return a;
            }

            return null;
        }

        #endregion

        #region public MeldaTraGraph GetByID(GraphID id)

        /// <summary>
        /// Returns an exact match or null; the add methods use it to skip IDs already present.
        /// </summary>
        public MeldaTraGraph GetByID(GraphID id)
        {
            foreach (var a in _Graphs)
            {
                if (a.ID.Equals(id)) return a;
            }
            return null;
        }

        #endregion

        /// <summary>
        /// An unknown ID leaves the selection unchanged.
        /// </summary>
        public void OnSelectGraph(GraphID id)
        {
            foreach (var a in _Graphs)
            {
                if (a.ID.Equals(id))
                {
                    _Current = a;
                    break;
                }
            }
        }

        /// <summary>
        /// Graphs created here are added to _Graphs by their constructor (engine.AddNewGraph); the
        /// one matching current also becomes _Current.
        /// </summary>
        public void AddNewGraphsIfNeedAndSelectCurrent(GraphDescription[] list, GraphID current, MeldaTraEngine2 en)
        {
            // A null list does nothing, and IDs already known are skipped, so repeating the call
            // creates nothing new.
            if (list != null)
            {
                foreach (var desc in list)
                {
                    if (this.GetByID(desc.m_GraphID) == null)
                    {
                        var graph = (MeldaTraGraph)ProgEngineWrapperManager.CreateMeldaTraEngineGraph(desc.m_GraphID, _Api.OsWrapper);
                        // The selection changes only when the matching graph was created in this
                        // call; an existing graph with the current ID is not selected.
                        if (current.Equals(desc.m_GraphID))
                        {
                            _Current = graph;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Duplicate IDs are ignored, so the first graph added with a given ID is the one kept.
        /// </summary>
        public void AddNewGraph(MeldaTraGraph newgr)
        {
            if (this.GetByID(newgr.ID) == null)
            {
                _Graphs.Add(newgr);
            }
        }

        /// <summary>
        /// When only one graph is left it is kept and given the current ID instead of being
        /// removed, whatever id was passed. Otherwise the matching graph gets DoneEvents(false),
        /// which clears its surface, and is then removed. If it was current, the previous graph
        /// becomes current, or the next one when it is first. For example, closing the current B in
        /// [A, B, C] selects A, and closing the current A selects B. An unmatched id changes
        /// nothing.
        /// </summary>
        public void OnCloseGraph(GraphID id)
        {
            if (_Graphs.Count == 1)
            {
                //если остался один - то этот один делаем текущим.
                _Graphs[0].XtvSetGraphID(GraphID.Current());
            }
            else
            {
                for (int i = 0; i < _Graphs.Count; i++)
                {
                    if (_Graphs[i].ID.Equals(id))
                    {
                        if (_Graphs[i] == _Current)
                        {
                            if (i == 0)
                                _Current = _Graphs[1];
                            else
                                _Current = _Graphs[i - 1];
                        }
                        _Graphs[i].DoneEvents(false);

                        _Graphs.RemoveAt(i);
                        break;
                    }
                }
            }
        }

    }
}
