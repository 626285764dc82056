/*
 * Builds the popup menus for the playback window and the tray icon. Create picks CreateMain when
 * the graph is the current one and CreatePip otherwise. CreateMain adds sections in a fixed order:
 * window styles on CocoaMac; channel items such as the user-agent choice, video functions, streams
 * and visualisations; fullscreen switches on Win32 platforms; topmost; the window zoom submenu;
 * recording and Stop during playback; and Exit. The visualisation and stream submenus start empty
 * and are filled by their opening handlers each time they open.
 */
using CPC;
using CPC.Engines;
using System.Collections.Generic;
using UIC.Actions;
using UIC.AppWindows;
using UIC.LeftSide;
using UIC.Managers;
using UIC.MenuModels.PlaybackMenusSubs;
using UIC.PlatformDepended;
using Customization = CPC.Customization;

namespace UIC.MenuModels.PopupContextMenus
{
    public class MeldaTraVideoContextMenu
    {
        public static UicMenuItemList CreateMain(AppWindow wnd, BaseEngine.GraphID graphID)
        {
            var mainList = new UicMenuItemList(wnd);
            // Read once, so which style items appear and which are checked all follow this
            // snapshot.
            var fullScrMode = wnd.PlatformDependedWindowApi.IAppMainWindow_GetFullscreenMode();

            #region Visual window style

            // On CocoaMac all three styles are listed with the current one checked. The Win32
            // section further down lists only the styles other than the current one.
            if (Customization.GlobalCPC.CpcPlatform == CpcPlatformID.CocoaMac)
            {
                mainList.AddProcItem(Loc.g.GetString("StyleNormal"),
                             () => DoNormalWindow(wnd)).SetChecked(fullScrMode == EAppMainWindowFullScreenMode.Normal);
                mainList.AddActionItem(EAction.AppWindowFullScreen).SetChecked(fullScrMode ==
           EAppMainWindowFullScreenMode.Fullscreen);
                mainList.AddActionItem(Actions.EAction.TvModeWindow).SetChecked(fullScrMode == EAppMainWindowFullScreenMode.TvWindow);
                mainList.AddSeparatorMark();
            }

            #endregion Visual window style

            #region ChannelSubMenus

            var ch = CurrentChannelStore.UI_GetCurrent_Channel();
            if (ch != null)
            {
                var stat = GraphStatus.g_CurrentStatus;
                // A missing status counts as no error.
                bool error = stat != null && stat.IsError;

                if (ch.ChannelType == BaseTypes.EChannelType.Video1)
                {
                    // In the error case, only network video channels get an item here, the
                    // user-agent list. Without an error, video functions are added.
                    if (error)
                    {
                        if (ch.m_ID.m_DevID.IsNetDevice)
                        {
                            AddUserAgentValuesList(mainList, ch);
                            mainList.AddSeparatorMark();
                        }
                    }
                    else
                    {
                        bool mac = Customization.GlobalCPC.CpcPlatform == CpcPlatformID.CocoaMac;

                        // Screens taller than 500 DIP, and every CocoaMac window, show the video
                        // functions inline. Smaller screens get them as one Video2 submenu.
                        if (mainList.OwnerAppWindow.DisplayState.ScreenHeightDip > 500 || mac)
                        {
                            PlaybackMenusSubsFunctions.CreateVideoFunctions(mainList);
                            mainList.AddSeparatorMark();
                        }
                        else
                        {
                            mainList.AddSubMenu(EMenuMode.Video2);
                        }
                    }
                }

                // Streams and visualisations are skipped while the graph reports an error.
                if (!error)
                {
                    AddStreams(ch, mainList);

                    // Visualisations are offered only for Audio1 channels, and only on these
                    // platforms.
                    if (Customization.GlobalCPC.CpcPlatform == CpcPlatformID.CocoaMac ||
                        Customization.GlobalCPC.CpcPlatform == CpcPlatformID.X11
                         || Customization.GlobalCPC.CpcPlatform == CpcPlatformID.WindowsCE
                         || Customization.GlobalCPC.CpcPlatform == CpcPlatformID.WinPhone
                          || Customization.GlobalCPC.CpcPlatform == CpcPlatformID.WindowsRT)
                        if (ch.ChannelType == BaseTypes.EChannelType.Audio1)
                            AddVisualisations(mainList, ch);
                }

                // Added whenever a channel exists, even if the error path added nothing for it.
                mainList.AddSeparatorMark();
            }

            #endregion ChannelSubMenus

            #region #Fullscreen

            // Win32 platforms other than CocoaMac list the two styles that differ from the current
            // one. A fullscreen mode outside the switch adds nothing.
            if (Customization.GlobalCPC.CpcPlatform != CpcPlatformID.CocoaMac)
                if (Customization.GlobalCPC.IsWin32WindowsCpcPlatform)
                {
                    switch (fullScrMode)
                    {
                        case EAppMainWindowFullScreenMode.Normal:
                            mainList.AddActionItem(EAction.AppWindowFullScreen);
                            mainList.AddActionItem(EAction.TvModeWindow);
                            break;

                        case EAppMainWindowFullScreenMode.Fullscreen:
                            mainList.AddProcItem(Loc.g.GetString("StyleNormal"), () => DoNormalWindow(mainList.OwnerAppWindow));
                            mainList.AddActionItem(EAction.TvModeWindow);
                            break;

                        case EAppMainWindowFullScreenMode.TvWindow:
                            mainList.AddProcItem(Loc.g.GetString("StyleNormal"), () => DoNormalWindow(mainList.OwnerAppWindow));
                            mainList.AddActionItem(EAction.AppWindowFullScreen);
                            break;
                    }
                }

            #endregion #Fullscreen

            AddTopMostItem(mainList);

            // The zoom submenu is left out in fullscreen.
            if (fullScrMode == EAppMainWindowFullScreenMode.TvWindow || fullScrMode == EAppMainWindowFullScreenMode.Normal)
                AddAppWindowSize(mainList);

            mainList.AddSeparatorMark();

            if (Main.IsAnyPlayback())
            {
                // Time shift is offered only in windowed size mode. Recording and Stop are added
                // in any size mode while playback runs.
                if (mainList.OwnerAppWindow.DisplayState.SizeMode == UisDisplayState.ESizeMode.Windowed)
                    PageMenus.GenChannelContextMenu.AddTimeShiftIfNeed(mainList, force: true);
                PageMenus.GenChannelContextMenu.AddStartStopRecord(mainList, graphID);
                mainList.AddActionItem(EAction.Stop);
            }

            mainList.AddSeparatorMark();

            mainList.AddActionItem(EAction.Exit);
            return mainList;
        }

