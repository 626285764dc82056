/*
 * Hot-key action, labelled with a localized EPG-update string and bound to
 * Shortcuts.UpdateAndScanEpg, that starts the EPG scanner over the channels of the current channel
 * tree with the main form as owner.
 */
using BaseTypes;
using static CPC.Loc;
using IxroTor.Tools;
using ElmeVex.Code;
using ElmeVex.UiEpg;
using System.Collections.Generic;
using System.Text;
using UIC.Actions.MenuHotKeysActions;
using UIC.MenuModels;
using ElmeVex.CD.EPG;

namespace ElmeVex.Code.Actions.HotKeyActions
{
    public class UpdateAndScanGuideMenuHotKeyAction : BaseMenuHotKeyAction
    {
        public UpdateAndScanGuideMenuHotKeyAction()
            : base(PLoc.P.GetString("MF_MM_Service_Update EPG Base"), Shortcuts.UpdateAndScanEpg)
        {
        }

        public override bool Execute()
        {
            ChList.ChannelTree curr_tree = ChList.ChannelList._m.GetCurrentTree();
            // Without a current tree there is nothing to scan, so the action returns false.
            if (curr_tree == null)
                return false;
            List<Channel> chs = curr_tree.Enums_GetUniqueAllChannels();
            // An empty channel list also returns false, so the scanner is never started with no
            // channels.
            if (chs.Count == 0)
                return false;
            EPGScanner.StartEpgScanner(chs, MainForm._m);
            return true;
        }
    }
}
