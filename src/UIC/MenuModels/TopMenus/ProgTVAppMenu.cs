/*
 * Builds the application menu for one window as a UicMenuItemList, grouped by separator marks into
 * window modes, upgrade, app switching, update, help and exit. The static helpers add their
 * platform, billing or customization items only when those checks pass, so any group may end up
 * empty. A pending mark is consumed by the next item added, so empty groups leave no stray
 * dividers.
 */
using System;
using System.Windows.Forms;
using System.Text;
using UIC;
using UIC.AppWindows;
using UIC.LeftSide;
using UIC.Actions;
using UIC.MenuModels.PopupContextMenus;

namespace UIC.MenuModels.TopMenus
{
	/// <summary>
	/// Application menu: window modes, upgrade, switch app, update, help and exit.
	/// </summary>
	public class ProgTVAppMenu  
	{
        /// <summary>
        /// Shared by every instance and false by default; RootTopMainMenu adds this menu only when
        /// it is set, and adds the Help menu only when it is not.
        /// </summary>
        public static bool UseProgTVMenu = false;
		public virtual UicMenuItemList Create(UIC.AppWindows.AppWindow wnd)
		{
			UicMenuItemList list = new UicMenuItemList(wnd);
            // AddActionItem adds nothing when the action id is unknown, so an unknown id leaves no
            // gap in the menu.
            list.AddActionItem(EAction.AppWindowFullScreen);

            list.AddMenuHotkeyAction(UIC.Actions.MenuHotKeysActions.Shortcuts.Maximization);
            list.AddActionItem(EAction.TvModeWindow);
            ProgTVAppMenu.AddAndroidPipModeIfPossible(list);

            ProgDvbVideoContextMenu.AddTopMostItem(list);
            ProgDvbVideoContextMenu.AddAppWindowSize(list);

			list.AddSeparatorMark();

            // Adds a separator only when the upgrade item was added.
            if (ProgTVAppMenu.AddUpgradeToProfessionalIfNeed(list))
                list.AddSeparatorMark();

            ProgTVAppMenu.AddSwitchToProgDVBIfPossible(list);

            // If neither the switch item nor the update item is added, this mark and the next one
            // yield a single divider.
            list.AddSeparatorMark();

            if (!CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.Update))
            {
                list.AddMenuHotkeyAction(UIC.Actions.MenuHotKeysActions.Shortcuts.Update);
            }

			list.AddSeparatorMark();

			list.AddMenuHotkeyAction(UIC.Actions.MenuHotKeysActions.Shortcuts.Help); 
			list.AddProcItem(CPC.Loc.g.GetString("Button_WebSite"),
				new System.Action(UicHelpMenu.ShowMeldaTraHomePage)); 
			list.AddProcItem(CPC.Loc.g.GetString("AboutMe"), 
				delegate (){
					// Passes null init params and keeps the right side unchanged; the window is
					// read through the captured list when the item is clicked.
					list.OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.AboutMe,
						UIC.RightSide.ERightSideMode.NoChange, null);
					});

			list.AddSeparatorMark();

			list.AddActionItem(UIC.Actions.EAction.Exit); 
			return list;
		}
        /// <summary>
        /// Added only when the OS reports picture-in-picture; the caption and target mode are fixed
        /// when the menu is built.
        /// </summary>
        public static void AddAndroidPipModeIfPossible(UicMenuItemList list)
        {
            // Captured by the click delegate, so the same window API is used later when the item
            // is clicked.
            PlatformDepended.IAppMainWindow wdapi = list.OwnerAppWindow.PlatformDependedWindowApi;
            if (PlatformDepended.API.OsPictureInPicture != null
                    && PlatformDepended.API.OsPictureInPicture.IsPossible())
            {
                // Example: in WindowFull mode fs is true, the caption reads "From fullscreen", and
                // a click sets TvWindow; in TvWindow mode a click sets WindowFull.
                bool fs = !(wdapi.IAppMainWindow_GetFullscreenMode()
                           == UIC.PlatformDepended.EAppMainWindowFullScreenMode.TvWindow);
                list.Add(new UicMenuItem(list.OwnerAppWindow, fs ? "From fullscreen" : "To fullscreen",
                    delegate ()
                    {
                        wdapi.IAppMainWindow_SetFullscreenMode(
                            fs ? UIC.PlatformDepended.EAppMainWindowFullScreenMode.TvWindow
                                : UIC.PlatformDepended.EAppMainWindowFullScreenMode.WindowFull);
                    }));
            }
        }
        public static void AddSwitchToProgDVBIfPossible(UicMenuItemList list)
        {
            if (PlatformDepended.API.ProgDVB.ProgDVB_IsPossibleSwitch())
            {
                // Adds nothing when no action is bound to this key, even if switching is possible.
                list.AddMenuHotkeyAction(UIC.Actions.MenuHotKeysActions.Shortcuts.SwitchToProgTV);
            }
        }
        /// <summary>
        /// Returns true when an item was added, so callers can follow it with a separator.
        /// </summary>
        public static bool AddUpgradeToProfessionalIfNeed(UicMenuItemList list)
        {
            if (!CPC.Customization.Manager.Current.IsHide(
                    CPC.Customization.BaseCustom.EHideFlags.UpgradeToProfessional))
            {
                // Runs only if the customization does not hide the upgrade item.
                if (CPC.PlatformDepended.AppBilling.IsNeedMenuForUpgrateToPro())
                {
                    list.Add(new UicMenuItem(list.OwnerAppWindow,
                        CPC.PlatformDepended.AppBilling.GetRegistrationCaption(),
                        delegate ()
                        {
                            CPC.PlatformDepended.AppBilling.RaiseUpgrateToPro();
                        }));
                    return true;
                }
            }
            return false;
        }
    }
}
