/*
 * Turns a quick double press of a volume key into a time-shift command. When the option is on, a
 * second press of the same volume key within 400 ms undoes the first press's volume step.
 * VolumeDown then ends time-shift and VolumeUp starts it. The last action and its time are kept in
 * static fields.
 */
using BaseEngine;

namespace UIC.Actions
{
    class VolumeSecondFunctions
    {
        static EAction _LastID;
        static long _LastTime;

        /// <summary>
        /// Returns true when the press was taken over. Example: VolumeUp at 1000 ms and again at
        /// 1300 ms is 300 ms apart, so VolumeDown reverses the step, TimeShiftStart runs and the
        /// method returns true.
        /// </summary>
        public static bool OnAction(EAction id)
        {
            if (Options.bDoubleClickVolumeButtonsToSwitch == false)
                return false;
                if (id == EAction.VolumeDown || id == EAction.VolumeUp)
                {
                    int t = System.Environment.TickCount;
                    if (_LastID == id && t - _LastTime <= 400)
                    {
                        if (id == EAction.VolumeDown)
                            ActionsManager._m.FintByID(EAction.VolumeUp).Execute(new BaseAction.ExecuteParam(""));
                        else
                            ActionsManager._m.FintByID(EAction.VolumeDown).Execute(new BaseAction.ExecuteParam(""));
                        Do(id);
                        return true;
                    }
                    _LastTime = t;
                }

            // Any other action also updates _LastID, so an action between two volume presses
            // breaks the pair.
            _LastID = id;
            return false;
        }

            
        static void Do(EAction id)
        {
            if (id == EAction.VolumeDown)
            {
                ActionsManager._m.Execute(EAction.TimeShiftEnd);
                return;
            }

            ActionsManager._m.Execute(EAction.TimeShiftStart);
        }


    }
}
