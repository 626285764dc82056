/*
 * Defines the action bound to T as the user key and Alt+T as the OS key, which switches the main
 * window between UIAppFullscreen and Normal. It reports the command string WindowMode and the type
 * ACTION_ALL.
 */
using ProgDvbNetPlugins;
using UIC.Actions;

namespace ElmeVex.Actions
{
    class CmfTvWindowAction : BaseAction
    {
        public CmfTvWindowAction()
            : base()
        {
            _BindKey_User = MyKeycode.Key_T;
            _BindKey_OS = MyKeycode.Key_Alt_T;
        }

        public override EAction GetID()
        {
            return EAction.TvWindow;
        }
        public override EActionType GetActionType()
        {
            return EActionType.ACTION_ALL;
        }

        public override string GetECommandString()
        {
            return "WindowMode";
        }
        
        public override string GetCaption()
        {
            return PLoc.P.GetString("ActionTVWindow");
        }

        //прцедура
        public override void Execute(BaseAction.ExecuteParam prm)
        {
            // Only UIAppFullscreen leads back to Normal. Every other mode, including
            // TVOnFullScreen, switches to UIAppFullscreen, so pressing twice from TVOnFullScreen
            // ends in Normal.
            if (UIApi._m.ActionList_GetMainWindowMode() == UIC.UIManager.EAppMainWindowFullScreenMode.UIAppFullscreen)
                UIApi._m.ActionList_SetMainWindowMode(UIC.UIManager.EAppMainWindowFullScreenMode.Normal);
            else
               UIApi._m.ActionList_SetMainWindowMode(UIC.UIManager.EAppMainWindowFullScreenMode.UIAppFullscreen);
        }
    }
}
