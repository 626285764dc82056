/*
 * Builds the tray icon menu: Restore, the record commands, Mute and Stop when something is
 * playing, and Exit, separated by marks.
 */
using UIC.Actions;
using UIC.AppWindows;

namespace UIC.MenuModels.PopupContextMenus
{
    public class TrayBarMenu
    {
        public static UicMenuItemList Create(AppWindow wnd)
        {
            var list = new UicMenuItemList(wnd);
            list.AddProcItem(CPC.Loc.g.GetString("Restore"), wnd.PlatformDependedWindowApi.IAppMainWindow_ForegroundMainWindow);
            list.AddSeparatorMark();
            UIC.MenuModels.TopMenus.ServiceMenu.AddRecordCommands(list, false);
            if (CPC.Engines.Main.IsAnyPlayback())
            {
                list.AddSeparatorMark();
                // The checkmark shows the mute state at the moment the menu is built.
                list.AddActionItem(EAction.Mute).SetChecked(CPC.Engines.Audio._m.bMute);
                list.AddActionItem(EAction.Stop);
            }
            list.AddSeparatorMark();
            list.AddActionItem(EAction.Exit);
            return list;
        }
    }
}
