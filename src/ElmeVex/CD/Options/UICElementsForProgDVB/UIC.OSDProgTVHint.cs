/*
 * Button that asks MyCrashManager to switch the application to ProgTV and runs the "Exit" command
 * line only when that call returns true.
 */
using ElmeVex.bc;
using ElmeVex.Actions;
using UIC.LeftMenuPages;
using UIC.UIElemetModels;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
    internal class OSDProgTVHint : ButtonModel
    {
        public OSDProgTVHint( LeftMenuPageModelContext context )
            : base( context, context.Creater.RootGroup, Loc.GetString( "ProgTV for HTTP" ), "", null, false, false )
        {
        }

        public override void OnClick()
        {
            if (MyCrashManager.SwitchApplicationToProgTV())
            {
                CActionList._m.ExecCmdLine("Exit");
            }
        }
    }
}
