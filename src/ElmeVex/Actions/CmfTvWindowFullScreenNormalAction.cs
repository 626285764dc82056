/*
 * Defines an action that steps the main window through a three-mode cycle: UIAppFullscreen to
 * Normal, Normal to TVOnFullScreen, and TVOnFullScreen back to UIAppFullscreen. Unlike the T
 * toggle, it sets no key bindings in its constructor, and it reports the command string
 * NormalWindowFullscreenMode.
 */
using ProgDvbNetPlugins;
using UIC.Actions;

namespace ElmeVex.Actions
{
    class CmfTvWindowFullScreenNormalAction : BaseAction
    {
        public CmfTvWindowFullScreenNormalAction()
            : base()
        {
        }

        public override EAction GetID()
        {
            return EAction.TvWindowFullScreenNormal;
        }

        public override string GetECommandString()
        {
            return "NormalWindowFullscreenMode";
        }

        public override string GetCaption()
        {
            return PLoc.P.GetString("ActionNormal_TV_Fullscreen");
        }

        public override void Execute(BaseAction.ExecuteParam prm)
        {
            // Starting from Normal, three calls visit TVOnFullScreen, then UIAppFullscreen, then
            // Normal again. A mode outside these three cases matches no branch and leaves the
            // window unchanged.
            switch (UIApi._m.ActionList_GetMainWindowMode())
            {
                case UIC.UIManager.EAppMainWindowFullScreenMode.UIAppFullscreen:
                    UIApi._m.ActionList_SetMainWindowMode(UIC.UIManager.EAppMainWindowFullScreenMode.Normal);
                    break;
                case UIC.UIManager.EAppMainWindowFullScreenMode.Normal:
                    UIApi._m.ActionList_SetMainWindowMode(UIC.UIManager.EAppMainWindowFullScreenMode.TVOnFullScreen);
                    break;
                case UIC.UIManager.EAppMainWindowFullScreenMode.TVOnFullScreen:
                    UIApi._m.ActionList_SetMainWindowMode(UIC.UIManager.EAppMainWindowFullScreenMode.UIAppFullscreen);
                    break;
            }
        }

        public override EActionType GetActionType()
        {
            return EActionType.ACTION_ALL;
        }
    }
}
