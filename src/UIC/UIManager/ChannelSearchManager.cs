/*
 * Drives the search text panel for the channel list and for VOD pages. Every mode change goes
 * through SwitchSearchModeView. That includes key presses, the search action, the back key, text
 * set from outside and the list's stop event. It updates the panel, the number-key helper, the
 * virtual keyboard and the channel filter together. SourceMode decides whether typed text filters
 * channels or goes to the registered VOD page model. In channel-number mode a NoPCL timer waits
 * for a pause in typing and then opens the first matching item. After OnDestroy the panel is null,
 * and the null-checking entry points do nothing.
 */
using System;
using UIC.UIElemetModels;
using NoPCL;
using UIC.Actions;
using UIC.Helpers;
using UIC.Managers;
using UIC.VODUi;
using CPC;
using CPC.UI;
using UIC.UIManager;
using ChList;

namespace UIC.UIManager
{
  public class ChannelSearchManager: ISearchTextPanelOwner
  {
    protected SearchTextPanelModel _SearchTextPanel;
    private RcNumberTextBoxHelper _RcNumberTextBoxHelper;

    public enum ESearchSource
    {
      Channels, VodFilter, VodOnlineRequest
    }

    public enum ESearchMode
    {
      /// <summary>
      /// Disabled means no search. RcChannelNumbers matches digits against channel numbers.
      /// RcCharsByNumbers makes the helper turn number keys into characters. NormalChars is free
      /// text, and Voice fills the panel from speech.
      /// </summary>
      Disabled, RcChannelNumbers, RcCharsByNumbers, NormalChars, Voice
    }

    protected ESearchMode _SearchMode;

    public ESearchSource SourceMode
    {
      get
      {
        // A registered VOD page moves the source away from channels. The current VOD source's
        // flags then pick the source: with the Search bit set it is VodOnlineRequest, otherwise
        // VodFilter.
        if (UICVodLeftMenuPageModel.g_VodLeftMenuPageModelForSearch != null)
        {
          if ((((int)UICVodLeftMenuPageModel.g_VodUiPageManager.CurrentSource.IVodSource_VodSourceFlags() & (int)EVodSourceflags.Search) == (int)EVodSourceflags.Search))
            return ESearchSource.VodOnlineRequest;
          return ESearchSource.VodFilter;
        }
        return ESearchSource.Channels;
      }
    }

    #region SearchTextPanel

    public ChannelSearchManager(SearchTextPanelModel searchtextpanel)
    {
      _SearchTextPanel = searchtextpanel;
      _SearchTextPanel.SetOwner(this);
      // This runs before _RcNumberTextBoxHelper exists. It is harmless only because _SearchMode
      // starts as Disabled, the enum's zero value, so the call takes the same-mode early return
      // and never touches the helper.
      SwitchSearchModeView(ESearchMode.Disabled, MyKeycode.Unknown);
      _RcNumberTextBoxHelper = new RcNumberTextBoxHelper();
      // The matching removal in OnDestroy builds a new delegate over the same method. C# delegate
      // removal matches it by target and method, so the subscription is really dropped.
      UIChList.State.OnStopSearchMode += new UIChList.State.StopSearchModeHandler(State_OnStopSearchMode);
    }

    /// <summary>
    /// кнопка старт работает поиск во время VOD запроса
    /// </summary>
    public bool IsForceRequestSearchButton()
    {
      return SourceMode == ESearchSource.VodOnlineRequest;
    }

    public bool IsSeachModeVisible()
    {
      // True only while a mode is active and the left panel is open in some mode.
      return (_SearchMode != ESearchMode.Disabled  &&  MainUIManager.LeftMenuPanelManager.LeftPanelMode != ELeftPanelMode.None);
    }

    public virtual bool IsNeedSearchOptionsButton()
    {
      return false;
    }

    public virtual void OnClosePanel()
    {
    }

    public virtual void OnDestroy()
    {
      UIChList.State.OnStopSearchMode -= new UIChList.State.StopSearchModeHandler(State_OnStopSearchMode);
      _SearchMode = ESearchMode.Disabled;
      // From here on, SwitchSearchModeView, GetText, SetText and OnSearchButton see a null panel
      // and return without effect.
      _SearchTextPanel = null;
      _RcNumberTextBoxHelper.OnDestroy();
    }


