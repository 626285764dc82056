/*
 * Binds the main on-screen menu to the right mouse button, the O key and the "Main" remote key,
 * and is flagged good for use without playback. Besides its own keys it accepts any key that
 * MyKeycodes counts as a menu key.
 */
using UIC.LeftSide;
using static CPC.Loc;

namespace UIC.Actions.Items
{
    public class ContextMenu : BaseAction
    {
        public ContextMenu()
        {
            bGoodForNotPlayback = true;
            _BindKey_OS = MyKeycode.RightButton;
            _BindKey_User = MyKeycode.O;
            _RcKey = "Main";
        }

        public override string GetCaption() { return g.GetString("Action_Menu"); }
        public override EAction GetID() { return EAction.ContextMenu; }
        public override EActionType GetActionType() { return EActionType.Navigation; }
        public override string GetECommandString() { return ECommandStrings.ShowOSDMainMenu; }

        /// <summary>
        /// Any menu key opens it too.
        /// </summary>
        public override bool IsGoodKeyCode(MyKeycode key)
        {
            return base.IsGoodKeyCode(key) || MyKeycodes.IsMenuKey(key);
        }

        public override void Execute(ExecuteParam prm)
        {
            // The menu parameters come from MenuEventParams.FromBindKey, so prm is not read.
            ActionsWindow.IUIMainApi_DoContextMenu(MenuEventParams.FromBindKey());
        }
    }
}
