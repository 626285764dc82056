/*
 * Raises the system brightness by one step on the BrightnessUp key or the "Brightness+" remote
 * key, keeps the value within 0 to 1, and tells the OSD manager after each change it applies.
 */
using System;
using System.Text;

using CPC;
using CPC.Actions;
using CPC.Loc;
using CPC.CpcApi;


namespace CPC.Actions
{
    public class BrightnessPlus : BaseAction
    {
        public BrightnessPlus()
        {
            this._BindKey_User = MyKeycode.BrightnessUp;            
            this._RcKey = "Brightness+";
        }

        public override string GetCaption()
        {
            return Loc.g.GetString("Brightness") + " +";
        }

        public override EAction GetID()
        {
            return EAction.cpcBrightnessPlus;
        }

        public override EActionType GetActionType()
        {
            return EActionType.Standard;
        }        

        public override string GetECommandString()
        {
            return "BrightnessPlus";
        }

        public override void Execute(ExecuteParam prm)
        {
            double brightness = Owner.System_GetBrightness();
            // At or above 1 nothing happens, so neither the setter nor the OSD is called once
            // brightness is at the top.
            if (brightness < 1.0f)
            {
                // Steps by 0.05 and caps at 1, so 0.98 gives min(1.0, 1.03) = 1.0.
                brightness = Math.Min(1.0f, brightness + 0.05);
                Owner.System_SetBrightness(brightness);
                OSD.BaseOSDManager._mBase.OnBrightnessChanged();                
            }
        }

        /// <summary>
        /// Clamps any input into 0..1 (-0.2 becomes 0, 1.4 becomes 1), then applies it and notifies
        /// the OSD even if the value did not change.
        /// </summary>
        public static void SetValue(double v)
        {
            if (v < 0.0f) v = 0.0f;
            if (v > 1.0f) v = 1.0f;

            Owner.System_SetBrightness(v);
            OSD.BaseOSDManager._mBase.OnBrightnessChanged();
        }
    }
}
