/*
 * Checkbox bound to the DVB engine flag m_bPlayTimePmtParser: GetValue feeds the stored flag to
 * the box, and OnOK writes the box back only when it differs.
 */
using UIC.LeftMenuPages;
using UIC.UIElemetModels;
using UIC.UIElemetModels.CheckBox;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
    internal class AutoUpdateChParams : CheckBox.BaseModel
    {
        public AutoUpdateChParams( LeftMenuPageModelContext context )
            : base( context, null )
        {
        }

        public override EApplyDialogResult OnOK()
        {
            // An unchanged box returns Nothing, so nothing is written. A changed box is stored and
            // reported as Engine.
            if( CPC.Engines.EnginesSettings.DVBEngine.m_bPlayTimePmtParser == GetValueFromUI() )
                return EApplyDialogResult.Nothing;
            CPC.Engines.EnginesSettings.DVBEngine.m_bPlayTimePmtParser = GetValueFromUI();
            return EApplyDialogResult.Engine;
        }

        protected override bool GetValue()
        {
            return CPC.Engines.EnginesSettings.DVBEngine.m_bPlayTimePmtParser;
        }

        protected override string GetValueName()
        {
            return "Scanner_PMT";
        }

        protected override string GetCaption()
        {
            return Loc.GetString( "Scanner_PMT" );
        }
    }
}
