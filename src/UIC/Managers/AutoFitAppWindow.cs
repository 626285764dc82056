/*
 * Sizes the playback window to the video picture. It keeps separate auto-fit and zoom settings for
 * the TV-window full-screen mode and for other modes, each saved under the "AppWndSize" ini
 * section. GetCurrentZoomParams picks the active set on every call, so a mode switch changes which
 * settings the properties and resizing use. Resizing runs through UpdateVideoSize, which reads the
 * current media dimensions, and then SetWindowSize, which turns the zoom into pixels. While
 * auto-fit is on, the engine's VideoSizeChanged event drives resizing. The constructor subscribes
 * to it, and Done must be called to unsubscribe.
 */
using System;
using UIC.AppWindows;
using UIC.PlatformDepended;

namespace UIC.Managers
{
    public class AutoFitAppWindow
    {
        public static AutoFitAppWindow _m;
        private EZoomParaams TVWindowParams = new EZoomParaams("TV");
        private EZoomParaams NormalsParams = new EZoomParaams("N");
        /// <summary>
        /// Last measured video size, kept so SetWindowSize can use it; it starts at the 720x576
        /// fallback.
        /// </summary>
        private int _VideoWidth = DEFAULT_VIDEO_WIDTH;
        private int _VideoHeight = DEFAULT_VIDEO_HEIGHT;

        private const int MIN_VIDEO_WIDTH = 400;
        private const int MIN_VIDEO_HEIGHT = 300;
        private const int DEFAULT_VIDEO_WIDTH = 720;
        private const int DEFAULT_VIDEO_HEIGHT = 576;
        /// <summary>
        /// Special zoom values below any real zoom. One keeps the window's current height and
        /// derives the width from it, the other keeps the current width; both keep the video aspect
        /// ratio.
        /// </summary>
        public const int ZOOM_FIX_HEIGHT = -1;
        public const int ZOOM_FIX_WIDTH = -2;
        /// <summary>
        /// Zoom is stored as a fixed-point factor where 10000 means 100%, so 150% is kept as 15000.
        /// </summary>
        private const int ZOOM_2_INT = 10000;
        private const string INI_KEY = "AppWndSize";
        
        public bool bAutoSizeAppWindow
        {
            get { return GetCurrentZoomParams().bAutoFitSize; }
            set
            {
                var p = GetCurrentZoomParams();
                if (p.bAutoFitSize == value) return;
                
                // The assignment inside the condition stores the new value either way, and turning
                // auto-fit on resizes the window at once.
                if ((p.bAutoFitSize = value)) UpdateVideoSize(p);
                Options.OsIni.WriteBool(INI_KEY, "AutoFit"+p.IniPrefix, p.bAutoFitSize);
            }
        }

        public int ZoomValue
        {
            get
            {
                int z = GetCurrentZoomParams().ZoomValue;
                // Fixed modes pass through unchanged. Other values are turned back into percent
                // with integer division, e.g. 15000*100/10000 = 150, while a stored 12345 gives
                // 123.
                if (z == ZOOM_FIX_HEIGHT) return ZOOM_FIX_HEIGHT;
                else if (z == ZOOM_FIX_WIDTH) return ZOOM_FIX_WIDTH;
                else return z*100/ZOOM_2_INT;}
        }

        /// <summary>
        /// Returns TVWindowParams in TV-window mode and NormalsParams otherwise.
        /// </summary>
        private EZoomParaams GetCurrentZoomParams()
        {
            if (AppWindowsManager.MainWindow != null)
            {
                EAppMainWindowFullScreenMode mode =
                    AppWindowsManager.MainWindow.PlatformDependedWindowApi.IAppMainWindow_GetFullscreenMode();
                if (mode == EAppMainWindowFullScreenMode.TvWindow)
                    return TVWindowParams;
            }
            return NormalsParams;
        }


        public AutoFitAppWindow()
        {
            TVWindowParams.bAutoFitSize = Options.OsIni.ReadBool(INI_KEY, "AutoFit"+TVWindowParams.IniPrefix, false);
            TVWindowParams.ZoomValue = Options.OsIni.ReadInt(INI_KEY, "Zoom"+TVWindowParams.IniPrefix, ZOOM_2_INT);

            NormalsParams.bAutoFitSize = Options.OsIni.ReadBool(INI_KEY, "AutoFit"+NormalsParams.IniPrefix, false);
            NormalsParams.ZoomValue = Options.OsIni.ReadInt(INI_KEY, "Zoom"+NormalsParams.IniPrefix, ZOOM_2_INT);
            
            BaseEngine.VideoSurface.EngineEvents.VideoSizeChanged +=OnVideoSize;
        }

        public void Done()
        {
            BaseEngine.VideoSurface.EngineEvents.VideoSizeChanged -= OnVideoSize;
        }

