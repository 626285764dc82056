/*
 * Closes the app after a configured idle time, showing a countdown popup first.
 * SleepTimerManager.OnTimer receives the last event time and the current time. Once idle time
 * passes UIOptions.SleepTimerDelay minutes, it opens the popup and sets the shared
 * FinishMessageBoxTime. If still shown DELAY_TIME seconds later, it runs the Exit action.
 * OnAnyEvent during the popup returns to waiting and raises OnCloseDialog. SleepTimerMessageBox
 * subscribes to that event while it is shown and redraws the remaining seconds every 500 ms on the
 * UI thread.
 */
using System;
using System.Timers;
using CPC;
using CPC.Customization;
using CPC.Loc;
using CPC.VOD;
using NoPCL;
using UIC.Actions;
using UIC.Helpers;
using UIC.Managers;
using UIC.PopupDialogs;
using UIC.UIElemetModels;
using UIC.VODUi;
using static BaseEngine;

namespace UIC.UIManager
{
  public class SleepTimerMessageBox: PopupUIElemetsBaseContext
  {
    private LabelModel _Text;
    private string _FormatText;
    private DialogParams _Params;
    /// <summary>
    /// Ticks every 500 ms once enabled in AfterCreateLeftPanel. BeforeDestory disposes it and nulls
    /// the field, and queued ticks check that field.
    /// </summary>
    private System.Timers.Timer _Timer = new System.Timers.Timer(500);

    #region PopupDialogWindow_IUIContext_method

    public SleepTimerMessageBox(DialogParams p)
    {
      _Params = p;
    }

    public override string GetCaption()
    {
      return "";
    }

    public override string GetOKButtomCaptionOrNull()
    {
      return null;
    }

    public override string GetCancelCaption()
    {
      // A Cancel button appears only when the caller supplied OKEvent.
      if (_Params.OKEvent == null)
        return null;
      return Loc.g.GetString("Button_Cancel");
    }

    public override string GetCustomButtomCaptionOrNull()
    {
      return _Params.CustomText;
    }

    public override void InitElemets(MyBundle state, UIElemetModelsViewCreator cr, IPopupPopupUIElemetsContextOwner owner)
    {
      base.InitElemets(state, cr, owner);
      _FormatText = _Params.Text;
      _Text = new LabelModel(this, Creater.RootGroup, "", true, true, false);
      UpdateText();
      _Text.AddtOnClick(() =>
      {
        owner.IPopupPopupUIElemetsContextOwner_Close();
      });

    }

    #endregion

    private void UpdateText()
    {
      // Seconds left, rounded to nearest by adding half a second before the int cast truncates.
      // Example: 4.6 s left gives 5.1 and shows 5; 4.4 s gives 4.9 and shows 4. Results below zero
      // are clamped to 0.
      int s = (int)((SleepTimerManager.FinishMessageBoxTime - DateTime.UtcNow + TimeSpan.FromSeconds(0.5)).TotalMilliseconds / 1000);
      if (s < 0)
        s = 0;
      _Text.SetText(_FormatText.Replace("{0}", s.ToString()));
    }

    void OnManagerClose()
    {
      this._PopupOwner.IPopupPopupUIElemetsContextOwner_Close();
    }

    private void ElapsedTimer(object sender, ElapsedEventArgs e)
    {
      CpcApi2.Owner.Threads_AlwaysAsyncUIRun(() =>
      {
        try
        {
          // After BeforeDestory the field is null, so a tick queued earlier skips the update. Any
          // exception in the update is swallowed.
          if (_Timer != null)
          {
            UpdateText();
          }
        }
        catch { }
      });
    }

    #region PopupDialogWindow_work_procedures


    public override void AfterCreateLeftPanel()
    {
      _Timer.Elapsed += ElapsedTimer;
      _Timer.Enabled = true;
      // Paired with the removal in BeforeDestory, so a closed popup no longer reacts to the
      // manager.
      SleepTimerManager.OnCloseDialog += OnManagerClose;
    }

    public override void BeforeDestory()
    {
      if (_Timer != null)
        _Timer.Dispose();
      _Timer = null;
      SleepTimerManager.OnCloseDialog -= OnManagerClose;
    }

    #endregion







  }

  public class SleepTimerManager
  {
    // подача команда остановки работы

    enum EState
    {
      WaitTime, Message, Closing
    }
    /// <summary>
    /// Moves WaitTime to Message when the popup opens, back to WaitTime on any event, and to
    /// Closing once exit is queued. Nothing leaves Closing.
    /// </summary>
    EState _State = EState.WaitTime;
    DateTime _StartMessageTime;

    internal static SimpleEventHandler OnCloseDialog;
    internal static DateTime FinishMessageBoxTime;

    public static bool bEnabledForInctanseOfApp;

    internal const int DELAY_TIME = 10;

    public void OnTimer(DateTime lastEvent, DateTime now)
    {
      if (_State == EState.WaitTime)
      {
        TimeSpan timeLimit = TimeSpan.FromMinutes(UIOptions.SleepTimerDelay);
        // Every value is used as minutes. A zero or negative setting gives no positive ticks and
        // disables the timer.
        // The message opens only when the app instance enables it, the limit is positive, idle
        // time strictly exceeds it, and nothing is recording.
        if (bEnabledForInctanseOfApp
            && timeLimit.Ticks > 0 && timeLimit < now - lastEvent
            && !RecordProcessID.IsAnyRecording())
        {
          // прошло достаточно времени. Проверка предусловий и вывод плашки
          _State = EState.Message;
          // Both times start from the same now, so the popup's countdown reaches zero as the exit
          // check becomes due.
          _StartMessageTime = now;
          DialogParams p = new DialogParams();
          FinishMessageBoxTime = now + TimeSpan.FromSeconds(DELAY_TIME);
          p.Text = Loc.g.GetString("SleeptimerDlg1") + "\n" 
            + Loc.g.GetString("SleeptimerDlg2");
          UicApi.Owner.PopupBaseUIElemetsDlg(PopupDialogs.EUIElementsDialogID.SleepTimer, p);
        }
      }
      else
      if (_State == EState.Message)
      {
        // Must be strictly more than DELAY_TIME seconds. The check runs only when OnTimer is
        // called, so exit happens on the first call after that point.
        if (now - _StartMessageTime > TimeSpan.FromSeconds(DELAY_TIME))
        {
          _State = EState.Closing;
          // Set before Exit is queued, so the flag is in place when the action runs on the UI
          // thread.
          MessageBox._bForceCloseWithoutDialog = true;
          CpcApi2.Owner.Threads_AsyncUIRun(() =>
          ActionsManager._m.Execute(EAction.Exit)
          );
        }
      }
    }

    /// <summary>
    /// если куда то тыкнули, то перепишем время последнего повторения кнопок табло
    /// и таймер сдвинется на время последнего клика
    /// </summary>
    public void OnAnyEvent()
    {
      // Acts only while the popup is shown. Events in WaitTime change nothing here, and events in
      // Closing cannot stop the exit.
      if (_State == EState.Message)
      {
        _State = EState.WaitTime;
        if (OnCloseDialog != null)
          OnCloseDialog();
      }
    }

  }
}