        /// <summary>
        /// Builds a checkable submenu of user-agent names. The first entry stands for the default
        /// and stores an empty string instead of its name.
        /// </summary>
        public static void AddUserAgentValuesList(UicMenuItemList list, BaseTypes.Channel ch)
        {
            var subList = new UicMenuItemList(list.OwnerAppWindow);
            var userAgentList = new List<string>();
            UIElementModels.TextBox.UserAgent.GetUserAgentList(userAgentList);
            // A missing network block and a null agent both count as empty, that is, as the
            // default.
            var currentName = ch.Network == null ? "" : ch.Network.m_IptvUserAgent;
            if (currentName == null)
                currentName = "";

            foreach (var name in userAgentList)
            {
                var i = new UicMenuItem(list.OwnerAppWindow, name, (AppWindow wnd, int index, object param) =>
                {
                    // Creates the network block on first use, applies the change by setting the
                    // channel again, then saves the channel.
                    if (ch.Network == null)
                        ch.Network = new BaseTypes.Channel.NetworkChannelBlock();

                    if (index == 0)//static => Default
                        ch.Network.m_IptvUserAgent = "";
                    else
                        ch.Network.m_IptvUserAgent = param as string;

                    Main.SetCurrentChannel(new SetChannelParams(ch));
                    ChList.ChannelList._m.TrySaveSingleChannelFromBase(ch, ch.m_ID, 0);
                }, name);

                i.IsCheckable = true;
                // With an empty current agent, only the first entry is checked, because
                // subList.Count is 0 only on the first pass. Otherwise each entry whose name
                // equals the stored agent is checked.
                i.Checked = currentName == name || (string.IsNullOrEmpty(currentName) && subList.Count == 0);
                subList.Add(i);
            }

            list.AddSubList(UIElementModels.TextBox.UserAgent.USER_AGENT_CAPTION, subList);
        }