    public void OnCloseByTimer()
    {
      // Sends the open-by-mask command only while a search mode is active; otherwise a timed close
      // does nothing here.
      if (_SearchMode != ESearchMode.Disabled)
        MainUIManager._m.IUIMainApi_SendMenuPanelCommand(EMenuPanelCommands.OpenStrictByMaskOrFirstItem);
    }

    private void State_OnStopSearchMode()
    {
      SwitchSearchModeView(ESearchMode.Disabled, MyKeycode.Unknown);
    }

    /// <summary>
    /// Обработка смены режима отображения поиска
    /// </summary>
    /// <param name="mode"></param>
    /// <param name="key"></param>
    public virtual void SwitchSearchModeView(ESearchMode mode, MyKeycode key)
    {
      if (_SearchTextPanel == null)
        return;
      // Same mode again: a digit or letter key replaces the whole text with that one character and
      // keeps the cursor at the end. Either way the panel gets focus. Disabled to Disabled does
      // nothing.
      if (_SearchMode == mode)
      {
        if (_SearchMode != ESearchMode.Disabled)
        {

          if ((key >= MyKeycode.Num0 && key <= MyKeycode.Num9)
                    || (key >= MyKeycode.A && key <= MyKeycode.Z))
          {
            string c = MyKeycodes.KeyCode2Char(key);
            _SearchTextPanel.Text = c;
            _SearchTextPanel.ResetSelectionAndCursorToEnd();
          }
          _SearchTextPanel.DoRequestFocus();
        }
        return;
      }

      // The new mode is stored before the dependent updates below, because the helper flags, the
      // panel state and the filter call all read _SearchMode.
      _SearchMode = mode;


      if (InputTypeManager.IsNotNeedVirtualKeyboardForCurrentMode())
        _SearchTextPanel.SetNotShowVirtualKeyboard(true);

      _RcNumberTextBoxHelper.EnableCharByNumberMode(_SearchMode == ESearchMode.RcCharsByNumbers);
      _SearchTextPanel.EnableSearchMode(_SearchMode != ESearchMode.Disabled);
      if (_SearchMode == ESearchMode.Voice)
      {
        VoiceManager.RequestVoiceToText(_SearchTextPanel);
      }
      // The text is cleared on every real mode change. For any active mode except
      // RcCharsByNumbers, the next step seeds it with the pressed key's character. In
      // RcCharsByNumbers the key goes to the helper at the EnableSearchMode call instead.
      if (_SearchTextPanel != null)
        _SearchTextPanel.Text = "";
      if (_SearchMode != ESearchMode.Disabled)
      {
        if (_SearchTextPanel != null  &&  _SearchMode != ESearchMode.RcCharsByNumbers)
        {
          string c = MyKeycodes.KeyCode2Char(key);
          if (_SearchTextPanel.Text != c)
          {
            _SearchTextPanel.Text = c;
            _SearchTextPanel.ResetSelectionAndCursorToEnd();
          }
        }
      }
      else
      {
        // Switching to Disabled hides the keyboard.
        if (_SearchTextPanel != null)
          _SearchTextPanel.HideKeyboard();
      }
      
          
      // Number keys pick characters only in RcCharsByNumbers. Even then this is turned off while
      // the video panel shows radio on the right or RadioOnTop2.
      bool bSelKeyIsWork = _SearchMode == ESearchMode.RcCharsByNumbers;
      if (bSelKeyIsWork)
      {
        EVideoPanelMode nnn = MainUIManager._m.IUIMainApi_VideoPanel_GetMode();
        if (nnn == EVideoPanelMode.RadioOnRight || nnn == EVideoPanelMode.RadioOnTop2)
          bSelKeyIsWork = false;
      }

      _RcNumberTextBoxHelper.EnableSearchMode(bSelKeyIsWork, _SearchTextPanel, key);

      if (_SearchMode != ESearchMode.Disabled)
      {
        _SearchTextPanel.DoRequestFocus();
      }
      bool activeSearchTimer;
      // The list filter gets the text while a mode is active, or null to clear it. The flag tells
      // it to match channel numbers. If it reports true through activeSearchTimer, the auto-open
      // timer is armed.
      UIChList.State.OnSearchOrNull(_SearchMode != ESearchMode.Disabled ? _SearchTextPanel.Text : null, _SearchMode == ESearchMode.RcChannelNumbers, out activeSearchTimer);
      if (activeSearchTimer)
        StartTimerForSetFirstChannel();
      // The caption is refreshed last, so it reflects the final mode and text.
      MainUIManager.LeftMenuPanelCaptionModel.UpdateState3();
    }