        public void SetZoomKoof100(int v100, bool force)
        {
            EZoomParaams p = GetCurrentZoomParams();
            // Converts percent to the stored form: 150 becomes 150*10000/100 = 15000. The two
            // fixed-mode values pass through as they are.
            int v2 = (v100 == ZOOM_FIX_WIDTH || v100 == ZOOM_FIX_HEIGHT) ? v100 : (v100*ZOOM_2_INT/100);

            if (p.ZoomValue != v2)
            {
                p.ZoomValue = v2;
                Options.OsIni.WriteInt(INI_KEY, "Zoom" + p.IniPrefix, v2);
            }

            // The window is resized even when the stored zoom did not change.
            UpdateVideoSize(p);
        }

        private void OnVideoSize(BaseEngine.GraphID grid, int w, int h, BaseTypes.Ratio ratio, bool notPossibleDoubleResizeY)
        {
            EZoomParaams p = GetCurrentZoomParams();
            
            // w and h only gate the call, because UpdateVideoSize re-reads the size from the media
            // properties. Events with a non-positive size, or arriving while auto-fit is off, are
            // ignored.
            if (p.bAutoFitSize && (w > 0 && h > 0))
            {
                var g = CPC.Engines.Main.GetCurrentGraph();
                if (g == null) return;
                
                // Ignores size changes reported for any graph other than the current one.
                if (!CPC.Engines.Main.GetCurrentGraph().ID.Equals(grid))return;
                
                UpdateVideoSize(p);
            }
        }

        private void UpdateVideoSize(EZoomParaams p)
        {
            BaseEngine.MediaProperties mp = BaseEngine.CurrentGraph.GetMediaProperties
                (BaseEngine.CurrentGraph.EGetMediaPropertiesDetaisl.WithMetadata);

            // Prefers the size after cut when it is positive, else the full size.
            _VideoWidth = mp.m_WidthAfterCut <= 0 ? mp.m_Width : mp.m_WidthAfterCut;
            _VideoHeight = mp.m_HeightAfterCut <= 0 ? mp.m_Height : mp.m_HeightAfterCut;

            // Without a usable width, both dimensions fall back to 720x576, so the ratio math in
            // SetWindowSize has values to work with.
            if (_VideoWidth <= 0)
            {_VideoWidth = DEFAULT_VIDEO_WIDTH; _VideoHeight = DEFAULT_VIDEO_HEIGHT;}
            
            SetWindowSize(p);
        }

        private void SetWindowSize(EZoomParaams p)
        {
            int w = 0, h = 0;
            if (p.ZoomValue == ZOOM_FIX_HEIGHT)
            {
                // The window size is read from PlaybackWindow, while GetCurrentZoomParams takes
                // the mode from MainWindow. A window reporting a zero side ends the call without
                // resizing.
                UICSizeInt size = AppWindowsManager.PlaybackWindow.PlatformDependedWindowApi.IAppMainWindow_GetAppWindowSize();
                if (size.Width == 0 || size.Height == 0) return;

                h = size.Height;
                // E.g. a window height of 600 and video of 1280x720 give width = 600*1280/720 =
                // 1066.
                w = (int)((double)size.Height * _VideoWidth / _VideoHeight);
            }
            else if (p.ZoomValue == ZOOM_FIX_WIDTH)
            {
                UICSizeInt size = AppWindowsManager.PlaybackWindow.PlatformDependedWindowApi.IAppMainWindow_GetAppWindowSize();
                if (size.Width == 0 || size.Height == 0) return;
                
                w = size.Width;
                // E.g. a window width of 1000 and video of 720x576 give height = 1000*576/720 =
                // 800.
                h = (int)((double)size.Width * _VideoHeight / _VideoWidth);
            }
            else
            {
                // E.g. 15000 gives 1.5, so 720x576 becomes 1080x864.
                double koof = (double)p.ZoomValue / ZOOM_2_INT;

                w = (int)(_VideoWidth * koof);
                h = (int)(_VideoHeight * koof);
            }

            // Each side is clamped on its own, so the ratio can change: zoom 5000 on 720x576 gives
            // 360x288, which is raised to 400x300.
            w = Math.Max(w, MIN_VIDEO_WIDTH);
            h = Math.Max(h, MIN_VIDEO_HEIGHT);

            AppWindowsManager.PlaybackWindow.PlatformDependedWindowApi.IAppMainWindow_SetAppWindowSize(w, h);
        }

        /// <summary>
        /// Settings for one mode. IniPrefix ("TV" or "N") is appended to the ini key names so each
        /// mode is saved separately.
        /// </summary>
        class EZoomParaams
        {
            public string IniPrefix;
            public bool bAutoFitSize = false;
            public int ZoomValue = ZOOM_2_INT;

            public EZoomParaams(string iniPrefix)
            {
                IniPrefix = iniPrefix;
            }
        }
    }
}
