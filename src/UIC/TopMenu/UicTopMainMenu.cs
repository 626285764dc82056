/*
 * Base for a window's top main menu; subclasses draw it and decide visibility. The constructor
 * creates a visibility controller and subscribes to the window's mode switches and to a static
 * engine recording event. OnDestroy must be called to unsubscribe, since the static event
 * otherwise keeps the instance reachable. Mode switches recompute the menu case and channel-list
 * presence and refresh only when either changes; the recording event queues a refresh on the UI
 * thread.
 */
using CPC.Customization;
using UIC.AppWindows;
using UIC.Managers;
using UIC.MenuModels.TopMenus;

namespace UIC.TopMenu
{
    public abstract class UicTopMainMenu : UIC.PlatformDepended.ITopMainMenu
    {
        protected MainMenuVisibleController _MainMenuVisibleController = null;
        protected MenuModels.TopMenus.RootTopMainMenu.ECase _Case = MenuModels.TopMenus.RootTopMainMenu.ECase.Unknow;

        protected UIC.AppWindows.AppWindow OwnerAppWindow;
        protected bool IsChannelListPresent = false;
        public UicTopMainMenu(UIC.AppWindows.AppWindow wnd)
        {
            OwnerAppWindow = wnd;
            _MainMenuVisibleController = new Managers.MainMenuVisibleController(wnd);

            OwnerAppWindow.ModeSwitched += SwitchedMode;
            CPC.Engines.StaticEngineEvents.FirstUpdateRecordState += StaticEngineEvents_FirstUpdateRecordState;
        }

        public static bool IsGoodOS4AppHeader { get => (GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Win32WindowsDesktopNewMeldaTra || GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Win32WindowsDesktopProvider || GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Android || GlobalCPC.IsAnyIOSPlatform); }

        public static bool IsGoodForContextMenuOverSelfMaui {
            get
            {
                // This Windows platform always qualifies; apart from it, only Android and iOS can,
                // and then only if the main window's header is a menu of this type whose
                // controller reports a suitable size.
                if (GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Win32WindowsDesktopNewMeldaTra) return true;

                if (GlobalCPC.CpcPlatform != CPC.Customization.ECpcPlatform.Android && !GlobalCPC.IsAnyIOSPlatform) return false;

                var tm = UIC.AppWindows.AppWindowsManager.MainWindow.AppWindowHeaderApi as UicTopMainMenu;
                if (tm == null) return false;

                return tm._MainMenuVisibleController.IsGoodSizeForContextMenu;
            }
        }

        public static bool IsAppHeaderPossible(UIC.AppWindows.AppWindow OwnerAppWindow)
        {
            if (!IsGoodOS4AppHeader) return false;
            // The main window needs the option to be on, and on Android a touch device as well.
            if (OwnerAppWindow.WindowClassID != AppWindows.MultiAppWindow.EWCID.Main) return true; //  child window(fullscreen) does not need header
            return Options.bShowAppMenuHeader && (UIC.Managers.InputTypeManager.bTouchPresent || GlobalCPC.CpcPlatform != CPC.Customization.ECpcPlatform.Android);
        }

        private void StaticEngineEvents_FirstUpdateRecordState(BaseEngine.RecordProcessID graphid, BaseEngine.ERecordUpdateType state, string fname, CPC.Scheduler.ESchedulerCommand finishComand)
        {
            // The event arguments are ignored; the refresh is queued with UIRunAsync so it runs on
            // the UI thread, whatever thread raised the event.
            CPC.PlatformDepended.Sync.UIRunAsync(RefreshMainMenu);
        }


        void SwitchedMode(LeftSide.ELeftSideMode panelmode, RightSide.ERightSideMode vmode)
        {
            var newcase = RootTopMainMenu.GetCase(panelmode, vmode, OwnerAppWindow);
            var newchannellistenabled = LeftSide.LeftSideMode.IsChannelList(panelmode);

            // Both values are cached so that repeated switches into the same layout don't rebuild
            // the menu.
            if (newcase != _Case || newchannellistenabled != IsChannelListPresent)
            {
                _Case = newcase;
                IsChannelListPresent = newchannellistenabled;
                RefreshMainMenu();
            }
        }


        public virtual void OnDestroy()
        {
            CPC.Engines.StaticEngineEvents.FirstUpdateRecordState -= StaticEngineEvents_FirstUpdateRecordState;
            // Unsubscribes from both events, then shuts down the controller.
            OwnerAppWindow.ModeSwitched -= SwitchedMode;;
            _MainMenuVisibleController.OnDestroy();
        }

        public abstract void OnMouseMove(double y);
        public abstract void RefreshMainMenu();

        /// <summary>
        /// on show main menu feinit code
        /// </summary>
        /// <param name="visible"></param>
        public abstract void SetVisible(bool visible);

        public void OnMainMenuSubMenuClick()
        {
            _MainMenuVisibleController.OnMainMenuSubMenuClick();
        }

        /// <summary>
        /// Subclasses with submenus override this; the base always reports none open.
        /// </summary>
        public virtual bool IsSomeSubMenusOpened()
        {
            return false;
        }

        public void ClickInMiddlePanel() => _MainMenuVisibleController.ClickInMiddlePanel();
    }
}