    #endregion

    public string GetText()
    {
      // With no panel (before the constructor finishes or after OnDestroy) the text reads as
      // empty.
      if (_SearchTextPanel == null)
        return "";
      return _SearchTextPanel.Text;
    }

    public void SetText(string s)
    {
      if (_SearchTextPanel != null)
      {
        // Non-empty text first forces free-text mode, because a mode switch clears the text;
        // assigning s afterwards keeps it. Null or empty text leaves the mode unchanged and just
        // clears the field.
        if (!string.IsNullOrEmpty(s))
        {
          SwitchSearchModeView(ESearchMode.NormalChars, MyKeycode.Unknown);
        }
        _SearchTextPanel.Text = s;
      }
    }


    /// <summary>
    /// Обработка клавиши 'Назад'. При поиске - возвращает стандартный режим.
    /// В остальных случаях обработка не прерывается 
    /// </summary>
    /// <returns>true - остановить дальнейшую обработку кнопки,</returns>
    public bool BackPressed()
    {
      // Returns true only when the panel was searching, after turning search off, so the caller
      // stops handling Back.
      if (_SearchTextPanel.bSearchMode)
      {
        SwitchSearchModeView(ChannelSearchManager.ESearchMode.Disabled, MyKeycode.Unknown);
        return true;
      }
      return false;
    }

    NoPCL.Timer _MyTimer = null;
    /// <summary>
    /// Last time a key or text change postponed the auto-open; _MyTimer_Elapsed compares it with
    /// the configured delay.
    /// </summary>
    DateTime _LastPustTime;

    /// <summary>
    /// Автоперайти на первый канал в поиске
    /// </summary>
    protected void StartTimerForSetFirstChannel()
    {
      // Only channel-number, free-text and voice modes arm it; Disabled and RcCharsByNumbers do
      // not. Each call pushes the deadline back by resetting the time, and a timer is created only
      // when none exists.
      if (_SearchMode == ESearchMode.RcChannelNumbers
        || _SearchMode == ESearchMode.NormalChars
        || _SearchMode == ESearchMode.Voice)
      {
        _LastPustTime = DateTime.UtcNow;

        if (_MyTimer == null)
          _MyTimer = API.Owner.Timer_Create((int)UIOptions.DeleyForAutomaticOpenFirstChannelInSearchListMS, new SimpleEventHandler(_MyTimer_Elapsed), 0);
      }
    }

    public void OnAnyKey()
    {
      // Any key during an active search postpones the automatic opening of the first item.
      if (_SearchMode == ESearchMode.Disabled)
        return;
      _LastPustTime = DateTime.UtcNow;
    }

    /// <summary>
    /// у нативных приложений это всегд true
    /// у SDL - только когда на дисплее
    /// </summary>
    /// <returns></returns>
    protected virtual bool IsVirtKeyboardPressent()
    {
      return true;
    }
    /// <summary>
    /// у нативных приложений это всегд false
    /// у SDL - только приложение - входящий эвент от виртуальной клавы
    /// </summary>
    /// <returns></returns>
    protected virtual bool IsEventFromVirualKeyboard(object nativeArgs)
    {
      return false;
    }

