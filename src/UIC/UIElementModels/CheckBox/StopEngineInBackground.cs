/*
 * Binds a check box directly to CpcEnginesOptions.bStopEngineInBackground. The base reads the flag
 * through GetValue, and OnOK writes the UI value back only when it differs, returning Changed or
 * NoChanged.
 */
using UIC.DialogPanels;
using CPC.Engines.Settings;

namespace UIC.UIElementModels.CheckBox
{
    // Stops the engine while the app is in the background (CpcEnginesOptions.bStopEngineInBackground).
    class StopEngineInBackground : BaseModel
    {
        public StopEngineInBackground(BaseDlgPanel context)
            : base(context)
        {
        }

        public override EApplyDialogResult OnOK()
        {
            if (CpcEnginesOptions.bStopEngineInBackground == GetValueFromUI()) return EApplyDialogResult.NoChanged;
            CpcEnginesOptions.bStopEngineInBackground = GetValueFromUI();
            return EApplyDialogResult.Changed;
        }

        protected override bool GetValue()
        {
            return CpcEnginesOptions.bStopEngineInBackground;
        }

        protected override string GetValueName()
        {
            // Key under which saved dialog state restores an unapplied tick when the view is
            // rebuilt.
            return "Options_StopEngineInBackground";
        }

        protected override string GetCaption()
        {
            return CPC.Loc.g.GetString("Stop playback in background");
        }
    }
}
