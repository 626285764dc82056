/*
 * Tracks which left menu mode is active and owns the page shown for it, while subclasses supply
 * page creation and animations. SetMode2 is the central switch: it stops search mode, updates the
 * mode and parameters, builds or hides the page, then notifies the caption model and listeners.
 * Back handling asks the page first, then pops MenuHistory and switches to the popped state on the
 * UI thread. Instance state is saved as mode plus parameters and restored through SetMode2.
 */
using CPC.Engines;
using UIC.UIElemetModels;
using UIC.Actions;
using CPC.UI;
using UIC.OptionsElements;
using CPC.PlatformDepended;

namespace UIC.UIManager;

public class LeftMenuPanelManager
{
    public delegate void ChangeMenuModeEventHandler(ELeftPanelMode mode);
    public event ChangeMenuModeEventHandler OnChangeMenuMode;

    /// <summary>
    /// Starts as Unknow, which OnReset also restores, so the next SetMode2 with a real mode never
    /// takes the same-mode shortcut.
    /// </summary>
    protected ELeftPanelMode _LeftPanelMode=ELeftPanelMode.Unknow;
    private ELeftPanelMode _PrevMenuPanelMode;

    //don't deallocated on setmode
    private MenuPanelInitParams _LastMenuPanelInitParams;

    protected bool _bDebug;


    /// <summary>
    /// The current page, or null. Every forwarding method checks it.
    /// </summary>
    protected BaseLeftPage _MenuPanel;

    /// <summary>
    /// Non-null only during OnRestoreInstanceState, so pages built by SetMode2 at that point can
    /// read the bundle.
    /// </summary>
    protected UIC.UIElemetModels.MyBundle _InstanceState = null;
    public EVideoPanelMode g_FurureVideoModeInSetMenuMode; //If set mode widt to thid videomode

    public LeftMenuPanelManager()
    {
        // MoviesMode receives a reference back to this manager.
        MoviesMode = new ChannelListOrMoviesMode(this);

    }
    // ---------------  State ---------------

    public void OnSaveInstanceState(MyBundle state)
    {
        // Mode and parameters go into the bundle first, then the page adds its own data to the
        // same bundle.
        SavedBundleMenuPanelInitParams.SaveInstanceState(state, LeftPanelMode, CurrentMenuPanelParam);
        if (_MenuPanel != null)
        {
            _MenuPanel.OnSaveInstanceState(state);
        }
    }

    public void OnRestoreInstanceState(MyBundle state)
    {
        _InstanceState = state; // Необходимо для последующего восстановления других объектов
        MenuPanelInitParams imps = new MenuPanelInitParams();
        ELeftPanelMode mode = SavedBundleMenuPanelInitParams.RestoreInstanceState(state, ref imps);
        // isTV is false, so restoring never runs the video animations.
        SetMode2(mode, imps, false);
        _InstanceState = null;
    }

    public ELeftPanelMode LeftPanelMode => _LeftPanelMode;

    public MenuPanelInitParams CurrentMenuPanelParam => _LastMenuPanelInitParams;
    public bool IsMainMenuNow()
    {
        if (_MenuPanel is null)
        {
            return false;
        }

        // When the channel list is the root of the history, the channel list counts as the main
        // menu.
        if (CPC.UI.MenuHistory.Item.IsChannelListInRoot())
        {
            return LeftPanelMode == CPC.UI.ELeftPanelMode.ChannelList_TvRadio;
        }

        return _LeftPanelMode == CPC.UI.ELeftPanelMode.Menu && _LastMenuPanelInitParams is not null && _LastMenuPanelInitParams.MenuMode == CPC.UI.EMenuMode.MainMenu;
    }

    public UIC.OptionsElements.ChannelListOrMoviesMode MoviesMode = null;
    public virtual void UpdateMenuPanelView()
    {
    }
    public bool SendMenuPanelCommand(EMenuPanelCommands cmd)
    {
        return (_MenuPanel is not null) && _MenuPanel.SendMenuPanelCommand(cmd);
    }

