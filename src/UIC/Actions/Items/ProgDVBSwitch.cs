/*
 * Action with no key bindings that switches to the desktop application when
 * ProgDVB_IsPossibleSwitch allows it. Otherwise it plays the error sound.
 */
using static CPC.Loc;
using static UIC.PlatformDepended.API;

namespace UIC.Actions.Items
{
    /// <summary>
    /// Hands playback over to the desktop application.
    /// </summary>
    public class ProgDVBSwitch : BaseAction
    {
        public ProgDVBSwitch()
        {
            bGoodForNotPlayback = true;
        }

        /// <summary>
        /// The command string doubles as the localisation key for the caption.
        /// </summary>
        public override string GetCaption() { return g.GetString(ECommandStrings.ProgDVBSwitch); }
        public override EAction GetID() { return EAction.ProgDVBSwitch; }
        public override EActionType GetActionType() { return EActionType.System; }
        public override string GetECommandString() { return ECommandStrings.ProgDVBSwitch; }

        public override void Execute(ExecuteParam prm)
        {
            // The switch is attempted only after the possibility check.
            if (ProgDVB.ProgDVB_IsPossibleSwitch())
                ProgDVB.ProgDVB_Switch();
            else
                UiSounds.PlayError();
        }
    }
}
