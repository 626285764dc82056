/*
 * Hot-key action that opens the TV sources dialog over the main form, but only when Customization
 * allows access to options; everything except Execute comes from the base class.
 */
using CPC.Loc;
using IxroTor.Tools;
using ElmeVex.CD.TvSources;
using ElmeVex.Code;
using ElmeVex.Configuration.ChannelList;
using ElmeVex.MiscForms.OnRange;
using ElmeVex.MiscForms.RecordFaildForms;
using ElmeVex.UiEpg;
using ElmeVex.Utils;
using UIC.Actions.MenuHotKeysActions;
using UIC.MenuModels;

namespace ElmeVex.Code.Actions.HotKeyActions
{
    public class TVSourcesMenuHotKeyAction : UicTVSourcesMenuHotKeyAction
    {
        public TVSourcesMenuHotKeyAction()
            : base()
        {
        }

        public override bool Execute()
        {
            // When access is refused nothing is shown, and false tells the caller that nothing was
            // done.
            if ( Customization._m.IsAccessToOptions() )
            {
                    TVSourcesDialogsManager.ShowTvSourcesDialog(MainForm._m);
                return true;
            }
            else
                return false;
        }
    }
}
