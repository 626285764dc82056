/*
 * Number spinner for the DVB engine's extra delay after setting a transponder, in milliseconds
 * from 0 to 10000 in steps of 100. GetValue truncates the TimeSpan to whole milliseconds, and OnOK
 * rebuilds it with TimeSpan.FromMilliseconds.
 */
using UIC.LeftMenuPages;
using UIC.UIElemetModels;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
    internal class ScannerTuneDelay : NumberUpDownPanel.BaseModel
    {
        public ScannerTuneDelay( LeftMenuPageModelContext context )
            : base( context, context.Creater.RootGroup )
        {
            SetMinWidthID( ESetMinWidthIDParam.withCaption );
        }

        public override EApplyDialogResult OnOK()
        {
            // The double TotalMilliseconds is compared with the int from the UI. A stored 250.5 ms
            // shows as 250, counts as changed, and is rewritten as 250 ms with Engine reported.
            if( CPC.Engines.EnginesSettings.DVBEngine.m_AdditionDelayAfterSetTransponder.TotalMilliseconds == GetValueFromUI() )
                return EApplyDialogResult.Nothing;
            CPC.Engines.EnginesSettings.DVBEngine.m_AdditionDelayAfterSetTransponder = System.TimeSpan.FromMilliseconds( GetValueFromUI() );

            return EApplyDialogResult.Engine;
        }

        protected override int GetValue()
        {
            return (int)CPC.Engines.EnginesSettings.DVBEngine.m_AdditionDelayAfterSetTransponder.TotalMilliseconds;
        }

        protected override int GetMaxValue()
        {
            return 10000;
        }

        protected override int GetMinValue()
        {
            return 0;
        }

        protected override int GetStepValue()
        {
            return 100;
        }

        protected override string GetValueName()
        {
            return "Scan_delay";
        }

        protected override string GetCaption( int p )
        {
            return Loc.GetString( "Delay after setting transponder" );
        }
    }
}
