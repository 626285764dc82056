/*
 * Defines the base for dialog panels shown in an app window, which hold a list of UI element
 * models and pass lifecycle events on to each of them. The constructor subscribes to localization
 * and skin change events, and BeforeDestroy removes those subscriptions, so the two are expected
 * to run as a pair. DoSelfOK runs ApplyOptions, which asks every model to apply its changes and
 * merges their results. It then either offers an app restart, refreshes the playing channel, or
 * decides whether the panel may close. The static helpers classify left-side modes for layout,
 * focus and back-button handling.
 */
using CPC;
using CPC.Customization;
using CPC.Engines;
using CPC.Engines.Settings;
using static CPC.PlatformDepended;
using VOD;
using ChList;
using NoPCL;
using Providers;
using ProvidersEngine;
using System;
using System.Collections.Generic;
using UIC.AppWindows;
using UIC.Helpers;
using UIC.LeftSide;
using UIC.Managers;
using UIC.MenuModels;
using UIC.MultiChannel;
using UIC.PlatformDepended;
using UIC.UIElementModels;

namespace UIC.DialogPanels
{
  public class BaseDlgPanel
  {
    /// <summary>
    /// Shared holder for the panel's state bundle, view creator and owner window, which the panel's
    /// properties read through on each access.
    /// </summary>
    public class ContextParams
    {
      public UIElementModelsViewCreator Creator;
      public AppWindow OwnerAppWindow;
      /// <summary>
      /// The panel's OnSaveInstanceState replaces this bundle, so the panel's State property always
      /// returns the latest one saved.
      /// </summary>
      public MyBundle State = null;
      public bool bRightOptionsMode = false;

      public ContextParams(MyBundle s, UIElementModelsViewCreator creator, AppWindow w)
      {
        State = s;
        Creator = creator;
        OwnerAppWindow = w;
      }
    }

    protected ContextParams _ContextParams;

    public MyBundle State { get { return _ContextParams.State; } }
    public AppWindow OwnerAppWindow { get { return _ContextParams.OwnerAppWindow; } }
    public UIElementModelsViewCreator Creator { get { return _ContextParams.Creator; } }
    public bool bRightOptionsMode { get { return _ContextParams.bRightOptionsMode; } }

    public List<UIElementBaseModel> List = new List<UIElementBaseModel>();

    public SimpleEventHandler OnCaptionChanged; 

    public bool bAfterCreateLeftPanelCalled = false;

    public ButtonModel _SpecialCustomButton = null;

    public static string NO_OK_BUTTON = "NO_OK_BUTTON";

    /// <summary>
    /// The context must be stored first because the OwnerAppWindow property reads it when the skin
    /// handler is attached.
    /// </summary>
    public BaseDlgPanel(ContextParams cp)
    {
      _ContextParams = cp;
      Loc.OnLocalizationChanged += OnChangeLocalization;
      OwnerAppWindow.OnSkinChange += OnSkinChanged;
    }

    private void OnSkinChanged()
    {
      foreach (var mod in List)
        mod.OnSkinChanged();
    }

    public void OnChangeLocalization()
    {
       foreach (var mod in List)
         mod.OnChangeLocalization();
    }

    /// <summary>
    /// The incoming bundle is stored before the loop so that each model writes into the new bundle
    /// and not the previous one.
    /// </summary>
    public virtual void OnSaveInstanceState(MyBundle v)
    {
      _ContextParams.State = v;

      foreach ( var mod in List )
        mod.OnSaveInstanceState(State);
    }

    public virtual String GetCaption()
    {
      return "";
    }

    public virtual String GetOKButtonCaptionOrNull()
    {
      return null;
    }

    public virtual String GetCancelCaption()
    {
      return Loc.g.GetString("Button_Cancel");
    }

    public virtual String GetCustomButtonCaptionOrNull()
    {
      return null;
    }

    public virtual String GetSecondCustomButtonCaptionOrNull()
    {
      return null;
    }

    public virtual bool IsNeedButtons()
    {
      return true;
    }

    public virtual bool IsNoSleep()
    {
      return false;
    }

    public virtual void SwitchSimpleMode( bool simple )
    {
    }

    public virtual void UpdateSettingsOnUI( AllSettings s)
    {
    }

    public virtual void SwitchToThisPage()
    {
    }

    /// <summary>
    /// Results are merged with bitwise OR, so the combined value can carry several outcomes. The
    /// first Error returns at once, and models after it in the list are not asked to apply.
    /// </summary>
    public virtual EApplyDialogResult ApplyOptions()
    {
      EApplyDialogResult general = EApplyDialogResult.NoChanged;

      foreach ( var mod in List )
      {
        EApplyDialogResult rez = mod.OnOK();
        if (rez == EApplyDialogResult.Error)
          return rez;

        general = rez|general;
      }
      return general;
    }

    public virtual bool IsLeftButtonToBack()
    {
      return true;
    }

    public virtual bool IsCancelBackButton()
    {
      return false;
    }

    public virtual object GetViewObjectForListMode()
    {
      return null;
    }

