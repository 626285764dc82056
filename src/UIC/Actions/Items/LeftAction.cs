/*
 * Left direction action: its system key is D-pad left, its remote key name is "Left", and its
 * caption, ID and command string come from the Left entries.
 */
namespace UIC.Actions.Items
{
    public class LeftAction : BaseControlAction
    {
        public LeftAction()
        {
            _RcKey = "Left";
        }

        protected override MyKeycode GetSysKey() { return MyKeycode.DpadLeft; }
        public override string GetCaption() { return CPC.Loc.g.GetString("Left"); }
        public override EAction GetID() { return EAction.Left; }
        public override string GetECommandString() { return ECommandStrings.Left; }
    }
}
