/*
 * Replay action on the previous and skip-backward media keys. It jumps to the start through the
 * timeshift window, or steps one channel down when there is no timeshift buffer.
 */
using CPC.Engines;
using static CPC.Loc;
using static UIC.PlatformDepended.API;

namespace UIC.Actions.Items
{
    /// <summary>
    /// Jumps to the start of the current event, or to the previous channel without timeshift.
    /// </summary>
    public class TimeshiftStart : BaseAction
    {
        public TimeshiftStart()
        {
            _BindKey_OS = MyKeycode.MediaPrevious;
            _BindKey_User = MyKeycode.MediaSkipBackward;
            _RcKey = "Replay";
        }

        public override string GetCaption() { return g.GetString("Action_SkipBackward"); }
        public override EAction GetID() { return EAction.TimeShiftStart; }
        public override EActionType GetActionType() { return EActionType.Navigation; }
        public override string GetECommandString() { return ECommandStrings.PlaybackFirst; }

        public override void Execute(ExecuteParam prm)
        {
            // Refused while the current graph records.
            var gr = Main.GetCurrentGraph();
            // The recording refusal comes first, so a recording graph neither jumps nor changes
            // channel. Without timeshift the ChannelMinus action is run through ActionsManager,
            // and only then is the OSD's DoStart tried.
            if (gr != null && gr.IsAnyRecordingInGraph() != null)
                UiSounds.PlayError();
            else if (TimeshiftRight.IsNeedDirectStep())
                ActionsManager._m.Execute(EAction.ChannelMinus);
            else if (ActionsWindow.OSD == null || !ActionsWindow.OSD.TimeShiftTimeWindow.DoStart())
                UiSounds.PlayError();
        }
    }
}
