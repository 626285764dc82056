/*
 * Switches the main window into fullscreen or back out of it. Execute asks the window's platform
 * API for the current mode. From fullscreen or maximization it restores the mode held in
 * _BeforeFullScreen, and from any other mode it goes to fullscreen. That saved mode lives in an
 * instance field, so it carries over only between presses handled by the same action object.
 */
using System.Text;
using static CPC.Loc;
using UIC.PlatformDepended;
using UIC.AppWindows;

namespace UIC.Actions.Items
{
    /// <summary>
    /// Toggles fullscreen. It is also bound to left double-click and works without playback.
    /// </summary>
    public class MainAppWindowFullscreen : BaseAction
    {
        /// <summary>
        /// Starts as Normal, and Execute only ever writes Normal to it.
        /// </summary>
        EAppMainWindowFullScreenMode _BeforeFullScreen = EAppMainWindowFullScreenMode.Normal;

        public MainAppWindowFullscreen()
        {
            _BindKey_OS = MyKeycode.LeftDblClickButton;
            _BindKey_User = MyKeycode.F;
            _RcKey = "FullScreen";
            bGoodForNotPlayback = true;
        }

        public override string GetCaption()
        {
            return g.GetString("Action_Fullscreen");
        }

        public override EAction GetID()
        {
            return EAction.AppWindowFullScreen;
        }

        public override EActionType GetActionType()
        {
            return EActionType.Window;
        }


        public override string GetECommandString()
        {
            return "FullScreen";
        }



        public override void Execute(ExecuteParam prm)
        {
            AppWindow appwin = WinActionsWindow;

            // The mode is read before any change. Example: a press while maximized goes to Normal
            // rather than to fullscreen, because maximization counts as leaving.
            EAppMainWindowFullScreenMode prev = appwin.PlatformDependedWindowApi.IAppMainWindow_GetFullscreenMode();

            // Leaving fullscreen or maximization restores the saved mode. Entering always saves
            // Normal first, so leaving lands in Normal.
            if (prev == EAppMainWindowFullScreenMode.Fullscreen || prev== EAppMainWindowFullScreenMode.Maximization)
            {
                appwin.PlatformDependedWindowApi.IAppMainWindow_SetFullscreenMode(_BeforeFullScreen);
            }
            else
            {
                _BeforeFullScreen = EAppMainWindowFullScreenMode.Normal;
                appwin.PlatformDependedWindowApi.IAppMainWindow_SetFullscreenMode(EAppMainWindowFullScreenMode.Fullscreen);
            }
            
        }
    }
}
