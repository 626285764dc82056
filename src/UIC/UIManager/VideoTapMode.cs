/*
 * Handles taps and long presses on the video area. Two settings, ChannelListOnFirstTap and
 * LongPressAction, are read from the Controls section of Options.Ini by LoadSettings and written
 * back each time they are set. DoNextMode reads whether the menu is visible and what the OSD
 * shows, combines them into one tap state, and advances that state one step. It follows a separate
 * cycle for movies mode, for the channel-list-on-first-tap setting, and for the default case.
 */
using CPC.Customization;
using CPC.UI;
using CPC.UI.MenuPanels;
using UIC.OSD;
using UIC.UIManager;

namespace UIC.UIManager
{
    public class VideoTapMode
    {
        public enum EVideoTapMode { None, OnlyOSD, OnlyMenu, MenuAndOSD }
        public enum EVideoTapModeOSD { None, OSD, OsdError }
        /// <summary>
        /// Holds ContextMenu until LoadSettings replaces it with the stored or customized default.
        /// </summary>
        private static UIC.Actions.EAction _LongPressAction = UIC.Actions.EAction.ContextMenu;

        static bool _bChannelListOnFirstTap = false;

        public static UIC.Actions.EAction LongPressAction
        {
            get { return _LongPressAction; }
            // Each assignment is saved to the ini at once, not on a later save.
            set
            {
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

        public static bool bOpenChannelListBySecondTap
        {
            get
            {
                // The second tap opens the channel list only outside movies mode and only when the
                // channel list does not cover the whole screen.
                return !MainUIManager.LeftMenuPanelManager.MoviesMode.bMoviesMode && !Options.bChListOnAllScreen;
            }
        }


        public static void LoadSettings()
        {
            // When the keys are missing, the defaults come from the active customization
            // (Manager.Current).
            _bChannelListOnFirstTap = Options.Ini.ReadBool("Controls", "ChannelListOnFirstTap", Manager.Current.GetDefault_BoolValue(BaseCustom.EBool.ChannelListOnFirstTap));
            _LongPressAction = (UIC.Actions.EAction)Options.Ini.ReadInt("Controls", "LongPressAction", (int)Manager.Current.GetDefault_LongPressOnTVAction());
        }

        public static void DoLongPressAction()
        {
            // During VOD playback a long press always opens the context menu, bypassing the
            // configured action and LongPressManager.
            if (CPC.Engines.CurrentChannelStore.IsVodPlaybackMode)
            {
                UIC.Actions.ActionsManager._m.Execute(UIC.Actions.EAction.ContextMenu);
                return;
            }

            UIC.Managers.LongPressManager.OnLongPressProcess();
            UIC.Actions.ActionsManager._m.Execute(LongPressAction);
        }

        public static void DoNextMode()
        {
            MainUIManager mm = MainUIManager._m;
            // Starts from the menu state alone, then folds in the OSD state below.
            EVideoTapMode vtm = LeftPanelMode.IsNone(mm.IUIMainApi_GetMenuMode()) ? EVideoTapMode.None : EVideoTapMode.OnlyMenu;
            EVideoTapModeOSD vtmOSD = OSDManager._m.GetCurrentTapMode();

            if (MainUIManager.LeftMenuPanelManager.MoviesMode.bMoviesMode)
            {
                if (vtmOSD != EVideoTapModeOSD.None)
                {
                    if (vtm == EVideoTapMode.OnlyMenu)
                    {
                        vtm = EVideoTapMode.MenuAndOSD;
                    }
                    else
                    {
                        vtm = EVideoTapMode.OnlyOSD;
                    }
                }

                vtm = vtmOSD == EVideoTapModeOSD.None ? EVideoTapMode.None : vtm;


                // Cycle: with nothing shown the OSD appears. With only the OSD, the VOD panel
                // opens, or everything hides when the channel list covers the screen. Menu plus
                // OSD hides both.
                switch (vtm)
                {
                    case EVideoTapMode.None:
                        OSD.OSDManager._m.SwitchTapMode(EVideoTapModeOSD.OSD);
                        break;

                    case EVideoTapMode.OnlyOSD:
                        if (!Options.bChListOnAllScreen)
                        {
                            mm.IUIMainApi_SwitchMode(ELeftPanelMode.VOD, EVideoPanelMode.NoneNone, new MenuPanelInitParams());
                        }
                        else
                        {
                            mm.IUIMainApi_SwitchMode(ELeftPanelMode.None, EVideoPanelMode.NoChange, new MenuPanelInitParams());
                            OSD.OSDManager._m.SwitchTapMode(EVideoTapModeOSD.None);
                        }
                        break;

                    case EVideoTapMode.OnlyMenu:
                        break;

                    case EVideoTapMode.MenuAndOSD:
                        mm.IUIMainApi_SwitchMode(ELeftPanelMode.None, EVideoPanelMode.NoChange, new MenuPanelInitParams());
                        OSD.OSDManager._m.SwitchTapMode(EVideoTapModeOSD.None);
                        break;
                }

                return;
            }

            // Only a normal OSD is folded in here, so an error OSD alone leaves the state at None
            // and the tap opens the list directly.
            if (_bChannelListOnFirstTap)
            {
                if (vtmOSD == EVideoTapModeOSD.OSD)
                {
                    if (vtm == EVideoTapMode.OnlyMenu)
                    {
                        vtm = EVideoTapMode.MenuAndOSD;
                    }
                    else
                    {
                        vtm = EVideoTapMode.OnlyOSD;
                    }
                }

                // None opens the EPG or channel list. A menu alone is hidden and the OSD is shown,
                // and any state with an OSD hides both.
                switch (vtm)
                {
                    case EVideoTapMode.None:
                        MenuPanelFunctions.ShowEpgOrTvChannelList();
                        break;

                    case EVideoTapMode.OnlyMenu:
                        mm.IUIMainApi_SwitchMode(ELeftPanelMode.None, EVideoPanelMode.NoChange, new MenuPanelInitParams());
                        OSD.OSDManager._m.SwitchTapMode(EVideoTapModeOSD.OSD);
                        break;

                    default:
                        mm.IUIMainApi_SwitchMode(ELeftPanelMode.None, EVideoPanelMode.NoChange, new MenuPanelInitParams());
                        OSD.OSDManager._m.SwitchTapMode(EVideoTapModeOSD.None);
                        break;

                }
            }
            else
            {
                // Here any OSD, including an error OSD, counts as shown.
                if (vtmOSD != EVideoTapModeOSD.None)
                {
                    if (vtm == EVideoTapMode.OnlyMenu)
                    {
                        vtm = EVideoTapMode.MenuAndOSD;
                    }
                    else
                    {
                        vtm = EVideoTapMode.OnlyOSD;
                    }
                }

                // Cycle: nothing becomes the OSD, then the channel list or hide everything, and
                // any menu state hides the menu. For an external player the OSD is left untouched.
                switch (vtm)
                {
                    case EVideoTapMode.None:
                        OSD.OSDManager._m.SwitchTapMode(EVideoTapModeOSD.OSD);
                        break;

                    case EVideoTapMode.OnlyOSD:
                        if (bOpenChannelListBySecondTap)
                        {
                            MenuPanelFunctions.ShowEpgOrTvChannelList();
                        }
                        else
                        {
                            mm.IUIMainApi_SwitchMode(ELeftPanelMode.None, EVideoPanelMode.NoChange, new MenuPanelInitParams());
                            OSD.OSDManager._m.SwitchTapMode(EVideoTapModeOSD.None);
                        }
                        break;

                    default:
                        if (CPC.Engines.Main.IsExternalPlayer)
                        {
                            mm.IUIMainApi_SwitchMode(ELeftPanelMode.None, EVideoPanelMode.NoChange, null);
                        }
                        else
                        {
                            mm.IUIMainApi_SwitchMode(ELeftPanelMode.None, EVideoPanelMode.NoChange, null);
                            OSD.OSDManager._m.SwitchTapMode(EVideoTapModeOSD.None);
                        }
                        break;
                }
            }
        }


    }
}
