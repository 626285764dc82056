/*
 * A timer callback hides the left-side menu after a period without key events, but only while
 * video plays inside the app. On each tick, OnTimer measures the time since _LastEventTime against
 * Options.MenuAutoHideDelay. It then checks the lock conditions, the playback and right-side
 * modes, the menu mode and the mouse position. If all of them allow it, it switches the menu to
 * None on the UI thread. Start must run before any tick, and Stop releases the timer.
 * BeginSomeProcess and EndSomeProcess, the virtual keyboard and OnKeyEvent all push the idle
 * timestamp forward, while mouse moves only reach the sleep timer.
 */
using System;
using System.Collections.Generic;

namespace UIC.LeftSide
{
    public class AutoHideLeftSide
    {
        /// <summary>
        /// Null means stopped, so Start and Stop can each be called repeatedly without creating or
        /// destroying a second timer.
        /// </summary>
        NoPCL.Timer _Timer;
        /// <summary>
        /// Raised only when bLockButtonValue actually changes value, with the new value as the
        /// argument.
        /// </summary>
        public System.EventHandler<bool> Changed;
        bool _bLockButtonValue = false;
        public bool bLockButtonValue
        {
            get { return _bLockButtonValue; }
            set {
                if (_bLockButtonValue != value)
                {
                    _bLockButtonValue = value;
                    if (Changed != null) Changed(this, value);
                }
            }
        }


        /// <summary>
        /// Static, so a context menu open in any window blocks auto-hide for every instance.
        /// </summary>
        public static bool bAnyContextMenu = false;
        Managers.SleepTimerManager _SleepTimerManager = new Managers.SleepTimerManager();
        /// <summary>
        /// True when anything should keep the menu visible: the lock button, an open context menu,
        /// the right description panel or edit mode.
        /// </summary>
        public bool bLockMode
        {
            get { return bLockButtonValue || bAnyContextMenu || OwnerAppWindow.ChRightDescriptionPanelManager.IsVisible() || OwnerAppWindow.EditModeManager.Enabled; }
        }
        DateTime _LastEventTime;
        public DateTime LastEventTime { get { return _LastEventTime; } }
        AppWindows.AppWindow OwnerAppWindow;
        public AutoHideLeftSide(AppWindows.AppWindow o)
        {
            OwnerAppWindow = o;
        }
        public void Start()
        {
            if (_Timer == null)
            {
                // Resetting the timestamp here makes the first idle measurement start from Start,
                // not from an older value.
                _LastEventTime = DateTime.UtcNow;
                _Timer = NoPCL.API.Owner.Timer_Create(1000, OnTimer, 0);
            }
        }
        public void Stop()
        {
            if (_Timer != null)
            {
                NoPCL.API.Owner.Timer_Destroy(_Timer);
                _Timer = null;
            }
        }
        /// <summary>
        /// Acts as a set keyed by model, and the int value is never read. Calling Begin twice for
        /// one model still needs only one End to clear it.
        /// </summary>
        Dictionary<Object, int> _SomeProcesses = new Dictionary<object, int>();
        public void BeginSomeProcess(Object model)
        {
            _SomeProcesses[model] = 1;
        }
        public void EndSomeProcess(Object model)
        {
            if (_SomeProcesses.ContainsKey(model))
            {
                _SomeProcesses.Remove(model);
            }
        }
        public void OnKeyEvent()
        {
            _LastEventTime = DateTime.UtcNow;
            _SleepTimerManager.OnAnyEvent();
        }
        /// <summary>
        /// Unlike OnKeyEvent, this leaves _LastEventTime alone, so mouse movement by itself does
        /// not postpone hiding.
        /// </summary>
        public void OnMouseMove()
        {
            _SleepTimerManager.OnAnyEvent();
        }
        void OnTimer()
        {
            // Serializes ticks on this instance while _LastEventTime is read and rewritten.
            lock (this)
            {
                // Without in-app video, dt is TimeSpan.MaxValue. No elapsed TimeSpan can exceed
                // it, so hiding never triggers.
                TimeSpan dt = CPC.Engines.Main.IsVideoInApp ? Options.MenuAutoHideDelay : TimeSpan.MaxValue;
                var now = DateTime.UtcNow;
                if (_SomeProcesses.Count > 0)
                {
                    // While any process is registered, the timestamp sits 3 s in the future, so
                    // the elapsed time stays negative. After the last End, the full delay counts
                    // from that future point.
                    _LastEventTime = now + TimeSpan.FromSeconds(3);
                }
                // The sleep timer sees the timestamp after the process adjustment above.
                _SleepTimerManager.OnTimer(_LastEventTime, now);
                if (OwnerAppWindow.RightSideManager != null)
                {
                    if (PlatformDepended.API.VirtKeyboard.IsVisible())
                    {
                        // A visible virtual keyboard counts as continuous activity.
                        _LastEventTime = now;
                    }
                    else
                    {
                        if ((now - _LastEventTime) > dt)
                        {
                            var vm = OwnerAppWindow.IUIMainApi_VideoPanel_GetMode();
                            // Hiding is possible only when nothing locks the menu, something is
                            // playing, and the right side shows Video2 or NoneExt2.
                            bool b = !bLockMode && CPC.Engines.Main.IsAnyPlayback() && (
                                vm == RightSide.ERightSideMode.Video2 || vm == RightSide.ERightSideMode.NoneExt2);
                            if (MultiChannel.PlaybackChannelTypeDetector.IsCurrentChannelInRadioMode) b = false;
                            if (b)
                            {
                                ELeftSideMode l = OwnerAppWindow.IUIMainApi_GetMenuMode();
                                // These menu modes (channel lists, the main menu and the update
                                // status) are kept open regardless of idle time.
                                b = !(
                                        l == ELeftSideMode.ChannelList_TvRadio ||
                                        l == ELeftSideMode.ChannelList_Undelete ||
                                        l == ELeftSideMode.Menu ||
                                        l == ELeftSideMode.UpdatingStatus);
                            }
                            if (b)
                            {
                                if (OwnerAppWindow.PanelsLayout.IsMouseInMenuPanel()) b = false;
                            }
                            if (b)
                            {
                                // Resets the idle timestamp before the asynchronous hide, so the
                                // following ticks measure from now and do not queue repeated
                                // hides.
                                OnKeyEvent();
                                CPC.PlatformDepended.Sync.UIRunAsync(() =>
                                {
                                    // In search mode the timer closes the search instead of
                                    // switching modes.
                                    if (OwnerAppWindow.IUIMainApi_IsSearchMode())
                                    {
                                        OwnerAppWindow.AppWindowSearchManager.OnCloseByTimer();
                                        _LastEventTime = now;
                                    }
                                    else
                                    {
                                        var curVm = OwnerAppWindow.IUIMainApi_VideoPanel_GetMode();
                                        var menuMode = OwnerAppWindow.IUIMainApi_GetMenuMode();
                                        if (vm != RightSide.ERightSideMode.RadioOnRight && vm != RightSide.ERightSideMode.RadioOnTop2 &&
                                            (menuMode != ELeftSideMode.None && !LeftSideMode.IsNone(menuMode)))
                                        {
                                            // Switches only when a menu is actually shown. IsNone
                                            // also treats NoneButHiding as already hidden.
                                            OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.None, RightSide.ERightSideMode.Video2, new DialogPanels.DlgPanelInitParams(Managers.AnimationManager.EEffect.Fade));
                                        }
                                    }
                                });
                            }
                        }
                    }
                }
            }
        }
    }
}
