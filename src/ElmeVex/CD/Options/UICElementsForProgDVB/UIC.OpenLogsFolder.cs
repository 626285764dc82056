/*
 * Button whose caption is the logs path from MyFolders when one exists, or localized text
 * otherwise. Clicking it opens the directory returned by MyDebug.GetLogsDirectoryPathAndRemeveOld
 * with Process.Start.
 */
using System.Diagnostics;
using CPC.Helpers;
using UIC.LeftMenuPages;
using UIC.UIElemetModels;
using ElmeVex.bc;
using CPC;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
    internal class OpenLogsFolder : ButtonModel
    {
        public OpenLogsFolder( LeftMenuPageModelContext context )
            : base( context, context.Creater.RootGroup, MyFolders.GetLogsPath() != null ? MyFolders.GetLogsPath().GetPath() : Loc.GetString( "Logs folder" ), "", null, false, false )
        {
        }

        public override void OnClick()
        {
            // A null or empty path produces an error beep instead. Any exception from
            // Process.Start is swallowed, so a failed open gives no message.
            if( !string.IsNullOrEmpty( MyDebug.GetLogsDirectoryPathAndRemeveOld( "" ) ) )
            {
                try
                {
                    Process.Start( MyDebug.GetLogsDirectoryPathAndRemeveOld( "" ) );
                }
                catch
                {
                }
            }
            else
            {
                GuiSounds.ErrorBeep();
            }
        }
    }
}
