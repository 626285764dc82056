/*
 * Mute action on the system mute key, M and the "Mute" remote key. It flips the shared Audio mute
 * flag and then reapplies the current raw volume.
 */
using CPC.Engines;
using static CPC.Loc;

namespace UIC.Actions.Items
{
    public class Mute : BaseAction
    {
        public Mute()
        {
            _BindKey_OS = MyKeycode.VolumeMute;
            _BindKey_User = MyKeycode.M;
            _RcKey = "Mute";
        }

        public override string GetCaption() { return g.GetString("Action_Mute"); }
        public override EAction GetID() { return EAction.Mute; }
        public override EActionType GetActionType() { return EActionType.Sound; }
        public override string GetECommandString() { return ECommandStrings.Mute; }

        public override void Execute(ExecuteParam prm)
        {
            // The flag is flipped first so that the ProgDVBSetVolume call below already sees the
            // new mute state.
            Audio._m.bMute = !Audio._m.bMute;
            // Same volume again, so the volume panel shows the new state.
            Audio._m.ProgDVBSetVolume(Audio._m.VolumeRaw, false);
        }
    }
}
