/*
 * Finds, among a list of engines, the one whose current graph has the same ID as a given graph.
 */
using System;
using System.Collections.Generic;
using BaseEngine;
using BaseEngineCP;

namespace TALSALIA.Engines._GraphsAndEngines
{
    class UsedXtvEngines
    {
        private List<IBaseEngine> _List = new List<IBaseEngine>();

        /// <summary>
        /// Метод возвращает тот движок, который создал Graph переданный в параметре
        /// </summary>
        public IBaseEngine GetEngineForGraph(Graph gr)
        {
            foreach (IBaseEngine item in _List)
            {
                var gr_cur = item.Engine_GetCurrentGraph2();
                // Engines without a current graph are skipped; matching is by ID, so a different
                // Graph instance with an equal ID also matches.
                if(gr_cur != null)
                    if (((Graph)gr_cur).ID.Equals(gr.ID))
                        return item;
            }
            return null;
        }

        
    }
}