    /// <summary>
    /// Portrait always gives BottomPanel whatever RightMenuMode is. Landscape gives RightPanel or
    /// LeftPanel according to RightMenuMode.
    /// </summary>
    protected AnimationManager.EDirection GetAnimationDirection()
    {
        if (DisplayState.IsPortret)
        {
            if (Options.RightMenuMode)
            {
                return AnimationManager.EDirection.BottomPanel;
            }
            return AnimationManager.EDirection.BottomPanel;
        }

        if (Options.RightMenuMode)
        {
            return AnimationManager.EDirection.RightPanel;
        }

        return AnimationManager.EDirection.LeftPanel;
    }

    protected virtual void DoHideWithAnimation(MenuPanelInitParams imps)
    {
    }
    protected virtual void DoAnimationBeforeShow(bool fade)
    {
    }
    protected virtual void DoAnimationAfterShow(bool fade)
    {
    }

    public void SetMode2(ELeftPanelMode mode, MenuPanelInitParams imps, bool isTV)
    {
        // Same-mode shortcut: when the mode is unchanged, not a None mode and not forced, the page
        // only receives the new parameters. Null parameters are only logged.
        if (mode == _LeftPanelMode && !CPC.UI.LeftPanelMode.IsNone(mode) && (imps is null || !imps.ForceLeftPanelReset))
        {
            if (_MenuPanel is not null)
            {
                if (imps is null)
                {
                    CPC.UILog.Log("Not params in UpdateUpdateParams");
                    return;
                }
                _LastMenuPanelInitParams = imps;
                _MenuPanel.OnUpdateOfParameter(imps);
                return;
            }
            return;
        }

        // Search mode is stopped before any real mode change.
        CPC.UI.UIChList.State.DoOnStopSearchMode(false);

        _LastMenuPanelInitParams = imps;
        _PrevMenuPanelMode = _LeftPanelMode;
        bool fade = false;
        // Animation is used only when coming from a None mode with isTV. For example, None to Menu
        // with isTV true runs the before-show and after-show animations.
        bool VideModeChangeAnimationNow = CPC.UI.LeftPanelMode.IsNone(_LeftPanelMode) && isTV;
        // Assigned before the switch, so the NoneButHiding check below tests the new mode: an
        // animated hide happens only for None, with isTV and an existing page.
        _LeftPanelMode = mode;

        if (MainUIManager.LeftMenuPanelCaptionModel2 is not null)
        {
            MainUIManager.LeftMenuPanelCaptionModel2.BeforeUpdate();
        }
        switch (mode)
        {
            case CPC.UI.ELeftPanelMode.None:
            case CPC.UI.ELeftPanelMode.NoneButHiding:
                VideModeChangeAnimationNow = false;
                if (isTV && _MenuPanel is not null && _LeftPanelMode != CPC.UI.ELeftPanelMode.NoneButHiding)
                {
                    //в фоновом режиме видимо надо сохранить состояние не выполняя анимацию, чтобы потом применить ApplyMenuPanelResult
                    _PrevMenuPanelMode = CPC.UI.ELeftPanelMode.NoneButHiding;
                    DoHideWithAnimation(imps);
                }
                else
                {
                    // Otherwise the None page is set directly, without parameters.
                    CreateAndSetPanel(ELeftPanelMode.None, null);
                }
                break;
            default:
                if (VideModeChangeAnimationNow)
                {
                    DoAnimationBeforeShow(fade);
                }

                CreateAndSetPanel(mode, imps);
                break;
        }

        if (VideModeChangeAnimationNow)
        {
            DoAnimationAfterShow(fade);
        }
        else
        {
            // Without the video animation, the page is told at once that showing has finished.
            if (_MenuPanel is not null)
            {
                _MenuPanel.OnAfterShowAnimation();
            }
        }
        if (MainUIManager.LeftMenuPanelCaptionModel2 is not null)
        {
            // Passes true (visible) for every mode except None and NoneButHiding.
            MainUIManager.LeftMenuPanelCaptionModel2.ComitUpdate(mode != CPC.UI.ELeftPanelMode.None && mode != CPC.UI.ELeftPanelMode.NoneButHiding);
            MainUIManager.LeftMenuPanelCaptionModel2.UpdateState2(mode, MainUIManager._m.IUIMainApi_VideoPanel_GetMode());
        }
        if (OnChangeMenuMode is not null)
        {
            // Listeners get the new mode only after the page and caption are updated.
            OnChangeMenuMode(_LeftPanelMode);
        }
    }

