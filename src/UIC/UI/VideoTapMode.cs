/*
 * Decides what a tap or a long press on the video does. It reads two persisted options from the
 * "Controls" section of UIOptions.Ini. On a tap, it combines the left menu state and the OSD tap
 * mode into one EVideoTapMode value. It then moves to the next UI state, with rules that differ
 * for VOD playback and for the channel-list-on-first-tap option. LoadSettings should run before
 * the options are read, or the backing fields keep their initial values.
 */
using CPC;
using CPC.UI;
using CPC.UI.MenuPanels;
using UIC.Actions;
using UIC.UIManager;

namespace UIC.UI
{
    public class VideoTapMode
    {
        /// <summary>
        /// The combined state: nothing shown, OSD only, menu only, or both.
        /// </summary>
        public enum EVideoTapMode { None, OnlyOSD, OnlyMenu, MenuAndOSD }
        public enum EVideoTapModeOSD { None, OSD, OsdError }

        private static bool _bChannelListOnFirstTap;
        /// <summary>
        /// The setter writes through to the ini at once. Each assignment persists the value.
        /// </summary>
        public static EAction LongPressAction { get { return _LongPressAction; } set { _LongPressAction = value; UIOptions.Ini.WriteInt("Controls", "LongPressAction", (int)_LongPressAction); } }
        static EAction _LongPressAction = EAction.ContextMenu;
        public static bool bChannelListOnFirstTap
        {
            get
            {
                return _bChannelListOnFirstTap;
            }
            set
            {
                _bChannelListOnFirstTap = value;
                UIOptions.Ini.WriteBool("Controls", "ChannelListOnFirstTap", _bChannelListOnFirstTap);
            }
        }

        public static void LoadSettings()
        {
            // Defaults come from the current customization, so a missing ini key falls back to
            // that setting.
            _bChannelListOnFirstTap = UIOptions.Ini.ReadBool("Controls", "ChannelListOnFirstTap", CPC.Customization.Manager.Current.GetDefault_BoolValue(CPC.Customization.BaseCustom.EBool.ChannelListOnFirstTap));
            _LongPressAction = (EAction)UIOptions.Ini.ReadInt("Controls", "LongPressAction", (int)CPC.Customization.Manager.Current.GetDefault_LongPressOnTVAction());
        }

        public static void DoLongPressAction()
        {
            // During VOD playback, a long press always opens the context menu and ignores the
            // configured action.
            if (CPC.Engines.CurrentChannelStore.IsVodPlaybackMode)
            {
                ActionsManager._m.Execute(EAction.ContextMenu);
                return;
            }
            LongPressManager.OnLongPressProcess();
            ActionsManager._m.Execute(_LongPressAction);
        }
        public static void DoNextMode()
        {
            MainUIManager m = MainUIManager._m;
            // The start state holds only the menu: None when the left panel mode is none,
            // otherwise OnlyMenu. The OSD is folded in below.
            EVideoTapMode em = (LeftPanelMode.IsNone(m.IUIMainApi_GetMenuMode())) ? EVideoTapMode.None : EVideoTapMode.OnlyMenu;
            EVideoTapModeOSD eosd = OSD.OSDManager._m.GetCurrentTapMode();

            if (CPC.Engines.CurrentChannelStore.IsVodPlaybackMode)
            {
                // In VOD, any OSD mode, including OsdError, turns the state into OnlyOSD or
                // MenuAndOSD.
                if (eosd != EVideoTapModeOSD.None) em = (em == EVideoTapMode.OnlyMenu) ? EVideoTapMode.MenuAndOSD : EVideoTapMode.OnlyOSD;
                // Without OSD the state is forced to None, even if a menu is open. Example: menu
                // open with no OSD becomes None, so the tap shows the OSD.
                em = (eosd == EVideoTapModeOSD.None) ? EVideoTapMode.None : em;
                switch (em)
                {
                    case EVideoTapMode.OnlyMenu:
                        break;
                    case EVideoTapMode.None:
                        OSD.OSDManager._m.SwitchTapMode(EVideoTapModeOSD.OSD);
                        break;
                    case EVideoTapMode.OnlyOSD:
                        // With OSD only, the tap opens the VOD left panel and sets the video panel
                        // to NoneNone.
                        m.IUIMainApi_SwitchMode(ELeftPanelMode.VOD, EVideoPanelMode.NoneNone, new MenuPanelInitParams());
                        break;
                    case EVideoTapMode.MenuAndOSD:
                        m.IUIMainApi_SwitchMode(ELeftPanelMode.None, EVideoPanelMode.NoChange, new MenuPanelInitParams());
                        OSD.OSDManager._m.SwitchTapMode(EVideoTapModeOSD.None);
                        break;
                }
            }
            else
            {
                if (bChannelListOnFirstTap)
                {
                    // Here only the plain OSD mode counts as OSD, and OsdError is treated as no
                    // OSD.
                    if (eosd == EVideoTapModeOSD.OSD) em = (em == EVideoTapMode.OnlyMenu) ? EVideoTapMode.MenuAndOSD : EVideoTapMode.OnlyOSD;
                    switch (em)
                    {
                        case EVideoTapMode.None:
                            // With nothing shown, the first tap opens the EPG or channel list, not
                            // the OSD.
                            MenuPanelFunctions.ShowEpgOrTvChannelList();
                            break;
                        case EVideoTapMode.OnlyMenu:
                            // Menu without OSD: the tap closes the menu and shows the OSD.
                            m.IUIMainApi_SwitchMode(ELeftPanelMode.None, EVideoPanelMode.NoChange, new MenuPanelInitParams());
                            OSD.OSDManager._m.SwitchTapMode(EVideoTapModeOSD.OSD);
                            break;
                        default:
                            // With OSD shown, with or without the menu, the tap closes the menu
                            // and hides the OSD.
                            m.IUIMainApi_SwitchMode(ELeftPanelMode.None, EVideoPanelMode.NoChange, new MenuPanelInitParams());
                            OSD.OSDManager._m.SwitchTapMode(EVideoTapModeOSD.None);
                            break;
                    }
                }
                else
                {
                    // In the default flow, any non-None OSD mode, including OsdError, counts as
                    // OSD.
                    if (eosd != EVideoTapModeOSD.None) em = (em == EVideoTapMode.OnlyMenu) ? EVideoTapMode.MenuAndOSD : EVideoTapMode.OnlyOSD;
                    switch (em)
                    {
                        case EVideoTapMode.None:
                            // The first tap on bare video shows the OSD.
                            OSD.OSDManager._m.SwitchTapMode(EVideoTapModeOSD.OSD);
                            break;
                        case EVideoTapMode.OnlyOSD:
                            // A second tap, with the OSD up and no menu, opens the list.
                            MenuPanelFunctions.ShowEpgOrTvChannelList();
                            break;
                        default:
                            // With the menu open, the tap closes it. The OSD tap mode is reset to
                            // None only when no external player is in use.
                            if (CPC.Engines.Main.IsExternalPlayer)
                            {
                                m.IUIMainApi_SwitchMode(ELeftPanelMode.None, EVideoPanelMode.NoChange, null);
                            }
                            else
                            {
                                m.IUIMainApi_SwitchMode(ELeftPanelMode.None, EVideoPanelMode.NoChange, null);
                                OSD.OSDManager._m.SwitchTapMode(EVideoTapModeOSD.None);
                            }
                            break;
                    }
                }
            }
        }
    }
}
