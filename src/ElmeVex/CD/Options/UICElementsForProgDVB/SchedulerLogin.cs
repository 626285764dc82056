/*
 * Edits the scheduler login held in ProgDVBOptions._m through a text box model that is given the
 * stored login; OnOK saves the edited text back only when it differs.
 */
namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
    using UIC;
    using UIC.LeftMenuPages;
    using UIC.UIElemetModels;

    internal class SchedulerLogin : TextBoxModel
    {
        public SchedulerLogin(LeftMenuPageModelContext context)
            : base(context, context.Creater.RootGroup, CPC.Loc.g.GetString("Login"), ProgDVBOptions._m.m_SchedulerLogin, "SchLogin")
        {
        }

        public override EApplyDialogResult OnOK()
        {
            var v = base.GetValueFromUI();

            // String equality here is ordinal and case-sensitive, so changing only letter case
            // counts as modified.
            if (ProgDVBOptions._m.m_SchedulerLogin == v)
                return EApplyDialogResult.NotModified;

            ProgDVBOptions._m.m_SchedulerLogin = v;
            return EApplyDialogResult.Successfully;
        }
    }
}
