/*
 * Lowers the system brightness by one step through the brightness-down key or the remote key
 * "Brightness-". Execute reads the current level from Owner, writes the lowered value back, then
 * notifies the shared OSD manager.
 */
using System;
using System.Text;

using CPC;
using CPC.Actions;
using CPC.Loc;
using CPC.CpcApi;

namespace CPC.Actions
{
    class BrightnessMinus : BaseAction
    {
        public BrightnessMinus()
        {
            this._BindKey_User = MyKeycode.BrightnessDown;
            this._RcKey = "Brightness-";
        }

        public override string GetCaption()
        {
            // The caption is the localized "Brightness" text with " -" appended, e.g. "Brightness
            // -".
            return Loc.g.GetString("Brightness") + " -";
        }

        public override EAction GetID()
        {
            return EAction.cpcBrightnessMinus;
        }

        public override EActionType GetActionType()
        {
            return EActionType.Standard;
        }

        public override string GetECommandString()
        {
            return "BrightnessMinus";
        }
              

        public override void Execute(ExecuteParam prm)
        {
            double brightness = Owner.System_GetBrightness();
            // At 0.0 nothing is set and no OSD update is shown.
            if (brightness > 0.0f)
            {
                // Steps down by 0.05 and floors at 0.0, e.g. 0.03 becomes 0.0 rather than -0.02.
                brightness = Math.Max(0.0f, brightness - 0.05);
                Owner.System_SetBrightness(brightness);
                // This runs only after the new level has been set, so the OSD is notified of an
                // actual change.
                OSD.BaseOSDManager._mBase.OnBrightnessChanged();
            }
        }
    }
}
