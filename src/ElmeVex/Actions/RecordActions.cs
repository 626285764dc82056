using System;
using BaseEngine;
using CPC.Scheduler;
using PritaRio.Actions;
using UIC.Actions.Items;

namespace ElmeVex.Actions
{
    /// <summary>
    /// Starts recording the current graph; the parameter is the file name. Null when nothing
    /// started, so ExecCmdLine returns 0.
    /// </summary>
    class CStartRecordAction : CAction
    {
        public CStartRecordAction() { m_ActionType = EActionType.Record; }
        public override string GetSaveName() { return "StartRecord"; }
        public override string GetCaption() { return CPC.Loc.g.GetString("Start recording"); }
        public override string GetParamHint() { return CPC.Loc.g.GetString("ActionHintStartRecording"); }
        public override bool IsSchedulerAction() { return true; }
        public override bool IsImportantCommandLineAction() { return true; }

        public override object Execute(string cmd)
        {
            Graph graph = UIApi._m.ActionList_GetCurrentGraph();
            if (graph == null || graph.ID.IsInvalid)
                return null;
            if (MainStartRecordPoint(false, graph.ID, ParseStrParam(cmd), DateTime.MinValue, ESchedulerCommand.None) == null)
                return null;
            return true;
        }

        /// <summary>
        /// Records until utcEnd (MinValue: no end), then runs finalAction; null on failure (the
        /// user has been told).
        /// </summary>
        public static RecordProcessID MainStartRecordPoint(bool isScheduler, GraphID graph, string fileName, DateTime utcEnd, ESchedulerCommand finalAction)
        {
            TimeSpan duration = utcEnd > DateTime.UtcNow ? utcEnd - DateTime.UtcNow : TimeSpan.Zero;
            RecordProcessID id = StartRecord.MainStartRecordPoint(isScheduler, graph, fileName, duration, finalAction);
            UIApi._m.ActionList_UpdateControlsState();
            return id;
        }

        /// <summary>
        /// The record folder; asks the user when none is set. Null when cancelled.
        /// </summary>
        public static string GetRecordDirectoryAndAsk()
        {
            return CPC.PlatformDepended.FileSystem.GetRecordDirectoryAndAsk();
        }
    }

    /// <summary>
    /// Stops the manual recording of the current graph, or else its running one.
    /// </summary>
    class CStopRecordAction : CAction
    {
        public CStopRecordAction() { m_ActionType = EActionType.Record; }
        public override string GetSaveName() { return "StopRecord"; }
        public override string GetCaption() { return CPC.Loc.g.GetString("Stop recording"); }
        public override bool IsSchedulerAction() { return true; }
        public override bool IsImportantCommandLineAction() { return true; }

        public override object Execute(string cmd)
        {
            Graph graph = UIApi._m.ActionList_GetCurrentGraph();
            if (graph == null)
                return null;
            RecordProcessID id = graph.GetManualRecordProcessID() ?? graph.IsAnyRecordingInGraph();
            if (id == null)
                return null;
            id.Stop();
            UIApi._m.ActionList_UpdateControlsState();
            return true;
        }
    }
}
