/*
 * Sizes the playback window to the video in one of two ways: by a fixed-point zoom applied to the
 * video's pixel size, or by keeping the window's current height or width and deriving the other
 * side from the video aspect. Auto-fit and zoom settings are read from the ini section
 * "AppWndSize" in the constructor and written back when they change. A resize runs when auto-fit
 * is turned on and on every SetZoomKoof100 call. While auto-fit is on, it also runs when the
 * engine reports a new size for the current graph. Done detaches the handler that the constructor
 * attaches.
 */
using System;
using BaseEngine;
using BaseTypes;
using CPC;
using CPC.Engines;
using UIC.AppWindows;
using UIC.Actions;

namespace UIC.Managers
{
    public class AutoFitAppWindow
    {
        #region EZoomParaams

        /// <summary>
        /// Settings for one window mode. IniPrefix is appended to the ini value names, so the TV
        /// instance reads and writes "AutoFitTV" and "ZoomTV".
        /// </summary>
        class EZoomParaams
        {
            public bool bAutoFitSize;
            /// <summary>
            /// Zoom in fixed point where ZOOM_2_INT (10000) is 1.0, so 15000 means 150 %.
            /// ZOOM_FIX_HEIGHT and ZOOM_FIX_WIDTH are stored as they are, as mode markers.
            /// </summary>
            public int ZoomValue = ZOOM_2_INT;
            public string IniPrefix;

            public EZoomParaams( string iniPrefix )
            {
                IniPrefix = iniPrefix;
            }
        }

        #endregion

        private EZoomParaams TVWindowParams = new EZoomParaams( "TV" );
        private EZoomParaams NormalsParams = new EZoomParaams( "N" );

        private int _VideoWidth = DEFAULT_VIDEO_WIDTH;
        private int _VideoHeight = DEFAULT_VIDEO_HEIGHT;

        public static AutoFitAppWindow _m;

        private const int MIN_VIDEO_WIDTH = 400;
        private const int MIN_VIDEO_HEIGHT = 300;

        private const int DEFAULT_VIDEO_WIDTH = 720;
        private const int DEFAULT_VIDEO_HEIGHT = 576;

        public const int ZOOM_FIX_HEIGHT = -1;
        public const int ZOOM_FIX_WIDTH = -2;
        private const int ZOOM_2_INT = 10000;
        private const string INI_KEY = "AppWndSize";

        public bool bAutoSizeAppWindow
        {
            get
            {
                return GetCurrentZoomParams().bAutoFitSize;
            }
            // Acts only on a real change. Turning auto-fit on resizes at once, turning it off
            // leaves the window as it is, and both are persisted.
            set
            {
                var p = GetCurrentZoomParams();
                if( p.bAutoFitSize != value )
                {
                    if( (p.bAutoFitSize = value) == true )
                        UpdateVideoSize( p );

                    Options.OsIni.WriteBool( INI_KEY, "AutoFit" + p.IniPrefix, p.bAutoFitSize );
                }
            }
        }

        /// <summary>
        /// Returns the zoom as a percentage: a stored 15000 gives 15000 * 100 / 10000 = 150. The
        /// two fix markers are returned unchanged.
        /// </summary>
        public int ZoomValue
        {
            get
            {
                var v = GetCurrentZoomParams().ZoomValue;
                if( v == ZOOM_FIX_HEIGHT )
                    return ZOOM_FIX_HEIGHT;
                if( v == ZOOM_FIX_WIDTH )
                    return ZOOM_FIX_WIDTH;
                else
                    return v * 100 / ZOOM_2_INT;
            }
        }

        /// <summary>
        /// Both branches return TVWindowParams.
        /// </summary>
        private EZoomParaams GetCurrentZoomParams()
        {
            var mwnd = AppWindowsManager.MainWindow;
            if( mwnd != null )
            {
                mwnd.PlatformDependedWindowApi.IAppMainWindow_GetFullscreenMode();
                return TVWindowParams;
            }

            return TVWindowParams;
        }

        public AutoFitAppWindow()
        {
            TVWindowParams.bAutoFitSize = Options.OsIni.ReadBool( INI_KEY, "AutoFit" + TVWindowParams.IniPrefix, false );
            TVWindowParams.ZoomValue = Options.OsIni.ReadInt( INI_KEY, "Zoom" + TVWindowParams.IniPrefix, ZOOM_2_INT );

            NormalsParams.bAutoFitSize = Options.OsIni.ReadBool( INI_KEY, "AutoFit" + NormalsParams.IniPrefix, false );
            NormalsParams.ZoomValue = Options.OsIni.ReadInt( INI_KEY, "Zoom" + NormalsParams.IniPrefix, ZOOM_2_INT );

            BaseEngine.VideoSurface.EngineEvents.VideoSizeChanged += OnVideoSize;
        }

