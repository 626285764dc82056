/*
 * Sleep action on the Sleep key and the "Sleep" remote key, flagged good without playback. Its
 * command string is the Hibernate one.
 */
using BaseEngine;
using static CPC.Loc;
using static UIC.PlatformDepended.API;

namespace UIC.Actions.Items
{
    /// <summary>
    /// Puts the system to sleep; refused while anything records.
    /// </summary>
    public class Sleep : BaseAction
    {
        public Sleep()
        {
            _BindKey_User = MyKeycode.Sleep;
            bGoodForNotPlayback = true;
            _RcKey = "Sleep";
        }

        public override string GetCaption() { return g.GetString("Action_Sleep"); }
        public override EAction GetID() { return EAction.Sleep; }
        public override EActionType GetActionType() { return EActionType.System; }
        public override string GetECommandString() { return ECommandStrings.Hibernate; }

        public override void Execute(ExecuteParam prm)
        {
            // As in PowerOff, any running recording blocks the call and plays the error sound
            // instead of putting the system to sleep.
            if (RecordProcessID.IsAnyRecording())
                UiSounds.PlayError();
            else
                CPC.CpcApi2.Owner.Sleep();
        }
    }
}
