/*
 * Checkbox bound to MyCrashManager._m.EnabledRestart. OnOK stores a changed state and returns
 * RedrawAll rather than Engine or Audio.
 */
using UIC.LeftMenuPages;
using UIC.UIElemetModels;
using UIC.UIElemetModels.CheckBox;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
    internal class RestartAfterCrash : BaseModel
    {
        public RestartAfterCrash( LeftMenuPageModelContext context )
            : base( context, null )
        {
        }

        public override EApplyDialogResult OnOK()
        {
            // An unchanged box returns Nothing, so RedrawAll is reported only after an actual
            // write.
            if( ElmeVex.bc.MyCrashManager._m.EnabledRestart == GetValueFromUI() )
                return EApplyDialogResult.Nothing;
            ElmeVex.bc.MyCrashManager._m.EnabledRestart = GetValueFromUI();
            return EApplyDialogResult.RedrawAll;
        }

        protected override bool GetValue()
        {
            return ElmeVex.bc.MyCrashManager._m.EnabledRestart;
        }

        protected override string GetValueName()
        {
            return "Debug_RAC";
        }

        protected override string GetCaption()
        {
            return Loc.GetString( "restart application after" );
        }
    }
}
