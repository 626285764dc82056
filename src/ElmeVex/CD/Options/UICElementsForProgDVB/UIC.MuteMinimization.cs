/*
 * Checkbox bound to CMyOptions._m.m_bMuteOnMinimize, built on a BaseDlgPanel context rather than a
 * left-menu page context.
 */
using UIC.DialogPanels;
using CPC;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
    internal class MuteMinization : UIC.UIElementModels.CheckBox.BaseModel
    {
        public MuteMinization( BaseDlgPanel context )
            : base( context, null )
        {
        }

        public override EApplyDialogResult OnOK()
        {
            // When the box equals the stored flag, Nothing is returned; otherwise the flag is
            // updated and Audio is reported.
            if( CMyOptions._m.m_bMuteOnMinimize == GetValueFromUI() )
                return EApplyDialogResult.Nothing;
            CMyOptions._m.m_bMuteOnMinimize = GetValueFromUI();

            return EApplyDialogResult.Audio;
        }

        protected override bool GetValue()
        {
            return CMyOptions._m.m_bMuteOnMinimize;
        }

        protected override string GetValueName()
        {
            return "Audio_Min";
        }

        protected override string GetCaption()
        {
            return Loc.GetString( "Mute on Minimize" );
        }
    }
}
