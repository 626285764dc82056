/*
 * Hot-key menu action that asks the platform window API to maximize the main window. Its caption
 * comes from CPC.Loc.g.GetString and its key from Shortcuts.Maximization, and Execute always
 * returns true.
 */
using UIC.Layouts;

namespace UIC.Actions.MenuHotKeysActions
{
    public class MaximizationMenuHotKeyAction : BaseMenuHotKeyAction
    {
        public MaximizationMenuHotKeyAction() :
            base(CPC.Loc.g.GetString("Maximization"), Shortcuts.Maximization)
        {

        }

        public override bool Execute()
        {
            WinActionsWindow.PlatformDependedWindowApi.IAppMainWindow_DoMaximization();
            return true;
        }
    }
}
