namespace UIC.Actions.Items
{
    public class CancelAction : BaseControlAction
    {
        public CancelAction()
        {
            _RcKey = "Exit";
        }

        protected override MyKeycode GetSysKey() { return MyKeycode.Back; }
        public override string GetCaption() { return CPC.Loc.g.GetString("Button_Back"); }
        public override EAction GetID() { return EAction.Back; }
        public override string GetECommandString() { return ECommandStrings.Back; }
    }
}
