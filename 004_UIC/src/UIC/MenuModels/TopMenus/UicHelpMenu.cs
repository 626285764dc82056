/*
 * Builds the Help top menu and defines the online manual hotkey action that the menu lists first.
 * Entries open the manual and the home page through SystemFunctions, check for updates unless
 * customization hides that, offer an upgrade, and show the About panel.
 */
using static CPC.Loc;
using CPC.PlatformDepended;
using CPC.Helpers;

using UIC.Actions;
using UIC.Actions.MenuHotKeysActions;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.LeftSide;
using UIC.Helpers;
using UIC.FirstStartupWizard;
using UIC.Trash.Updates;

using static CPC.Customization.GlobalCPC;
using CPC.Error;
using CPC.Customization;

namespace UIC.MenuModels.TopMenus
{
    public class UicHelpMenu
    {
        /// <summary>
        /// Shared localizer, also used by UicEditTopMenu for its entry text.
        /// </summary>
        public static CPC.Loc PLoc = CPC.Loc.g;
        public class OnlineHelpMenuHotKeyAction : BaseMenuHotKeyAction
        {
            public OnlineHelpMenuHotKeyAction()
                : base(PLoc.GetString("MF_MM_Help_Online Manual"), Shortcuts.Help)
            {
            }
            /// <summary>
            /// Returns true when the manual URL was handed to SystemFunctions, or false if that
            /// threw.
            /// </summary>
            public override bool Execute()
            {
                try
                {
                    SystemFunctions.OpenURL(StartUrls.MeldaTra_Com_Manual);
                    return true;
                }
                catch { }
                return false;
            }
        }

        public virtual UicMenuItemList Create(AppWindow wnd)
        {
            UicMenuItemList list = new UicMenuItemList(wnd);

            list.AddMenuHotkeyAction(Shortcuts.Help);

            AddOfflineHelp(list);

            list.AddProcItem(g.GetString("Button_WebSite"), ShowMeldaTraHomePage);

            if (!CPC.Customization.Manager.Current.IsHide(BaseCustom.EHideFlags.Update))
            {
                list.AddMenuHotkeyAction(Shortcuts.Update);
            }

            list.AddSeparatorMark();

            // ProgTVAppMenu adds the upgrade entry only when it finds one needed, between the two
            // separators.
            ProgTVAppMenu.AddUpgradeToProfessionalIfNeed(list);

            list.AddSeparatorMark();

            list.AddProcItem(g.GetString("AboutMe"),
                () => list.OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.AboutMe, ERightSideMode.NoChange, new DlgPanelInitParams())
                );
            return list;
        }

        /// <summary>
        /// Empty hook for subclasses to add offline help.
        /// </summary>
        protected virtual void AddOfflineHelp(UicMenuItemList list)
        {
        }

        /// <summary>
        /// Any exception from opening the page is swallowed.
        /// </summary>
        public static void ShowMeldaTraHomePage()
        {
            try
            {
                SystemFunctions.OpenURL(StartUrls.MeldaTra_Com_Root);
            }
            catch { }
        }
    }
}
