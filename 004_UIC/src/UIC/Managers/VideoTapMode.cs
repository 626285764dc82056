/*
 * Decides what a tap or a long press on the video area does, from three pieces of state: whether a
 * left-side menu is open, whether the on-screen display (OSD) exists and which tap mode it shows,
 * and the configured short-click action. DoNextMode reads that state and then shows or hides the
 * OSD, closes the left-side menu, or opens the EPG or channel list, so repeated taps cycle through
 * these views. The short-click and long-press actions are static and shared by all instances.
 * LoadSettings fills them from the common ini file, and their setters write every change straight
 * back to it. Each instance holds only the window whose panels it switches.
 */
using CPC;
using CPC.Customization;
using CPC.Engines;
using System;
using CPC.Runtime;
using CPC.PlatformDepended;
using UIC.Actions;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.LeftSide;
using UIC.MenuModels;
using UIC.RightSide;
using UIC.UIElements.Helpers;

namespace UIC.Managers
{
    public class VideoTapMode
    {
        /// <summary>
        /// Combined visibility of the left-side menu and the OSD. DoNextMode derives it for each
        /// tap and switches on it.
        /// </summary>
        public enum EVideoTapMode
        {
            None,
            OnlyOSD,
            OnlyMenu,
            MenuAndOSD
        }

        /// <summary>
        /// Tap state reported by and passed to the OSD. OsdError counts as visible in the movies
        /// and ChannelInfo branches of DoNextMode but as hidden in the ChannelList branch.
        /// </summary>
        public enum EVideoTapModeOSD
        {
            None,
            OSD,
            OsdError,
        }

        /// <summary>
        /// Backing field read directly by DoLongPressAction and written by LoadSettings without
        /// touching the ini, unlike the property setter.
        /// </summary>
        private static Actions.EAction _LongPressAction = Actions.EAction.ContextMenu;
        public static Actions.EAction LongPressAction
        {
            get
            {
                return _LongPressAction;
            }
            set
            {
                _LongPressAction = value;
                // Stores the enum as its integer value under section "Controls", key
                // "LongPressAction", which LoadSettings reads back.
                Options.CommonIni.WriteInt("Controls", "LongPressAction", (int)_LongPressAction);
            }
        }

        private static Actions.EAction _ShortClickAction = Actions.EAction.ChannelInfo;
        public static Actions.EAction ShortClickAction
        {
            get
            {
                return _ShortClickAction;
            }
            set
            {
                _ShortClickAction = value;
                // The key here is "ShortClick". LoadSettings must read the same name, or saved
                // choices are lost.
                Options.CommonIni.WriteInt("Controls", "ShortClick", (int)_ShortClickAction);
            }
        }

        /// <summary>
        /// Window whose menus and OSD every DoNextMode call reads and switches; it is set once by
        /// the constructor.
        /// </summary>
        private AppWindow OwnerAppWindow;

        public VideoTapMode(AppWindow wnd)
        {
            this.OwnerAppWindow = wnd;
        }

        /// <summary>
        /// True whenever the left side is not in movies mode. In that case a tap while only the OSD
        /// is up opens the channel list instead of hiding the OSD.
        /// </summary>
        public Boolean bOpenChannelListBySecondTap
        {
            get
            {
                return !OwnerAppWindow.LeftSideManager.MoviesMode.bMoviesMode;
            }
        }

        /// <summary>
        /// Assigns the backing fields rather than the properties, so loading does not rewrite the
        /// ini. The third ReadInt argument is the fallback value.
        /// </summary>
        public static void LoadSettings()
        {
            // The default short click comes from customization: ChannelList when
            // ChannelListOnFirstTap is set, otherwise ChannelInfo.
            Actions.EAction shotClickAction = CPC.Customization.Manager.Current.GetDefault_BoolValue(BaseCustom.EBool.ChannelListOnFirstTap) ?
                Actions.EAction.ChannelList : Actions.EAction.ChannelInfo;
            _ShortClickAction = (Actions.EAction) Options.CommonIni.ReadInt("Controls", "ShortClick", (int)shotClickAction);

            _LongPressAction = (Actions.EAction) Options.CommonIni.ReadInt("Controls", "LongPressAction", (int)CPC.Customization.Manager.Current.GetDefault_LongPressOnTVAction());
        }

