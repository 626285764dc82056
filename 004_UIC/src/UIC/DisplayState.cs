/*
 * Keeps screen metrics for one window and the layout state derived from them: size in DIPs and
 * pixels, density, portrait orientation and a Small/Medium/Large size class. The constructor runs
 * OnCreate, which measures the screen through the platform API, loads the shared menu-width table
 * and settles the orientation. Each UpdateScreenSize sets Density first, then stores the size and
 * converts it to pixels. It then recomputes the orientation and the size class, and finally raises
 * OnScreenSizeChanged. The display format, the menu widths and the keep-screen-on registry are
 * static, so every window shares them.
 */
using Options = UIC.Options;
using CPC;
using CPC.Customization;
using CPC.Engines;
using NoPCL;
using Providers;
using System;
using System.Collections.Generic;
using Tools;
using UIC.AppWindows;
using UIC.Managers;
using UIC.PlatformDepended.API;
using UIC.RightSide;

namespace UIC
{
    public class DisplayState
    {
        public enum ESizeMode
        {
            Small,
            Medium,
            Large
        }

        public enum EMenuWithMode
        {
            TV,
            Epg2,
            Radio,
            Scheduler,
            VodInfo,
            ExtPanel,
            NoExtPanel,
            Options,
            TvSources,
            None
        }

        /// <summary>
        /// Not assigned in this class; on platforms other than Win32 Windows it alone decides
        /// SizeMode in UpdateScreenSize.
        /// </summary>
        public static EDisplayFormat DisplayFormat2;

        public bool IsPortrait = false;

        public SimpleEventHandler OnChangeOrientation;

        public static bool bAllowIgnoreSafeArea = false;

        private float _ScreenWidthDip;

        private float _ScreenHeightDip;

        public EventHandler OnScreenSizeChanged;

        public ESizeMode SizeMode = ESizeMode.Medium;

        public float ScreenHeightPixels;

        public float ScreenWidthPixels;

        public static bool ForceIsDesktop = false;

        /// <summary>
        /// Holds menu widths keyed by window and menu mode, shared by all instances and loaded from
        /// OsIni in OnCreate.
        /// </summary>
        protected static MenuWidthCollection _MenuWidthCollection = new MenuWidthCollection();

        protected static float _OrigenalScaledDensity = -1f;

        private double __Density = 1.0;

        public SimpleEventHandler OnChangeDensity;

        private AppWindow OwnerAppWindow;

        private static Dictionary<object, bool> g_KeepScreenOnList = new Dictionary<object, bool>();

        /// <summary>
        /// True when the channel-list option is on for this window or a small Windows screen forces
        /// it. Radio shown on the right or on top (RadioOnRight, RadioOnTop2) always gives false.
        /// </summary>
        public bool bAllScreenMode
        {
            get
            {
                if (!Options.GetChListOnAllScreen(OwnerAppWindow) && !bForceAllScreenOnSmallScreen)
                {
                    return false;
                }
                ERightSideMode rightSideMode = OwnerAppWindow.RightSideManager.RightSideMode;
                if (rightSideMode != ERightSideMode.RadioOnRight)
                {
                    if (rightSideMode != ERightSideMode.RadioOnTop2)
                    {
                        return true;
                    }
                    return false;
                }
                return false;
            }
        }

        /// <summary>
        /// Only Windows platforms in Small mode force the all-screen layout; on every other
        /// platform this is false.
        /// </summary>
        public bool bForceAllScreenOnSmallScreen
        {
            get
            {
                if (SizeMode == ESizeMode.Small)
                {
                    return GlobalCPC.IsAnyWindowsCpcPlatform;
                }
                return false;
            }
        }

        public bool bMinimumOsdInfo => bForceAllScreenOnSmallScreen;

        public bool IsMobilePortraitMode
        {
            get
            {
                if (IsPortrait)
                {
                    return !bAllScreenMode;
                }
                return false;
            }
        }

        public static bool IsOsSupportedDragAndDropWnd
        {
            get
            {
                if (GlobalCPC.CpcPlatform != ECpcPlatform.WindowsWPF)
                {
                    return GlobalCPC.CpcPlatform == ECpcPlatform.Windows;
                }
                return true;
            }
        }

        public float ScreenWidthDip => _ScreenWidthDip;

        public float ScreenHeightDip => _ScreenHeightDip;

        /// <summary>
        /// True when height does not exceed width; in portrait it is true only in Small mode.
        /// </summary>
        public bool bIsPossibleForExtWidthPanel
        {
            get
            {
                if (!(_ScreenHeightDip <= _ScreenWidthDip))
                {
                    return SizeMode == ESizeMode.Small;
                }
                return true;
            }
        }

        /// <summary>
        /// Zero is stored as 1.0 so that pixel conversion never collapses to zero. OnChangeDensity
        /// fires only when the stored value changes, so setting 2.0 twice fires it once.
        /// </summary>
        public double Density
        {
            get
            {
                return __Density;
            }
            set
            {
                double num = ((value != 0.0) ? value : 1.0);
                if (num != __Density)
                {
                    __Density = num;
                    if (OnChangeDensity != null)
                    {
                        OnChangeDensity();
                    }
                }
            }
        }

        public static float GetMenuWidth(AppWindow w, EMenuWithMode mode)
        {
            return _MenuWidthCollection.GetValue(w, mode);
        }

        public static void SetMenuWidth(AppWindow w, EMenuWithMode mode, float v)
        {
            _MenuWidthCollection.SetValue(w, mode, v);
        }

        public DisplayState(AppWindow o)
        {
            OwnerAppWindow = o;
            OnCreate();
        }

