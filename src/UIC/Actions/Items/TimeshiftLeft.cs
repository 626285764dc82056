/*
 * Rewind action on the rewind and step-backward media keys. It moves the timeshift time window
 * back and plays the error sound when the current graph records, when there is no OSD, or when
 * DoLeft reports failure.
 */
using CPC.Engines;
using static CPC.Loc;
using static UIC.PlatformDepended.API;

namespace UIC.Actions.Items
{
    public class TimeshiftLeft : BaseAction
    {
        public TimeshiftLeft()
        {
            _BindKey_OS = MyKeycode.MediaRewind;
            _BindKey_User = MyKeycode.MediaStepBackward;
            _RcKey = "Rewind";
        }

        public override string GetCaption() { return g.GetString("Action_Previous"); }
        public override EAction GetID() { return EAction.TimeShiftLeft; }
        public override EActionType GetActionType() { return EActionType.Navigation; }
        public override string GetECommandString() { return ECommandStrings.PlaybackPrev; }

        public override void Execute(ExecuteParam prm)
        {
            // Refused while the current graph records.
            var gr = Main.GetCurrentGraph();
            // With no current graph the recording check is skipped and the request goes straight
            // to the OSD.
            if (gr != null && gr.IsAnyRecordingInGraph() != null)
                UiSounds.PlayError();
            else if (ActionsWindow.OSD == null || !ActionsWindow.OSD.TimeShiftTimeWindow.DoLeft())
                UiSounds.PlayError();
        }
    }
}
