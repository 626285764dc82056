/*
 * Tracks which left menu page is shown, the parameters it was opened with, and the page object
 * itself. SetMode2 is the single path for changing the mode. It decides between updating the open
 * page, hiding it and building a new one, then raises OnChangeMenuMode. Page creation and
 * animation are virtual hooks with empty bodies in this class. Key, back and channel-node queries
 * pass through to the current page and give false or null when no page exists. The constructor
 * subscribes to localization changes, and OnDestroy removes that subscription.
 */
using Helper = CPC;
using UIC.Managers;

namespace UIC.AppWindows
{
  public class LeftMenuPanelManager  
  {
    public AppWindow OwnerAppWindow;

    public delegate void ChangeMenuModeEventHandler(ELeftPanelMode mode);
    public event ChangeMenuModeEventHandler OnChangeMenuMode;

    protected ELeftPanelMode      _LeftPanelMode;
    private  MenuPanelInitParams  _LastMenuPanelInitParams;
    protected LeftMenuPages.UicBaseLeftPage _MenuPanel;
    
    protected UIElementModels.MyBundle _InstanceState;
    
    public EVideoPanelMode  g_FurureVideoModeInSetMenuMode;

    public OptionsElements.ChannelListOrMoviesMode MoviesMode;

    private ELeftPanelMode _PrevMenuPanelMode;

    public LeftMenuPanelManager(AppWindow wnd)
    {
      _LeftPanelMode = ELeftPanelMode.Unknow;
      OwnerAppWindow = wnd;

      MoviesMode = new OptionsElements.ChannelListOrMoviesMode(this);
      // Keeps the menu caption in step with the language; OnDestroy removes this handler.
      Loc.OnLocalizationChanged += new NoPCL.SimpleEventHandler(Loc_OnLocalizationChanged);
    }

    private void Loc_OnLocalizationChanged()
    {
      if (_MenuPanel != null)
      {
        SetMenuCaption(_MenuPanel.GetCaption());
      }
    }
    
    public void OnSaveInstanceState(UIElementModels.MyBundle state)
    {
      // Only the mode and the parameter object are handed over. The page then saves its own state
      // into the same bundle.
      SavedBundleMenuPanelInitParams.SaveInstanceState(state, this.LeftPanelMode, this.CurrentMenuPanelParam);
      if (_MenuPanel != null)
        _MenuPanel.OnSaveInstanceState(state);
    }

    public void OnRestoreInstanceState(UIElementModels.MyBundle state)
    {
       _InstanceState = state;
    }

    public ELeftPanelMode LeftPanelMode { get { return _LeftPanelMode; } }

    public MenuPanelInitParams CurrentMenuPanelParam { get { return _LastMenuPanelInitParams; } }

    public virtual void UpdateMenuPanelView()
    {
    }

    public bool SendSimpleCommand(EUICSimpleCommands cmd)
    {
      return _MenuPanel != null  &&  _MenuPanel.SendSimpleCommand(cmd);
    }

