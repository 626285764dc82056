/*
 * Builds the main menu and the options root menu as lists of UicMenuItem entries. Each entry's
 * delegate switches the left and right panels or runs an action. Both builders first let the
 * current customization supply the whole menu and stop if it does. Otherwise each entry is added
 * only when its GlobalCPC capability holds and its customization hide flag is not set. Options
 * pages open through SwitchOptions, and CreateResizeMenuItem2 adds a resize entry only when
 * several layout and input checks pass.
 */
using CPC.PlatformDepended;
using CPC.Customization;
using CPC.Engines;
using CPC.Epg;
using CPC.Loc;
using CPC.Tuners;

using UIC;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.MenuModels;
using UIC.PopupDialogs;
using UIC.Actions;
using UIC.Actions.Items;
using UIC.Providers;
using UIC.MenuCommon;
using UIC.LeftSide;
using UIC.RightSide;

using BaseTypes;

namespace UIC.MenuModels.PageMenus
{
    public class PagesRootMenu
    {
        /// <summary>
        /// The customization override is skipped for the GUI menu, so the built-in main menu is
        /// always built there.
        /// </summary>
        static public void CreateMainMenu(UicMenuItemList list, bool isGuiMenu)
        {
            if (!isGuiMenu) 
                if (Customization.Manager.Current.GetMainMenu(list))
                    return;


            list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Channel list"),
                delegate() { MenuPanelFunctions.ShowTvChannelList(list.OwnerAppWindow); }));


            // VOD needs VOD to be possible and either at least one VOD source or YouTube support.
            if (GlobalCPC.bVODPossible)
                if (Providers.ProvidersManager._m.GetVodSourceList(false).Count > 0 || GlobalCPC.bYoutubeSupported)
                    list.AddMenuHotkeyAction(MenuHotKeysActions.Shortcuts.Vod);


            // The guide entry needs every bit of guide2 in the functions available from the
            // providers.
            if ((ProvidersManager._m.GetAllAvailableFunctions() & ProvidersFunctions.guide2) == ProvidersFunctions.guide2)
                if (Customization.Manager.Current.IsHide(Customization.BaseCustom.EHideFlags.Guide))
                { }
                else
                {
                    list.Add(new UicMenuItem(list.OwnerAppWindow, Customization.Manager.Current.GetStringValue(Customization.BaseCustom.EString.GuideMenu),
                        delegate()
                        {
                            // With a current channel the guide opens normally. Without one it
                            // opens without the video panel. isShowGuide is false when the video
                            // panel is already in EPG mode, so the same entry then switches the
                            // guide off.
                            if (CurrentChannelStore.UI_GetCurrent_Channel() != null)
                                SwitchToGuide.ShowGuide(false);
                            else
                            {
                                var isShowGuide = !list.OwnerAppWindow.IUIMainApi_VideoPanel_GetMode().IsEpgPanel();
                                SwitchToGuide.ShowGuideWithoutVideoPanel(list.OwnerAppWindow, isShowGuide);
                            }
                        }));
                }