        public void Done()
        {
            BaseEngine.VideoSurface.EngineEvents.VideoSizeChanged -= OnVideoSize;
        }

        /// <summary>
        /// Converts a percentage to fixed point (150 gives 150 * 10000 / 100 = 15000) and passes
        /// the fix markers through. The ini is written only when the value changes, but the window
        /// is resized on every call.
        /// </summary>
        public void SetZoomKoof100( int v100, bool force )
        {
            var p = GetCurrentZoomParams();

            int v2 = v100 == ZOOM_FIX_WIDTH || v100 == ZOOM_FIX_HEIGHT ? v100 : (v100 * ZOOM_2_INT) / 100;

            if( p.ZoomValue != v2 )
            {
                p.ZoomValue = v2;
                Options.OsIni.WriteInt( INI_KEY, "Zoom" + p.IniPrefix, v2 );
            }

            UpdateVideoSize( p );
        }


        /// <summary>
        /// Resizes only while auto-fit is on, the reported size is positive and the event belongs
        /// to the current graph. Events for any other graph are ignored.
        /// </summary>
        private void OnVideoSize( GraphID grid, int w, int h, Ratio ratio, bool notPossibleDoubleResizeY )
        {
            var p = GetCurrentZoomParams();
            if( p.bAutoFitSize )
                if( w > 0 && h > 0 )
                {
                    if( Main.GetCurrentGraph() == null )
                        return;
                    if( !Main.GetCurrentGraph().ID.Equals( grid ) )
                        return;

                    UpdateVideoSize( p );
                }
        }

        /// <summary>
        /// Prefers the player's cropped size and falls back to the raw size when a cropped side is
        /// not positive. If the width is still not positive, both sides take the 720x576 default.
        /// </summary>
        private void UpdateVideoSize( EZoomParaams p )
        {
            var mp = CurrentGraph.GetMediaProperties( CurrentGraph.EGetMediaPropertiesDetaisl.FromPlayer );
            _VideoWidth = mp.m_WidthAfterCut <= 0 ? mp.m_Width : mp.m_WidthAfterCut;
            _VideoHeight = mp.m_HeightAfterCut <= 0 ? mp.m_Height : mp.m_HeightAfterCut;
            if( _VideoWidth <= 0 )
            {
                _VideoWidth = DEFAULT_VIDEO_WIDTH;
                _VideoHeight = DEFAULT_VIDEO_HEIGHT;
            }

            SetWindowSize( p );
        }


        /// <summary>
        /// Fix height with a window 600 high and video 1280x720 gives w = 600 * 1280 / 720 = 1066.
        /// Fix width with a window 800 wide and video 720x576 gives h = 640. A zoom of 15000 on
        /// 720x576 gives 1080x864.
        /// </summary>
        private void SetWindowSize( EZoomParaams p )
        {
            int w = 0;
            int h = 0;

            if( p.ZoomValue == ZOOM_FIX_HEIGHT )
            {
                var currentSize = AppWindowsManager.PlaybackWindow.PlatformDependedWindowApi.IAppMainWindow_GetAppWindowSize();
                // A zero-sized current window gives no side to keep, so the resize is skipped.
                if( currentSize.Width == 0 || currentSize.Height == 0 )
                    return;

                h = currentSize.Height;
                w = (int)((double)currentSize.Height * (double)_VideoWidth / (double)_VideoHeight);
            }
            else if( p.ZoomValue == ZOOM_FIX_WIDTH )
            {
                var currentSize = AppWindowsManager.PlaybackWindow.PlatformDependedWindowApi.IAppMainWindow_GetAppWindowSize();
                if( currentSize.Width == 0 || currentSize.Height == 0 )
                    return;

                w = currentSize.Width;
                h = (int)((double)currentSize.Width * (double)_VideoHeight / (double)_VideoWidth);
            }
            else
            {
                double kZoom = (double)p.ZoomValue / (double)ZOOM_2_INT;

                w = (int)(_VideoWidth * kZoom);
                h = (int)(_VideoHeight * kZoom);
            }

            // Each side is clamped on its own, so the aspect can change: zoom 0.5 on 720x576 gives
            // 360x288, which becomes 400x300.
            w = Math.Max( w, MIN_VIDEO_WIDTH );
            h = Math.Max( h, MIN_VIDEO_HEIGHT );

            AppWindowsManager.PlaybackWindow.PlatformDependedWindowApi.IAppMainWindow_SetAppWindowSize(w, h);
        }

    }

}
