using System.Windows.Forms;

using BaseEngine;
using BaseTypes;

using ChList;

using IxroTor.Tools;

using ElmeVex.CD.TvSources;
using ElmeVex.Code;

using UIC.Actions;
using UIC.Actions.MenuHotKeysActions;

namespace ElmeVex.Code.Actions.HotKeyActions
{
    public class TVSourcesMenuHotKeyAction : UicTVSourcesMenuHotKeyAction
    {
        public TVSourcesMenuHotKeyAction()
        {
        }

        public override bool Execute()
        {
            // Without options access nothing opens, and false is returned.
            if (Customization._m.IsAccessToOptions())
            {
                TVSourcesDialogsManager.ShowDiseqDialog(MainForm._m, false);
                return true;
            }
            return false;
        }
    }

#if DUPLICATE // built from src/ElmeVex/Code/Actions/HotKeyActions/<Type>.cs
    public class CurrentDeviceOptionsHotKeyAction : UicCurrentDeviceOptionsHotKeyAction
    {
        public CurrentDeviceOptionsHotKeyAction()
        {
        }
    }
#endif

#if DUPLICATE // built from src/ElmeVex/Code/Actions/HotKeyActions/<Type>.cs
    public class CamMenuHotKeyAction : BaseMenuHotKeyAction
    {
        public CamMenuHotKeyAction()
            : base(PLoc.P.GetString("Device_Caps_CI"), Shortcuts.SettingsCAM)
        {
        }

        public override bool Execute()
        {
            // Toggles the CI window: it is shown if hidden and hidden if shown.
            NotModalFormManager._m.CI.InvertShow(MainForm._m);
            return true;
        }
    }
#endif

#if DUPLICATE // built from src/ElmeVex/Code/Actions/HotKeyActions/<Type>.cs
    public class RecordInfoMenuHotKeyAction : UicRecordInfoMenuHotKeyAction
    {
        public RecordInfoMenuHotKeyAction()
        {
        }

        public override void ShowDialog(RecordProcessID id)
        {
            // The form is disposed once the modal dialog closes.
            using (RecordClipParamsForm form = new RecordClipParamsForm(id))
            {
                form.ShowDialog(MainForm._m);
            }
        }
    }
#endif

#if DUPLICATE // built from src/ElmeVex/Code/Actions/HotKeyActions/<Type>.cs
    public class UpdateAndScanGuideMenuHotKeyAction : BaseMenuHotKeyAction
    {
        public UpdateAndScanGuideMenuHotKeyAction()
            : base(PLoc.P.GetString("MF_MM_Service_Update EPG Base"), Shortcuts.UpdateAndScanEpg)
        {
        }

        public override bool Execute()
        {
            ChannelTree tree = ChannelList._m.GetCurrentTree();
            // Returns false when there is no current tree, so no scan starts.
            if (tree == null)
                return false;

            // Each channel is scanned once even if it appears in several branches. An empty tree
            // returns false.
            var channels = tree.Enums_GetUniqueAllChannels();
            if (channels.Count == 0)
                return false;

            ElmeVex.UiEpg.EPGScanner.StartEpgScanner(channels, MainForm._m);
            return true;
        }
    }
#endif
}
