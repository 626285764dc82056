/*
 * Power-off action on the Power key and the "Power Off" remote key, flagged good without playback,
 * which passes Options.ExitDialog to the owner's System_PowerOff.
 */
using BaseEngine;
using static CPC.Loc;
using static UIC.PlatformDepended.API;

namespace UIC.Actions.Items
{
    /// <summary>
    /// Switches the system off; refused while anything records.
    /// </summary>
    public class PowerOff : BaseAction
    {
        public PowerOff()
        {
            _BindKey_User = MyKeycode.Power;
            bGoodForNotPlayback = true;
            _RcKey = "Power Off";
        }

        public override string GetCaption() { return g.GetString("Action_PowerOff"); }
        public override EAction GetID() { return EAction.PowerOff; }
        public override EActionType GetActionType() { return EActionType.System; }
        public override string GetECommandString() { return ECommandStrings.PowerOff; }

        public override void Execute(ExecuteParam prm)
        {
            // The recording check comes before the power-off call, so while any recording runs the
            // system stays on and only the error sound plays.
            if (RecordProcessID.IsAnyRecording())
                UiSounds.PlayError();
            else
                CPC.CpcApi2.Owner.System_PowerOff(Options.ExitDialog);
        }
    }
}
