/*
 * Number spinner for the CMyOptions UI value m_AutoHidePanelsTime in whole seconds, from 1 to 100
 * in steps of 1. GetValue truncates the TimeSpan to seconds, and OnOK rebuilds it with
 * TimeSpan.FromSeconds.
 */
using CPC.Helpers;
using UIC.LeftMenuPages;
using UIC.UIElemetModels;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
    internal class OSD_Displaytime : NumberUpDownPanel.BaseModel
    {
        public OSD_Displaytime( LeftMenuPageModelContext context )
            : base( context, context.Creater.RootGroup )
        {
            SetMinWidthID( ESetMinWidthIDParam.withCaption );
        }

        public override EApplyDialogResult OnOK()
        {
            // The comparison uses the fractional TotalSeconds: a stored 5.5 s shows as 5 and does
            // not equal 5, so OK writes exactly 5 s and returns Audio. Equal values return
            // Nothing.
            if( CMyOptions._m.UI.m_AutoHidePanelsTime.TotalSeconds == GetValueFromUI() )
                return EApplyDialogResult.Nothing;
            CMyOptions._m.UI.m_AutoHidePanelsTime = System.TimeSpan.FromSeconds( GetValueFromUI() );

            return EApplyDialogResult.Audio;
        }

        protected override int GetValue()
        {
            return (int)CMyOptions._m.UI.m_AutoHidePanelsTime.TotalSeconds;
        }

        protected override int GetMaxValue()
        {
            return 100;
        }

        protected override int GetMinValue()
        {
            return 1;
        }

        protected override int GetStepValue()
        {
            return 1;
        }

        protected override string GetValueName()
        {
            return "OsdDelay";
        }

        protected override string GetCaption( int p )
        {
            return CPC.Loc.GetString( "Hide channel info after" );
        }
    }
}
