/*
 * Defines the volume-up action, bound to the OS volume-up key, the user plus key and the remote's
 * VOL+ key. It reuses VolumeDown's helper with a positive step, so it also unmutes.
 */
using CPC.Engines;
using static CPC.Loc;

namespace UIC.Actions.Items
{
    public class VolumeUp : BaseAction
    {
        public VolumeUp()
        {
            _BindKey_OS = MyKeycode.VolumeUp;
            _BindKey_User = MyKeycode.Plus;
            _RcKey = "VOL+";
        }

        public override string GetCaption() { return g.GetString("Action_VolumeUp"); }
        public override EAction GetID() { return EAction.VolumeUp; }
        public override EActionType GetActionType() { return EActionType.Sound; }
        public override string GetECommandString() { return ECommandStrings.VolumeUp; }

        public override void Execute(ExecuteParam prm)
        {
            VolumeDown.AddDeltaVolume100(Audio.CURRENT_VOLUME_STEP);
        }
    }
}
