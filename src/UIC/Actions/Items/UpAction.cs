/*
 * Up direction action: its system key is D-pad up, its remote key name is "Up", and its caption,
 * ID and command string come from the Up entries.
 */
namespace UIC.Actions.Items
{
    public class UpAction : BaseControlAction
    {
        public UpAction()
        {
            _RcKey = "Up";
        }

        protected override MyKeycode GetSysKey() { return MyKeycode.DpadUp; }
        public override string GetCaption() { return CPC.Loc.g.GetString("Up"); }
        public override EAction GetID() { return EAction.Up; }
        public override string GetECommandString() { return ECommandStrings.Up; }
    }
}
