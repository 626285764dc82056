/*
 * Builds the popup context menu for the video area. Create sends the current graph to CreateMain
 * and any other graph to CreatePip, which offers only record and stop. CreateMain adds items in a
 * fixed order: macOS window-mode items, then channel items (which depend on playback errors and
 * channel type), then the other window modes on Win32 platforms, topmost, app window size,
 * recording and stop, and finally Exit. The visualization and stream submenus stay empty until
 * they open. Their OpeningEventProc handlers then build the items from current state. The
 * user-agent submenu writes the choice into the channel, re-tunes it and saves it.
 */
using System.Collections.Generic;
using UIC.Actions;
using UIC.AppWindows;

namespace UIC.MenuModels.PopupContextMenus
{
    public class ProgDvbVideoContextMenu
    {
        public static UicMenuItemList CreateMain(AppWindow wnd, BaseEngine.GraphID graphID)
        {
            var list = new UicMenuItemList(wnd);
            // Read once, both to set checkmarks and to choose which mode-switch items appear
            // further down.
            var fullScreenMode = wnd.PlatformDependedWindowApi.IAppMainWindow_GetFullscreenMode();

            // On macOS all three window modes are listed with the current one checked. Other
            // platforms go through the switch further down.
            if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.MacOs)
            {
                list.AddProcItem(CPC.Loc.g.GetString("StyleNormal"), () => DoNormalWindow(wnd))
                    .SetChecked(fullScreenMode == PlatformDepended.EAppMainWindowFullScreenMode.Normal);
                list.AddActionItem(EAction.AppWindowFullScreen)
                    .SetChecked(fullScreenMode == PlatformDepended.EAppMainWindowFullScreenMode.Fullscreen);
                list.AddActionItem(EAction.TvModeWindow)
                    .SetChecked(fullScreenMode == PlatformDepended.EAppMainWindowFullScreenMode.TvWindow);
                list.AddSeparatorMark();
            }

            var ch = CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel();
            if (ch != null)
            {
                var status = CPC.Engines.GraphStatus.g_CurrentStatus;
                // A missing status counts as no error. When there is an error, streams and
                // visualization are skipped, and TV channels from network devices get the
                // user-agent list instead.
                var bErrors = (status != null && status.IsError);
                if (ch.ChannelType == BaseTypes.EChannelType.Tv)
                {
                    if (bErrors)
                    {
                        if (ch.m_ID.m_DevID.IsNetDevice)
                        {
                            AddUserAgentValuesList(list, ch);
                            list.AddSeparatorMark();
                        }
                    }
                    else
                    {
                        var isMac = (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.MacOs);
                        // For example, with a 400 DIP screen on Windows, the video functions
                        // collapse into a single Video2 submenu instead of appearing inline.
                        if (list.OwnerAppWindow.DisplayState.ScreenHeightDip > 500 || isMac)
                        {
                            MenuModels.PlaybackMenusSubs.PlaybackMenusSubsFunctions.CreateVideoFunctions(list);
                            list.AddSeparatorMark();
                        }
                        else
                            list.AddSubMenu(LeftSide.EMenuMode.Video2, EAction.None);
                    }
                }
                if (!bErrors)
                {
                    AddStreams(ch, list);
                    if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.MacOs ||
                        CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.WinX64 ||
                        CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Win10UWP ||
                        CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.LinuxGTK ||
                        CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Unknown)
                    {
                        if (ch.ChannelType == BaseTypes.EChannelType.Radio)
                        {
                            AddVisualisations(list, ch);
                        }
                    }
                }
                list.AddSeparatorMark();
            }
            // Only items for the modes other than the current one are offered, so the current mode
            // never appears as a choice here.
            if (CPC.Customization.GlobalCPC.CpcPlatform != CPC.Customization.ECpcPlatform.MacOs && CPC.Customization.GlobalCPC.IsWin32WindowsCpcPlatform)
            {
                switch (fullScreenMode)
                {
                    case PlatformDepended.EAppMainWindowFullScreenMode.Normal:
                        list.AddActionItem(EAction.AppWindowFullScreen);
                        list.AddActionItem(EAction.TvModeWindow);
                        break;
                    case PlatformDepended.EAppMainWindowFullScreenMode.Fullscreen:
                        list.AddProcItem(CPC.Loc.g.GetString("StyleNormal"), () => DoNormalWindow(list.OwnerAppWindow));
                        list.AddActionItem(EAction.TvModeWindow);
                        break;
                    case PlatformDepended.EAppMainWindowFullScreenMode.TvWindow:
                        list.AddProcItem(CPC.Loc.g.GetString("StyleNormal"), () => DoNormalWindow(list.OwnerAppWindow));
                        list.AddActionItem(EAction.AppWindowFullScreen);
                        break;
                }
            }

            AddTopMostItem(list);
            // The auto-fit size submenu is skipped in Fullscreen mode.
            if (fullScreenMode == PlatformDepended.EAppMainWindowFullScreenMode.TvWindow ||
                fullScreenMode == PlatformDepended.EAppMainWindowFullScreenMode.Normal)
            {
                AddAppWindowSize(list);
            }

