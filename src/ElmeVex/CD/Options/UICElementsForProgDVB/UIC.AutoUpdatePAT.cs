/*
 * Checkbox bound to m_bPlayTimePatParser in the DVB engine settings; GetValue reads it and OnOK
 * writes the box back only when the two differ.
 */
using UIC.LeftMenuPages;
using UIC.UIElemetModels;
using UIC.UIElemetModels.CheckBox;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
    internal class AutoUpdatePAT : BaseModel
    {
        public AutoUpdatePAT( LeftMenuPageModelContext context )
            : base( context, null )
        {
        }

        public override EApplyDialogResult OnOK()
        {
            // Equal values give Nothing. Otherwise the new state is stored and Engine is returned,
            // so an untouched box causes no write.
            if( CPC.Engines.EnginesSettings.DVBEngine.m_bPlayTimePatParser == GetValueFromUI() )
                return EApplyDialogResult.Nothing;
            CPC.Engines.EnginesSettings.DVBEngine.m_bPlayTimePatParser = GetValueFromUI();
            return EApplyDialogResult.Engine;
        }

        protected override bool GetValue()
        {
            return CPC.Engines.EnginesSettings.DVBEngine.m_bPlayTimePatParser;
        }

        protected override string GetValueName()
        {
            return "Scanner_PAT";
        }

        protected override string GetCaption()
        {
            return Loc.GetString( "Scanner_PAT" );
        }
    }
}