        public void DoLongPressAction()
        {
            // During VOD playback a long press always opens the context menu, ignoring the
            // configured action and LongPressManager2.
            if (CurrentChannelStore.IsVodPlaybackMode)
            {
                ActionsManager._m.Execute(Actions.EAction.ContextMenu);
            }
            else
            {
                // Runs before the configured action, and only outside VOD playback.
                LongPressManager2.OnLongPressProcess();
                ActionsManager._m.Execute(_LongPressAction);
            }
        }

        public void DoNextMode()
        {
            // Happens on every tap, whichever branch follows, even when the short-click action
            // matches neither case handled below.
            OwnerAppWindow.TopMainMenuApi.ClickInMiddlePanel();

            AppWindow wnd = OwnerAppWindow;

            // Starting point: OnlyMenu when a left-side menu mode is active, else None. The
            // branches below upgrade it to OnlyOSD or MenuAndOSD once the OSD state is known.
            EVideoTapMode videoTapMode = LeftSideMode.IsNone(wnd.IUIMainApi_GetMenuMode()) ? EVideoTapMode.None : EVideoTapMode.OnlyMenu;

            // Without an OSD the tap can only close the menu or open a list; the OSD is never
            // shown from this branch.
            if (OwnerAppWindow.OSD == null)//OSD is not created yet
            {
                if (videoTapMode == EVideoTapMode.OnlyMenu)
                {
                    OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.None, ERightSideMode.NoChange, new DlgPanelInitParams());
                }
                else
                {
                    // Nothing is open, so the first tap opens the EPG or the TV channel list.
                    MenuPanelFunctions.ShowEpgOrTvChannelList(OwnerAppWindow);
                }
            }
            else
            {
                // Current OSD tap mode, read once and used by every branch below.
                EVideoTapModeOSD otm = OwnerAppWindow.OSD.GetCurrentTapMode();

                // In mobile portrait mode each tap toggles the OSD between None and OSD, and an
                // OsdError OSD goes to None. The left side is switched only when it is already
                // None.
                if (OwnerAppWindow.DisplayState.IsMobilePortraitMode)
                {
                    if (OwnerAppWindow.LeftSideManager.LeftSideMode == ELeftSideMode.None)
                    {
                        OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.None, ERightSideMode.NoChange, new DlgPanelInitParams());
                    }
                    if (otm == EVideoTapModeOSD.None)
                    {
                        OwnerAppWindow.OSD.SwitchTapMode(VideoTapMode.EVideoTapModeOSD.OSD);
                    }
                    else
                    {
                        OwnerAppWindow.OSD.SwitchTapMode(EVideoTapModeOSD.None);
                    }
                }
                else if (OwnerAppWindow.LeftSideManager.MoviesMode.bMoviesMode)
                {
                    // In movies mode any visible OSD, OsdError included, turns OnlyMenu into
                    // MenuAndOSD and None into OnlyOSD.
                    if (otm != EVideoTapModeOSD.None)
                    {
                        if (videoTapMode == EVideoTapMode.OnlyMenu)
                        {
                            videoTapMode = EVideoTapMode.MenuAndOSD;
                        }
                        else
                        {
                            videoTapMode = EVideoTapMode.OnlyOSD;
                        }
                    }
                    // A hidden OSD forces None even when a menu is open. Example: menu open, OSD
                    // hidden gives None here, so the OSD is shown and the menu stays.
                    videoTapMode = otm == EVideoTapModeOSD.None ? EVideoTapMode.None : videoTapMode;

                    switch (videoTapMode)
                    {
                        case EVideoTapMode.OnlyMenu:
                            break;
                        case EVideoTapMode.None:
                            OwnerAppWindow.OSD.SwitchTapMode(EVideoTapModeOSD.OSD);
                            break;
                        case EVideoTapMode.OnlyOSD:
                            if (bOpenChannelListBySecondTap)
                            {
                                wnd.IUIMainApi_SwitchMode(ELeftSideMode.VOD, ERightSideMode.NoneNone, new DlgPanelInitParams());
                            }
                            else
                            {
                                wnd.IUIMainApi_SwitchMode(ELeftSideMode.None, ERightSideMode.NoChange, new DlgPanelInitParams());

                                OwnerAppWindow.OSD.SwitchTapMode(EVideoTapModeOSD.None);
                            }
                            break;
                        // Both are visible, so one tap closes the left side and hides the OSD.
                        case EVideoTapMode.MenuAndOSD:
                            wnd.IUIMainApi_SwitchMode(ELeftSideMode.None, ERightSideMode.NoChange, new DlgPanelInitParams());
                            OwnerAppWindow.OSD.SwitchTapMode(EVideoTapModeOSD.None);
                            break;
                    }
                }
                else
                {

                    // Only the ChannelList and ChannelInfo short-click actions are handled. Any
                    // other value leaves the tap with only the middle-panel click above.
                    if (ShortClickAction == EAction.ChannelList)
                    {
                        //open EPG as most wanted action in current play
                        if (otm == EVideoTapModeOSD.OSD)
                        {
                            // Only a plain OSD upgrades the mode here; an OsdError OSD is treated
                            // as hidden.
                            if (videoTapMode == EVideoTapMode.OnlyMenu)
                            {
                                videoTapMode = EVideoTapMode.MenuAndOSD;
                            }
                            else
                            {
                                videoTapMode = EVideoTapMode.OnlyOSD;
                            }
                        }

                        // Tap cycle for ChannelList: with nothing shown, the list opens. With the
                        // list open and the OSD hidden, the list closes and the OSD appears. With
                        // the OSD shown, everything is hidden.
                        switch (videoTapMode)
                        {
                            case EVideoTapMode.None:
                                MenuPanelFunctions.ShowEpgOrTvChannelList(OwnerAppWindow);
                                break;
                            case EVideoTapMode.OnlyMenu:
                                wnd.IUIMainApi_SwitchMode(ELeftSideMode.None, ERightSideMode.NoChange, new DlgPanelInitParams());
                                OwnerAppWindow.OSD.SwitchTapMode(EVideoTapModeOSD.OSD);
                                break;
                            default:
                                wnd.IUIMainApi_SwitchMode(ELeftSideMode.None, ERightSideMode.NoChange, new DlgPanelInitParams());
                                OwnerAppWindow.OSD.SwitchTapMode(EVideoTapModeOSD.None);
                                break;
                        }
                    }
                    else if (ShortClickAction == EAction.ChannelInfo)
                    {
                        // Any OSD mode other than None, OsdError included, counts as visible here.
                        if (otm != EVideoTapModeOSD.None)
                        {
                            if (videoTapMode == EVideoTapMode.OnlyMenu)
                            {
                                videoTapMode = EVideoTapMode.MenuAndOSD;
                            }
                            else
                            {
                                videoTapMode = EVideoTapMode.OnlyOSD;
                            }
                        }

                        // Tap cycle for ChannelInfo: with nothing shown, the OSD appears. With
                        // only the OSD shown, the channel list opens, since this branch is outside
                        // movies mode. With a menu open, the menu closes and the OSD is hidden.
                        switch (videoTapMode)
                        {
                            case EVideoTapMode.None:
                                OwnerAppWindow.OSD.SwitchTapMode(EVideoTapModeOSD.OSD);
                                break;
                            case EVideoTapMode.OnlyOSD:
                                if (bOpenChannelListBySecondTap)
                                {
                                    MenuModels.MenuPanelFunctions.ShowEpgOrTvChannelList(OwnerAppWindow);
                                }
                                else
                                {
                                    wnd.IUIMainApi_SwitchMode(ELeftSideMode.None, ERightSideMode.NoChange, new DlgPanelInitParams());
                                    OwnerAppWindow.OSD.SwitchTapMode(EVideoTapModeOSD.None);
                                }
                            break;

                        default:
                                // With an external player only the left side is closed, and the
                                // OSD tap mode is left as it is.
                                if (Engines.Main.IsExternalPlayer)
                                {
                                    wnd.IUIMainApi_SwitchMode(ELeftSideMode.None, ERightSideMode.NoChange, new DlgPanelInitParams());
                                }
                                else
                                {
                                    wnd.IUIMainApi_SwitchMode(ELeftSideMode.None, ERightSideMode.NoChange, new DlgPanelInitParams());

                                    OwnerAppWindow.OSD.SwitchTapMode(EVideoTapModeOSD.None);
                                }
                                break;
                        }
                    }
                }
            }
        }
    }
}