            list.AddSeparatorMark();

            if (CPC.Engines.Main.IsAnyPlayback())
            {
                // Time-shift is offered here only in the small display size.
                if (list.OwnerAppWindow.DisplayState.SizeMode == DisplayState.ESizeMode.Small)
                {
                    UIC.MenuModels.PageMenus.GenChannelContextMenu.AddTimeShiftIfNeed(list, true);
                }
                UIC.MenuModels.PageMenus.GenChannelContextMenu.AddStartStopRecord(list, graphID);
                list.AddActionItem(EAction.Stop);
            }
            list.AddSeparatorMark();
            list.AddActionItem(EAction.Exit);
            return list;
        }
        /// <summary>
        /// Lists the known user agents as checkable items. Choosing one stores it in the channel,
        /// sets the channel again and saves it.
        /// </summary>
        public static void AddUserAgentValuesList(UicMenuItemList list, BaseTypes.Channel ch)
        {
            var subList = new UicMenuItemList(list.OwnerAppWindow);
            var captions = new List<string>();
            UIC.UIElementModels.TextBox.UserAgent.GetUserAgentList(captions);

            // A missing network block or a null agent is treated as an empty string, which matches
            // the first entry.
            var userAgent = ch.Network == null ? "" : ch.Network.m_IptvUserAgent;
            if (userAgent == null) userAgent = "";
            foreach (var caption in captions)
            {
                var mi = new UicMenuItem(list.OwnerAppWindow, caption,
                    (AppWindow wnd1, int index, object param) =>
                    {
                        if (ch.Network == null) ch.Network = new BaseTypes.Channel.NetworkChannelBlock();
                        // Entry 0 clears the agent. The other entries store their caption, which
                        // is passed in as the item parameter.
                        if (index == 0) ch.Network.m_IptvUserAgent = ""; else ch.Network.m_IptvUserAgent = param as string;
                        CPC.Engines.Main.SetCurrentChannel(new CPC.Engines.SetChannelParams(ch, false));
                        ChList.ChannelList._m.TrySaveSingleChannelFromBase(ch, ch.m_ID, 0);
                    }, caption);
                mi.IsCheckable = true;
                // subList.Count is 0 only for the first caption, so an empty agent checks the
                // first entry. Any other agent checks the caption equal to it.
                mi.Checked = ((userAgent == caption) | (string.IsNullOrEmpty(userAgent) && subList.Count == 0));
                subList.Add(mi);
            }
            list.AddSubList(UIElementModels.TextBox.UserAgent.USER_AGENT_CAPTION, subList);
        }
        public static void AddTopMostItem(UicMenuItemList list)
        {
            // True for Win32, WinX64 and macOS. For Win32, the inner && is false and its negation
            // true. For LinuxGTK, both parts are false.
            if (!(CPC.Customization.GlobalCPC.CpcPlatform != CPC.Customization.ECpcPlatform.Win32 &&
                CPC.Customization.GlobalCPC.CpcPlatform != CPC.Customization.ECpcPlatform.WinX64) ||
                CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.MacOs)
            {
                // Captured when the menu is built, so a click sets the opposite of this snapshot.
                var topmost = list.OwnerAppWindow.PlatformDependedWindowApi.IAppMainWindow_GetTopmost();
                list.AddProcItem(CPC.Loc.g.GetString("Topmost"),
                    () =>
                    {
                        list.OwnerAppWindow.PlatformDependedWindowApi.IAppMainWindow_SetTopmost(!topmost);
                    })
                .SetChecked(topmost);
            }
        }
        private static void AddAutoFitZoomValue(UicMenuItemList list, MyKeycode key, bool ch)
        {
            var mi = list.AddMenuHotkeyAction(key);
            // A null item means the shortcut produced nothing, and then no entry is added.
            if (mi == null) return;
            mi.IsCheckable = true;
            mi.Checked = ch;
        }
        internal static void AddAppWindowSize(UicMenuItemList list)
        {
            if (Managers.AutoFitAppWindow._m != null && CPC.Engines.Main.IsAnyPlayback())
            {
                var value = Managers.AutoFitAppWindow._m.ZoomValue;
                var subList = new UicMenuItemList(list.OwnerAppWindow);
                // The check goes on the entry matching the current ZoomValue: 50, 100, 150 or 200,
                // -2 for the width entry, or -1 for the height entry.
                AddAutoFitZoomValue(subList, UIC.Actions.MenuHotKeysActions.Shortcuts.AppWndZoom50, value == 50);
                AddAutoFitZoomValue(subList, UIC.Actions.MenuHotKeysActions.Shortcuts.AppWndZoom100, value == 100);
                AddAutoFitZoomValue(subList, UIC.Actions.MenuHotKeysActions.Shortcuts.AppWndZoom150, value == 150);
                AddAutoFitZoomValue(subList, UIC.Actions.MenuHotKeysActions.Shortcuts.AppWndZoom200, value == 200);
                AddAutoFitZoomValue(subList, UIC.Actions.MenuHotKeysActions.Shortcuts.AppWndZoom2Width, value == -2);
                AddAutoFitZoomValue(subList, UIC.Actions.MenuHotKeysActions.Shortcuts.AppWndZoom2Height, value == -1);
                subList.AddSeparatorMark();
                var mi = subList.AddMenuHotkeyAction(UIC.Actions.MenuHotKeysActions.Shortcuts.AppWndAutoZoom);
                if (mi != null) mi.SetChecked(Managers.AutoFitAppWindow._m.bAutoSizeAppWindow);
                list.Add(new UicMenuItem(CPC.Loc.g.GetString("Fit app window to video size"), subList));
            }
        }
        public static void AddVisualisations(UicMenuItemList list, BaseTypes.Channel ch)
        {
            // The item has no click handler. Its children come from Visualization_OpeningEventProc
            // each time it opens.
            var mi = new UicMenuItem(list.OwnerAppWindow, CPC.Loc.g.GetString("Visualization"), null, null);
            mi.OpeningEventProc += Visualization_OpeningEventProc;
            mi.bEnabled = OptionsElements.AudioVisualizationOptions.IsPossibleVisualisation(ch);
            list.Add(mi);
        }
        static UicMenuItemList Visualization_OpeningEventProc(UicMenuItem parent)
        {
            var list = new UicMenuItemList(parent.OwnerAppWindow);
            var names = new List<string>();
            names.Add(CPC.Loc.g.GetString("Disabled"));
            int currentIndex;
            names.AddRange(PlatformDepended.API.AudioVisualizationFactory.GetNames(out currentIndex));
            // The factory index is shifted by one for the Disabled entry at position 0. For
            // example, a factory index of 1 checks position 2, while a hidden visualization checks
            // Disabled.
            if (!OptionsElements.AudioVisualizationOptions.GetCurrentVisible(list.OwnerAppWindow)) currentIndex = 0; else currentIndex++;
            foreach (var name in names)
            {
                var mi = new UicMenuItem(list.OwnerAppWindow, name,
                    (UIC.AppWindows.AppWindow wnd, int index, object tag) =>
                    {
                        // Any index other than 0 enables visualization, using the name at that
                        // position in the captured list.
                        OptionsElements.AudioVisualizationOptions.SetCurrentMode(wnd, index != 0, names[index]);
                        PlatformDepended.API.AudioVisualizationFactory.ApplyOptions(wnd);
                    }, name);
                // list.Count before Add equals this item's position, so it is compared directly
                // with currentIndex.
                mi.SetChecked(list.Count == currentIndex);
                list.Add(mi);
            }
            return list;
        }
        static void VisualizationClick(AppWindow wnd, int index, object tag)
        {
            var mi = tag as BaseEngine.ModuleInfo;
            // A tag that is not a ModuleInfo sets the module to an empty ID.
            CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.Module_Set(BaseEngine.EModuleListType.Visualization, mi == null ? "" : mi.ID);
        }
        internal static void AddStreams(BaseTypes.Channel ch, UicMenuItemList list)
        {
            list.AddSubMenu(LeftSide.EMenuMode.Audio, EAction.SwitchAudioTrack);
            if (ch.ChannelType == BaseTypes.EChannelType.Tv)
            {
                list.AddSubMenu(LeftSide.EMenuMode.ChannelSubtitles, EAction.Subtitles);
            }
            // Streams
            UicMenuItem mi = list.AddSubMenu(LeftSide.EMenuMode.ChannelSubStreams, EAction.None);
            // The streams submenu is filled only when it opens, by Streams_OpeningEventProc.
            mi.OpeningEventProc += Streams_OpeningEventProc;
        }
        static UicMenuItemList Streams_OpeningEventProc(UicMenuItem parent)
        {
            var list = new UicMenuItemList(parent.OwnerAppWindow);
            int bitrate = 0;
            // The bitrate local starts at 0 and is passed by reference to the stream builder.
            UIC.MenuModels.PlaybackMenusSubs.PlaybackMenusSubsFunctions.CreateChannelStreams(list, ref bitrate);
            return list;
        }
        public static UicMenuItemList Create(AppWindow wnd, BaseEngine.GraphID graphID)
        {
            // A graph counts as main when it is flagged current or its UnsafeID matches the
            // current graph.
            if (graphID.IsCurrent || CPC.Engines.Main.GetCurrentGraph().ID.UnsafeID == graphID.UnsafeID)
                return CreateMain(wnd, graphID);
            return CreatePip(wnd, graphID);
        }

        public static UicMenuItemList CreatePip(AppWindow wnd, BaseEngine.GraphID graphID)
        {
            // The current channel only decides whether any items appear. Record and Stop act on
            // the given graphID.
            var list = new UicMenuItemList(wnd);
            var ch = CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel();
            if (ch != null)
            {
                UIC.MenuModels.PageMenus.GenChannelContextMenu.AddStartStopRecord(list, graphID);
                list.AddActionItem(EAction.Stop, graphID);
            }
            return list;
        }
        static void DoNormalWindow(AppWindow wnd)
        {
            wnd.PlatformDependedWindowApi.IAppMainWindow_SetFullscreenMode(PlatformDepended.EAppMainWindowFullScreenMode.Normal);
        }
    }
}
