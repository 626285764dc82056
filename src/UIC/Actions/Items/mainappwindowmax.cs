/*
 * Defines four actions that switch the main window between Normal, Maximization, TvWindow and
 * Fullscreen through the platform window API. The maximize, minimize and TV-window actions work as
 * toggles. Before they switch away, each stores the current mode in its own instance field, and a
 * second run restores that mode. The normal/TV/fullscreen action keeps no state and steps through
 * a fixed cycle. Key bindings combine MyKeycode values with bitwise OR.
 */
using System.Text;
using static CPC.Loc;
using UIC.AppWindows;
using UIC.PlatformDepended;
using BaseEngine;

namespace UIC.Actions.Items
{
    public class MainAppWindowMaximization : BaseAction
    {
        /// <summary>
        /// Holds the mode to return to when the window leaves Maximization. It starts as Normal, so
        /// a window that was maximized some other way is restored to Normal on the first run.
        /// </summary>
        EAppMainWindowFullScreenMode _BeforeMax = EAppMainWindowFullScreenMode.Normal;

        public MainAppWindowMaximization()
        {
            _BindKey_User = MyKeycode.SoftLeft | MyKeycode.Num1 | MyKeycode.D | MyKeycode.ALT;
            _BindKey_OS = MyKeycode.SoftLeft | MyKeycode.SoftRight | MyKeycode.Num9 | MyKeycode.WINDOWS;
            bGoodForNotPlayback = true;
        }

        public override string GetCaption()
        {
            return g.GetString("Maximization");
        }

        public override EAction GetID()
        {
            return EAction.AppWindowMaximization;
        }

        public override EActionType GetActionType()
        {
            return EActionType.Window;
        }

        public override string GetECommandString()
        {
            return "Maximization";
        }

        public override void Execute(ExecuteParam prm)
        {
            AppWindow appwin = WinActionsWindow;
            // When already maximized, the window returns to the saved mode. Otherwise the current
            // mode is saved first, so Fullscreen becomes Maximization and the next run brings back
            // Fullscreen.
            if (appwin.PlatformDependedWindowApi.IAppMainWindow_GetFullscreenMode() == EAppMainWindowFullScreenMode.Maximization)
            {
                appwin.PlatformDependedWindowApi.IAppMainWindow_SetFullscreenMode(_BeforeMax);
            }
            else
            {
                _BeforeMax = appwin.PlatformDependedWindowApi.IAppMainWindow_GetFullscreenMode();
                appwin.PlatformDependedWindowApi.IAppMainWindow_SetFullscreenMode(EAppMainWindowFullScreenMode.Maximization);
            }
        }
    }



    public class MainAppWindowMinimization : BaseAction
    {
        /// <summary>
        /// This is a separate field from the one in MainAppWindowMaximization. It is written before
        /// every minimize, but it is read only when this action runs while the window is in
        /// Maximization mode.
        /// </summary>
        EAppMainWindowFullScreenMode _BeforeMax = EAppMainWindowFullScreenMode.Normal;

        public MainAppWindowMinimization()
        {
            _BindKey_OS = MyKeycode.Back | MyKeycode.Num9 | MyKeycode.WINDOWS;
            bGoodForNotPlayback = true;
        }

        public override string GetCaption()
        {
            return g.GetString("Minimization");
        }

        public override EAction GetID()
        {
            return EAction.AppWindowMinimization;
        }

        public override EActionType GetActionType()
        {
            return EActionType.Window;
        }

        public override string GetECommandString()
        {
            return "Minimization";
        }

        public override void Execute(ExecuteParam prm)
        {
            AppWindow appwin = WinActionsWindow;
            // If the window is maximized, this action restores the saved mode instead of
            // minimizing. In every other mode it saves the mode and then minimizes.
            if (appwin.PlatformDependedWindowApi.IAppMainWindow_GetFullscreenMode() == EAppMainWindowFullScreenMode.Maximization)
            {
                appwin.PlatformDependedWindowApi.IAppMainWindow_SetFullscreenMode(_BeforeMax);
            }
            else
            {
                _BeforeMax = appwin.PlatformDependedWindowApi.IAppMainWindow_GetFullscreenMode();
                appwin.PlatformDependedWindowApi.IAppMainWindow_DoMinimization();
            }
        }
    }



