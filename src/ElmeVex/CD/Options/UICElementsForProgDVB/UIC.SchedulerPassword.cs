/*
 * Password field of type allFull, seeded with CMyOptions._m.m_SchedulerPassword. OnOK stores the
 * entered text only when it differs from the stored one, returning Audio, and returns Nothing
 * otherwise.
 */
using UIC.LeftMenuPages;
using UIC.UIElemetModels;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
    internal class SchedulerPassword : PasswordModel
    {
        public SchedulerPassword( LeftMenuPageModelContext context )
            : base( context, context.Creater.RootGroup, PasswordModel.EType.allFull, CMyOptions._m.m_SchedulerPassword, "" )
        {
        }

        public override EApplyDialogResult OnOK()
        {
            if( CMyOptions._m.m_SchedulerPassword == GetValueFromUI() )
                return EApplyDialogResult.Nothing;
            CMyOptions._m.m_SchedulerPassword = GetValueFromUI();
            return EApplyDialogResult.Audio;
        }
    }
}
