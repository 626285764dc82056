/*
 * Defines the volume-down action, bound to the OS volume-down key, the user minus key and the
 * remote's VOL- key. Its static helper also serves the volume-up action, which passes a positive
 * step.
 */
using System;
using CPC.Engines;
using static CPC.Loc;

namespace UIC.Actions.Items
{
    public class VolumeDown : BaseAction
    {
        public VolumeDown()
        {
            _BindKey_OS = MyKeycode.VolumeDown;
            _BindKey_User = MyKeycode.Minus;
            _RcKey = "VOL-";
        }

        public override string GetCaption() { return g.GetString("Action_VolumeDown"); }
        public override EAction GetID() { return EAction.VolumeDown; }
        public override EActionType GetActionType() { return EActionType.Sound; }
        public override string GetECommandString() { return ECommandStrings.VolumeDown; }

        /// <summary>
        /// Changes the volume by delta (0..100 scale), unmutes and saves it.
        /// </summary>
        public static void AddDeltaVolume100(float delta)
        {
            if (Audio._m.bMute) Audio._m.bMute = false;
            // The raw volume plus the delta is rounded to the nearest integer before it is passed
            // on, for example 47.6 becomes 48. Mute is cleared first, so any change is heard.
            Audio._m.ProgDVBSetVolume((int)Math.Round(Audio._m.VolumeRaw + delta), true);
        }

        public override void Execute(ExecuteParam prm)
        {
            AddDeltaVolume100(-Audio.CURRENT_VOLUME_STEP);
        }
    }
}
