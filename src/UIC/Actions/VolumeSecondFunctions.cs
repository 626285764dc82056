using System;

namespace UIC.Actions
{
  class VolumeSecondFunctions
  {
    /// <summary>
    /// The previous action and its time, shared by all callers because the fields are static.
    /// </summary>
    static EAction _LastID;
    static long _LastTime;
    /// <summary>
    /// Returns true when a second press of the same volume key within 400 ms is taken as a double
    /// press; the volume change from the first press is undone and time-shift is switched instead.
    /// </summary>
    public static bool OnAction(EAction id)
    {
      if (!Options.bDoubleClickVolumeButtonsToSwitch)
        return false;
      if (id == EAction.VolumeDown || id == EAction.VolumeUp)
      {
        // Environment.TickCount wraps after about 24.9 days, but the int subtraction still gives
        // the right small difference across the wrap.
        int t_Now = Environment.TickCount;
        if (_LastID == id && t_Now - _LastTime <= 400)
        {
          // The opposite volume action cancels the step made by the first press.
          if (id == EAction.VolumeDown)
            ActionsManager._m.FindByID(EAction.VolumeUp).Execute(new BaseAction.ExecuteParam(""));
          else
            ActionsManager._m.FindByID(EAction.VolumeDown).Execute(new BaseAction.ExecuteParam(""));
          Do(id);
          return true;
        }
        // The time of every volume press that was not a double press is stored, so the next
        // press is measured against it.
        _LastTime = t_Now;
      }
      _LastID = id;
      return false;
    }

    static void Do(EAction id)
    {
      if (id == EAction.VolumeDown)
        ActionsManager._m.Execute(EAction.TimeShiftEnd);
      else
        ActionsManager._m.Execute(EAction.TimeShiftStart);
    }
  }
}
