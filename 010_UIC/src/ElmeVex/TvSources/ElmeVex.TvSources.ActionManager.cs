/*
 * Declares what a TV-sources view needs from its host: the tree and owner window, device lookup,
 * device-list and tree rebuilding, wait mode and change notice.
 */
using System.CodeDom.Compiler;
using System.Windows.Forms;
using BaseEngine;
using BaseTypes;
using ElmeVex.Providers.Devices;

namespace ElmeVex.TvSources;
internal interface ActionManager
{
	TreeView ActionManager_GetTree();

    IWin32Window ActionManager_GetParent();

    void ActionManager_AplyDeviceList(bool requestEngineSet);
    void ActionManager_RecreateTree();
    void ActionManager_WaitMode(bool on);
    DeviceInfoWrapper ActionManager_FindDevice(DeviceID id);
    void ActionManager_Changed();
}
