/*
 * Number spinner for the DVB engine's minimum symbol rate, shown in thousands of the stored unit:
 * GetValue divides by 1000 and OnOK multiplies back. The range runs from 0 to 80000 in steps of
 * 100.
 */
using UIC.LeftMenuPages;
using UIC.UIElemetModels;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
    internal class MinSymbolRate : NumberUpDownPanel.BaseModel
    {
        public MinSymbolRate( LeftMenuPageModelContext context )
            : base( context, context.Creater.RootGroup )
        {
            SetMinWidthID( ESetMinWidthIDParam.withCaption );
        }

        public override EApplyDialogResult OnOK()
        {
            // Integer division truncates, so a stored 27500500 shows as 27500; entering 27500 then
            // matches, nothing is written and the remainder is kept. A changed value such as 28000
            // is stored as 28000000 and reported as Engine.
            if( CPC.Engines.EnginesSettings.DVBEngine.m_MinSymbolRate / 1000 == GetValueFromUI() )
                return EApplyDialogResult.Nothing;
            CPC.Engines.EnginesSettings.DVBEngine.m_MinSymbolRate = GetValueFromUI() * 1000;

            return EApplyDialogResult.Engine;
        }

        protected override int GetValue()
        {
            return CPC.Engines.EnginesSettings.DVBEngine.m_MinSymbolRate / 1000;
        }

        protected override int GetMaxValue()
        {
            return 80000;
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
            return "Debug_MSR";
        }

        protected override string GetCaption( int p )
        {
            return Loc.GetString( "Min sybolrate" );
        }
    }
}
