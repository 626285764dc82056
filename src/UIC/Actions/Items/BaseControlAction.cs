using UIC.Helpers;

namespace UIC.Actions.Items
{
    /// <summary>
    /// Control actions replay their system key (press, then release) in the current window, so a
    /// remote button behaves like the physical key.
    /// </summary>
    public abstract class BaseControlAction : BaseAction
    {
        protected abstract MyKeycode GetSysKey();

        public BaseControlAction()
        {
            _BindKey_OS = GetSysKey();
            bGoodForNotPlayback = true;
        }

        public override EActionType GetActionType()
        {
            return EActionType.Cursor;
        }

        public override void Execute(ExecuteParam prm)
        {
            var wnd = ActionsWindow;
            if (wnd == null) return;
            bool routeToOS;
            wnd.DispatchKeyEvent(UICKeyEventArgs.FromRemoteControl(GetSysKey(), true), out routeToOS);
            wnd.DispatchKeyEvent(UICKeyEventArgs.FromRemoteControl(GetSysKey(), false), out routeToOS);
        }
    }
}
