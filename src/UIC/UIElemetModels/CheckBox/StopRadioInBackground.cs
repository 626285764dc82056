/*
 * Checkbox model bound to the engine option bStopRadioInBackground: it shows the stored value and
 * writes the checkbox value back on OK.
 */
using UIC.LeftMenuPages;

namespace UIC.UIElemetModels.CheckBox
{
    class StopRadioInBackground : BaseModel
    {
        public StopRadioInBackground(LeftMenuPageModelContext context) : base(context, null)
        {
        }

        public override EApplyDialogResult OnOK()
        {
            CPC.CpcEnginesOptions.bStopRadioInBackground = GetValueFromUI();
            // Changed is reported even when the value did not change.
            return EApplyDialogResult.Changed;
        }

        protected override bool GetValue()
        {
            return CPC.CpcEnginesOptions.bStopRadioInBackground;
        }

        protected override string GetValueName()
        {
            // A fixed key, not localized, unlike the caption.
            return "Options_StopRadioInBackground";
        }

        protected override string GetCaption()
        {
            return CPC.Loc.g.GetString("Stop radio stations when application not active");
        }
    }
}
