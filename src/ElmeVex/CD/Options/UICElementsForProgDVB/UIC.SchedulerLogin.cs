/*
 * Text box seeded at construction with CMyOptions._m.m_SchedulerLogin under the value name
 * "SchLogin". OnOK writes the text back only when it differs by ordinal string equality, returning
 * Audio, and returns Nothing otherwise.
 */
using UIC.LeftMenuPages;
using UIC.UIElemetModels;
using UIC.UIElemetModels.CheckBox;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
    internal class SchedulerLogin : TextBoxModel
    {
        public SchedulerLogin( LeftMenuPageModelContext context )
            : base( context, context.Creater.RootGroup, CPC.Loc.GetString( "Login" ), CMyOptions._m.m_SchedulerLogin, "SchLogin" )
        {
        }

        public override EApplyDialogResult OnOK()
        {
            if( CMyOptions._m.m_SchedulerLogin == GetValueFromUI() )
                return EApplyDialogResult.Nothing;
            CMyOptions._m.m_SchedulerLogin = GetValueFromUI();
            return EApplyDialogResult.Audio;
        }
    }
}
