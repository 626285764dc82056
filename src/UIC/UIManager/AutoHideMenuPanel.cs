/*
 * Hides the left menu on a one-second timer once fullscreen video has gone a set time without key
 * input. Start creates the timer only if none exists, and Stop destroys it. OnKeyEvent resets the
 * idle clock and tells the sleep timer manager. OnMouseMove only tells the sleep timer manager, so
 * moving the mouse never delays hiding. Each tick checks several blockers: a voice hold, the
 * virtual keyboard, the lock flags, the playback and panel modes, and the cursor being over the
 * menu. If none apply, the tick runs the hide on the UI thread.
 */
namespace UIC.UIManager;

/// <summary>
/// Класс для поддержки автоскрытия левой панели в полноэкранном режиме
/// </summary>
public class AutoHideMenuPanel
{
    static public bool bLockButtonValue = false; //кнопка по вызову левого меню - блокирует автоскрытие левой панели по таймауту
    /// <summary>
    /// Also true while the right description panel exists, so an open description panel keeps the
    /// left menu from hiding.
    /// </summary>
    static public bool bLockMode => bLockButtonValue || ChRightDescriptionPanelManager.IsVisible(); //состояние блокировки при котором левое меню не скрывается 

    /// <summary>
    /// UTC time of the last key input or forced reset. The voice path can set it in the future.
    /// </summary>
    System.DateTime _LastEventTime = System.DateTime.UtcNow;
    public System.DateTime LastEventTime => _LastEventTime;

    Managers.SleepTimerManager _SleepTimerManager = new();

    /// <summary>
    /// Null means stopped. Start and Stop test it, so repeated calls never create a second timer or
    /// destroy one twice.
    /// </summary>
    NoPCL.Timer _Timer = null;

    public void Start()
    {
        if (_Timer == null)
        {
            _LastEventTime = System.DateTime.UtcNow;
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

    //Регистрация событиен пользовтеля
    public void OnKeyEvent()
    {
        _LastEventTime = System.DateTime.UtcNow;
        _SleepTimerManager.OnAnyEvent();
    }

    public void OnMouseMove()
    {
        _SleepTimerManager.OnAnyEvent();
    }

    private void OnTimer()
    {
        lock (this)
        {
            // Without video in the app the delay is TimeSpan.MaxValue, so the elapsed check below
            // can never pass.
            System.TimeSpan delay = CPC.Engines.Main.IsVideoInApp ? Options.MenuAutoHideDelay : System.TimeSpan.MaxValue;
            System.DateTime n = System.DateTime.UtcNow;
            if(Managers.VoiceManager.IsNotPossibleAutoHideLeftMenu())
            {
                // Setting the clock 3 s ahead makes the elapsed time negative. For example, with a
                // 5 s delay the menu hides no sooner than 8 s after the last tick that saw the
                // voice block.
                _LastEventTime = n + System.TimeSpan.FromSeconds(3);
            }


            _SleepTimerManager.OnTimer(_LastEventTime, n);

            if (MainUIManager.VideoPanelManager != null)
            {
                // An open virtual keyboard counts as activity on every tick.
                if (PlatformDepended.VirtKeyboard.IsVisible())
                {
                    _LastEventTime = n;
                    return;
                }

                if (n - _LastEventTime > delay)
                {
                    CPC.UI.EVideoPanelMode vm = MainUIManager._m.IUIMainApi_VideoPanel_GetMode();
                    
                    // Hiding needs no lock, active playback, and the video panel in Video2 or
                    // NoneExt.
                    bool isPosible = !bLockMode && CPC.Engines.Main.IsAnyPlayback() && (vm==CPC.UI.EVideoPanelMode.Video2 || vm == CPC.UI.EVideoPanelMode.NoneExt);
                    if(isPosible)
                    {
                        var mp = MainUIManager.LeftMenuPanelManager.LeftPanelMode;
                        isPosible = mp== CPC.UI.ELeftPanelMode.ChannelList_TvRadio || mp== CPC.UI.ELeftPanelMode.ChannelList_History || mp==CPC.UI.ELeftPanelMode.ChannelList_Undelete || mp==CPC.UI.ELeftPanelMode.Menu || mp==CPC.UI.ELeftPanelMode.UpdatingStatus;
                    }
                    if (isPosible && MainUIManager.PanelsLayout.IsMouseInMenuPanel())
                    {
                        /**
                         * Перемещение внутри меню сбрасывало бы видимость. Остаемся прикованными к месту, как курсор.
                         */
                        isPosible = false;
                    }

                    if (isPosible)
                    {
                        // Resetting the clock first gives the next check a fresh delay, so the
                        // hide is not requested again every second.
                        OnKeyEvent(); //ложное срабатывание для старта таймера!
                        CPC.PlatformDepended.Sync.UIRun(() =>
                        {
                            // This lambda runs later on the UI thread. It uses the vm and n
                            // captured on this tick.
                            if (MainUIManager._m.IUIMainApi_IsSearchMode())
                            {
                                Managers.ChannelSearchManager.OnCloseByTimer();
                                // In search mode only the search is closed, and the menu gets a
                                // fresh delay before it can hide itself.
                                _LastEventTime = n;
                            }
                            else
                            {
                                _ = MainUIManager._m.IUIMainApi_VideoPanel_GetMode();
                                // Radio video modes keep the menu. The switch also needs a panel
                                // mode that is neither default nor None.
                                if ((vm != CPC.UI.EVideoPanelMode.RadioOnRight && vm != CPC.UI.EVideoPanelMode.RadioOnTop2) && (MainUIManager.LeftMenuPanelManager.LeftPanelMode != default(CPC.UI.ELeftPanelMode) && !CPC.UI.LeftPanelMode.IsNone(MainUIManager.LeftMenuPanelManager.LeftPanelMode)))
                                {
                                    MainUIManager._m.IUIMainApi_SwitchMode(CPC.UI.ELeftPanelMode.None, CPC.UI.EVideoPanelMode.Video2, new CPC.UI.MenuPanelInitParams(CPC.UI.AnimationManager.EEffect.Fade));
                                }
                            }
                        });
                    }
                }
            }
        }
    }
}