        /// <summary>
        /// If either log is missing, nothing is measured, and the sizes stay 0 and Density stays 1
        /// until a later UpdateScreenSize.
        /// </summary>
        public void OnCreate()
        {
            if (StartupLog._m2 != null && !(CPC.Engines.Log.g_EngineLog == null))
            {
                UpdateScreenSize();
                if (Options.OsIni != null)
                {
                    _MenuWidthCollection.Load(Options.OsIni);
                }
                UpdatePortraitMode();
                if (StartupLog._m2 != null && CPC.Engines.Log.g_EngineLog.IsLogEnabled)
                {
                    CPC.Engines.Log.WriteLine($"screen: {DisplayFormat2} - {(IsPortrait ? "portret" : "landscape")} - {SizeMode}");
                }
            }
        }

        public void UpdateScreenSize()
        {
            double screenWidth = 0.0;
            double screenHeight = 0.0;
            double density = 1.0;
            DisplayPlatformApi.GetScreenSize(OwnerAppWindow, out screenWidth, out screenHeight, out density);
            // Density is set before the size overload runs so that its pixel conversion uses the
            // new value.
            Density = density;
            UpdateScreenSize(screenWidth, screenHeight);
        }

        /// <summary>
        /// Portrait needs height above width. On desktop platforms (any Windows, MacOS or
        /// ForceIsDesktop) it also needs Windows or WPF, so a tall MacOS window stays landscape,
        /// while on a phone any taller view is portrait. Mobile fullscreen is on only in landscape,
        /// and OnChangeOrientation fires only when the flag flips.
        /// </summary>
        private void UpdatePortraitMode()
        {
            bool isPortrait = IsPortrait;
            bool flag = false;
            try
            {
                flag = _ScreenHeightDip > _ScreenWidthDip;
            }
            catch
            {
            }
            bool flag2 = GlobalCPC.IsAnyWindowsCpcPlatform || GlobalCPC.CpcPlatform == ECpcPlatform.MacOS || ForceIsDesktop;
            IsPortrait = flag && (!flag2 || IsOsSupportedDragAndDropWnd);
            MobileFullscreenMode.Set(!IsPortrait);
            if (isPortrait != IsPortrait && OnChangeOrientation != null)
            {
                OnChangeOrientation();
            }
        }

        public void UpdateScreenSize(double rootViewWidth, double rootViewHeight)
        {
            // Widths below 1 DIP, such as 0 before layout, are ignored: the earlier size, mode and
            // orientation stay and no event fires.
            if (!(rootViewWidth < 1.0))
            {
                _ScreenWidthDip = (float)rootViewWidth;
                _ScreenHeightDip = (float)rootViewHeight;
                ScreenWidthPixels = DipToPixels(_ScreenWidthDip);
                ScreenHeightPixels = DipToPixels(_ScreenHeightDip);
                // Orientation is refreshed before the size class because the Phone case below
                // reads IsPortrait.
                UpdatePortraitMode();
                if (GlobalCPC.IsWin32WindowsCpcPlatform && rootViewWidth > 0.0)
                {
                    // Sizes are scaled by the font-size percentage. A 1280x720 DIP window at
                    // FontSize 100 stays 1280x720, which is Large; at FontSize 125 it becomes
                    // 1024x576, below 1100 and 680, so Medium.
                    float num = _ScreenWidthDip * 100f / (float)Options.FontSize;
                    float num2 = _ScreenHeightDip * 100f / (float)Options.FontSize;
                    if (num < 600f || num2 < 340f)
                    {
                        SizeMode = ESizeMode.Small;
                    }
                    else if (num < 1100f || num2 < 680f)
                    {
                        SizeMode = ESizeMode.Medium;
                    }
                    else
                    {
                        SizeMode = ESizeMode.Large;
                    }
                }
                else
                {
                    // TV2, PC and Tab are Large, Phone is Small in portrait and Medium in
                    // landscape, and any other format keeps the previous SizeMode.
                    switch (DisplayFormat2)
                    {
                        case EDisplayFormat.TV2:
                        case EDisplayFormat.PC:
                        case EDisplayFormat.Tab:
                            SizeMode = ESizeMode.Large;
                            break;
                        case EDisplayFormat.Phone:
                            SizeMode = ((!IsPortrait) ? ESizeMode.Medium : ESizeMode.Small);
                            break;
                    }
                }
                if (OnScreenSizeChanged != null)
                {
                    OnScreenSizeChanged(null, null);
                }
            }
        }

        /// <summary>
        /// Works as a set of requesters keyed by id: the screen stays on while any id remains.
        /// Enabling the same id twice and disabling it once turns it off again. The platform call
        /// runs outside the lock.
        /// </summary>
        public static void SetKeepScreenOn(object id, bool enabled)
        {
            bool keepscreen_on;
            lock (g_KeepScreenOnList)
            {
                if (enabled)
                {
                    g_KeepScreenOnList[id] = enabled;
                }
                else if (g_KeepScreenOnList.ContainsKey(id))
                {
                    g_KeepScreenOnList.Remove(id);
                }
                keepscreen_on = g_KeepScreenOnList.Count > 0;
            }
            DisplayPlatformApi.SetKeepScreenOn(keepscreen_on);
        }

        /// <summary>
        /// Rounds half up for positive values: 101 DIPs at density 1.5 gives 151.5, plus 0.5 makes
        /// 152.
        /// </summary>
        public int DipToPixels(double dips)
        {
            return (int)(dips * __Density + 0.5);
        }

        public float PixelsToDip(float pix)
        {
            return (float)((double)pix / __Density);
        }

        public static float OrigenalScaledDensity => _OrigenalScaledDensity;
    }
}
