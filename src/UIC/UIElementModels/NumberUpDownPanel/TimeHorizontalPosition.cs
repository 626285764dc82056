/*
 * Spinner for the clock's horizontal position option: range 0 to 100 in steps of 5, so stepping
 * gives 21 values (0, 5, ..., 100). OnOK writes the view's number to
 * Options.TimeHorizontalPosition only when it differs.
 */
using UIC.DialogPanels;

namespace UIC.UIElementModels.NumberUpDownPanel
{
    // Horizontal place of the clock on the video, in percent of the width (Options.TimeHorizontalPosition).
    class TimeHorizontalPosition : BaseModel
    {
        public TimeHorizontalPosition(BaseDlgPanel context, IGroup group)
            : base(context, group)
        {
        }

        public override EApplyDialogResult OnOK()
        {
            if (Options.TimeHorizontalPosition == GetValueFromUI()) return EApplyDialogResult.NoChanged;
            Options.TimeHorizontalPosition = GetValueFromUI();
            return EApplyDialogResult.Changed;
        }

        protected override int GetValue()
        {
            return Options.TimeHorizontalPosition;
        }

        protected override int GetMinValue()
        {
            return 0;
        }

        protected override int GetMaxValue()
        {
            return 100;
        }

        protected override int GetStepValue()
        {
            return 5;
        }

        protected override string GetValueName()
        {
            return "Options_TimePosition";
        }

        protected override string GetCaption(int p)
        {
            // The caption ignores p, so the label never shows the number.
            return CPC.Loc.g.GetString("Time position");
        }
    }
}
