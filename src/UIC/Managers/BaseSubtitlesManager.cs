/*
 * Three UI-side helpers live here. BaseSubtitlesReceiverManager takes text and bitmap subtitles
 * raised by the engine for one graph, moves them onto the UI thread and clears text after a show
 * timeout. MainMenuVisibleController decides whether an app window's top main menu is shown,
 * weighing window size, right-side panel mode, OSD state, mouse position and recent menu activity.
 * AnimationManager holds the stored on/off switch for UI animation. In the subtitle receiver,
 * engine threads, the one-second timer and UI callbacks share _LastShow and the stop flag under
 * lock(this), and OnDestroy must run to detach the static event handlers.
 */
using System;
using System.Timers;
using CPC.Engines;
using CPC.Engines.Settings;
using CPC.Helpers;
using BaseEngine;

namespace UIC.Managers
{
    /// <summary>
    /// Subclasses override SetLines3 and UpdateBitmap to draw; this class filters by graph,
    /// schedules work on the UI thread and times text out.
    /// </summary>
    public class BaseSubtitlesReceiverManager
    {
        /// <summary>
        /// Receives text to draw; charsPerLine 0 with null lines is the clear request used on graph
        /// change and on timeout.
        /// </summary>
        protected virtual void SetLines3(int charsPerLine, string lines) { }
        /// <summary>
        /// Receives the converted bitmap; null means the bitmap subtitle is gone.
        /// </summary>
        protected virtual void UpdateBitmap(BitmapSubtitlesParams? p) { }
        /// <summary>
        /// UTC time of the last non-empty subtitle; DateTime.MaxValue means nothing is waiting to
        /// expire, which lets OnTimer return early. It starts at DateTime.MinValue, so the first
        /// tick finds it long expired, sets MaxValue and issues one clear.
        /// </summary>
        DateTime _LastShow;
        /// <summary>
        /// Пусто = не устанавливалось
        /// </summary>
        protected System.Timers.Timer? _Timer;
        /// <summary>
        /// Graph whose subtitles this receiver shows; events for any other graph are dropped, and
        /// it is replaced when the current channel or graph changes.
        /// </summary>
        private BaseEngine.GraphID _GraphID;
        /// <summary>
        /// Cleared by OnDestroy under lock(this); UI callbacks that were already queued check it so
        /// they draw nothing after teardown.
        /// </summary>
        private bool _bApplicationNotStopped = true;
        /// <summary>
        /// Subscribes to the static engine events and the channel store and starts a 1 s
        /// System.Timers.Timer; these static subscriptions hold a reference to the instance until
        /// OnDestroy removes them.
        /// </summary>
        public BaseSubtitlesReceiverManager(GraphID GraphID)
        {
            this._GraphID = GraphID;
            StaticEngineEvents.TextSubtitles += BackApi_TextSubtitles;
            StaticEngineEvents.BitmapSubtitles_AddEvent(BackApi_BitmapSubtitles);
            _Timer = new System.Timers.Timer();
            _Timer.Interval = 1000;// 1 сек.
            _Timer.Elapsed += OnTimer;
            _Timer.Start();
            CurrentChannelStore.OnAfterCurrentChannelChangedOrSelectGraph += OnCurrentGraphChanged;
        }

        /// <summary>
        /// Points the receiver at the new graph and clears the text so lines from the previous
        /// channel do not stay on screen; the bitmap is not cleared here.
        /// </summary>
        public void OnCurrentGraphChanged(GraphID graph, BaseTypes.Channel ch)
        {
            _GraphID = graph;
            this.SetLines3(0, null);
        }
        /// <summary>
        /// Sets the stop flag first so callbacks queued before unsubscribing become no-ops, then
        /// detaches the handlers and disposes the timer. Because _Timer is set to null, a repeat
        /// call skips the event removal and the timer disposal.
        /// </summary>
        public virtual void OnDestroy()
        {
            lock (this)
            {
                _bApplicationNotStopped = false;
            }
            CurrentChannelStore.OnAfterCurrentChannelChangedOrSelectGraph -= OnCurrentGraphChanged;

            if (_Timer != null)
            {
                StaticEngineEvents.BitmapSubtitles_RemoveEvent(BackApi_BitmapSubtitles);
                StaticEngineEvents.TextSubtitles -= BackApi_TextSubtitles;
                _Timer.Stop();
                _Timer.Dispose();
                _Timer = null;
            }
        }

