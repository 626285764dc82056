/*
 * Right direction action: its system key is D-pad right, its remote key name is "Right", and its
 * caption, ID and command string come from the Right entries.
 */
namespace UIC.Actions.Items
{
    public class RightAction : BaseControlAction
    {
        public RightAction()
        {
            _RcKey = "Right";
        }

        protected override MyKeycode GetSysKey() { return MyKeycode.DpadRight; }
        public override string GetCaption() { return CPC.Loc.g.GetString("Right"); }
        public override EAction GetID() { return EAction.Right; }
        public override string GetECommandString() { return ECommandStrings.Right; }
    }
}