            if (GlobalCPC.IsMeldaTraEnginePossible)
                if (Customization.Manager.Current.IsHide(Customization.BaseCustom.EHideFlags.Scheduler))
                { }
                else
                {
                    list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Scheduler"),
                        delegate() { list.OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.SchedulerCommandsMenu, ERightSideMode.Scheduler, new DlgPanelInitParams()); }));
                }

            list.AddSeparatorMark();

            AddTvSourcesOverParentControl(list, null);

            if (Customization.Manager.Current.IsHide(Customization.BaseCustom.EHideFlags.AllOptions))
            { }
            else
            {
                list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("UI Options"),
                    delegate() { MenuHotKeysActions.UicOptionsMenuHotKeyAction.ShowOptionsDialog(); }));
            }




            list.AddSeparatorMark();

            if (Customization.Manager.Current.IsHide(Customization.BaseCustom.EHideFlags.Update))
            { }
            else
            {
                list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Update"),
                    delegate()
                    {
                        // Starts the update, then shows the updating status page on the left and
                        // leaves the right side unchanged.
                        UIC.Helpers.ShortFunctions.Update();
                        list.OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.UpdatingStatus, ERightSideMode.NoChange, new DlgPanelInitParams());
                    }));
            }


            // Needs notifications not set to Off and a newer version reported by the task manager.
            // The entry passes the last version found on the site to the customization.
            if (GlobalCPC.NewVersionNotification != GlobalCPC.ENewVersionNotification.Off)
                if (ExchangeHub.TaskManager._m.NewVersionNotificator.IsNewVersionAvailable())
                    list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Update") + " " + Customization.Manager.OrigenalAppName,
                        delegate()
                        {
                            Customization.Manager.Current.OnVersionFromSiteEvent(ExchangeHub.TaskManager._m.NewVersionNotificator.GetLastVersionOnSite());
                        }
                     ));


            TopMenus.ProgTVAppMenu.AddUpgradeToProfessionalIfNeed(list);



            list.AddProcItem(Loc.g.GetString("AboutMe"),
                delegate() { list.OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.AboutMe, ERightSideMode.NoChange, new DlgPanelInitParams()); });

            list.AddSeparatorMark();


            // Exit goes through the close-application dialog rather than ending the application
            // directly.
            list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Exit"),
                delegate() { MessageBox.CloseApplicationDialog(); }));


        }
    


        /// <summary>
        /// Adds the TV sources shortcut unless the customization hides it. A null caption defaults
        /// to the customization's TV sources string.
        /// </summary>
        public static void AddTvSourcesOverParentControl(UicMenuItemList list, string caption = null)
        {
            if (caption == null) caption = Customization.Manager.Current.GetStringValue(Customization.BaseCustom.EString.TvSources);

            if (Customization.Manager.Current.IsHide(Customization.BaseCustom.EHideFlags.TvSources))
            { }
            else
            {
                list.AddMenuHotkeyAction(MenuHotKeysActions.Shortcuts.SettingsTVSources);
            }
        }

        /// <summary>
        /// Unlike CreateMainMenu, the customization override is also asked for the GUI menu, and it
        /// receives isGuiMenu.
        /// </summary>
        static public void CreateOptionsRoot(UicMenuItemList list, bool isGuiMenu)
        {
            if (Customization.Manager.Current.GetOptionsRoot(list, isGuiMenu))
                return;

            // The MeldaTraEngine hide flag removes the whole first group: UI, controls, channel
            // list, playback, timeshift, record, video, audio, subtitles and network.
            if (Customization.Manager.Current.IsHide(Customization.BaseCustom.EHideFlags.MeldaTraEngine))
            { }
            else
            {
                list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Options_UserInterface"),
                    delegate() { SwitchOptions(list.OwnerAppWindow, ELeftSideMode.Options_UI); }));
                list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Options_Controls"),
                    delegate() { SwitchOptions(list.OwnerAppWindow, ELeftSideMode.Options_Controls); }));


                list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Channel list"),
                    delegate() { SwitchOptions(list.OwnerAppWindow, ELeftSideMode.Options_ChannelList); }));

                // Playback, timeshift and record need either the MeldaTra engine or LibVLC; in
                // Windows codecs mode the playback entry opens the codec page instead of the
                // player page.
                if (GlobalCPC.IsMeldaTraEnginePossible || GlobalCPC.IsLibVlcPossible)
                {
                    if (Customization.Manager.Current.IsHide(Customization.BaseCustom.EHideFlags.Options_Player))
                    { }
                    else
                    {
                        if (GlobalCPC.IsWinCodecsMode)
                            list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Options_Playback"),
                            delegate() { SwitchOptions(list.OwnerAppWindow, ELeftSideMode.Options_Codecs); }));
                        else
                            list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Options_Playback"),
                            delegate() { SwitchOptions(list.OwnerAppWindow, ELeftSideMode.Options_Player); }));
                    }

                    // Timeshift is gated by the Options_Video hide flag, the same flag as the
                    // video entry below.
                    if (Customization.Manager.Current.IsHide(Customization.BaseCustom.EHideFlags.Options_Video))
                    { }
                    else
                        list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Timeshift"),
                            delegate() { SwitchOptions(list.OwnerAppWindow, ELeftSideMode.Options_Timeshift); }));


                    if (GlobalCPC.bRecordPossible)
                        list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Options_Record"),
                            delegate() { SwitchOptions(list.OwnerAppWindow, ELeftSideMode.Options_Record); }));

                }


                if (Customization.Manager.Current.IsHide(Customization.BaseCustom.EHideFlags.Options_Video))
                { }
                else
                    list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Options_Video"),
                        delegate() { SwitchOptions(list.OwnerAppWindow, ELeftSideMode.Options_VideoGeo); }));

                if (GlobalCPC.IsFFMpegPossible || GlobalCPC.IsMeldaTraEnginePossible)
                    list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Options_Audio"),
                        delegate() { SwitchOptions(list.OwnerAppWindow, ELeftSideMode.Options_AudioParams); }));


                // Subtitles and network also need advanced mode or the GUI menu. The bitwise |
                // evaluates both bools but gives the same result as ||.
                if (GlobalCPC.IsMeldaTraEnginePossible)
                    if (Options.AdvancedMode | isGuiMenu)
                    {
                        if (Customization.Manager.Current.IsHide(Customization.BaseCustom.EHideFlags.Options_Subtitles))
                        { }
                        else
                            list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Subtitles"),
                                delegate() { SwitchOptions(list.OwnerAppWindow, ELeftSideMode.Options_Subtitles); }));



                        if (Customization.Manager.Current.IsHide(Customization.BaseCustom.EHideFlags.Options_Network))
                        { }
                        else
                            list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Network"),
                                delegate() { SwitchOptions(list.OwnerAppWindow, ELeftSideMode.Options_Network); }));
                    }
            }
            // The guide URL page needs advanced mode or the GUI menu and the guide not hidden. The
            // scheduler page inside this block also needs the NewVersion notification setting and
            // the scheduler not hidden.
            if ((Options.AdvancedMode | isGuiMenu) && !Customization.Manager.Current.IsHide(Customization.BaseCustom.EHideFlags.Guide))
            
            { list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("GuideUrlLabel"),
                    delegate() { SwitchOptions(list.OwnerAppWindow, ELeftSideMode.Options_MeldaTraGuide); }));
                if (GlobalCPC.NewVersionNotification == GlobalCPC.ENewVersionNotification.NewVersion)
                    if(!Customization.Manager.Current.IsHide(Customization.BaseCustom.EHideFlags.Scheduler))
                        list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Scheduler"),delegate () { SwitchOptions(list.OwnerAppWindow, ELeftSideMode.Options_Scheduler); }));
            }

            if (!Customization.Manager.Current.IsHide(Customization.BaseCustom.EHideFlags.ParentControlOptions))
                list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Parent control"),
                    delegate() { SwitchOptions(list.OwnerAppWindow, ELeftSideMode.Options_ParentControl); }));



            // With advanced mode or the GUI menu, and file operations allowed, this offers app
            // data, debug and, outside the GUI menu, "Simple mode". Every other case adds "More
            // options" instead. Both entries flip AdvancedMode and reopen the menu in OptionsRoot2
            // so it is rebuilt. Example: advanced mode off in the normal menu gives "More
            // options", which turns it on.
            if ((Options.AdvancedMode | isGuiMenu) && GlobalCPC.IsAllowedFileOperation)
            {
                if ((!GlobalUI.bFixedLogsAndNoExportImport) && (!Customization.Manager.Current.IsHide(Customization.BaseCustom.EHideFlags.ImportExport)))
                    list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("App data"),
                        delegate () { SwitchOptions(list.OwnerAppWindow , ELeftSideMode.Options_AppData); }));

                if (!Customization.Manager.Current.IsHide(Customization.BaseCustom.EHideFlags.DebugOptions) && GlobalCPC.IsAllowedFileOperation)
                    list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Debug and repair"),
                        delegate () { SwitchOptions(list.OwnerAppWindow, ELeftSideMode.Options_Debug); }));


                if (!isGuiMenu)
                    list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Simple mode"),
                            delegate()
                            {
                                // The mode is flipped before the switch, so the rebuilt options
                                // menu already reflects it.
                                Options.AdvancedMode = !Options.AdvancedMode;
                                list.OwnerAppWindow.IUIMainApi_SwitchMode( ELeftSideMode.Menu, ERightSideMode.NoChange, new DlgPanelInitParams(EMenuMode.OptionsRoot2));
                            }));

            }
            else
                list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("More options"),
                            delegate()
                            {
                                Options.AdvancedMode = !Options.AdvancedMode;
                                list.OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.Menu, ERightSideMode.NoChange, new DlgPanelInitParams(EMenuMode.OptionsRoot2));
                            }));
        }

        /// <summary>
        /// In RightOptions2 mode the page is shown on the right side through LeftSideShowOnRight.
        /// Otherwise the left side switches to the page and the right side stays as it is.
        /// </summary>
        static public void SwitchOptions(AppWindow wnd , ELeftSideMode m)
        {
            if (wnd.RightSideManager.RightSideMode == ERightSideMode.RightOptions2)
                wnd.RightSideManager.LeftSideShowOnRight(m, new DlgPanelInitParams());
            else
                wnd.IUIMainApi_SwitchMode(m, ERightSideMode.NoChange, new DlgPanelInitParams());
        }

        /// <summary>
        /// Returns true only when the entry was added. Each guard returns false without adding
        /// anything: the entry is hidden by the customization, there is no panels layout, resize is
        /// not possible, InputTypeManager.bRcPressent is false, or the right side is in RadioOnTop2
        /// mode.
        /// </summary>
        static public bool CreateResizeMenuItem2(UicMenuItemList list, bool force)
        {
            if (Customization.Manager.Current.IsHide(Customization.BaseCustom.EHideFlags.ResizeMenu))
                return false;

            if (list.OwnerAppWindow.PanelsLayout == null)
            { return false; }

            if (!list.OwnerAppWindow.PanelsLayout.IsResizePossible()) 
            { return false; }

            if (!Managers.InputTypeManager.bRcPressent) 
            { return false; }

            if (list.OwnerAppWindow.RightSideManager.RightSideMode == ERightSideMode.RadioOnTop2) 
            { return false; }

            UicMenuItem item;
            item = new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Menu Resize"), delegate()
                {
                    // The entry only sends the Resize command to the window; the resize itself
                    // happens there.
                    list.OwnerAppWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.Resize);

                });

            list.Add(item);


            return true;
        }



    }
}
