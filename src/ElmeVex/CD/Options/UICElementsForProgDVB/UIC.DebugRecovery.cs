/*
 * Checkbox for MyDebug's recovery switch: GetValue shows IsRecoveryEnabled, and OnOK passes a
 * changed state to EnableRecovery.
 */
using System.Text;
using UIC.LeftMenuPages;
using ElmeVex.bc;
using UIC.UIElemetModels;
using UIC.UIElemetModels.CheckBox;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
    internal class DebugRecovery : BaseModel
    {
        public DebugRecovery( LeftMenuPageModelContext context )
            : base( context, null )
        {
        }

        public override EApplyDialogResult OnOK()
        {
            // Comparing first means EnableRecovery runs only on an actual change, which reports
            // Audio; an unchanged box reports Nothing.
            if( MyDebug.IsRecoveryEnabled() == GetValueFromUI() )
                return EApplyDialogResult.Nothing;
            MyDebug.EnableRecovery( GetValueFromUI() );
            return EApplyDialogResult.Audio;
        }

        protected override bool GetValue()
        {
            return MyDebug.IsRecoveryEnabled();
        }

        protected override string GetValueName()
        {
            return "Debug_RD";
        }

        protected override string GetCaption()
        {
            return Loc.GetString( "Recovery dialog" );
        }
    }
}
