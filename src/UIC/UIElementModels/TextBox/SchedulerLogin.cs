/*
 * Text box for the scheduler login, placed in the dialog creator's root group and filled from
 * SchedulerOptions.Login.
 */
using UIC.DialogPanels;
using UIC.OptionsElements;

namespace UIC.UIElementModels.TextBox
{
    /// <summary>
    /// Login of the scheduler service (SchedulerOptions.Login).
    /// </summary>
    public class SchedulerLogin : TextBoxModel
    {
        public SchedulerLogin(BaseDlgPanel context)
            : base(context, context.Creator.RootGroup, CPC.Loc.g.GetString("Login"), SchedulerOptions.Login, "SchLogin")
        {
        }

        public override EApplyDialogResult OnOK()
        {
            // An unchanged value returns NoChanged without writing the option, so pressing OK with
            // no edit stores nothing.
            if (SchedulerOptions.Login == GetValueFromUI()) return EApplyDialogResult.NoChanged;
            SchedulerOptions.Login = GetValueFromUI();
            return EApplyDialogResult.Changed;
        }
    }
}
