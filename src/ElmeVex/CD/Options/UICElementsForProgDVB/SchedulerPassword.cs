/*
 * Edits the scheduler password held in ProgDVBOptions._m through a password model of type Both
 * that is given the stored password; OnOK saves the edited value only when it differs.
 */
namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
    using UIC;
    using UIC.LeftMenuPages;
    using UIC.UIElemetModels;

    internal class SchedulerPassword : PasswordModel
    {
        public SchedulerPassword(LeftMenuPageModelContext context)
            : base(context, context.Creater.RootGroup, PasswordModel.EType.Both, ProgDVBOptions._m.m_SchedulerPassword, string.Empty)
        {
        }

        public override EApplyDialogResult OnOK()
        {
            var v = base.GetValueFromUI();

            // A value equal to the stored password returns NotModified and leaves the option
            // untouched.
            if (ProgDVBOptions._m.m_SchedulerPassword == v)
                return EApplyDialogResult.NotModified;

            ProgDVBOptions._m.m_SchedulerPassword = v;
            return EApplyDialogResult.Successfully;
        }
    }
}
