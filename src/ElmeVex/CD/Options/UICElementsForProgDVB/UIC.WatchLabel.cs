/*
 * Fixed label showing the localized "During watching TV" text in the page's root group, with no
 * OnOK or value of its own.
 */
using UIC.LeftMenuPages;
using UIC.UIElemetModels;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
    internal class WatchLabel : LabelModel
    {
        public WatchLabel( LeftMenuPageModelContext context )
            : base( context, context.Creater.RootGroup, Loc.GetString( "During watching TV" ), true, true )
        {
        }
    }
}
