/*
 * Starts a recording, or a VOD download in the DownloadVOD subclass, on the UI thread and reports
 * failures in an error box. Execute only queues the work. The queued method picks the graph, calls
 * ActionsHelperFunctions.Record with the download flag from IsDownloadMode, and builds the message
 * text from the result and the file name.
 */
using System;
using System.Text;

namespace CPC.Actions
{
    public class StartRecord : BaseAction
    {
        public StartRecord()
        {

        }
        /// <summary>
        /// DownloadVOD differs only here: its override passes true into Record.
        /// </summary>
        protected virtual bool IsDownloadMode() { return false; }

        public override string GetCaption() { return Loc.g.GetString("Action_StartRecord"); }
        public override EAction GetID() { return EAction.StartRecord; }
        public override EActionType GetActionType() { return EActionType.Media; }
        public override string GetECommandString() { return "StartRecord"; }

        public override void Execute(BaseAction.ExecuteParam prm)
        {
            CpcApi.Owner.Threads_UIRun(() => { _ExecuteInUIThread(prm); });
        }
        void _ExecuteInUIThread(BaseAction.ExecuteParam prm)
        {


            BaseEngine.ERecordResult rr = BaseEngine.ERecordResult.Undefined;
            string recordFileName = prm.String;
            // With no graph Record is not called and rr stays Undefined, so the error message is
            // still shown.
            BaseEngine.Graph gr = prm.Graph != null ? prm.Graph : Engines.Main.GetCurrentGraph();
            // recordFileName is passed by ref, so the error text carries whatever name Record
            // leaves in it.
            if (gr != null)
                ActionsHelperFunctions.Record(false, gr, ref recordFileName, DateTime.MinValue, BaseEngineCP.ESchedulerCommand.None, CpcEnginesOptions.RecordFormat, out rr, this.IsDownloadMode());


            // A recording aborted by a channel change is not reported as an error.
            if (rr != BaseEngine.ERecordResult.OK && rr != BaseEngine.ERecordResult.AbortedBecauseChannelChanging)
            {
                OnRecordErrorMessag(rr, recordFileName);
            }
        }

        public static void OnRecordErrorMessag(BaseEngine.ERecordResult rr, string fname)
        {
            if (rr == BaseEngine.ERecordResult.OK)
                return;

            if (rr == BaseEngine.ERecordResult.AccessFolderError)
            {
                CpcApi.UICOwner.MessageBox_Error(Loc.g.GetString("Caption_Error"), GetRecordErrorText(rr, fname));
            }
            else
                CpcApi.UICOwner.MessageBox_Error(Loc.g.GetString("Caption_Error"), GetRecordErrorText(rr, fname));
        }

        /// <summary>
        /// For example, AccessFolderError with a file name gives the Record_Error text, then the
        /// access-error text, a newline and the name.
        /// </summary>
        public static string GetRecordErrorText(BaseEngine.ERecordResult rr, string fname)
        {
            string s = Loc.g.GetString("Record_Error");

            if (rr == BaseEngine.ERecordResult.AccessFolderError)
            {
                s += Loc.g.GetString("Record_AccessError");
            }

            if (!string.IsNullOrEmpty(fname))
                s += "\n" + fname;

            return s;
        }
    }

    public class DownloadVOD : StartRecord
    {
        public DownloadVOD() { }
        protected override bool IsDownloadMode() { return true; }

        public override string GetCaption() { return Loc.g.GetString("Download"); }
        public override EAction GetID() { return EAction.Download; }
        public override EActionType GetActionType() { return EActionType.Media; }
        public override string GetECommandString() { return "Download"; }
    }

}