    public class MainAppWindowTvWindow : BaseAction
    {
        /// <summary>
        /// Holds the mode to restore when leaving TvWindow, starting as Normal. The check at the
        /// top of Execute decides whether this field is written or read.
        /// </summary>
        EAppMainWindowFullScreenMode _BeforeTvWindow = EAppMainWindowFullScreenMode.Normal;

        public MainAppWindowTvWindow()
        {
            _BindKey_User = MyKeycode.W;
            _BindKey_OS = MyKeycode.MiddleButton;
        }

        public override EAction GetID()
        {
            return EAction.TvModeWindow;
        }

        public override EActionType GetActionType()
        {
            return EActionType.Window;
        }


        public override string GetECommandString()
        {
            return "WindowMode";
        }

        public override string GetCaption()
        {
            return g.GetString("ActionTVWindow");
        }

        public override void Execute(ExecuteParam prm)
        {
            // This action works on AppWindowsManager.MainWindow directly instead of going through
            // WinActionsWindow.
            IAppMainWindow winHndl = AppWindowsManager.MainWindow.PlatformDependedWindowApi;
            if (winHndl.IAppMainWindow_GetFullscreenMode() == EAppMainWindowFullScreenMode.TvWindow)
            {
                winHndl.IAppMainWindow_SetFullscreenMode(_BeforeTvWindow);
            }
            else
            {
                _BeforeTvWindow = winHndl.IAppMainWindow_GetFullscreenMode();
                winHndl.IAppMainWindow_SetFullscreenMode(EAppMainWindowFullScreenMode.TvWindow);
            }
        }
    }


    public class MainAppWindowTvWindowFullScreenNormal : BaseAction
    {
        public MainAppWindowTvWindowFullScreenNormal()
        {
        }

        public override EAction GetID()
        {
            return EAction.NormalWindowFullscreenMode;
        }

        public override string GetECommandString()
        {
            return "NormalWindowFullscreenMode";
        }

        public override string GetCaption()
        {
            return g.GetString("StyleNormal") + "/" + g.GetString("ActionTVWindow") + "/" + g.GetString("Action_Fullscreen");
        }

        public override void Execute(ExecuteParam prm)
        {
            UIC.PlatformDepended.IAppMainWindow winHndl = UIC.AppWindows.AppWindowsManager.MainWindow.PlatformDependedWindowApi;
            // Each run advances one step: TvWindow goes to Normal, Normal or Maximization goes to
            // Fullscreen, and Fullscreen goes to TvWindow. Starting from Normal, three runs give
            // Fullscreen, then TvWindow, then Normal again. Any other mode is left unchanged.
            switch (winHndl.IAppMainWindow_GetFullscreenMode())
            {
                case EAppMainWindowFullScreenMode.TvWindow:
                    winHndl.IAppMainWindow_SetFullscreenMode(UIC.PlatformDepended.EAppMainWindowFullScreenMode.Normal);
                    break;
                case UIC.PlatformDepended.EAppMainWindowFullScreenMode.Normal:
                case UIC.PlatformDepended.EAppMainWindowFullScreenMode.Maximization:
                    winHndl.IAppMainWindow_SetFullscreenMode(UIC.PlatformDepended.EAppMainWindowFullScreenMode.Fullscreen);
                    break;
                case UIC.PlatformDepended.EAppMainWindowFullScreenMode.Fullscreen:
                    winHndl.IAppMainWindow_SetFullscreenMode(UIC.PlatformDepended.EAppMainWindowFullScreenMode.TvWindow);
                    break;
                default:
                    break;
            }
        }

        public override EActionType GetActionType()
        {
            return EActionType.Window;
        }
    }
}
