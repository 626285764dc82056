/*
 * Decides what each tap or Tab press over the video does, cycling between the OSD, the channel or
 * VOD list panel and a clear screen, and runs the configured long-press action. DoNextMode reads
 * whether a left menu panel is open and what the OSD shows from the owner window, folds both into
 * one EVideoTapMode and picks the next step from one of three rule sets: movies mode, channel list
 * on first tap, or the default. LongPressAction and bChannelListOnFirstTap are static, shared by
 * all instances, and written to the Controls section of the ini file on each set; LoadSettings
 * reads them back.
 */
namespace UIC.AppWindows
{
    /// <summary>
    /// Управления показом OSD клавишей таб
    /// </summary>
    public class VideoTapMode
    {
        /// <summary>
        /// Combined state of the left menu and the OSD, derived in DoNextMode. That method casts
        /// the integers 0 and 2 to this type, so None and OnlyMenu must stay at those positions.
        /// </summary>
        public enum EVideoTapMode
        {
            /// <summary>
            /// нет открытых панелей
            /// </summary>
            None,
            /// <summary>
            /// открыта панель списка каналов
            /// </summary>
            OnlyOSD,
            /// <summary>
            /// панель не из тв (списка каналов)
            /// </summary>
            OnlyMenu,
            /// <summary>
            /// открыта панель списка каналов и меню
            /// </summary>
            MenuAndOSD
        }

        /// <summary>
        /// OSD state as reported by OSDManager.GetCurrentTapMode. The movies and default rules
        /// treat OsdError as a shown OSD, while the channel-list-first rule counts only OSD as
        /// shown.
        /// </summary>
        public enum EVideoTapModeOSD
        {
            /// <summary>
            /// Все скрыто
            /// </summary>
            None,
            /// <summary>
            /// В OSD EPG
            /// </summary>
            OSD,
            /// <summary>
            /// В OSD Показывается сообщение об ошибке
            /// </summary>
            OsdError,
        }


        /// <summary>
        /// Window whose menu panel and OSD managers this class reads and switches; set once by the
        /// constructor.
        /// </summary>
        AppWindow _OwnerUicWindow;
        static bool _bChannelListOnFirstTap = false;
        private static UIC.Actions.EAction _LongPressAction = UIC.Actions.EAction.ContextMenu;
        public VideoTapMode(AppWindow wnd)
        {
            _OwnerUicWindow = wnd;
        }
        public static UIC.Actions.EAction LongPressAction
        {
            get { return _LongPressAction; }
            set
            {
                // Each assignment writes the action to the ini file as its integer value, which
                // LoadSettings casts back to the enum.
                _LongPressAction = value;
                Options.Ini.WriteInt("Controls", "LongPressAction", (int)_LongPressAction);
            }
        }

        public static bool bChannelListOnFirstTap
        {
            get { return _bChannelListOnFirstTap; }
            set
            {
                _bChannelListOnFirstTap = value;
                Options.Ini.WriteBool("Controls", "ChannelListOnFirstTap", _bChannelListOnFirstTap);
            }
        }
        /// <summary>
        /// True: Панели списка каналов показыается  в основном меню
        /// False: Панели списка каналов показыается в OSD меню
        /// </summary>
        public bool bOpenChannelListBySecondTap => (!_OwnerUicWindow.LeftMenuPanelManager.MoviesMode.bMoviesMode && !Options.bChListOnAllScreen);