    protected virtual void CreateAndSetPanel(ELeftPanelMode mode, MenuPanelInitParams imps)
    {

    }

    protected virtual void DoSetMenuPanel(BaseLeftPage panel)
    {
    }

    public void OnResume()
    {
    }

    public void OnVideoPanelChanged(EVideoPanelMode mode, ChList.Node node)
    {

        if (_MenuPanel is not null)
        {
            _MenuPanel.OnVideoPanelChanged(mode, node);
        }
    }
    public virtual void SetMenuCaption(string s)
    {
    }
    public virtual void AfterRefreshChannelList()
    {
    }

    public virtual void OnDestroy()
    {
        if (_MenuPanel is not null)
        {
            _MenuPanel.OnDestroy();
        }

        // The page reference is dropped even if no page existed.
        _MenuPanel = null;
    }

    public void OnReset()
    {
        // After switching to None, the mode is reset to Unknow so the next SetMode2 rebuilds
        // fully.
        SetMode2(ELeftPanelMode.None, null, false);
        _LeftPanelMode = ELeftPanelMode.Unknow;
    }

    public void ApplyMenuPanelResult(MenuPanelResult mr)
    {
        // Returns to the previous history state with mr attached to its parameters. Its video mode
        // is restored only when the current video mode is NoneExt and the saved one differs;
        // otherwise NoChange is used.
        var x = CPC.UI.MenuHistory.PopPrevState();
        if (x is not null)
        {
            MenuPanelInitParams imps = x.MenuPanelInitParams;
            if (imps is not null)
            {
                imps.Result = mr;
            }
            EVideoPanelMode pvm = EVideoPanelMode.NoChange;
            if (MainUIManager._m.IUIMainApi_VideoPanel_GetMode() == EVideoPanelMode.NoneExt && x.VideoPanelMode != EVideoPanelMode.NoneExt)
            {
                pvm = x.VideoPanelMode;
            }
            MainUIManager._m.IUIMainApi_SwitchMode(x.MenuPanelMode, pvm, imps);
        }
    }

    public bool OnMenuButton()
    {
        if (_MenuPanel is null)
        {
            return false;
        }

        return _MenuPanel.OnMenuButton();
    }
    public bool IsReservThisKey(MyKeycode key)
    {
        if (_MenuPanel is null)
        {
            return false;
        }

        return _MenuPanel.IsReservThisKey(key);
    }
    public ChList.Node GetCurrentNodeIfChannelList()
    {
        if (_MenuPanel is null)
        {
            return null;
        }

        return _MenuPanel.GetCurrentNodeIfChannelList();
    }
    public void UpdateNodeIfChannelList(ChList.Node node)
    {
        if (_MenuPanel is not null)
        {
            _MenuPanel.UpdateNodeIfChannelList(node);
        }
    }

