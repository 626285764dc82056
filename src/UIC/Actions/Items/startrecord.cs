/*
 * Starts recording the current or given graph. Execute defers all work to the UI thread. There it
 * computes a flag from the graph's record possibility and calls Record.DoRecord with the requested
 * file name. It shows an error for most non-OK results. MainStartRecordPoint is a static entry
 * that takes a GraphID, a duration and a final scheduler command. It checks possibility and
 * billing first and shows a waiting cursor during the call. Subclasses switch on download mode
 * through IsDownloadMode.
 */
using System;
using System.Text;
using static CPC.Loc;
using BaseEngine;
using CPC.Engines;
using UIC.AppWindows;
using CPC.Scheduler;

namespace UIC.Actions.Items
{
    public class StartRecord : BaseAction
    {
        public StartRecord()
        {
        }

        /// <summary>
        /// Overridden to return true by the download subclass. The value is combined with the
        /// computed flag into DoRecord's last argument.
        /// </summary>
        protected virtual bool IsDownloadMode()
        {
            return false;
        }

        public override string GetCaption()
        {
            return g.GetString("Start recording");
        }

        public override EAction GetID()
        {
            return EAction.StartRecord;
        }

        public override EActionType GetActionType()
        {
            return EActionType.Record;
        }

        public override string GetECommandString()
        {
            return "StartRecord";
        }

        public override void Execute(ExecuteParam prm)
        {
            CPC.PlatformDepended.Sync.UIRunAsync
            (
                () =>
                {
                    Graph graph = prm.Graph != null ? prm.Graph : Main.GetCurrentGraph();
                    // A null graph or an invalid graph ID makes the action do nothing, with no
                    // message.
                    if (graph != null && !graph.ID.IsInvalid)
                    {
                        bool IsScheduler = false;
                        RecordPossibility rp = null;
                        rp = graph.GetRecordPossibility();//get record possibility

                        if (null != rp)
                        {
                            CPC.Engines.Record.EPossible ep = CPC.Engines.Record.IsPossibleRecord(graph.ID, ref rp);
                            // The flag is set only when the possibility flags include
                            // ReadyToPlaybackRecording but lack GoodTypeOfGraph.
                            // ReadyToPlaybackRecording alone gives true, and both flags together
                            // give false. When no RecordPossibility is available it stays false.
                            bool isReadyToPlaybackRecording = (ep & CPC.Engines.Record.EPossible.ReadyToPlaybackRecording) == CPC.Engines.Record.EPossible.ReadyToPlaybackRecording;
                            bool isGoodGraphType = (ep & CPC.Engines.Record.EPossible.GoodTypeOfGraph) == CPC.Engines.Record.EPossible.GoodTypeOfGraph;
                            IsScheduler = isReadyToPlaybackRecording && !isGoodGraphType;
                        }

                        ERecordResult res1 = ERecordResult.OK;
                        // prm.String is passed by ref, so fname may be rewritten by DoRecord. The
                        // error message shows that updated name.
                        string fname = prm.String;
                        RecordProcessID recordProc = 
                            CPC.Engines.Record.DoRecord
                            (
                                false, 
                                graph, 
                                ref fname, 
                                TimeSpan.Zero, 
                                ESchedulerCommand.None, 
                                CPC.Engines.Settings.CpcEnginesOptions.RecordFormat, 
                                out res1, 
                                IsScheduler || IsDownloadMode()
                            );
                        // Error_try_lock produces no message box, nor the licence refusal (its message
                        // was shown by the check). Every other non-OK result does.
                        if (res1 != ERecordResult.OK && res1 != ERecordResult.Error_try_lock && res1 != ERecordResult.GRAPH_RECORD_LIMIT_NOTIFICATION_CLIPS_SAVE)
                            CPC.PlatformDepended.Dialogs.ShowRecordErrorMessage(res1, fname);
                    }
                }
            );

        }


        public static RecordProcessID MainStartRecordPoint(bool IsScheduler, BaseEngine.GraphID graph, string FileName, TimeSpan durationOr0, ESchedulerCommand finalAction)
        {
            // None means recording is impossible, and the method returns null with no message. A
            // failed billing check also returns null, after the check has shown its own message.
            CPC.Engines.Record.EPossible possibleRecord = CPC.Engines.Record.IsPossibleRecord(graph);
            if (possibleRecord == CPC.Engines.Record.EPossible.None) return null;
            if (!CPC.PlatformDepended.AppBilling.CheckAndShowLimitMessage()) { return null; }


            ActionsWindow.MouseManager.SetWaitingCursor(true);

            ERecordResult res;
            string fn = FileName;

            // Download mode here comes from the ReadyToDownload flag instead of IsDownloadMode.
            // The waiting cursor is on only around the DoRecord call.
            bool isDownloadMode = ((possibleRecord & CPC.Engines.Record.EPossible.ReadyToDownload) == CPC.Engines.Record.EPossible.ReadyToDownload);

            RecordProcessID recordProc = CPC.Engines.Record.DoRecord(IsScheduler, CPC.Engines.Main.GetGraph(graph), ref fn, durationOr0, finalAction, CPC.Engines.Settings.CpcEnginesOptions.RecordFormat, out res, isDownloadMode);

            ActionsWindow.MouseManager.SetWaitingCursor(false);

            if (recordProc == null)
            {
                if (res != ERecordResult.OK)
                {
                    // AccessError gets its own text. Any other failure gets the generic text
                    // followed by the file name on a new line, when the name is not empty.
                    string msg = (res == ERecordResult.AccessError) ? CPC.Loc.g.GetString("Record_AccessError") : (CPC.Loc.g.GetString("Record_Error") + (string.IsNullOrEmpty(fn) ? "" : ("\n" + fn)));
                    CPC.PlatformDepended.Dialogs.ErrorMessageBox(msg);
                }
            }
            ActionsWindow.MouseManager.SetWaitingCursor(false);
            return recordProc;
        }
    }
}
