/*
 * Down direction action: its system key is D-pad down, its remote key name is "Down", and its
 * caption, ID and command string come from the Down entries.
 */
namespace UIC.Actions.Items
{
    public class DownAction : BaseControlAction
    {
        public DownAction()
        {
            _RcKey = "Down";
        }

        protected override MyKeycode GetSysKey() { return MyKeycode.DpadDown; }
        public override string GetCaption() { return CPC.Loc.g.GetString("Down"); }
        public override EAction GetID() { return EAction.Down; }
        public override string GetECommandString() { return ECommandStrings.Down; }
    }
}