    public virtual bool IsCustomFocusElement()
    {
      return false;
    }

    /// <summary>
    /// Every model is told to cancel, but the method still returns false.
    /// </summary>
    public virtual bool OnCancel()
    {
      foreach (var mod in List)
        mod.OnCancel();

      return false;
    }

    public virtual bool DoCustomButton()
    {
      return false;
    }

    public virtual bool DoSecondCustomButton()
    {
      return false;
    }

    public enum EResult
    {
      Normal,
      NoClose
    }

    /// <summary>
    /// Results ranking at or above NeedRestartApp only show a confirmation whose action restarts
    /// the app. The panel stays open, and the channel-refresh branch is skipped.
    /// </summary>
    public virtual EResult DoSelfOK( bool isHardwareKey )
    {
      EApplyDialogResult v = ApplyOptions();
      
      if ( v >= EApplyDialogResult.NeedRestartApp )
      {
        // The localized message contains the literal "ProgTV", which is swapped for the
        // customization's app name.
        String s = Loc.g.GetString("Result_Your_must_restart").Replace( "ProgTV", CPC.Customization.Manager.OriginalAppName );
        
        ShortFunctions.MessageBox_Dlg( Loc.g.GetString("Caption_Confirmation"),
          s,
          () => CPC.PlatformDepended.Application.RestartApp(), OwnerAppWindow );

        return EResult.NoClose;
      }
      else
      {
        // A channel refresh is attempted only when playback is running. Without playback, the
        // restart-channel result just passes through to the close decision.
        if (v >= EApplyDialogResult.NeedResrtartChannel && CPC.Engines.Main.IsAnyPlayback())
        {
          if ( ProgTVMultiChannelManager.bNeedSkipSwitchMode )
            PlaybackChannelTypeDetector.bSkipSwitchMode = true;
          ShortFunctions.RefreshChannelAfterUpdateSettings();
          PlaybackChannelTypeDetector.bSkipSwitchMode = false;

          // When switch-mode is being skipped, the result is reset to NoChanged after the refresh,
          // and that value then decides whether the panel closes.
          if ( ProgTVMultiChannelManager.bNeedSkipSwitchMode )
            v= EApplyDialogResult.NoChanged;
        }

        // The panel closes only when the final value ranks above Error in the enum's order.
        if ( v > EApplyDialogResult.Error )
          return EResult.Normal;
        else
          return EResult.NoClose;   //если что-то пошло не так - дистройся не будем
      }
    }

    //Если не обработано, возвращается false
    public virtual bool SendSimpleCommand(EUICSimpleCommands cmd, UICSimpleCommandsArgs args)
    {
      return false;
    }

    public virtual void OnUpdateOfParameter( DlgPanelInitParams imps )
    {
    }

    public virtual void AfterCreateLeftPanel()
    {
    }

    public virtual void AfterFinishAnimation()
    {
    }

    /// <summary>
    /// Removes the handlers added in the constructor. Until this runs, both events keep invoking
    /// this panel.
    /// </summary>
    public virtual void BeforeDestroy()
    {
      Loc.OnLocalizationChanged -= OnChangeLocalization;
      OwnerAppWindow.OnSkinChange -= OnSkinChanged;
    }

    public virtual bool OnMenuButton( MenuEventParams menuEventParams, ref MenuListResult result )
    {
      return false;
    }

    public virtual ChList.Node GetCurrentNodeIfChannelList()
    {
      return null;
    }

    public virtual void UpdateNodeIfChannelList(ChList.Node node)
    {
    }

    /// <summary>
    /// Any channel-list mode counts, plus the EPG list and channel search modes.
    /// </summary>
    public static bool IsListModeDialog( ELeftSideMode mode )
    {
      if (LeftSideMode.IsChannelList(mode))
        return true;

      switch (mode)
      {
        case ELeftSideMode.LeftMenuEpgList:
        case ELeftSideMode.ChannelSearching:
          return true;

      }

      return false;
    }

    /// <summary>
    /// List modes and VOD fill their parent, and every other mode does not.
    /// </summary>
    public static bool IsNeedFillToParent( ELeftSideMode mode )
    {
      if (IsListModeDialog(mode))
        return true;
      
      return mode == ELeftSideMode.VOD;
    }

    public static bool IsNeedFocusAfterCreate(AppWindow w)
    {
      return !w.ChannelListState.bEpgMode && !w.AppWindowSearchManager.IsSearchModeVisible();
    }

    /// <summary>
    /// For WaitingUpdateOfList, the customization flag decides whether the back button is hidden.
    /// WaitingSavingData always hides it.
    /// </summary>
    public static bool IsHideBackButton(ELeftSideMode mode)
    {
      switch (mode)
      {
        case ELeftSideMode.WaitingUpdateOfList:
          return CPC.Customization.Manager.Current.GetDefault_BoolValue(BaseCustom.EBool.NoExitFromWaitingOfChannelListUpdatePage);
        case ELeftSideMode.WaitingSavingData:
          return true;
      }

      
      return false;
    }

    public virtual bool IsTextBoxPresent()
    {
      return false;
    }

  }
}