    public void OnSearchButton(UICKeyEventArgs args)
    {
      if (_SearchTextPanel == null)
        return;

      // Default mode from the remote keyboard setting: Voice gives Voice, TextByRcNumbers gives
      // RcCharsByNumbers, and any other setting gives RcChannelNumbers.
      ESearchMode mode = (ESearchMode)(
                                      CPC.UI.InputTypeManager.RcKeyboardMode == CPC.UI.InputTypeManager.ETextInputType.Voice ? (int)ESearchMode.Voice
                                      : CPC.UI.InputTypeManager.RcKeyboardMode == CPC.UI.InputTypeManager.ETextInputType.TextByRcNumbers ? (int)ESearchMode.RcCharsByNumbers
                                      : (int)ESearchMode.RcChannelNumbers)
                                      ;
      if (args.Key == MyKeycode.Search)
      {
        if (IsVirtKeyboardPressent())
        {
          // The Search key on a device with touch but no remote starts free text, if the virtual
          // keyboard is present.
          if (!CPC.UI.InputTypeManager.bRcPressent && CPC.UI.InputTypeManager.bTouchPressent)
            mode = ESearchMode.NormalChars;
        }
      }
      else
      {
        if (args.Key >= MyKeycode.Num0 && args.Key <= MyKeycode.Num9)
        {
          // для цифровой - при начале набора цифр - всегда набор каналов по цифрам    
          bool bHaveChannelsByNumbers = false;
          // The scan stops at the first channel node with a number above zero. A tree without
          // numbered channels, or no tree, keeps the default mode.
          ChannelTree tree = ChannelList._m.GetCurrentTree();
          if (tree != null)
          {
            foreach (Node nodw in tree)
            {
              if (nodw.Type == Node.EType.chanel && nodw.Channel.m_ChannelNumber > 0)
              {
                bHaveChannelsByNumbers = true;
                break;
              }
            }
          }
          if (bHaveChannelsByNumbers)
            mode = ESearchMode.RcChannelNumbers;
        }
        // A key that came from the virtual keyboard always ends in free text, overriding the
        // choices above.
        if (IsEventFromVirualKeyboard(args.NativeEventArgs))
          mode = ESearchMode.NormalChars;
      }

      // The panel skips its virtual keyboard when the key came from that keyboard or the current
      // input mode needs none.
      _SearchTextPanel.SetNotShowVirtualKeyboard(IsEventFromVirualKeyboard(args.NativeEventArgs)
        || CPC.UI.InputTypeManager.IsNotNeedVirtualKeyboardForCurrentMode());

      SwitchSearchModeView(mode, args.Key);
      // After the switch, a real key other than Search is also handed to the number-key helper as
      // ordinary input.
      if (args.Key != MyKeycode.Unknown && MyKeycode.Search != args.Key)
      {
        _RcNumberTextBoxHelper.KeyProcessor(args, false);
      }
    }

    /// <summary>
    /// Этот метод вызывается из ActionsManager при пришедшем действии 
    /// </summary>
    /// <param name="args"></param>
    internal void CommonDoSearch(UICKeyEventArgs args)
    {
      // For channels, an EPG or Scheduler video panel gets its own search command and nothing else
      // happens. If search by number is hidden and no search is running, the action is ignored.
      // Otherwise the left panel switches to the EPG or TV/radio channel list if needed.
      // OnSearchButton is then queued through Threads_AlwaysAsyncUIRun to run after that switch.
      if (SourceMode == ESearchSource.Channels)
      {
        if (CPC.UI.VideoPanelMode.IsEpgPanel(MainUIManager.VideoPanelManager.VideoPanelMode)
          || MainUIManager.VideoPanelManager.VideoPanelMode == EVideoPanelMode.Scheduler)
        {
          MainUIManager._m.IUIMainApi_SendVideoPanelCommand(EVideoPanelsCommands.SearchMode);
          return;
        }

        ELeftPanelMode newMode = UIChList.State.bEpgMode ? ELeftPanelMode.ChannelList_EPG : ELeftPanelMode.ChannelList_TvRadio;

        if (CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.SearchByNumber)
          && !MainUIManager._m.IUIMainApi_IsSearchMode())
          return;

        if (MainUIManager._m.IUIMainApi_GetMenuMode() != newMode)
          MainUIManager._m.IUIMainApi_SwitchMode
            (newMode, EVideoPanelMode.NoChange, new MenuPanelInitParams() { BoolParam = true });
        UicApi.Owner.Threads_AlwaysAsyncUIRun(() =>
        {
          UILog.Log(" >OnSearchButton");
          OnSearchButton(args);
        });
      }
      else
      {
        // For VOD, a visible search makes the key submit the VOD page's search. Otherwise search
        // is opened only if a VOD page is registered.
        if (IsSeachModeVisible())
        {
          UICVodLeftMenuPageModel.g_VodLeftMenuPageModelForSearch.OnSeachButton();
        }
        else
        {
          if (UICVodLeftMenuPageModel.g_VodLeftMenuPageModelForSearch != null)
          {
            UicApi.Owner.Threads_AlwaysAsyncUIRun(() =>
            {
              UILog.Log(" >OnSearchButton");
              OnSearchButton(args);
            });
          }
        }
      }
    }


