/*
 * Hot-key action that switches applications through the platform API. When the API reports the
 * switch impossible, it returns false without trying to switch.
 */
namespace UIC.Actions.MenuHotKeysActions
{
    public class SwitchToProgDVBMenuHotKeyAction : BaseMenuHotKeyAction
    {
        public SwitchToProgDVBMenuHotKeyAction()
            : base(CPC.Loc.g.GetString(ECommandStrings.ProgDVBSwitch), Shortcuts.SwitchToProgTV)
        {
        }

        public override bool Execute()
        {
            if (!PlatformDepended.API.ProgDVB.ProgDVB_IsPossibleSwitch()) return false;
            PlatformDepended.API.ProgDVB.ProgDVB_Switch();
            return true;
        }
    }
}