        // передается параметр GraphId. Поэтому Титры данного графа будут заполять только нужное окно видео
        void BackApi_BitmapSubtitles(BaseEngine.GraphID graphID, BitmapSubtitlesParams? p)
        {
            // Runs on the raising thread; the graph filter comes first so subtitles for other
            // graphs cost nothing more.
            if (!_GraphID.Equals(graphID)) return;

            // может включить субатиры не через быстрый переключатель в контекстном меню графа, а в главном меню. 
            // Тогда при запуске сразу отключим, если они не разрешены
            if (!EnginesSettings.bEnableSubtitles) return;

            // Conversion to the platform bitmap happens here, off the UI thread, because
            // IFrameworkFunctions notes it cannot run on the main thread; its default
            // implementation returns null.
            if (p != null)
            {
                p.FrameworkBitmap = UIC.PlatformDepended.API.FrameworkFunctions.ConvertNativeBitmapToPlatform(p);
            }
            CPC.PlatformDepended.Sync.UIRunAsync(
            () =>
            {
                // If the receiver was destroyed in the meantime, the bitmap is disposed here,
                // since it will not be handed to UpdateBitmap.
                lock (this)
                {
                    if (!_bApplicationNotStopped)
                    {
                        if (p != null) p.Dispose();
                        return;
                    }
                    UpdateBitmap(p);
                    // A null bitmap sets MaxValue so the timer stops checking; a new bitmap
                    // restarts the show-time window.
                    if (p != null) _LastShow = DateTime.UtcNow; else
                        _LastShow = DateTime.MaxValue;
                }
            }
            );
        }
        void BackApi_TextSubtitles(BaseEngine.GraphID graphID, int charsPerLine, string? lines)
        {
            // Same graph and global-enable filtering as the bitmap path.
            if (!_GraphID.Equals(graphID)) return;

            // может включить субатиры не через быстрый переключатель в контекстном меню графа, а в главном меню. 
            // Тогда при запуске сразу отключим, если они не разрешены
            if (!EnginesSettings.bEnableSubtitles) return;

            CPC.PlatformDepended.Sync.UIRunAsync(
             () =>
             {
                 lock (this)
                 {
                     if (!_bApplicationNotStopped) return;
                     // Null or empty text counts as nothing shown (MaxValue); any other text
                     // restarts the timeout window, so newer lines keep pushing the clear further
                     // away.
                     SetLines3(charsPerLine, lines);
                     if (!string.IsNullOrEmpty(lines))
                         _LastShow = DateTime.UtcNow; else
                         _LastShow = DateTime.MaxValue;
                 }
             }
            );
        }

