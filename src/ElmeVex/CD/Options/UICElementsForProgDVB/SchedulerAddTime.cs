/*
 * Shows the scheduler addition time, which SchedulerOptions stores as a TimeSpan, as a
 * whole-second number panel. The overrides give the base panel model the current seconds, a 0 to
 * 20000 second range, a step of 10, a caption and the name "Sch_time". OnOK writes the edited
 * seconds back only when they differ from the stored value.
 */
namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
    using System;
    using CPC.Scheduler;
    using PLoc;
    using UIC;
    using UIC.LeftMenuPages;

    class SchedulerAddTime : UIC.UIElemetModels.NumberUpDownPanel.BaseModel
    {
        public SchedulerAddTime(LeftMenuPageModelContext context)
            : base(context, context.Creater.RootGroup)
        {
            SetMinWidthID(UIC.UIElemetModels.ESetMinWidthIDParam.SchedulerTimeValue);
        }

        public override EApplyDialogResult OnOK()
        {
            var v = GetValueFromUI();

            // The stored TotalSeconds can hold a fraction while the UI holds whole seconds, so a
            // stored 90.5 s shown as 90 counts as modified and is saved back as exactly 90 s.
            if (SchedulerOptions.SchedulerAdditionTime.TotalSeconds == v)
                return EApplyDialogResult.NotModified;

            SchedulerOptions.SchedulerAdditionTime = TimeSpan.FromSeconds(v);
            return EApplyDialogResult.Successfully;
        }

        protected override int GetValue()
        {
            // The cast drops any fractional seconds, so 90.9 s is shown as 90.
            return (int)SchedulerOptions.SchedulerAdditionTime.TotalSeconds;
        }

        protected override int GetMaxValue()
        {
            return 20000;
        }

        protected override int GetMinValue()
        {
            return 0;
        }

        protected override int GetStepValue()
        {
            return 10;
        }

        protected override string GetValueName()
        {
            return "Sch_time";
        }

        protected override string GetCaption(int p)
        {
            return PLoc.P.GetString("Scheduler Addition time");
        }
    }
}
