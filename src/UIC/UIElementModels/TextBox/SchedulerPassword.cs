/*
 * Single password field for the scheduler. It is filled from SchedulerOptions.Password and written
 * back on OK only when the value differs.
 */
using UIC.DialogPanels;
using UIC.OptionsElements;

namespace UIC.UIElementModels.TextBox
{
    /// <summary>
    /// Password of the scheduler service (SchedulerOptions.Password).
    /// </summary>
    public class SchedulerPassword : PasswordModel
    {
        public SchedulerPassword(BaseDlgPanel context)
            : base(context, context.Creator.RootGroup, EType.Single, SchedulerOptions.Password)
        {
        }

        public override EApplyDialogResult OnOK()
        {
            // The comparison is ordinal, so a change only in letter case still counts as Changed
            // and is stored.
            if (SchedulerOptions.Password == GetValueFromUI()) return EApplyDialogResult.NoChanged;
            SchedulerOptions.Password = GetValueFromUI();
            return EApplyDialogResult.Changed;
        }
    }
}
