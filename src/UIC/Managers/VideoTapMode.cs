/*
 * Maps taps and long presses on the video area to UI actions for one app window. The short-click
 * and long-press actions are static: LoadSettings reads them from the common ini, and their
 * property setters write them back under the Controls section. DoNextMode reads whether the
 * left-side menu is open and what the OSD shows, combines the two into an EVideoTapMode value, and
 * picks the next state from the device layout, movies mode and the short-click action.
 * DoLongPressAction runs the configured long-press action unless VOD playback is active.
 */
namespace UIC.Managers
{
    public class VideoTapMode
    {
        UIC.AppWindows.AppWindow OwnerAppWindow;
        /// <summary>
        /// These defaults apply until LoadSettings runs; the setters below persist each change at
        /// once as an integer, so the enum values must stay stable to read back correctly.
        /// </summary>
        private static  Actions.EAction   _LongPressAction  = Actions.EAction.ContextMenu;
        private static  Actions.EAction  _ShortClickAction = Actions.EAction.ChannelInfo;

        public static Actions.EAction LongPressAction
        {
            get
            {
                return _LongPressAction;
            }
            set
            {
                _LongPressAction = value;
                Options.CommonIni.WriteInt("Controls", "LongPressAction", (int)_LongPressAction);
            }
        }
        public static Actions.EAction ShortClickAction
        {
            get
            {
                return _ShortClickAction;
            }
            set
            {
                _ShortClickAction = value;
                Options.CommonIni.WriteInt("Controls", "ShortClick", (int)_ShortClickAction);
            }
        }

        public VideoTapMode(AppWindows.AppWindow wnd)
        {
            OwnerAppWindow = wnd;
        }

        /// <summary>
        /// Combined state of the left-side menu and the OSD that DoNextMode switches on; MenuAndOSD
        /// is assigned explicitly when both are present, and the numbers are never combined
        /// bitwise.
        /// </summary>
        public enum EVideoTapMode
        {
             None =       0
             ,OnlyOSD =   1
             ,OnlyMenu =  2
             ,MenuAndOSD =3
        }
        public enum EVideoTapModeOSD
        {
               None =0
            ,OSD =
                1
            ,OsdError =
                2
        }

        /// <summary>
        /// True exactly when movies mode is off; DoNextMode checks it when only the OSD is visible.
        /// </summary>
        public bool bOpenChannelListBySecondTap
        {
            get
            {
                return !OwnerAppWindow.LeftSideManager.MoviesMode.bMoviesMode && true ;
            }
        }


        public static void LoadSettings()
        {
            // The short-click default follows the customization flag, giving ChannelList when
            // ChannelListOnFirstTap is set and ChannelInfo otherwise; a value already stored under
            // Controls/ShortClick overrides either default.
            Actions.EAction CHANNEL_INFO = CPC.Customization.Manager.Current.GetDefault_BoolValue(CPC.Customization.BaseCustom.EBool.ChannelListOnFirstTap) ? Actions.EAction.ChannelList : Actions.EAction.ChannelInfo;            
            _ShortClickAction = (Actions.EAction)Options.CommonIni.ReadInt("Controls", "ShortClick", (int)CHANNEL_INFO);
            _LongPressAction = (Actions.EAction)Options.CommonIni.ReadInt("Controls", "LongPressAction", (int)CPC.Customization.Manager.Current.GetDefault_LongPressOnTVAction());
        }

        public void DoLongPressAction()
        {
            // During VOD playback the configured long-press action is ignored and the context menu
            // always opens; otherwise LongPressManager2 is notified before the configured action
            // runs.
            if (CPC.Engines.CurrentChannelStore.IsVodPlaybackMode)
            {
                Actions.ActionsManager._m.Execute(Actions.EAction.ContextMenu);
            }
            else
            {
                Managers.LongPressManager2.OnLongPressProcess();
                Actions.ActionsManager._m.Execute(_LongPressAction);   
            }
        }