        /// <summary>
        /// timer = таймер перерисовки
        /// </summary>
        public void OnTimer(Object? source, EventArgs e)
        {
            // The timer raises this on a thread-pool thread once a second; here it only reads
            // _LastShow and leaves the comparison and clearing to the UI thread.
            lock (this)
            {
                if (_LastShow == DateTime.MaxValue) return;// for opt.
                CPC.PlatformDepended.Sync.UIRunAsync(
                () =>
                {
                    // The elapsed time must exceed the show time. With a show time of 5 s, a line
                    // stamped at t = 0 survives the tick near 5 s and is cleared at the tick near
                    // 6 s. MaxValue is written before clearing so later ticks skip until new
                    // subtitles arrive.
                    if (DateTime.UtcNow - _LastShow > AVSettings.SubtitlesShowTime)
                    {
                        // stop needful. when no stream = SetLines("") can set before, why !Preview
                        _LastShow = DateTime.MaxValue;
                        lock (this)
                        {
                            if (!_bApplicationNotStopped) return;
                            try
                            {
                                // Only text is cleared on timeout; exceptions from the subclass
                                // drawing code are swallowed so the timer callback keeps running.
                                SetLines3(0, null);
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                );


            }
        }
    }

    // выделим функции, которые работают с автоскрытием меню
    public class MainMenuVisibleController
    {
        /// <summary>
        /// Set when the mouse reaches the top edge and cleared when it moves below the menu or a
        /// submenu item is clicked; only OnMouseMove sets it, for windows without an app header.
        /// </summary>
        bool _bMouseInMenu = false;
        /// <summary>
        /// UTC time of the last OnMenuActive; for 5 s afterwards the menu counts as having an open
        /// submenu. MinValue means no recent activity.
        /// </summary>
        DateTime _UtcLastMainMenuActive = DateTime.MinValue;
        DateTime _HideTimeEvent = DateTime.MinValue;
        System.Threading.Timer? _Timer;
#pragma warning disable CC0052 // Can mark field as readonly
        /// <summary>
        /// Last visibility passed on by SetVisible; the UI thread reads it when the queued update
        /// runs.
        /// </summary>
        private bool _bVisible = true;
#pragma warning restore CC0052 // Can mark field as readonly
        public bool IsVisible { get => _bVisible; }
        /// <summary>
        /// Boxed object used only as a lock, serialising OnDestroy with the queued TopMainMenuApi
        /// update.
        /// </summary>
        object _csTimer = 1;

        UIC.AppWindows.AppWindow OwnerAppWindow;

        /// <summary>
        /// Copy of the OSD visibility, set through FromOSD_SetVisible; while true, the auto-hidden
        /// menu stays shown.
        /// </summary>
        bool _bOsdVisible = false;
        //  размер окна, из которого вызывается обработчик мыши. По мощности тот же, что проверка пред. вызов.
        bool _bGoodWindowSize = true;
        /// <summary>
        /// Если размер недостаточный по высоте, то нужно всегда показывать кнопки ГИДА и клавишей, иначе не работает
        ///  Альтернатива - делать прокрутку списка каналов. Нет в версии 2.97
        /// </summary>
        /// <returns></returns>
        bool _bGoodWindowSizeForGuideAndRadio = true;
        public bool IsGoodSizeForContextMenu { get => _bGoodWindowSize; }
        /// <summary>
        /// Toggled by the menu button when the window is too short for the guide and radio panels,
        /// so the menu can still be shown in those modes.
        /// </summary>
        bool _MenuButtonSwitch = false;

        /// <summary>
        /// Re-evaluates visibility whenever the owner window's video mode changes; OnDestroy
        /// removes this subscription.
        /// </summary>
        public MainMenuVisibleController(UIC.AppWindows.AppWindow wnd)
        {
            this.OwnerAppWindow = wnd;
            OwnerAppWindow.ChangedVideoMode += VideoPanelManager_ChangedVideoMode;
        }
        /// <summary>
        /// A window that is too small hides the menu outright, and forced-header window classes
        /// always show it. When an app header is possible and the right side is not Video2, radio
        /// and EPG modes show the menu only if the window is tall enough or the menu button toggled
        /// it; other modes always show it. Otherwise the auto-hide rules apply: the menu shows for
        /// a visible OSD, a locked left side, the mouse at the top, or an open or recently active
        /// submenu.
        /// </summary>
        private bool IsNeedVisibleThisMode()
        {
            if (!_bGoodWindowSize) return false;

            if (UIC.AppWindows.MultiAppWindow.IsForceAppWindowHeader(OwnerAppWindow.WindowClassID))
            {
                // game tab, release
                return true;
            }
            if (UIC.TopMenu.UicTopMainMenu.IsAppHeaderPossible(OwnerAppWindow) && OwnerAppWindow.RightSideManager != null
                && OwnerAppWindow.RightSideManager.RightSideMode != UIC.RightSide.ERightSideMode.Video2)
            {
                // 2.45 - теперь при показе ГИД справа столбец выдвигается. Но при этом шанс остаться мышь в выпадающем столбце существует 
                var mode = OwnerAppWindow.RightSideManager.RightSideMode;
                switch (mode)
                {
                    case UIC.RightSide.ERightSideMode.RadioOnRight:
                    case UIC.RightSide.ERightSideMode.RadioOnTop2:
                        return _bGoodWindowSizeForGuideAndRadio || _MenuButtonSwitch;
                }
                if (UIC.RightSide.RightSideMode.IsEpgPanel(mode))
                    return _bGoodWindowSizeForGuideAndRadio || _MenuButtonSwitch;
                return true;// не может быть отключено
            }
            if (_bOsdVisible) return true;
            if (OwnerAppWindow.AutoHideLeftSide.bLockButtonValue) return true;
            if (_bMouseInMenu) return true;
            if (IsSomeSubMenusOpened()) return true;
            return false;
        }

        /// <summary>
        /// Sets _bVisible to the opposite of the wanted state so the no-change check in SetVisible
        /// cannot skip the first push to the top menu.
        /// </summary>
        public void AfterInit()
        {
            var b = IsNeedVisibleThisMode();
            _bVisible = !b;
            SetVisible(b);
        }
        public void OnDestroy()
        {
            // Taken so disposal does not interleave with a menu update already running on the UI
            // thread.
            lock (_csTimer)
            {
                OwnerAppWindow.ChangedVideoMode -= VideoPanelManager_ChangedVideoMode;
                if (_Timer != null)
                    _Timer.Dispose();
                _Timer = null;
            }
        }

        private void VideoPanelManager_ChangedVideoMode()
        {
            var b = IsNeedVisibleThisMode();
            SetVisible(b);
        }

        /// <summary>
        /// когда видно OSD, то видно и меню
        /// </summary>
        /// <param name="visible"></param>
        public bool FromOSD_SetVisible(bool visible)
        {
            if (_bGoodWindowSize && UIC.TopMenu.UicTopMainMenu.IsAppHeaderPossible(OwnerAppWindow))// иначе двойное количество вызовов
            {
                _bOsdVisible = visible;
                var b = IsNeedVisibleThisMode();
                SetVisible(b);
                return true;
            }
            else return false;
        }
        /// <summary>
        /// Consumes the menu button (returns true) only when an app header is possible and the
        /// window is large enough but too short for guide and radio; each press flips
        /// _MenuButtonSwitch and re-evaluates.
        /// </summary>
        public bool OnMenuButton(UIC.LeftSide.MenuEventParams menuEventParams)
        {
            if (!UIC.TopMenu.UicTopMainMenu.IsAppHeaderPossible(OwnerAppWindow)) return false;
            if (_bGoodWindowSize)
            {
                if (!_bGoodWindowSizeForGuideAndRadio)
                {
                    this._MenuButtonSwitch = !this._MenuButtonSwitch;
                    SetVisible(this.IsNeedVisibleThisMode());
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// For the main window, size is measured in medium-font units: at least 47 wide and 23
        /// high. Guide and radio also need height / 17 ≥ 29, so a height of 500 passes (about 29.4)
        /// and 480 fails (about 28.2). Other window classes always count as large enough.
        /// </summary>
        public void OnAppWindowSize(double width, double height)
        {
            if (OwnerAppWindow.WindowClassID == UIC.AppWindows.MultiAppWindow.EWCID.Main)
            {
                _bGoodWindowSize = width / Dimentions.Font_Medium >= 47 && height / Dimentions.Font_Medium >= 23;
                _bGoodWindowSizeForGuideAndRadio = _bGoodWindowSize && (height / 17 >= 29);
            }
            else
            {
                _bGoodWindowSize = true;
                _bGoodWindowSizeForGuideAndRadio = true;
            }
            var b = IsNeedVisibleThisMode();
            SetVisible(b);
        }

        /// <summary>
        /// Records the new state at once and applies it later on the UI thread; the queued callback
        /// reads _bVisible when it runs, so the latest request wins if several are queued.
        /// </summary>
        private void SetVisible(bool visible)
        {
            if (_bVisible == visible) return;
            // Showing is checked again against the current rules, while hiding is never blocked.
            if (visible && !IsNeedVisibleThisMode()) return;

            _bVisible = visible;
            CPC.PlatformDepended.Sync.UIRunAsync(
            () =>
            {
                lock (_csTimer)
                {
                    OwnerAppWindow.TopMainMenuApi.SetVisible(_bVisible);
                }
            }
            );
        }

        private void SetHideTimerEvent(TimeSpan nextEventTime)
        {
        }
        private void OnTimer(object? tag)
        {
        }

        /// <summary>
        /// True if the top menu reports an open submenu or OnMenuActive was called within the last
        /// 5 s; activity at t = 0 keeps this true at t = 4 s and false at t = 6 s.
        /// </summary>
        public bool IsSomeSubMenusOpened()
        {
            if (OwnerAppWindow.TopMainMenuApi.IsSomeSubMenusOpened()) return true;
            return _UtcLastMainMenuActive + TimeSpan.FromSeconds(5) >= DateTime.UtcNow;
        }
        public void OnMenuActive()
        {
            _UtcLastMainMenuActive = DateTime.UtcNow;
        }
        /// <summary>
        /// Ends the menu session: clearing the activity time and the mouse flag lets the auto-hide
        /// rules hide the menu right away.
        /// </summary>
        public void OnMainMenuSubMenuClick()
        {
            _UtcLastMainMenuActive = DateTime.MinValue;
            _bMouseInMenu = false;
            var b = IsNeedVisibleThisMode();
            if (b != _bVisible)
            {
                SetVisible(b);
            }
        }

        public void ClickInMiddlePanel()
        {
            // сессия закончилась, например клик в средней панели - надо закрыить меню
            OnMainMenuSubMenuClick();
        }

        /// <summary>
        /// Acts only in auto-hide mode, when no app header is possible. Above LeftRightBorder the
        /// mouse enters the menu, and below menuHeight it leaves; between the two the state is
        /// kept. Errors are logged, not thrown.
        /// </summary>
        public void OnMouseMove(double y, double menuHeight)
        {
            try
            {
                if (UIC.TopMenu.UicTopMainMenu.IsAppHeaderPossible(OwnerAppWindow)) return;

                if (y < Dimentions.LeftRightBorder)
                {
                    if (!_bMouseInMenu)
                    {
                        _bMouseInMenu = true;
                        SetVisible(IsNeedVisibleThisMode());
                    }
                }
                else
                    if (y > menuHeight)
                {
                    if (_bVisible)
                    {
                        _bMouseInMenu = false;
                        SetVisible(IsNeedVisibleThisMode());
                    }
                }
            }
            catch (Exception eee)
            {
                CPC.UILog.Log("Nav mouse error " + eee.ToString());
            }
        }

    }

    /// <summary>
    /// Holds the animation enums and the global animation switch, stored under the UI section as
    /// Animation.
    /// </summary>
    public class AnimationManager
    {
        public enum EAction
        {
            Show,
            Hide
        }

        public enum EDirection
        {
            LeftPanel,
            RightPanel,
            TopPanel,
            BottomPanel
        }
        public enum EMode
        {
            None = 0,
            Fade = 1,
            Move = 2
        }

        public enum EEffect
        {
            Normal,
            Fade,
            NoAnimation
        }
        /// <summary>
        /// Показ инфы о канале при установке канала
        /// </summary>
        public const EEffect ShowInfoOnSetChannelEffect = EEffect.Fade;

        /// <summary>
        /// Static, so the switch applies to all windows; LoadSettings fills it at start.
        /// </summary>
        protected static bool _IsEnabled = true;
        public static bool IsEnabled
        {
            get
            {
                return _IsEnabled;
            }
            set
            {
                // Writing only on a real change keeps repeated sets from rewriting the ini
                // storage.
                if (value == _IsEnabled) return;
                _IsEnabled = value;
                Options.CommonIni.WriteBool("UI", "Animation", value);
            }
        }
        public static void LoadSettings()
        {
            // Reads the stored value with the customization default as fallback; loading does not
            // write back.
            _IsEnabled = Options.CommonIni.ReadBool(
                "UI",
                "Animation",
                CPC.Customization.Manager.Current.GetDefault_BoolValue(CPC.Customization.BaseCustom.EBool.UiAnimation));
        }

    }
}
