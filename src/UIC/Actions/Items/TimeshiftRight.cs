/*
 * Fast-forward action on the fast-forward and step-forward media keys. It moves the timeshift time
 * window forward, with the same recording and OSD refusals as rewind. It also offers
 * IsNeedDirectStep to other actions.
 */
using CPC.Engines;
using static CPC.Loc;
using static UIC.PlatformDepended.API;

namespace UIC.Actions.Items
{
    public class TimeshiftRight : BaseAction
    {
        public TimeshiftRight()
        {
            _BindKey_OS = MyKeycode.MediaFastForward;
            _BindKey_User = MyKeycode.MediaStepForward;
            _RcKey = "Forward";
        }

        public override string GetCaption() { return g.GetString("Action_Next"); }
        public override EAction GetID() { return EAction.TimeShiftRight; }
        public override EActionType GetActionType() { return EActionType.Navigation; }
        public override string GetECommandString() { return ECommandStrings.PlaybackNext; }

        /// <summary>
        /// Without a timeshift buffer the skip keys step channels instead.
        /// </summary>
        public static bool IsNeedDirectStep()
        {
            // True only when hybrid timeshift is disabled. TimeshiftStart uses it to fall back to
            // the previous channel, while Execute here does not consult it.
            return !HybridTimeShift._m.Enabled;
        }

        public override void Execute(ExecuteParam prm)
        {
            // Refused while the current graph records.
            var gr = Main.GetCurrentGraph();
            if (gr != null && gr.IsAnyRecordingInGraph() != null)
                UiSounds.PlayError();
            else if (ActionsWindow.OSD == null || !ActionsWindow.OSD.TimeShiftTimeWindow.DoRight())
                UiSounds.PlayError();
        }
    }
}