    private void _MyTimer_Elapsed()
    {
      // Only channel-number mode auto-opens; in other modes the tick returns at once and the timer
      // is kept.
      if (_SearchMode != ESearchMode.RcChannelNumbers)
        return;

      // Ticks come early until a full delay has passed since the last key. Example: with a 2000 ms
      // delay and a key 1500 ms ago it returns; at 2100 ms it proceeds.
      if ((DateTime.UtcNow - _LastPustTime).TotalMilliseconds < UIOptions.DeleyForAutomaticOpenFirstChannelInSearchListMS)
        return;

      if (_MyTimer != null)
      {
        // Destroyed and cleared here, so the next StartTimerForSetFirstChannel creates a fresh
        // timer.
        API.Owner.Timer_Destroy(_MyTimer);
        _MyTimer = null;
      }

      UicApi.Owner.Threads_UIRun(() =>
      {
        // Rechecked on the UI thread because the mode or text can change before this runs. Empty
        // text opens nothing.
        if (_SearchMode != ESearchMode.Disabled && !string.IsNullOrEmpty(this.GetText()))
        {
          MainUIManager._m.IUIMainApi_SendMenuPanelCommand(EMenuPanelCommands.OpenStrictByMaskOrFirstItem);
        }
      });
    }





    #region ISearchTextPanelOwner

    public virtual void ISearchTextPanelOwner_OnEnterKey(string t)
    {
      // Enter in a channel search goes to the list. With VodOnlineRequest it submits the VOD
      // request. VodFilter ignores it.
      if (SourceMode == ESearchSource.Channels)
      {
        UIChList.State.OnKeyEnter();
      }
      else 
        if (SourceMode == ESearchSource.VodOnlineRequest)
      {
        if (UICVodLeftMenuPageModel.g_VodLeftMenuPageModelForSearch != null)
        UICVodLeftMenuPageModel.g_VodLeftMenuPageModelForSearch.OnSeachButton();
      }
    }

    public virtual void ISearchTextPanelOwner_OnKeyPress(UICKeyEventArgs UicArgs, ref bool handled)
    {
      // Every key counts as activity for the app's sleep handling, even with search off.
      MainUIManager._m.IUIMainApi_AnyEventForNotSleep();
      if (_SearchMode == ESearchMode.Disabled)
        return;

      // In voice mode OK starts another voice request on key-down. Both down and up return here
      // without reaching the helper and leave handled unchanged.
      if (_SearchMode == ESearchMode.Voice && MyKeycodes.IsOKKey(UicArgs.UpdatedKey))
      {
        if (UicArgs.bIsDown)
        {
          VoiceManager.RequestVoiceToText(_SearchTextPanel);
        }
        return;
      }

      // Outside free text and voice, a virtual-keyboard key switches to free text, and so does a
      // letter. The switch clears the current text.
      if (_SearchMode != ESearchMode.NormalChars && _SearchMode != ESearchMode.Voice)
      {
        if (UicArgs.SourceType == UICKeyEventArgs.ESourceType.VirtualKeyboard)
        {
          SwitchSearchModeView(ESearchMode.NormalChars, MyKeycode.Unknown);
        }

        // Any letter key from A to Z switches to letter mode.
        if (UicArgs.Key >= MyKeycode.A && UicArgs.Key <= MyKeycode.Z)
        {
          SwitchSearchModeView(ESearchMode.NormalChars, MyKeycode.Unknown);
        }
      }

      // Long 0 toggles between channel-number and letters-by-number modes and saves the choice as
      // the remote keyboard mode. The toggle happens on key-down, queued to the UI thread. Down
      // and up are both marked handled.
      if (UicArgs.Key == MyKeycode.Num0 && UicArgs.bIslongPress)
      {
        if (UicArgs.bIsDown)
        {
          CpcApi2.Owner.Threads_UIRun(() =>
          {
            if (_SearchTextPanel != null)
            {
              if (_SearchMode == ChannelSearchManager.ESearchMode.RcChannelNumbers)
              {
                CPC.UI.InputTypeManager.RcKeyboardMode = CPC.UI.InputTypeManager.ETextInputType.TextByRcNumbers;
                SwitchSearchModeView(ESearchMode.RcCharsByNumbers, MyKeycode.Unknown);
              }
              else
                if (_SearchMode == ChannelSearchManager.ESearchMode.RcCharsByNumbers)
              {
                CPC.UI.InputTypeManager.RcKeyboardMode = CPC.UI.InputTypeManager.ETextInputType.VirtualKeyboard;
                SwitchSearchModeView(ESearchMode.RcChannelNumbers, MyKeycode.Unknown);
              }
            }
          });
        }
        handled = true;
      }
      else
        handled = _RcNumberTextBoxHelper.KeyProcessor(UicArgs, _SearchMode == ESearchMode.RcCharsByNumbers);
    }