        /// <summary>
        /// Offered only on Win32, X11 and CocoaMac. A click sets the opposite of the topmost state
        /// read when the menu was built.
        /// </summary>
        public static void AddTopMostItem(UicMenuItemList list)
        {
            if (Customization.GlobalCPC.CpcPlatform == CpcPlatformID.Win32 || Customization.GlobalCPC.CpcPlatform == CpcPlatformID.X11
                || Customization.GlobalCPC.CpcPlatform == CpcPlatformID.CocoaMac)
            {
                var topmost = list.OwnerAppWindow.PlatformDependedWindowApi.IAppMainWindow_GetTopmost();
                list.AddProcItem(Loc.g.GetString("Topmost"),
                    () => list.OwnerAppWindow.PlatformDependedWindowApi.IAppMainWindow_SetTopmost(!topmost)
                  ).SetChecked(topmost);
            }
        }

        /// <summary>
        /// Adds nothing when no hotkey action is returned for the key. The ch argument gives the
        /// checked state.
        /// </summary>
        private static void AddAutoFitZoomValue(UicMenuItemList list, MyKeycode key, bool ch)
        {
            var cItem = list.AddMenuHotkeyAction(key);
            if (cItem == null)
                return;

            cItem.IsCheckable = true;
            cItem.Checked = ch;
        }

        /// <summary>
        /// Needs the shared AutoFitAppWindow instance and active playback. ZoomValue is in percent,
        /// so only 50, 100, 150 and 200 match preset items, while -2 and -1 are the fix-width and
        /// fix-height markers. Any other zoom, such as 125, leaves every item unchecked.
        /// </summary>
        internal static void AddAppWindowSize(UicMenuItemList list)
        {
            if (AutoFitAppWindow._m != null && Main.IsAnyPlayback())
            {
                var autoFit = AutoFitAppWindow._m.ZoomValue;

                var zoomSubList = new UicMenuItemList(list.OwnerAppWindow);
                AddAutoFitZoomValue(zoomSubList, MenuHotKeysActions.Shortcuts.AppWndZoom50, autoFit == 50);
                AddAutoFitZoomValue(zoomSubList, MenuHotKeysActions.Shortcuts.AppWndZoom100, autoFit == 100);
                AddAutoFitZoomValue(zoomSubList, MenuHotKeysActions.Shortcuts.AppWndZoom150, autoFit == 150);
                AddAutoFitZoomValue(zoomSubList, MenuHotKeysActions.Shortcuts.AppWndZoom200, autoFit == 200);
                AddAutoFitZoomValue(zoomSubList, MenuHotKeysActions.Shortcuts.AppWndZoom2Width, autoFit == -2);
                AddAutoFitZoomValue(zoomSubList, MenuHotKeysActions.Shortcuts.AppWndZoom2Height, autoFit == -1);
                zoomSubList.AddSeparatorMark();
                var autoFItem = zoomSubList.AddMenuHotkeyAction(MenuHotKeysActions.Shortcuts.AppWndAutoZoom);
                if (autoFItem != null)
                    autoFItem.SetChecked(AutoFitAppWindow._m.bAutoSizeAppWindow);

                list.Add(new UicMenuItem(Loc.g.GetString("Fit app window to video size"), zoomSubList));
            }
        }

        /// <summary>
        /// The submenu starts with no items, which are built on opening. It is disabled when the
        /// channel cannot show a visualisation.
        /// </summary>
        public static void AddVisualisations(UicMenuItemList list, BaseTypes.Channel ch)
        {
            var submenu = new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Visualization"), null, null);
            submenu.OpeningEventProc += Visualization_OpeningEventProc;
            submenu.bEnabled = OptionsElements.AudioVisualizationOptions.IsPossibleVisualisation(ch);
            list.Add(submenu);
        }

        private static UicMenuItemList Visualization_OpeningEventProc(UicMenuItem parent)
        {
            var list = new UicMenuItemList(parent.OwnerAppWindow);

            {
                var names = new List<string>();
                names.Add(Loc.g.GetString("Disabled"));
                // The factory's index counts only its own names, so it is raised by one for the
                // leading "Disabled" entry; a factory index of 1 checks the third entry. When no
                // visualisation is visible, "Disabled" is checked instead.
                var c = PlatformDepended.API.AudioVisualizationFactory.GetNames(out int currentIndex);
                names.AddRange(c);
                if (!OptionsElements.AudioVisualizationOptions.GetCurrentVisible(list.OwnerAppWindow))
                    currentIndex = 0;
                else
                    currentIndex++;

                foreach (var name in names)
                {
                    var i = new UicMenuItem(list.OwnerAppWindow, name, (AppWindow wnd, int index, object tag) =>
                    {
                        // Index 0 turns visualisation off. Any other index turns it on with the
                        // name at that position, then the options are applied to the window.
                        OptionsElements.AudioVisualizationOptions.SetCurrentMode(wnd, index != 0, names[index]);
                        PlatformDepended.API.AudioVisualizationFactory.ApplyOptions(wnd);
                    }, name);
                    // list.Count before the add equals this item's index.
                    i.SetChecked(list.Count == currentIndex);
                    list.Add(i);
                }
            }
            return list;
        }