    /// <summary>
    /// Portrait always gives BottomPanel whatever Options.RightMenuMode says. Landscape gives
    /// LeftPanel or RightPanel depending on that option.
    /// </summary>
    protected AnimationManager.EDirection GetAnimationDirection()
    {
      if (OwnerAppWindow.DisplayState.IsPortrait)
      {
        if (! Options.RightMenuMode)
          return AnimationManager.EDirection.BottomPanel;
        return AnimationManager.EDirection.BottomPanel;
      }

      if (! Options.RightMenuMode)
        return AnimationManager.EDirection.LeftPanel;
      return AnimationManager.EDirection.RightPanel;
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
    
    /// <summary>
    /// The main window writes to its own caption model, if it has one. Any other window routes the
    /// caption through MultiAppWindow.
    /// </summary>
    public virtual void SetMenuCaption(string s)
    {
      if (OwnerAppWindow.ID == AppWindow.EID.Main)
      {
        if (OwnerAppWindow.LeftMenuPanelCaptionModel != null)
          OwnerAppWindow.LeftMenuPanelCaptionModel.SetCaption(s);
      }
      else
        MultiAppWindow.SetMenuCaption(OwnerAppWindow, s);
    }

    /// <summary>
    /// When the requested mode matches the current one and is not None or NoneButHiding, the open
    /// page only receives the new parameters, unless ForceLeftPanelReset is set. The method then
    /// returns false. Otherwise the page is rebuilt or hidden. The return value is true exactly
    /// when the mode differs from the previous one.
    /// </summary>
    public bool SetMode2(ELeftPanelMode mode, MenuPanelInitParams imps, bool fromTv2Tv, EVideoPanelMode vm)
    {
      bool videoModeChanged = false;
      if (mode == _LeftPanelMode  &&  ! UIC.AppWindows.LeftPanelMode.IsNone(mode))
      {
        if (imps == null  ||  ! imps.ForceLeftPanelReset)
        {
          if (_MenuPanel != null)
          {
            if (imps == null)
            {
              // Null parameters in that case leave the page unchanged.
              CPC.UILog.Log("Not params in UpdateUpdateParams");
            }
            else
            {
              _LastMenuPanelInitParams = imps;
              _MenuPanel.OnUpdateOfParameter(imps);
            }
          }
          return false;
        }
      }

      // Any list search is stopped before the panel changes.
      OwnerAppWindow.UIChListState.DoOnStopSearchMode(false);

      VOD.UicVodManager.OnLeftMenuMode(mode);

      videoModeChanged = _LeftPanelMode != mode;
      
      _LastMenuPanelInitParams = imps;

      _PrevMenuPanelMode = _LeftPanelMode;
      bool fade = false;
      // The show animations run only when a page appears over an empty panel during a fromTv2Tv
      // switch.
      bool requestShowNew = UIC.AppWindows.LeftPanelMode.IsNone(_LeftPanelMode)  &&  fromTv2Tv;
      _LeftPanelMode = mode;
      switch (mode)
      {
        case ELeftPanelMode.None:
        case ELeftPanelMode.NoneButHiding:
          requestShowNew = false;
          // _LeftPanelMode already holds the new mode here, so this takes the animated hide only
          // for None (not NoneButHiding), with fromTv2Tv and an existing page. Example:
          // ChannelList_TvRadio to None with fromTv2Tv true marks the previous mode NoneButHiding
          // and animates. Every other case replaces the page with the None panel at once.
          if (fromTv2Tv  &&  _MenuPanel != null  &&  _LeftPanelMode != ELeftPanelMode.NoneButHiding)
          {
            _PrevMenuPanelMode = ELeftPanelMode.NoneButHiding;
            DoHideWithAnimation(imps);
          }
          else
            CreateAndSetPanel(ELeftPanelMode.None, null);
         break;
       default:
         if (requestShowNew)
         {       
           DoAnimationBeforeShow(fade);
         }
         CreateAndSetPanel(mode, imps);
        break;
      }
      // When no animation ran, the page is told directly that showing has finished.
      if (requestShowNew)
      {       
        DoAnimationAfterShow(fade);
      }
      else
      {
        if (_MenuPanel != null)
          _MenuPanel.OnAfterShowAnimation();
      }

      if (OnChangeMenuMode != null)
        OnChangeMenuMode(_LeftPanelMode);
 
      return videoModeChanged;
    }
    
    protected virtual void CreateAndSetPanel(ELeftPanelMode mode, MenuPanelInitParams imps)
    {
    }

    protected virtual void DoSetMenuPanel(LeftMenuPages.UicBaseLeftPage panel)
    {
    }

    public void OnResume()
    {
    }

    public virtual void AfterRefreshChannelList()
    {
    }

    public virtual void OnDestroy()
    {
      Loc.OnLocalizationChanged -= new NoPCL.SimpleEventHandler(Loc_OnLocalizationChanged);
      if (_MenuPanel != null)
        _MenuPanel.OnDestroy();
      _MenuPanel = null; 
    }
  
    /// <summary>
    /// Resetting to Unknow after None makes the next SetMode2 with any non-None mode take the full
    /// rebuild path.
    /// </summary>
    public void OnReset()
    {
      SetMode2(ELeftPanelMode.None, new MenuPanelInitParams(), false, EVideoPanelMode.NoneNone);
      _LeftPanelMode = ELeftPanelMode.Unknow;
    }

    /// <summary>
    /// Returns to the previous history entry and attaches the result to its parameters; an empty
    /// history does nothing. The saved video layout is restored only if the current one is NoneExt2
    /// and the saved one is not. Otherwise NoChange is passed.
    /// </summary>
    public void ApplyMenuPanelResult(MenuPanelResult mr)
    {
      MenuHistory.Item item = OwnerAppWindow.MenuHistory.PopPrevState(OwnerAppWindow);
      if (item != null)
      {
        MenuPanelInitParams imps = item.MenuPanelInitParams;
        if (imps != null)
          imps.Result = mr;
        EVideoPanelMode mode = EVideoPanelMode.NoChange;

        if (OwnerAppWindow.IUIMainApi_VideoPanel_GetMode() == EVideoPanelMode.NoneExt2)
        {
          if (item.VideoPanelMode != EVideoPanelMode.NoneExt2)
            mode = item.VideoPanelMode;
        }
        
        OwnerAppWindow.IUIMainApi_SwitchMode(item.MenuPanelMode, mode, imps);
      }
    }
    
    
    public bool OnMenuButton()
    {
      if (_MenuPanel == null)
        return false;
      return _MenuPanel.OnMenuButton();
    }

    public bool IsReservThisKey(Actions.MyKeycode key)
    {
      if (_MenuPanel == null)
        return false;
      return _MenuPanel.IsReservThisKey(key);
    }

    public ChList.Node GetCurrentNodeIfChannelList()
    {
      if (_MenuPanel == null)
        return null;
      return _MenuPanel.GetCurrentNodeIfChannelList();
    }

    public void UpdateNodeIfChannelList(ChList.Node node)
    {
      if (_MenuPanel != null)
        _MenuPanel.UpdateNodeIfChannelList(node);
    }

    public bool OnBackPressed(EMenuPanelDialogButton btn, bool isHardwareKey)
    {
      if (_MenuPanel != null  &&  _MenuPanel.OnBackPressed(btn, isHardwareKey))
        return true;

      return false;
    }

    private void nu()
    {
      CreateAndSetPanel(ELeftPanelMode.None, null);
    }
  }
}
