/*
 * Tracks one app window's screen geometry in device-independent units and in pixels, its density,
 * a portrait flag and a Small/Medium/Large size class, and derives layout flags from them. The
 * constructor runs OnCreate, which queries the platform for the size and density, loads saved menu
 * widths and recomputes orientation. Later resizes go through UpdateScreenSize, which updates
 * sizes, then orientation, then size class, and finally raises OnScreenSizeChanged. Menu widths
 * per window and mode, and keep-screen-on requests, are held in static collections shared by every
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using UIC.PlatformDepended;
using UIC.Managers;
using CPC;

namespace UIC
{
    public class DisplayState
    {
       
		private UIC.AppWindows.AppWindow OwnerAppWindow;
        public bool bAllScreenMode
        {
            get {
                // Off unless the channel-list-on-all-screen option is set or a small Windows
                // screen forces it; even then the two radio layouts named below turn it off.
                if (!Options.GetChListOnAllScreen(OwnerAppWindow) && !bForceAllScreenOnSmallScreen) return false;
				RightSide.ERightSideMode rsm = OwnerAppWindow.RightSideManager.RightSideMode;
                return rsm != UIC.RightSide.ERightSideMode.RadioOnRight && rsm != RightSide.ERightSideMode.RadioOnTop2;
            }
        }

        /// <summary>
        /// True only for the Small size class on a Windows platform, which makes bAllScreenMode and
        /// bMinimumOsdInfo follow it.
        /// </summary>
        public bool bForceAllScreenOnSmallScreen { get => SizeMode == ESizeMode.Small && CPC.Customization.GlobalCPC.IsAnyWindowsCpcPlatform; }
        public bool bMinimumOsdInfo { get => bForceAllScreenOnSmallScreen; }

        public bool IsMobilePortraitMode { get => IsPortrait && !bAllScreenMode; } 

        public static EDisplayFormat DisplayFormat2;
        public ESizeMode SizeMode = ESizeMode.Medium;
        public bool IsPortrait = false;

        public static bool ForceIsDesktop = false;
        public static bool bAllowIgnoreSafeArea;
        public static bool IsOsSupportedDragAndDropWnd { get => CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Win32WindowsDesktopNewMeldaTra || CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Win32WindowsDesktopProvider; }


		#region ScreenSize

		public static float GetMenuWidth(UIC.AppWindows.AppWindow w, DisplayState.EMenuWithMode mode)
        {
            return _MenuWidthCollection.GetValue(w, mode);
        }

        public static void SetMenuWidth(UIC.AppWindows.AppWindow w, EMenuWithMode mode, float v)
        {
            _MenuWidthCollection.SetValue( w, mode, v);
        }


        protected static Managers.MenuWidthCollection _MenuWidthCollection = new MenuWidthCollection();
    
        protected  static float _OriginalScaledDensity = -1.0f;

        float _ScreenWidthDip;
        public float ScreenWidthDip { get => _ScreenWidthDip; }

        float _ScreenHeightDip;
        public float ScreenHeightDip { get => _ScreenHeightDip; }
        

        /// <summary>
        /// True when the screen is at least as wide as it is tall, or when the size class is Small.
        /// </summary>
        public bool bIsPossibleForExtWidthPanel { get => (_ScreenHeightDip <= _ScreenWidthDip) || (SizeMode == ESizeMode.Small); }
       
        public float ScreenHeightPixels;
        public float ScreenWidthPixels;

        private double __Density = 1d;

        /// <summary>
        /// get from os
        /// </summary>
        public double Density
        {
            get
            {
                return __Density;
            }
            set
            {
                // A zero density from the platform is replaced by 1 so that DipToPixels and
                // PixelsToDip never multiply or divide by zero.
                double newv = (value == 0.0) ? 1f : value;
                // OnChangeDensity fires only on a real change; UpdateScreenSize sets Density
                // before it recomputes pixel sizes, so handlers still see the old
                // ScreenWidthPixels.
                if (newv == __Density) return;
                __Density = newv;
				if (OnChangeDensity != null) OnChangeDensity();
            }
        }


        public static float OriginalScaledDensity { get => _OriginalScaledDensity; }
        public int DipToPixels(double dips)
        {
            // Rounds half up by adding 0.5 and truncating, e.g. 101 dips at density 1.5 gives
            // 151.5 + 0.5 = 152 pixels.
            return (int)(dips * __Density + 0.5f);
        }

        public float PixelsToDip(float pix)
        {
            // No rounding here, unlike DipToPixels, so a round trip can differ by a fraction.
            return (float)(pix / __Density);
        }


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



		public System.EventHandler OnScreenSizeChanged = null;

        public NoPCL.SimpleEventHandler OnChangeOrientation;

        public DisplayState(UIC.AppWindows.AppWindow o)
        {
            OwnerAppWindow = o;
            OnCreate();
        }

        public void OnCreate()
        {


            // Until both logs exist, nothing is initialised: sizes stay 0 and menu widths are not
            // loaded.
            if (Tools.StartupLog._m2 == null || CPC.Engines.Log.g_EngineLog == null) return;
            

            UpdateScreenSize();
            if (Options.OsIni != null)
            {
                _MenuWidthCollection.Load(Options.OsIni);
            }

            UpdatePortraitMode();
            if (Tools.StartupLog._m2 != null && CPC.Engines.Log.g_EngineLog.IsLogEnabled) CPC.Engines.Log.WriteLine(string.Format("screen: {0} - {1} - {2}", DisplayFormat2.ToString(), (IsPortrait ? "portret" : "landscape"), SizeMode.ToString()));
        }


        public void UpdateScreenSize()
        {
            PlatformDepended.API.DisplayPlatformApi.GetScreenSize(OwnerAppWindow, out double rootViewWidth, out double rootViewHeight, out double density);
            Density = density;
            UpdateScreenSize(rootViewWidth, rootViewHeight);
        }


        void UpdatePortraitMode()
        {
            var oldOrientation = IsPortrait;
            bool isneworientationlandscapete = false;
            try
            {
                 // The flag is true when the view is taller than it is wide.
                 isneworientationlandscapete = _ScreenHeightDip > _ScreenWidthDip; 
            }
            catch
            {
                // except on windows while run
            }

            bool forcedDesktop = CPC.Customization.GlobalCPC.IsAnyWindowsCpcPlatform || CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Linux || ForceIsDesktop;

            // On Windows, Linux or with ForceIsDesktop, a tall window counts as portrait only on
            // the two drag-and-drop window platforms.
            IsPortrait = isneworientationlandscapete && (!forcedDesktop || IsOsSupportedDragAndDropWnd);

            // Fullscreen mode is set on every call, not only on a change, and is always the
            // opposite of IsPortrait.
            PlatformDepended.API.MobileFullscreenMode.Set(!IsPortrait);
;
            if (oldOrientation != IsPortrait)
            {
				if (OnChangeOrientation != null) OnChangeOrientation();
            }
        }


        public void UpdateScreenSize(double rootViewWidth, double rootViewHeight)
        {
            // Widths below 1 dip are ignored completely: no sizes change and no event is raised.
            if (rootViewWidth < 1.0) return;


            _ScreenWidthDip  = (float)rootViewWidth;
            _ScreenHeightDip  = (float)rootViewHeight;

            ScreenWidthPixels = DipToPixels(_ScreenWidthDip);
            ScreenHeightPixels = DipToPixels(_ScreenHeightDip);
          

            // Orientation must be updated before the size class, because the Phone case below
            // reads IsPortrait.
            UpdatePortraitMode();

            if (CPC.Customization.GlobalCPC.IsWin32WindowsCpcPlatform && rootViewWidth > 0.0)
            {
                // Sizes are scaled by the font size percentage, e.g. 1200×700 dip with FontSize
                // 100 stays 1200×700 and gives Large, while FontSize 125 gives 960×560 and so
                // Medium.
                float w = (_ScreenWidthDip * 100) / Options.FontSize;
                float h = (_ScreenHeightDip * 100) / Options.FontSize;

                if (w < 600 || h < 340)
                    SizeMode = ESizeMode.Small;
                else if (w < 1100 || h < 680)
                    SizeMode = ESizeMode.Medium;
				else
                    SizeMode = ESizeMode.Large;

            }
            else
            {

                // DisplayFormat2 is static and shared by all windows; a format not listed here
                // leaves SizeMode as it was.
                switch (DisplayFormat2)
                {
                    case UIC.EDisplayFormat.TV2:
                        SizeMode = ESizeMode.Large;
                        break;
                    case UIC.EDisplayFormat.PC:
                        SizeMode = ESizeMode.Large;
                        break;
                    case UIC.EDisplayFormat.Tab:
                        SizeMode = ESizeMode.Large;
                        break;
                    case UIC.EDisplayFormat.Phone:
                        SizeMode = IsPortrait ? ESizeMode.Small : ESizeMode.Medium;

                        break;
                }
            }


            if (OnScreenSizeChanged != null)
            {
                // Raised after every accepted resize, even when nothing changed, with null sender
                // and arguments.
                OnScreenSizeChanged(null, null);
            }
        }

        #endregion


        public NoPCL.SimpleEventHandler OnChangeDensity;


       

        static Dictionary<object, bool> g_KeepScreenOnList = new Dictionary<object, bool>();
        /// <summary>
        /// Pools keep-screen-on requests by id: the screen stays on while at least one id is
        /// enabled, enabling the same id twice counts once, and disabling an unknown id does
        /// nothing.
        /// </summary>
        public static void SetKeepScreenOn(object id, bool enabled)
        {
            bool enablewrite;
            lock (g_KeepScreenOnList)
            {
                if (enabled)
                {
                    g_KeepScreenOnList[id] = enabled;
                }
                else
                {
                    if (g_KeepScreenOnList.ContainsKey(id))
                    {
                        g_KeepScreenOnList.Remove(id);
                    }
                }

                enablewrite = g_KeepScreenOnList.Count  > 0;
            }
            
            // Called outside the lock on every request, whether or not the pooled state changed.
            PlatformDepended.API.DisplayPlatformApi.SetKeepScreenOn(enablewrite);
        }

    }

}
