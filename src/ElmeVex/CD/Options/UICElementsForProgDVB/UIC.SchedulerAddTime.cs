/*
 * Number spinner for CMyOptions m_SchedulerAdditionTime in seconds, from 0 to 20000 in steps of
 * 10. GetValue truncates to whole seconds, and OnOK rebuilds the TimeSpan.
 */
using UIC.LeftMenuPages;
using UIC.UIElemetModels;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
    internal class SchedulerAddTime : NumberUpDownPanel.BaseModel
    {
        public SchedulerAddTime( LeftMenuPageModelContext context )
            : base( context, context.Creater.RootGroup )
        {
            SetMinWidthID( ESetMinWidthIDParam.withCaption );
        }

        public override EApplyDialogResult OnOK()
        {
            // Equal seconds return Nothing. Otherwise the TimeSpan is replaced and Audio is
            // returned; entering 120, for example, stores two minutes. A stored value with
            // fractional seconds never compares equal, so OK rewrites it as whole seconds.
            if( CMyOptions._m.m_SchedulerAdditionTime.TotalSeconds == GetValueFromUI() )
                return EApplyDialogResult.Nothing;
            CMyOptions._m.m_SchedulerAdditionTime = System.TimeSpan.FromSeconds( GetValueFromUI() );

            return EApplyDialogResult.Audio;
        }

        protected override int GetValue()
        {
            return (int)CMyOptions._m.m_SchedulerAdditionTime.TotalSeconds;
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

        protected override string GetCaption( int p )
        {
            return Loc.GetString( "Scheduler Addition time" );
        }
    }
}