    public virtual void ISearchTextPanelOwner_OnMenu()
    {
    }

    protected void OnShowPopupKeyboardTypeDialogResult(object sender, EventArgs ar)
    {
      // Picks the mode from the keyboard type chosen in the dialog, with the same mapping as
      // OnSearchButton.
      ESearchMode mode = (ESearchMode)(
                                      InputTypeManager.RcKeyboardMode == InputTypeManager.ETextInputType.Voice ? (int)ESearchMode.Voice
                                      : InputTypeManager.RcKeyboardMode == InputTypeManager.ETextInputType.TextByRcNumbers ? (int)ESearchMode.RcCharsByNumbers
                                      : (int)ESearchMode.RcChannelNumbers)
                                      ;
      SwitchSearchModeView(mode, MyKeycode.Unknown);
    }

    public virtual void ISearchTextPanelOwner_OnTextBoxPanelFocus()
    {
      // Focus in free-text mode shows the panel's keyboard only when the input type is the virtual
      // keyboard.
      if (_SearchMode == ESearchMode.NormalChars)
      {
        if (InputTypeManager.RcKeyboardMode == InputTypeManager.ETextInputType.VirtualKeyboard)
        {
          if (CPC.UI.InputTypeManager.bTouchPressent
            || _SearchMode != ESearchMode.RcChannelNumbers
            )
            _SearchTextPanel.ShowKeyboard();
        }
      }
      // видно больше потенциального результата. по другомук не оставляет места
      // для окна просмторки
      if (_SearchMode == ESearchMode.RcCharsByNumbers)
        MainUIManager._m.IUIMainApi_SendVideoPanelCommand(EVideoPanelsCommands.SearchMode);
    }

    public void ISearchTextPanelOwner_OnTextChanged(string txt)
    {
      // Stays false for VOD sources, so for them the auto-open path is always tried.
      bool activeSearchTimer = false;
      MainUIManager._m.IUIMainApi_AnyEventForNotSleep();
      if (SourceMode == ESearchSource.Channels)
      {
        // Channel text goes to the list filter as typed. The out flag decides whether
        // StartTimerForSetFirstChannel is called below: it runs when the flag comes back false.
        UIChList.State.OnSearchOrNull(GetText(), _SearchMode == ESearchMode.RcChannelNumbers, out activeSearchTimer);
      }
      else
      {
        if (UICVodLeftMenuPageModel.g_VodLeftMenuPageModelForSearch != null)
          UICVodLeftMenuPageModel.g_VodLeftMenuPageModelForSearch.OnSeachTextChanged(GetText());
      }
      if (!activeSearchTimer)
        StartTimerForSetFirstChannel();  
    }

    #endregion

    /// <summary>
    /// стоит ли показывать кнопку поиска
    /// </summary>
    /// <returns></returns>
    public bool ISearchTextPanelOwner_IsNeedSearchButton()
    {
      // The button shows only in the channel list or VOD. The video panel must not be EPG or
      // ChannelsRelations, channel search must not be hidden, and the list must not be in edit
      // mode. During an active search it stays only for online VOD requests. Example: searching
      // with VodFilter gives false, with VodOnlineRequest gives true.
      ELeftPanelMode currentMode = MainUIManager._m.IUIMainApi_GetMenuMode();
      EVideoPanelMode currvMode = MainUIManager._m.IUIMainApi_VideoPanel_GetMode();

      if (currentMode == ELeftPanelMode.ChannelList_TvRadio
        || currentMode == ELeftPanelMode.VOD)
      {
        if (!CPC.UI.VideoPanelMode.IsEpgPanel(currvMode)
          && currvMode != EVideoPanelMode.ChannelsRelations
          && !CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.SearchChannels)
          && !UIChList.State.bEditMode)
        {
          return !(_SearchTextPanel.bSearchMode && !IsForceRequestSearchButton());
        }
      }
      return false;
    }
  }
}
