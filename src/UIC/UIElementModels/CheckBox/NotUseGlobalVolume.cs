/*
 * Presents the inverse of CpcEnginesOptions.bUseGlobalVolume as the tick, and OnOK writes the
 * negated UI value back.
 */
using UIC.DialogPanels;
using CPC.Engines.Settings;

namespace UIC.UIElementModels.CheckBox
{
    // Each channel keeps its own volume (CpcEnginesOptions.bUseGlobalVolume off).
    class NotUseGlobalVolume : BaseModel
    {
        public NotUseGlobalVolume(BaseDlgPanel context)
            : base(context)
        {
        }

        public override EApplyDialogResult OnOK()
        {
            // Example: with bUseGlobalVolume true and the box ticked, !true is false, which
            // differs from true, so the setting becomes false and Changed is returned.
            if (!CpcEnginesOptions.bUseGlobalVolume == GetValueFromUI()) return EApplyDialogResult.NoChanged;
            CpcEnginesOptions.bUseGlobalVolume = !GetValueFromUI();
            return EApplyDialogResult.Changed;
        }

        protected override bool GetValue()
        {
            return !CpcEnginesOptions.bUseGlobalVolume;
        }

        protected override string GetValueName()
        {
            return "Options_NotUseGlobalVolume";
        }

        protected override string GetCaption()
        {
            return CPC.Loc.g.GetString("Do not use global volume");
        }
    }
}
