/*
 * Hot-key menu action labelled with a localized string and bound to Shortcuts.SettingsCAM;
 * executing it calls InvertShow on NotModalFormManager._m.CI over the main form and always returns
 * true.
 */
using static CPC.Loc;
using IxroTor.Tools;
using ElmeVex.Code;
using System.Text;
using UIC.Actions.MenuHotKeysActions;

namespace ElmeVex.Code.Actions.HotKeyActions
{
    public class CamMenuHotKeyAction : BaseMenuHotKeyAction
    {
        public CamMenuHotKeyAction()
            : base(PLoc.P.GetString("Device_Caps_CI"), Shortcuts.SettingsCAM)
        {
        }

        public override bool Execute() {
            NotModalFormManager._m.CI.InvertShow(MainForm._m);
            return true;
        }

    }
}
