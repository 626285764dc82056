/*
 * Controls whether the traffic chart in the channel info OSD is shown, and refreshes it when the
 * speed archive reports a new value. Visibility combines the last error state, whether the left
 * menu is open while the right side is in Video2 mode, and engine and timeshift state read at each
 * evaluation. The view is called only when the result changes, or on the first evaluation. The
 * constructor subscribes to the OSD left-menu event, AdditionCreateInUiThread adds the
 * speed-archive subscription and the initial state, and OnDestroy removes both.
 */
using CPC.Engines;
using static CPC.PlatformDepended;
using CPC.Customization;
using UIC.RightSide;


using Tools;
using UIC.OSD.GuideInfo;

namespace UIC.OSD.ChannelInfo
{
    class TrafficChartModel
    {
        IUICChannelInfoView _Views;

        UIC.AppWindows.AppWindow OwnerAppWindow;
        bool _LastLeftMenuVisible = false;
        bool _LastError = false;
        bool _LastVisible = false;
        /// <summary>
        /// Forces the first UpdateVisibility call to reach the view even though _LastVisible
        /// already defaults to false.
        /// </summary>
        bool _FirstCheck = true;
        internal TrafficChartModel(UIC.AppWindows.AppWindow o, IUICChannelInfoView views)
        {
            OwnerAppWindow = o;
            OwnerAppWindow.OSD.LeftMenuVisibleChanged += OnLeftMenuVisibleChange;
            _Views = views;
        }

        internal void AdditionCreateInUiThread()
        {
            SpeedArchive.LastValueUpdatedChanged += ProgDvbEngine_LastValueUpdatedChanged;
            if (OwnerAppWindow.LeftSideManager == null) _LastLeftMenuVisible = false;
            else
            {
                _LastLeftMenuVisible =
                  OwnerAppWindow.LeftSideManager.LeftSideMode != LeftSide.ELeftSideMode.None &&
                  OwnerAppWindow.RightSideManager.RightSideMode == ERightSideMode.Video2;
            }
            UpdateVisibility();
        }

        internal void OnDestroy()
        {
            OwnerAppWindow.OSD.LeftMenuVisibleChanged -= OnLeftMenuVisibleChange;
            // Unsubscribing under the same lock as the refresh callback keeps a refresh from
            // running while the handler is being removed.
            lock (this)
            {
                SpeedArchive.LastValueUpdatedChanged -= ProgDvbEngine_LastValueUpdatedChanged;
            }
        }

        void ProgDvbEngine_LastValueUpdatedChanged()
        {
            Sync.UIRunAsync(() =>
            {
                lock (this)
                {
                    if (_LastVisible)
                    {
                        _Views.RefreshGraphChart();
                    }
                }
            });
        }

        /// <summary>
        /// Besides engine and timeshift state, this checks the customization hide flag and the
        /// display: a size mode above zero, or landscape.
        /// </summary>
        public bool IsTrafficGraphVisibleMode()
        {
            if (Manager.Current.IsHide(BaseCustom.EHideFlags.TrafficGraphInOSDChannelInfo))
                return false;
            else if (HybridTimeShift._m.IsFileOld)
                return false;
            else if (!Main.IsProgEngineWorking) return false;
            else
                return
                OwnerAppWindow.DisplayState.SizeMode > 0 ||
                !OwnerAppWindow.DisplayState.IsPortrait;
        }

        void OnLeftMenuVisibleChange(bool leftMenuVisible)
        {
            // The open left menu counts only while the right side is in Video2 mode.
            _LastLeftMenuVisible = (leftMenuVisible &&
            OwnerAppWindow.RightSideManager.RightSideMode == ERightSideMode.Video2
            );
            UpdateVisibility();
        }

        public void OnError(bool err)
        {
            if (_LastError == err) return;
            _LastError = err;
            UpdateVisibility();
        }

        void UpdateVisibility()
        {
            // Example: no error, menu closed, engine working and no old timeshift file give true;
            // any one of these failing hides the chart.
            bool v = (!_LastError && !_LastLeftMenuVisible && Main.IsProgEngineWorking && !HybridTimeShift._m.IsFileOld);
            if (_LastVisible == v && !_FirstCheck) return;

            _FirstCheck = false;
            _Views.SetVisibleGraphChart(v);
            _LastVisible = v;
        }
    }
}
