/*
 * Builds the application menu used when the static UseProgTVMenu flag is set, with window,
 * upgrade, update, help and exit entries. Each static helper adds its item only when its platform,
 * billing or customization check allows it, so other menus can reuse the helpers on their own
 * lists.
 */
using BaseTypes;
using ChList;
using UIC.LeftSide;
using UIC.RightSide;

namespace UIC.MenuModels.TopMenus
{
    public class ProgTVAppMenu
    {
        /// <summary>
        /// RootTopMainMenu reads this flag. When it is true, that class adds this menu at the top
        /// (except on iOS and Android) and leaves out its own separate Help menu.
        /// </summary>
        public static bool UseProgTVMenu;

        public virtual UicMenuItemList Create(UIC.AppWindows.AppWindow wnd)
        {
            UicMenuItemList list = new UicMenuItemList(wnd);

            list.AddActionItem(UIC.Actions.EAction.AppWindowFullScreen);
            list.AddMenuHotkeyAction(Actions.MenuHotKeysActions.Shortcuts.Maximization);
            list.AddActionItem(UIC.Actions.EAction.TvModeWindow);

            AddAndroidPipModeIfPossible(list);
            UIC.MenuModels.PopupContextMenus.ProgDvbVideoContextMenu.AddTopMostItem(list);
            UIC.MenuModels.PopupContextMenus.ProgDvbVideoContextMenu.AddAppWindowSize(list);

            // **************************************
            list.AddSeparatorMark();
            bool isLine2 = AddUpgradeToProfessionalIfNeed(list);
            if (isLine2)
                list.AddSeparatorMark();
            AddSwitchToProgDVBIfPossible(list);


            list.AddSeparatorMark();
            // The Update entry is left out when the customization hide flag for updates is set.
            if (!CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.Update))
                list.AddMenuHotkeyAction(Actions.MenuHotKeysActions.Shortcuts.Update);

            // **************************************
            list.AddSeparatorMark();
            list.AddMenuHotkeyAction(Actions.MenuHotKeysActions.Shortcuts.Help);

            list.AddProcItem(CPC.Loc.g.GetString("Button_WebSite"), UicHelpMenu.ShowProgDVBHomePage);
            // Opens the About page on the left side and leaves the right side unchanged.
            list.AddProcItem(CPC.Loc.g.GetString("AboutMe"), () => { list.OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.AboutMe, ERightSideMode.NoChange, null); });

            list.AddSeparatorMark();
            list.AddActionItem(Actions.EAction.Exit);

            return list;
        }

        public static void AddAndroidPipModeIfPossible(UicMenuItemList list)
        {
            var wdapi = list.OwnerAppWindow.PlatformDependedWindowApi;
            // The item is added only when the platform picture-in-picture API exists and reports
            // that it is possible.
            if (UIC.PlatformDepended.API.OsPictureInPicture != null && UIC.PlatformDepended.API.OsPictureInPicture.IsPossible())
            {
                // The mode is read when the menu is built, not when the item is clicked. If the
                // window is not in TvWindow mode, the item is captioned "From fullscreen" and
                // switches to TvWindow. Otherwise it is captioned "To fullscreen" and switches to
                // Window.
                bool fs = wdapi.IAppMainWindow_GetFullscreenMode() != PlatformDepended.EAppMainWindowFullScreenMode.TvWindow;
                list.Add(new UicMenuItem(list.OwnerAppWindow, fs ? "From fullscreen" : "To fullscreen", () => 
                {
                    wdapi.IAppMainWindow_SetFullscreenMode(fs ? PlatformDepended.EAppMainWindowFullScreenMode.TvWindow : PlatformDepended.EAppMainWindowFullScreenMode.Window);
                }));
            }
        }

        public static void AddSwitchToProgDVBIfPossible(UicMenuItemList list)
        {
            if (UIC.PlatformDepended.API.ProgDVB.ProgDVB_IsPossibleSwitch())
                list.AddMenuHotkeyAction(Actions.MenuHotKeysActions.Shortcuts.SwitchToProgTV);
        }

        public static bool AddUpgradeToProfessionalIfNeed(UicMenuItemList list)
        {
            // The upgrade item needs two things: the customization must not hide it, and the
            // billing layer must ask for it. Its caption and its action both come from the billing
            // layer.
            if (!CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.UpgradeToProfessional) &&
                CPC.PlatformDepended.AppBilling.IsNeedMenuForUpgrateToPro())
                list.Add(new UicMenuItem(list.OwnerAppWindow, CPC.PlatformDepended.AppBilling.GetRegistrationCaption(),
                    () => { CPC.PlatformDepended.AppBilling.RaiseUpgrateToPro(); }));
            return false;
        }
    }
}
