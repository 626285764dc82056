/*
 * Checkbox bound to m_bSendDiseqCommandEveryLock in the DVB engine settings: GetValue shows the
 * flag, and OnOK writes the box back only on a change.
 */
using UIC.LeftMenuPages;
using UIC.UIElemetModels;
using UIC.UIElemetModels.CheckBox;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
    internal class SendDiseqEveryCh : BaseModel
    {
        public SendDiseqEveryCh( LeftMenuPageModelContext context )
            : base( context, null )
        {
        }

        public override EApplyDialogResult OnOK()
        {
            // An unchanged box returns Nothing. A changed one is stored and reported as Audio, not
            // Engine, even though it is a DVB engine setting.
            if( CPC.Engines.EnginesSettings.DVBEngine.m_bSendDiseqCommandEveryLock == GetValueFromUI() )
                return EApplyDialogResult.Nothing;
            CPC.Engines.EnginesSettings.DVBEngine.m_bSendDiseqCommandEveryLock = GetValueFromUI();
            return EApplyDialogResult.Audio;
        }

        protected override bool GetValue()
        {
            return CPC.Engines.EnginesSettings.DVBEngine.m_bSendDiseqCommandEveryLock;
        }

        protected override string GetValueName()
        {
            return "Debug_DiseqEvery";
        }

        protected override string GetCaption()
        {
            return Loc.GetString( "Send DiSEq in every lock" );
        }
    }
}
