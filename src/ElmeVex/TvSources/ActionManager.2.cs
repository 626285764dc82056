/*
 * Callback contract for device-list actions. It exposes the tree and parent window, applies or
 * rebuilds device lists, toggles a wait mode, finds devices by ID and reports changes.
 */
using System.Windows.Forms;

namespace ElmeVex.TvSources
{
    interface ActionManager
    {
        TreeView ActionManager_GetTree();
        IWin32Window ActionManager_GetParent();
        void ActionManager_AplyDeviceList(bool requestEngineSet);
        void ActionManager_RecreateTree();
        void ActionManager_WaitMode(bool on);
        Providers.Devices.DeviceInfoWrapper ActionManager_FindDevice(BaseTypes.DeviceID id);
        void ActionManager_Changed();

    }
}