    public bool OnBackPressed(EMenuPanelDialogButton btn, bool isHardwareKey)
    {
        if (_MenuPanel is not null)
        {
            // The page gets the first chance to consume back.
            if (_MenuPanel.OnBackPressed(btn, isHardwareKey))
            {
                return true;
            }
        }

        var prev = CPC.UI.MenuHistory.PopPrevState();
        if (prev is not null)
        {
            var currentMenuMode = MainUIManager._m.IUIMainApi_GetMenuMode();
            var currentVideoMode = MainUIManager._m.IUIMainApi_VideoPanel_GetMode();

            CPC.Customization.Manager.Current.OnBackPressed(prev, currentVideoMode, currentMenuMode);

            // At the history root while the main menu is showing, false is returned so the caller
            // handles back itself.
            if (prev.IsRoot() && IsMainMenuNow())
            {
                return false;
            }
            var curModeVp = prev.VideoPanelMode;
            // Leaving VOD toward Video2 goes to the main menu with video mode NoneNone instead.
            if (currentMenuMode == CPC.UI.ELeftPanelMode.VOD && curModeVp == CPC.UI.EVideoPanelMode.Video2)
            {
                curModeVp = CPC.UI.EVideoPanelMode.NoneNone;

                prev.MenuPanelMode = CPC.UI.ELeftPanelMode.Menu;
                prev.MenuPanelInitParams = new CPC.UI.MenuPanelInitParams(CPC.UI.EMenuMode.MainMenu);
            }
            else
            {
                if (currentMenuMode == CPC.UI.ELeftPanelMode.Options_Controls || currentMenuMode == CPC.UI.ELeftPanelMode.Options_Player ||
                    currentMenuMode == CPC.UI.ELeftPanelMode.Options_Codecs || currentMenuMode == CPC.UI.ELeftPanelMode.Options_Timeshift || currentMenuMode == CPC.UI
                    .ELeftPanelMode.Options_Record || currentMenuMode == CPC.UI.ELeftPanelMode.Options_UI || currentMenuMode == CPC.UI.ELeftPanelMode
                    .Options_ChannelList || currentMenuMode == CPC.UI.ELeftPanelMode.Options_VideoGeo || currentMenuMode == CPC.UI.ELeftPanelMode
                    .Options_AudioParams || currentMenuMode == CPC.UI.ELeftPanelMode.ExportImport || currentMenuMode == CPC.UI.ELeftPanelMode.Options_Debug || currentMenuMode == CPC.UI.ELeftPanelMode.Options_Debug_MediaCodecs)
                {
                    // OK on an options page resumes a stored playback that is not running and
                    // returns true without the history switch. Otherwise the video mode becomes
                    // NoneExt.
                    if (btn == EMenuPanelDialogButton.OK)
                    {
                        SetChannelParams sp = CurrentChannelStore.GetCurrentPlaybackParams();
                        if (!Main.IsAnyPlayback() && sp is not null && sp.IsPlayback)
                        {
                            MainUIManager._m.IUIMainApi_SwitchMode(CPC.UI.ELeftPanelMode.None, CPC.UI.EVideoPanelMode.NoneExt, new CPC.UI.MenuPanelInitParams());
                            sp.bForceShowChannelInfo = true;
                            Main.SetCurrentChannel(sp);
                            return true;
                        }
                        else
                        {
                            curModeVp = CPC.UI.EVideoPanelMode.NoneExt;
                        }
                    }
                    else
                    {
                        curModeVp = CPC.UI.EVideoPanelMode.NoneExt;
                    }
                }
                // The video mode is left unchanged when it already matches playback. For example,
                // playback running with target NoneExt gives NoChange, and so does playback
                // stopped with target Video2.
                if ((curModeVp == CPC.UI.EVideoPanelMode.Video2 || curModeVp == CPC.UI.EVideoPanelMode.RadioOnRight || curModeVp == CPC.UI
                    .EVideoPanelMode.RadioOnTop2 || curModeVp == CPC.UI.EVideoPanelMode.NoneNone || curModeVp == CPC.UI.EVideoPanelMode.NoneExt) && 
                    PlaybackPanelManager._m.IsPlayback == (curModeVp == CPC.UI.EVideoPanelMode.NoneNone || curModeVp == CPC.UI
                    .EVideoPanelMode.NoneExt))
                {
                    curModeVp = CPC.UI.EVideoPanelMode.NoChange;
                }
            }

            // The switch is queued on the UI thread and true is returned immediately.
            Sync.AsyncUIRun(() => { MainUIManager._m.IUIMainApi_SwitchMode(prev.MenuPanelMode, curModeVp, prev.MenuPanelInitParams); });

            return true;
        }

        return false;
    }

    private void gu()
    {
        CreateAndSetPanel(CPC.UI.ELeftPanelMode.None, null);
    }
}
