/*
 * Defines a window action that toggles the main window between fullscreen and normal mode, bound
 * to F3 for the user and to a separate key for the operating system. Execute reads the current
 * mode through UIApi._m and sets the other one.
 */
using CPC.Loc;
using UIC;
using UIC.Actions;

namespace ElmeVex.Actions
{
    class CmfFullScreenAction : BaseAction
    {
        public CmfFullScreenAction()
        {
            _RcKey = "FullScreen";
            _BindKey_User = MyKeycode.F3;
            _BindKey_OS = MyKeycode.MediaRecord;
        }

        public override EAction GetID()
        {
            return EAction.aFullscreen;
        }
        public override EActionType GetActionType()
        {
            return EActionType.Wind;
        }
        public override string GetECommandString()
        {
            return "FullScreen";
        }

        public override string GetCaption()
        {
            return g.GetString("Action_Fullscreen");
        }

        public override void Execute(ExecuteParam prm)
        {
            var m = UIApi._m;
            // Any mode other than Fullscreen, Normal included, switches to Fullscreen, so repeated
            // calls alternate.
            if (m.ActionList_GetMainWindowMode() == EMainFormMode.Fullscreen)
            {
                m.ActionList_SetMainWindowMode(EMainFormMode.Normal);
            }
            else
            {
                m.ActionList_SetMainWindowMode(EMainFormMode.Fullscreen);
            }
        }
    }
}