        /// <summary>
        /// Sets the visualisation module to the ID of a ModuleInfo tag, or to an empty ID when the
        /// tag is not a ModuleInfo.
        /// </summary>
        private static void VisualizationClick(AppWindow wnd, int index, object tag)
        {
            var module = tag as BaseEngine.ModuleInfo;
            CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.Module_Set(
                    BaseEngine.EModuleListType.Viscalisation,
                    module == null ? "" : module.ID);
        }

        /// <summary>
        /// Audio tracks are always offered and subtitles only for Video1 channels. The sub-stream
        /// submenu is filled when it opens.
        /// </summary>
        internal static void AddStreams(BaseTypes.Channel ch, UicMenuItemList list)
        {
            list.AddSubMenu(EMenuMode.Audio, EAction.SwitchAudioTrack);

            if (ch.ChannelType == BaseTypes.EChannelType.Video1)
                list.AddSubMenu(EMenuMode.ChannelSubtitles, Actions.EAction.Subtitles);

            list.AddSubMenu(EMenuMode.ChannelSubStreams).OpeningEventProc += Streams_OpeningEventProc;
        }

        private static UicMenuItemList Streams_OpeningEventProc(UicMenuItem parent)
        {
            var res = new UicMenuItemList(parent.OwnerAppWindow);

            int notUsed = 0;
            // The count returned by ref is not needed here.
            UIC.MenuModels.PlaybackMenusSubs.PlaybackMenusSubsFunctions.CreateChannelStreams(res, ref notUsed);

            return res;
        }

        public static UicMenuItemList Create(AppWindow wnd, BaseEngine.GraphID graphID)
        {
            // A graph counts as current when it is flagged so or when its UnsafeID matches the
            // current graph's. Any other graph gets the short menu.
            if (graphID.IsCurrent || (Main.GetCurrentGraph().ID.UnsafeID == graphID.UnsafeID))
                return CreateMain(wnd, graphID);
            else
                return CreatePip(wnd, graphID);
        }

        /// <summary>
        /// Offers only recording and Stop for the given graph, and nothing when there is no current
        /// channel.
        /// </summary>
        public static UicMenuItemList CreatePip(AppWindow wnd, BaseEngine.GraphID graphID)
        {
            var res = new UicMenuItemList(wnd);
            if (CurrentChannelStore.UI_GetCurrent_Channel() != null)
            {
                PageMenus.GenChannelContextMenu.AddStartStopRecord(res, graphID);
                res.AddActionItem(EAction.Stop, graphID);
            }
            return res;
        }

        private static void DoNormalWindow(AppWindow wnd)
        {
            wnd.PlatformDependedWindowApi.IAppMainWindow_SetFullscreenMode(
            EAppMainWindowFullScreenMode.Normal
            );
        }
    }

    /// <summary>
    /// Builds the tray icon menu: Restore brings the main window to the foreground, followed by
    /// recording commands, Mute and Stop during playback, and Exit.
    /// </summary>
    public class TrayBarMenu
    {
        public static UicMenuItemList Create(AppWindow wnd)
        {
            var res = new UicMenuItemList(wnd);

            res.AddProcItem(Loc.g.GetString("Restore"), wnd.PlatformDependedWindowApi.IAppMainWindow_ForegroundMainWindow);
            res.AddSeparatorMark();
            TopMenus.ServiceMenu.AddRecordCommands(res, false);

            if (Main.IsAnyPlayback())
            {
                res.AddSeparatorMark();
                // Mute is checked from the audio state at the time the menu is built.
                res.AddActionItem(EAction.Mute).SetChecked(Audio._m.bMute);
                res.AddActionItem(EAction.Stop);
            }

            res.AddSeparatorMark();
            res.AddActionItem(EAction.Exit);
            return res;
        }
    }
}
