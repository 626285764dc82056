/*
 * Stops a recording on a graph. Execute takes the graph from ExecuteParam or falls back to the
 * current graph, then asks that graph for a recording process and stops it. SwitchRecord reaches
 * this action through ActionsManager with EAction.StopRecord.
 */
using System.Text;
using static CPC.Loc;
using BaseEngine;
using CPC.Engines;

namespace UIC.Actions.Items
{
    /// <summary>
    /// Stops the recording found in the given graph or the current one. Does nothing if there is
    /// none.
    /// </summary>
    class StopRecord : BaseAction
    {
        public StopRecord()
        {
            _BindKey_User = MyKeycode.Unknown;
        }

        public override string GetCaption()
        {
            return g.GetString("Stop recording");
        }

        public override EAction GetID()
        {
            return EAction.StopRecord;
        }

        public override EActionType GetActionType()
        {
            return EActionType.Record;
        }

        public override string GetECommandString()
        {
            return "StopRecord";
        }

        public override void Execute(ExecuteParam prm)
        {
            Graph graph = prm.Graph != null ? prm.Graph : Main.GetCurrentGraph();
            if (graph != null)
            {
                // Null means the graph has nothing recording. Otherwise this one returned process
                // is the only one stopped per call.
                RecordProcessID recordProc = graph.IsAnyRecordingInGraph();
                if (recordProc != null)
                {
                    recordProc.Stop();
                }
            }
        }
    }
}