        public void DoNextMode()
        {
            // Runs for every tap before any branch, including the early return when the window has
            // no OSD.
            OwnerAppWindow.TopMainMenuApi.ClickInMiddlePanel();

            AppWindows.AppWindow wnd = OwnerAppWindow;

            // Starts as None or OnlyMenu from the left-side menu alone; each branch below may fold
            // the OSD state into it.
            VideoTapMode.EVideoTapMode MenuMode = UIC.LeftSide.LeftSideMode.IsNone(wnd.IUIMainApi_GetMenuMode()) ? VideoTapMode.EVideoTapMode.None : VideoTapMode.EVideoTapMode.OnlyMenu;

            // Without an OSD, a tap either closes an open menu or shows the EPG or channel list.
            if (OwnerAppWindow.OSD == null)
            {
                //no OSD, quick exit
                if (MenuMode == VideoTapMode.EVideoTapMode.OnlyMenu)
                    OwnerAppWindow.IUIMainApi_SwitchMode(UIC.LeftSide.ELeftSideMode.None, UIC.RightSide.ERightSideMode.NoChange, new DialogPanels.DlgPanelInitParams());
                else
                    UIC.MenuModels.MenuPanelFunctions.ShowEpgOrTvChannelList(OwnerAppWindow);
                return;
            }


            // OSDMode is read once here; outside portrait and movies mode, a short-click action
            // other than ChannelList or ChannelInfo matches no branch below, so the tap does
            // nothing after ClickInMiddlePanel.
            VideoTapMode.EVideoTapModeOSD OSDMode = OwnerAppWindow.OSD.GetCurrentTapMode();
            // Portrait layout ignores the short-click setting and only toggles the OSD; OsdError
            // counts as visible, so a tap in that state hides it.
            if (OwnerAppWindow.DisplayState.IsMobilePortraitMode)
            {
                if (OwnerAppWindow.LeftSideManager.LeftSideMode == LeftSide.ELeftSideMode.None)
                {
                    OwnerAppWindow.IUIMainApi_SwitchMode(UIC.LeftSide.ELeftSideMode.None, UIC.RightSide.ERightSideMode.NoChange, new DialogPanels.DlgPanelInitParams());
                }

                if (OSDMode == VideoTapMode.EVideoTapModeOSD.None)
                    OwnerAppWindow.OSD.SwitchTapMode(VideoTapMode.EVideoTapModeOSD.OSD);
                else
                    OwnerAppWindow.OSD.SwitchTapMode(VideoTapMode.EVideoTapModeOSD.None);

            }
            else if (OwnerAppWindow.LeftSideManager.MoviesMode.bMoviesMode)
            {
                if (OSDMode != VideoTapMode.EVideoTapModeOSD.None)
                {
                    if (MenuMode == VideoTapMode.EVideoTapMode.OnlyMenu)
                        MenuMode = VideoTapMode.EVideoTapMode.MenuAndOSD;
                    else
                        MenuMode = VideoTapMode.EVideoTapMode.OnlyOSD;
                }
                // A hidden OSD forces None even with the menu open, so OnlyMenu never reaches the
                // switch. For example, menu open with the OSD hidden shows the OSD and leaves the
                // menu open, while menu open with the OSD showing gives MenuAndOSD and closes
                // both.
                MenuMode = (OSDMode == VideoTapMode.EVideoTapModeOSD.None) ? VideoTapMode.EVideoTapMode.None : MenuMode;
                switch (MenuMode)
                {
                    case VideoTapMode.EVideoTapMode.None:
                        OwnerAppWindow.OSD.SwitchTapMode(VideoTapMode.EVideoTapModeOSD.OSD);
                        break;
                    case VideoTapMode.EVideoTapMode.OnlyOSD:
                        if (bOpenChannelListBySecondTap)
                        {
                            OwnerAppWindow.IUIMainApi_SwitchMode(UIC.LeftSide.ELeftSideMode.VOD, UIC.RightSide.ERightSideMode.NoneNone, new DialogPanels.DlgPanelInitParams());
                        }
                        else
                        {
                            OwnerAppWindow.IUIMainApi_SwitchMode(UIC.LeftSide.ELeftSideMode.None, UIC.RightSide.ERightSideMode.NoChange, new DialogPanels.DlgPanelInitParams());
                            OwnerAppWindow.OSD.SwitchTapMode(VideoTapMode.EVideoTapModeOSD.None);
                        }

                        break;
                    case VideoTapMode.EVideoTapMode.MenuAndOSD:
                        OwnerAppWindow.IUIMainApi_SwitchMode(UIC.LeftSide.ELeftSideMode.None, UIC.RightSide.ERightSideMode.NoChange, new DialogPanels.DlgPanelInitParams());
                        OwnerAppWindow.OSD.SwitchTapMode(VideoTapMode.EVideoTapModeOSD.None);
                        break;
                }
            }
            else if (ShortClickAction == Actions.EAction.ChannelList)
            {
                // Only the OSD value counts as visible here, unlike the other branches; with
                // OsdError the tap behaves as if the OSD were hidden.
                if (OSDMode == VideoTapMode.EVideoTapModeOSD.OSD)
                {
                    if (MenuMode == VideoTapMode.EVideoTapMode.OnlyMenu)
                        MenuMode = VideoTapMode.EVideoTapMode.MenuAndOSD;
                    else
                        MenuMode = VideoTapMode.EVideoTapMode.OnlyOSD;
                }
                // With the ChannelList setting, a tap on bare video opens the EPG or channel list,
                // a tap with only the menu open closes it and shows the OSD, and any state with
                // the OSD visible closes the menu and hides the OSD.
                switch (MenuMode)
                {
                    case VideoTapMode.EVideoTapMode.None:
                        UIC.MenuModels.MenuPanelFunctions.ShowEpgOrTvChannelList(OwnerAppWindow);
                        break;
                    case VideoTapMode.EVideoTapMode.OnlyMenu:
                        OwnerAppWindow.IUIMainApi_SwitchMode(UIC.LeftSide.ELeftSideMode.None, UIC.RightSide.ERightSideMode.NoChange, new DialogPanels.DlgPanelInitParams());
                        OwnerAppWindow.OSD.SwitchTapMode(VideoTapMode.EVideoTapModeOSD.OSD);
                        break;
                    default:
                        OwnerAppWindow.IUIMainApi_SwitchMode(UIC.LeftSide.ELeftSideMode.None, UIC.RightSide.ERightSideMode.NoChange, new DialogPanels.DlgPanelInitParams());
                        OwnerAppWindow.OSD.SwitchTapMode(VideoTapMode.EVideoTapModeOSD.None);
                        break;

                }
            }
            else if (ShortClickAction == Actions.EAction.ChannelInfo)
            {
                if (OSDMode != VideoTapMode.EVideoTapModeOSD.None)
                {
                    if (MenuMode == VideoTapMode.EVideoTapMode.OnlyMenu)
                        MenuMode = VideoTapMode.EVideoTapMode.MenuAndOSD;
                    else
                        MenuMode = VideoTapMode.EVideoTapMode.OnlyOSD;
                }
                // With ChannelInfo, the first tap on bare video shows the OSD, a tap with only the
                // OSD visible opens the EPG or channel list, and a tap with the menu open closes
                // it.
                switch (MenuMode)
                {
                    case VideoTapMode.EVideoTapMode.None:
                        OwnerAppWindow.OSD.SwitchTapMode(VideoTapMode.EVideoTapModeOSD.OSD);
                        break;
                    case VideoTapMode.EVideoTapMode.OnlyOSD:
                        if (bOpenChannelListBySecondTap)
                        {
                            UIC.MenuModels.MenuPanelFunctions.ShowEpgOrTvChannelList(OwnerAppWindow);
                        }
                        else
                        {
                            OwnerAppWindow.IUIMainApi_SwitchMode(UIC.LeftSide.ELeftSideMode.None, UIC.RightSide.ERightSideMode.NoChange, new DialogPanels.DlgPanelInitParams());
                            OwnerAppWindow.OSD.SwitchTapMode(VideoTapMode.EVideoTapModeOSD.None);
                        }

                        break;
                    default:
                        // With an external player the menu is closed but the OSD state is left
                        // unchanged.
                        if (CPC.Engines.Main.IsExternalPlayer)
                        {
                            OwnerAppWindow.IUIMainApi_SwitchMode(UIC.LeftSide.ELeftSideMode.None, UIC.RightSide.ERightSideMode.NoChange, new DialogPanels.DlgPanelInitParams());
                        }
                        else
                        {
                            OwnerAppWindow.IUIMainApi_SwitchMode(UIC.LeftSide.ELeftSideMode.None, UIC.RightSide.ERightSideMode.NoChange, new DialogPanels.DlgPanelInitParams());
                            OwnerAppWindow.OSD.SwitchTapMode(VideoTapMode.EVideoTapModeOSD.None);
                        }
                        break;

                }
            }
        }
    }
}