        /// <summary>
        /// Restores both static settings from the ini file, falling back to the customization
        /// defaults when a key is absent; until it runs, the field initializers apply (channel list
        /// not on first tap, context menu on long press).
        /// </summary>
        public  static void LoadSettings()
        {
            _bChannelListOnFirstTap = Options.Ini.ReadBool("Controls", "ChannelListOnFirstTap", CPC.Customization.Manager.Current.GetDefault_BoolValue(CPC.Customization.BaseCustom.EBool.ChannelListOnFirstTap));
            _LongPressAction =(UIC.Actions.EAction)Options.Ini.ReadInt("Controls", "LongPressAction", (int)CPC.Customization.Manager.Current.GetDefault_LongPressOnTVAction());
        }
        /// <summary>
        /// Выполняет длинною клавиды
        /// </summary>
        public void DoLongPressAction()
        {
            // During VOD playback the context menu opens regardless of the configured action, and
            // the LongPressManager step is skipped.
            if(CPC.Engines.CurrentChannelStore.IsVodPlaybackMode)
            {
                UIC.Actions.ActionsManager._m.Execute(UIC.Actions.EAction.ContextMenu);
                return;
            }
            UIC.Managers.LongPressManager.OnLongPressProcess();
            UIC.Actions.ActionsManager._m.Execute(_LongPressAction);
        }
        /// <summary>
        /// Управляет показом OSD и списком каналов переключением по каждому нажатию
        /// </summary>
        public void DoNextMode()
        {
            AppWindow ctr = _OwnerUicWindow;
            // 0 and 2 cast to None and OnlyMenu, so at this point only the open or closed menu is
            // recorded; the OSD part is merged in below.
            EVideoTapMode curMode = (EVideoTapMode)(LeftPanelMode.IsNone(ctr.IUIMainApi_GetMenuMode()) ? 0 : 2);
            EVideoTapModeOSD curModeOSD = _OwnerUicWindow.OSDManager.GetCurrentTapMode();
            if (_OwnerUicWindow.LeftMenuPanelManager.MoviesMode.bMoviesMode)
            {
                // Any shown OSD, including an error, upgrades the state: OnlyMenu becomes
                // MenuAndOSD and None becomes OnlyOSD.
                if (curModeOSD != VideoTapMode.EVideoTapModeOSD.None)
                {
                    if (curMode == VideoTapMode.EVideoTapMode.OnlyMenu)
                        curMode = VideoTapMode.EVideoTapMode.MenuAndOSD;
                    else
                        curMode = VideoTapMode.EVideoTapMode.OnlyOSD;
                }
                // With the OSD hidden the state is forced to None even when a menu is open, so the
                // tap then shows the OSD instead of closing the menu.
                curMode = ((curModeOSD == VideoTapMode.EVideoTapModeOSD.None) ? VideoTapMode.EVideoTapMode.None : curMode);
                switch (curMode)
                {
                    case (VideoTapMode.EVideoTapMode.None):
                        _OwnerUicWindow.OSDManager.SwitchTapMode(VideoTapMode.EVideoTapModeOSD.OSD);
                        break;
                    case (VideoTapMode.EVideoTapMode.OnlyOSD):
                        if (bOpenChannelListBySecondTap)
                            ctr.IUIMainApi_SwitchMode(ELeftPanelMode.VOD, EVideoPanelMode.NoneNone, new MenuPanelInitParams());
                        else
                        {
                            ctr.IUIMainApi_SwitchMode(ELeftPanelMode.None, EVideoPanelMode.NoChange, new MenuPanelInitParams());
                            _OwnerUicWindow.OSDManager.SwitchTapMode(VideoTapMode.EVideoTapModeOSD.None);
                        }
                        break;
                    case (VideoTapMode.EVideoTapMode.MenuAndOSD):
                        {
                            ctr.IUIMainApi_SwitchMode(ELeftPanelMode.None, EVideoPanelMode.NoChange, new MenuPanelInitParams());
                            _OwnerUicWindow.OSDManager.SwitchTapMode(VideoTapMode.EVideoTapModeOSD.None);
                            break;
                        }
                    default:
                        break;
                }
            }
            else if (bChannelListOnFirstTap)
            {
                // Only a normal OSD counts here; with an error OSD and no menu the state stays
                // None and the tap opens the EPG or channel list.
                if (curModeOSD == VideoTapMode.EVideoTapModeOSD.OSD)
                {
                    if (curMode == VideoTapMode.EVideoTapMode.OnlyMenu)
                        curMode = VideoTapMode.EVideoTapMode.MenuAndOSD;
                    else
                        curMode = VideoTapMode.EVideoTapMode.OnlyOSD;
                }

                // Cycle in this mode: nothing shown opens the list, a menu without OSD is closed
                // and the OSD shown, and every other state clears both menu and OSD.
                switch (curMode)
                {
                    case (VideoTapMode.EVideoTapMode.None):
                        CPC.UI.MenuPanels.MenuPanelFunctions.ShowEpgOrTvChannelList(_OwnerUicWindow);
                        break;
                    case (VideoTapMode.EVideoTapMode.OnlyMenu):
                        ctr.IUIMainApi_SwitchMode(ELeftPanelMode.None, EVideoPanelMode.NoChange, new MenuPanelInitParams());
                        _OwnerUicWindow.OSDManager.SwitchTapMode(VideoTapMode.EVideoTapModeOSD.OSD);
                        break;
                    default:
                        {
                            ctr.IUIMainApi_SwitchMode(ELeftPanelMode.None, EVideoPanelMode.NoChange, new MenuPanelInitParams());
                            _OwnerUicWindow.OSDManager.SwitchTapMode(VideoTapMode.EVideoTapModeOSD.None);
                            break;
                        }
                }
            }
            else
            {
                // Default cycle, starting from a clear screen: the first tap (None) shows the OSD;
                // the next tap (OnlyOSD) opens the list when bOpenChannelListBySecondTap is true,
                // otherwise clears the screen; a tap while a menu is open falls to the default
                // case and closes it.
                if (curModeOSD != VideoTapMode.EVideoTapModeOSD.None)
                {
                    if (curMode == VideoTapMode.EVideoTapMode.OnlyMenu)
                        curMode = VideoTapMode.EVideoTapMode.MenuAndOSD;
                    else
                        curMode = VideoTapMode.EVideoTapMode.OnlyOSD;
                }
                switch (curMode)
                {
                    case (VideoTapMode.EVideoTapMode.None):
                        _OwnerUicWindow.OSDManager.SwitchTapMode(VideoTapMode.EVideoTapModeOSD.OSD);
                        break;
                    case (VideoTapMode.EVideoTapMode.OnlyOSD):
                        if (bOpenChannelListBySecondTap)
                            CPC.UI.MenuPanels.MenuPanelFunctions.ShowEpgOrTvChannelList(_OwnerUicWindow);
                        else
                        {
                            ctr.IUIMainApi_SwitchMode(ELeftPanelMode.None, EVideoPanelMode.NoChange, new MenuPanelInitParams());
                            _OwnerUicWindow.OSDManager.SwitchTapMode(VideoTapMode.EVideoTapModeOSD.None);
                        }
                        break;
                    default:
                        {
                            // With an external player only the menu is closed and the OSD tap mode
                            // is left as it is.
                            if (CPC.Engines.Main.IsExternalPlayer)
                            {
                                ctr.IUIMainApi_SwitchMode(ELeftPanelMode.None, EVideoPanelMode.NoChange, null);
                            }
                            else
                            {
                                ctr.IUIMainApi_SwitchMode(ELeftPanelMode.None, EVideoPanelMode.NoChange, null);
                                _OwnerUicWindow.OSDManager.SwitchTapMode(VideoTapMode.EVideoTapModeOSD.None);
                            }
                            break;
                        }
                }
            }
        }

    }

}
