/*
 * Checkbox whose checked state is the inverse of the DVB engine flag m_bEnableCI, so ticking it
 * turns CI off.
 */
using UIC.LeftMenuPages;
using UIC.UIElemetModels;
using UIC.UIElemetModels.CheckBox;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
    internal class DisableCAM : BaseModel
    {
        public DisableCAM( LeftMenuPageModelContext context )
            : base( context, null )
        {
        }

        public override EApplyDialogResult OnOK()
        {
            // Both sides are negated: a ticked box (true) maps to m_bEnableCI false. If the flag
            // is already false, Nothing is returned; otherwise the flag is written and Engine is
            // reported.
            if( CPC.Engines.EnginesSettings.DVBEngine.m_bEnableCI == !GetValueFromUI() )
                return EApplyDialogResult.Nothing;
            CPC.Engines.EnginesSettings.DVBEngine.m_bEnableCI = !GetValueFromUI();
            return EApplyDialogResult.Engine;
        }

        protected override bool GetValue()
        {
            return !CPC.Engines.EnginesSettings.DVBEngine.m_bEnableCI;
        }

        protected override string GetValueName()
        {
            return "Debug_CI";
        }

        protected override string GetCaption()
        {
            return Loc.GetString( "Disable CAM" );
        }
    }
}
