/*
 * Text box for the file name template of recordings. It is filled from
 * CpcEnginesOptions.RecordFormat and written back on OK.
 */
using UIC.DialogPanels;
using CPC.Engines.Settings;

namespace UIC.UIElementModels.TextBox
{
    // File name template of recordings (CpcEnginesOptions.RecordFormat).
    class RecordFileNameTemplate : TextBoxModel
    {
        public RecordFileNameTemplate(BaseDlgPanel context, IGroup group)
            : base(context, group, CPC.Loc.g.GetString("Record file name"), CpcEnginesOptions.RecordFormat, "RecordFormat")
        {
        }

        public override EApplyDialogResult OnOK()
        {
            // Exact, case-sensitive string comparison: only a real edit writes the option and
            // returns Changed.
            if (CpcEnginesOptions.RecordFormat == GetValueFromUI()) return EApplyDialogResult.NoChanged;
            CpcEnginesOptions.RecordFormat = GetValueFromUI();
            return EApplyDialogResult.Changed;
        }
    }
}
