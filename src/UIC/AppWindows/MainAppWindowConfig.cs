/*
 * Extends the window config for the main window with a second remembered rectangle for the
 * TV-window mode, stored under its own key next to the normal bounds. Bounds are tracked and
 * returned per mode, Save writes both entries, and LoadPxl restores both, applying the
 * startup-position option to the normal bounds. The default TV-window size is 400x300 scaled by
 * the effective DPI of the monitor nearest the display's centre, read through Win32 calls.
 */
using System;

using UIC;
using UIC.PlatformDepended;

namespace UIC.AppWindows
{
        public class MainAppWindowConfig:AppWindowConfig
        {
                public MainAppWindowConfig(AppWindow wnd, IOwner o):base(wnd, o)
                {
                
                }

                private const string TvWindowKeyName = "TvWin";

                /// <summary>
                /// Used until LoadPxl replaces it with the stored or default TV-window rectangle.
                /// </summary>
                private UICRectInt _TvWindowBounds = new UICRectInt(0, 0, 400, 100);

                /// <summary>
                /// Full screen and every other mode report the normal bounds.
                /// </summary>
                public override UICRectInt GetCurrentWindowBoundsPxl()
                {
                        switch(_State)
                        {
                                case EAppMainWindowFullScreenMode.Normal:
                                        return _LastNormalBounds;

                                case EAppMainWindowFullScreenMode.TvWindow:
                                        return _TvWindowBounds;

                                default:
                                        return _LastNormalBounds; ;
                        }
                }

                /// <summary>
                /// Each mode updates only its own rectangle; moves in any other mode change
                /// nothing.
                /// </summary>
                public override void OnResizeOrMovePxl(UICRectInt p)
                {
                        switch(_State)
                        {
                                case EAppMainWindowFullScreenMode.Normal:
                                        _LastNormalBounds = p;
                                        break;

                                case EAppMainWindowFullScreenMode.TvWindow:
                                        _TvWindowBounds = p;
                                        break;
                        }
                }

                public override void Save()
                {
                        base.Save();
                        // Both entries carry the same current mode.
                        SaveRect(MainAppWindowConfig.TvWindowKeyName, _TvWindowBounds, _State);
                }

                public override bool LoadPxl(UICRectInt currentDisplayPxl, out EAppMainWindowFullScreenMode state, out UICSizeInt defSizePxl, UICRectInt ownerWinPositionAndSize)
                {
                        // The caller's owner rectangle is ignored; a freshly constructed rectangle
                        // is passed in its place.
                        bool r = base.LoadPxl(currentDisplayPxl, out state, out defSizePxl, new UICRectInt());

                        // The startup option applies only when saved bounds were loaded.
                        // Fullscreen overrides the saved mode, and Default replaces the saved
                        // bounds with the centred display-derived size. Any other option keeps
                        // what was loaded.
                        if(r)
                        {
                                switch(Options.StartupWindowPosition)
                                {
                                        case Options.EStartupWindowPosition.Fullscreen:
                                                state = EAppMainWindowFullScreenMode.Fullscreen;
                                                break;

                                        case Options.EStartupWindowPosition.Default:
                                                state = EAppMainWindowFullScreenMode.Normal;
                                                this._LastNormalBounds = CalculMiddleOfRectPxl(currentDisplayPxl, CalculDefaultSizeOfMainWindowPxl(currentDisplayPxl), true);
                                                break;
                                }
                        }

                        bool isTvWindowLoaded = false;
                        UICRectInt defTv = CalculDefaultTvWindowRect(currentDisplayPxl);
                        // The stored mode of the TV-window entry is discarded, and whether that
                        // entry loaded does not affect the return value.
                        this._TvWindowBounds = internalLoadWindowPositionPxl(defTv, out _, ref isTvWindowLoaded, TvWindowKeyName);

                        return r;
                }

                [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
                private struct POINT
                {
                        public int X;
                        public int Y;
                }

                [System.Runtime.InteropServices.DllImport("User32.dll")]
                private static extern IntPtr MonitorFromPoint([System.Runtime.InteropServices.In] POINT pt, [System.Runtime.InteropServices.In] uint dwFlags);

                private const uint MONITOR_DEFAULTTONEAREST = 2;

                [System.Runtime.InteropServices.DllImport("Shcore.dll")]
                private static extern int GetDpiForMonitor([System.Runtime.InteropServices.In] IntPtr hmonitor, [System.Runtime.InteropServices.In] MonitorDpiType dpiType, [System.Runtime.InteropServices.Out] out uint dpiX, [System.Runtime.InteropServices.Out] out uint dpiY);

                enum MonitorDpiType
                {
                        MDT_EFFECTIVE_DPI = 0,
                        MDT_ANGULAR_DPI = 1,
                        MDT_RAW_DPI = 2,
                }

                /// <summary>
                /// Divides the effective DPI of the monitor nearest the point by 96, the DPI of
                /// 100% scaling, so 144 DPI gives 1.5.
                /// </summary>
                private static double GetScaleForPoint(int pixX, int pixY)
                {
                        var pt = new POINT
                        {
                                X = pixX,
                                Y = pixY
                        };

                        IntPtr hmonitor = MonitorFromPoint(pt, MONITOR_DEFAULTTONEAREST);
                        GetDpiForMonitor(hmonitor, MonitorDpiType.MDT_EFFECTIVE_DPI, out uint dpiX, out _);
                        return dpiX / 96.0;
                }

                /// <summary>
                /// Centres a 400x300 rectangle scaled by the centre monitor's DPI scale. At a scale
                /// of 1.5 it becomes 600x450, which on a 1920x1080 display at the origin sits at
                /// (660,315).
                /// </summary>
                public UICRectInt CalculDefaultTvWindowRect(UICRectInt currentDisplay)
                {
                        double scale = GetScaleForPoint(currentDisplay.Left + currentDisplay.Width/2, currentDisplay.Top + currentDisplay.Height / 2);

                        int DefWidthOfTvWindow = (int)(400.0 * scale);
                        int DefHeightOfTvWindow = (int)(300.0 * scale);
                        return new UICRectInt(currentDisplay.Left + (currentDisplay.Width - DefWidthOfTvWindow) / 2, currentDisplay.Top + (currentDisplay.Height - DefHeightOfTvWindow) / 2, DefWidthOfTvWindow, DefHeightOfTvWindow);
                }

        }
}
