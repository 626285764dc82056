/*
 * Turns a held left or right key into repeated steps on a time-shift track bar. A press steps once
 * at once. It then arms one thread-pool timer that first fires after 1000 ms and then every 150
 * ms. Each tick stops the bar's own timer and steps again on the UI thread, in the direction of
 * the last press. Releasing the key parks the timer, and OnDestroy disposes it.
 */
using System.Threading;
using CPC;
using CPC.UI;
using NoPCL;
using UIC.Defs;
using UIC.Helpers;
using UIC.UIElemetModels;
using UIC.Managers;
using CPC.Loc;
using CPC.Utils;
using UIC.BaseBinders;
using UIC.Actions;
using UIC.UIManager;

#region NAMESPACE
namespace UIC.OSD
{
  public class KeyRepeatsHelper
  {
    System.Threading.Timer _KeyRepeatsTimer = null;
    /// <summary>
    /// Lock object held around every creation, change and disposal of the timer, and around the
    /// direction update.
    /// </summary>
    object _csKeyRepeatsTimer = 1;
    bool _LastKeyIsNext = false;
    TimeShiftTrackBarModel _TimeShiftTrackBarModel;

    public KeyRepeatsHelper(TimeShiftTrackBarModel m)
    {
      _TimeShiftTrackBarModel = m;
    }

    public void RepeatKeyTimer_OnButtonUp(bool isNext)
    {
      lock (_csKeyRepeatsTimer)
      {
        if (_KeyRepeatsTimer != null)
          _KeyRepeatsTimer.Change(Timeout.Infinite, Timeout.Infinite);
      }
    }

    public void RepeatKeyTimer_OnButtonDown(bool isNext)
    {
      if (isNext)
        _TimeShiftTrackBarModel.DoRight(false);
      else
      {
        _TimeShiftTrackBarModel.DoLeft(false);
      }
      lock (_csKeyRepeatsTimer)
      {
        // Setting the direction under the same lock as the rearm means a new press in the other
        // direction turns the repeat round.
        _LastKeyIsNext = isNext;
        if (_KeyRepeatsTimer == null)
        {
          // Created only on the first press; later presses rearm the same timer with Change, and
          // OnDestroy is the only place that drops it.
          _KeyRepeatsTimer = new System.Threading.Timer(OnKeyRepeatsTimer, this, 1000, 150);
        }
        else
          _KeyRepeatsTimer.Change(1000, 150);
      }
    }

    private void OnKeyRepeatsTimer(object o)
    {
      // _Inited is checked again inside the queued callback, because the bar can change state
      // between the tick on the pool thread and the run on the UI thread.
      if (_TimeShiftTrackBarModel._Inited)
      {
        _TimeShiftTrackBarModel.Timer_Stop();
        CpcApi2.Owner.Threads_UIRun(() =>
        {
          if (_TimeShiftTrackBarModel._Inited)
          {
            MainUIManager.AutoHideMenuPanel.OnKeyEvent();
            if (_LastKeyIsNext)
              _TimeShiftTrackBarModel.DoRight(false);
            else
              _TimeShiftTrackBarModel.DoLeft(false);
          }
        });
      }
    }

    public void OnDestroy()
    {
      lock (_csKeyRepeatsTimer)
      {
        if (_KeyRepeatsTimer != null)
          _KeyRepeatsTimer.Dispose();
        _KeyRepeatsTimer = null;
      }
    }
  }
}
#endregion NAMESPACE
