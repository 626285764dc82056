/*
 * Adds nothing to UicCurrentDeviceOptionsHotKeyAction; the constructor only forwards to the base
 * parameterless constructor, so all behaviour comes from the base.
 */
using static CPC.Loc;
using IxroTor.Tools;
using ElmeVex.Code;
using ElmeVex.UiEpg;
using UIC.Actions.MenuHotKeysActions;
using UIC.MenuModels;

namespace ElmeVex.Code.Actions.HotKeyActions
{
    public class CurrentDeviceOptionsHotKeyAction : UicCurrentDeviceOptionsHotKeyAction
    {
        public CurrentDeviceOptionsHotKeyAction()
            : base()
        {
        }
    }

}
