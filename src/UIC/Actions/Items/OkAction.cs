/*
 * OK action: Enter is both its system key and its user binding, "OK" is its remote key name, and
 * its caption comes from the Button_OK string.
 */
namespace UIC.Actions.Items
{
    public class OkAction : BaseControlAction
    {
        public OkAction()
        {
            _BindKey_User = MyKeycode.Enter;
            _RcKey = "OK";
        }

        protected override MyKeycode GetSysKey() { return MyKeycode.Enter; }
        public override string GetCaption() { return CPC.Loc.g.GetString("Button_OK"); }
        public override EAction GetID() { return EAction.OK; }
        public override string GetECommandString() { return ECommandStrings.OK; }
    }
}
