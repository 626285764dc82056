/*
 * Keeps the list of record processes that are running, changed by the engine's record-state events
 * and read by status and graph queries. The single instance subscribes in its private constructor,
 * so tracking starts when the class is first used. Every read and write locks the same list, so an
 * event can't change it while a query walks it.
 */
using System.Collections.Generic;
using BaseEngine;
using CPC.Scheduler;

namespace CPC.Engines.MultiChannel
{
    /// <summary>
    /// The records running now, followed through the engine's record events.
    /// </summary>
    public class RecordIdCollection
    {
        /// <summary>
        /// The private constructor makes this field the only way to get an instance, so the
        /// record-state handler is subscribed once.
        /// </summary>
        public static RecordIdCollection _m = new RecordIdCollection();

        readonly List<RecordProcessID> _List = new List<RecordProcessID>();

        RecordIdCollection()
        {
            StaticEngineEvents.UpdateRecordState_AddEvent(OnUpdateRecordState);
        }

        /// <summary>
        /// A finished or engine-stopped update removes the id if it is listed. Any other update
        /// adds it only when it is missing, so repeated progress updates leave one entry.
        /// </summary>
        void OnUpdateRecordState(RecordProcessID id, ERecordUpdateType state, string fname, ESchedulerCommand finishCommand)
        {
            if (id == null)
                return;
            lock (_List)
            {
                int i = _List.IndexOf(id);
                if (state == ERecordUpdateType.Finished || state == ERecordUpdateType.RecordStopedFromEngine)
                {
                    if (i >= 0)
                        _List.RemoveAt(i);
                }
                else if (i < 0)
                    _List.Add(id);
            }
        }

        public List<RecordStatus> GetStatusAll()
        {
            var res = new List<RecordStatus>();
            lock (_List)
            {
                foreach (RecordProcessID id in _List)
                {
                    // A record whose status is null is left out, so the result can be shorter than
                    // the list.
                    RecordStatus s = id.GetStatus();
                    if (s != null)
                        res.Add(s);
                }
            }
            return res;
        }

        /// <summary> any record running on a graph other than except </summary>
        public bool IsAnyRecordGraphs(GraphID except)
        {
            Graph g = Main.GetGraph(except);
            lock (_List)
            {
                // Returns true at the first record that is not the graph's manual record. If the
                // graph is not found, any running record counts.
                foreach (RecordProcessID id in _List)
                    if (g == null || g.m_ManualRecordProcessID != id)
                        return true;
            }
            return false;
        }
    }
}
