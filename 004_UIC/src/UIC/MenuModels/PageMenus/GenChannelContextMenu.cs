/*
 * Builds the channel context menus from the current playback and channel-list state.
 * SelectMenuForNode picks a menu mode for a channel-list node. CreateContextMenu fills a
 * UicMenuItemList for one graph by calling the other helpers here, in a fixed section order. Each
 * helper appends to the list it is given and returns early when its feature is absent, hidden by
 * customization, or does not fit the current right-side mode. Several helpers first fill a scratch
 * UicMenuItemList, then either copy its items inline or add one submenu entry, depending on the
 * item count and whether a radio layout is active. Click actions run later and mostly read global
 * state again at that time; they also use the node, channel, graph ID or tag captured when the
 * item was built.
 */
using BaseEngine;
using BaseTypes;
using ChList;
using ChList.Helpers;
using CPC;
using CPC.Customization;
using CPC.Engines;
using CPC.Engines.ProgEngine;
using CPC.Engines.Settings;
using CPC.PlatformDepended;
using EPG;
using EPG.Data;
using System;
using System.Collections.Generic;
using System.IO;
using UIC.Actions;
using UIC.Actions.Items;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.LeftSide;
using UIC.Managers;
using UIC.MenuModels.ChListMenuSubs;
using UIC.MenuModels.PlaybackMenusSubs;
using UIC.MenuModels.PopupContextMenus;
using UIC.MenuModels.TopMenus;
using UIC.PlatformDepended.API;
using UIC.RightSide;
using UIC.UIElementModels.ComboBox;

namespace UIC.MenuModels.PageMenus
{
    /// <summary>
    /// Static helper class with no fields; all state it reads comes from shared objects such as
    /// CurrentChannelStore, HybridTimeShift._m, ChListOptions._m and the customization manager.
    /// </summary>
    public class GenChannelContextMenu
    {
        /// <summary>
        /// Maps a node to the menu mode to open for it: folders and the root get their own context
        /// modes, channels get the long-press menu, and a null node or any other node type yields
        /// EMenuMode.None.
        /// </summary>
        public static EMenuMode SelectMenuForNode(Node node)
        {
            if (node != null)
            {
                switch (node.Type)
                {
                    case Node.EType.eChannel:
                        // When customization hides the long-press menu, the break falls through to
                        // the final return, so a channel node then gets EMenuMode.None and no menu
                        // at all.
                        if (!CPC.Customization.Manager.Current.IsHide(BaseCustom.EHideFlags.LongPressOnChannel))
                        {
                            return EMenuMode.ChannelLongPressMenu;
                        }
                        break;
                    case Node.EType.eFolder:
                        return EMenuMode.ChannelFolderContext;
                    case Node.EType.eRoot:
                        return EMenuMode.ChannelListContext;
                }
            }
            return EMenuMode.None;
        }

        /// <summary>
        /// Fills list with the context menu for graphID in a fixed order: error-state or playback
        /// items, search, guide, edit items, the main-menu link, and finally one entry per graph
        /// when multi-channel support is on. isBindedKey enables the search and edit-list items;
        /// isGUImenu picks the main-menu target and is passed to the edit section.
        /// </summary>
        public static void CreateContextMenu(
          UicMenuItemList list,
          GraphID graphID,
          bool isBindedKey,
          bool isGUImenu)
        {
            // Kept in a local so the search and graph-switch lambdas can call it when clicked.
            AppWindow mainapi = list.OwnerAppWindow;
            bool isVodMode = CurrentChannelStore.IsVodPlaybackMode;
            bool isCurrentGraph = CPC.Engines.Main.IsCurrentGraphID(graphID);
            Channel channel = CurrentChannelStore.UI_GetCurrent_Channel(graphID);
            // Customization may supply the whole menu; when GetChannelContextMenu returns true the
            // list is treated as complete and nothing below runs.
            if (CPC.Customization.Manager.Current.GetChannelContextMenu(list, channel))
                return;
            // Decides where the guide item goes: at the top when true, after the search item when
            // false. For a non-null channel, AddGuideIfNeed is called in exactly one of those
            // places.
            bool guideFirst = CPC.Customization.Manager.Current.GetDefault_BoolValue(BaseCustom.EBool.GuideIfFirstInContextMenu);
            GraphStatus currentGraphStatus = GraphStatus.g_CurrentStatus;
            // In the error state only recovery items are offered: the user-agent list for network
            // devices, substreams for multi-link channels, and the guide if it goes first. No
            // playback, audio, teletext or recording items are built.
            if (currentGraphStatus != null && currentGraphStatus.IsError)
            {
                if (channel != null)
                {
                    if (channel.m_ID.m_DevID.IsNetDevice)
                    {
                        MeldaTraVideoContextMenu.AddUserAgentValuesList(list, channel);
                        list.AddSeparatorMark();
                    }
                    if (CPC.Engines.MultiLink.IsMultiLink2(channel))
                        list.Add(new UicMenuItem(list.OwnerAppWindow, EMenuMode.ChannelSubStreams, (object)null));
                    if (guideFirst)
                        GenChannelContextMenu.AddGuideIfNeed(channel, list);
                }
            }
            else
            {
                if (channel != null && guideFirst)
                    GenChannelContextMenu.AddGuideIfNeed(channel, list);
                // For a graph that is not the current one, only record control and a Stop item are
                // offered. Stop looks the graph up again when clicked and closes it on the UI
                // thread; the null-conditional does nothing if the graph is gone by then.
                if (!isCurrentGraph)
                {
                    GenChannelContextMenu.AddStartStopRecord(list, graphID);
                    list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Stop"), (System.Action)(() => Sync.UIRunAsync((System.Action)(() =>
                   {
                       Graph graph = CPC.Engines.Main.GetGraph(graphID);
                       graph?.Close();
                   })))));
                }
                else
                {
                    // Current graph: build the full playback section, starting with substreams,
                    // video and audio.
                    if (CPC.Engines.MultiLink.IsMultiLink2(channel))
                        list.Add(new UicMenuItem(list.OwnerAppWindow, EMenuMode.ChannelSubStreams, (object)null));
                    list.AddSeparatorMark();
                    GenChannelContextMenu.AddVideoIfNeed(list, channel);
                    GenChannelContextMenu.AddAudioIfNeed(list, channel, false);
                    int maxCount;
                    // maxCount is an out value this call does not use. Subtitles appear only when
                    // the engine supports them and the current graph reports at least one track.
                    if (CPC.Engines.Main.Engine_IsSubtitlesPossible() && CPC.Engines.Main.CurrentGraph_GetSubtitles(out maxCount).Count > 0)
                        list.Add(new UicMenuItem(list.OwnerAppWindow, EMenuMode.ChannelSubtitles, (object)null));
                    // Teletext detection depends on the engine: under GStreamer it comes from the
                    // channel's MPEG teletext PID, otherwise from the current graph's media info.
                    if (CPC.Customization.CpcEnginesCustomManager.EngineCustomMode == EEngineCustomMode.GStreamer)
                    {
                        if (channel != null && channel.Mpeg != null && Channel.IsPidPresent(channel.Mpeg.GetTeletextPid()))
                            list.AddActionItem(EAction.Teletext);
                    }
                    else
                    {
                        MediaProperties mediaProperties = CPC.Engines.Main.CurrentGraph_GetMediaInfo();
                        if (mediaProperties != null && mediaProperties.m_IsTeletextPresent)
                            list.AddActionItem(EAction.Teletext);
                    }
                    // Timeshift is considered only outside VOD and with a channel;
                    // AddTimeShiftIfNeed applies its own further checks.
                    if (!isVodMode && channel != null)
                    {
                        list.AddSeparatorMark();
                        GenChannelContextMenu.AddTimeShiftIfNeed(list, false);
                    }
                    if (channel != null)
                        GenChannelContextMenu.AddStartStopRecord(list, graphID);
                    // Playback functions go into a scratch list so their count can be checked.
                    // CreateChannelContextPlaybackFunctions always adds Stop, so Count is at least
                    // 1. When Stop is the only item, or a radio layout is active, the items are
                    // inlined; otherwise one ChannelContext_Playback submenu entry stands for
                    // them.
                    UicMenuItemList playbackList = new UicMenuItemList(list.OwnerAppWindow);
                    GenChannelContextMenu.CreateChannelContextPlaybackFunctions(playbackList, false);
                    ERightSideMode rightSideMode = list.OwnerAppWindow.RightSideManager.RightSideMode;
                    if (playbackList.Count == 1 || rightSideMode == ERightSideMode.RadioOnRight || rightSideMode == ERightSideMode.RadioOnTop2)
                    {
                        list.AddRange((IEnumerable<UicMenuItem>)playbackList.ToArray());
                        list.AddSeparatorMark();
                    }
                    else
                        list.Add(new UicMenuItem(list.OwnerAppWindow, EMenuMode.ChannelContext_Playback, (object)null));
                }
            }
            // Search is offered only with a bound key and outside VOD playback.
            if (!isVodMode && isBindedKey)
                list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("EPG_Search"), (System.Action)(() => mainapi.IUIMainApi_DoSearch())));
            // Second guide position, used when the guide is not configured to go first.
            if (channel != null && !guideFirst)
                GenChannelContextMenu.AddGuideIfNeed(channel, list);
            // The channel's node in the current tree is needed by the edit, dislike and delete
            // items; it stays null when there is no channel or no current tree.
            Node node = (Node)null;
            if (channel != null)
            {
                ChannelTree currentTree = ChannelList._m.GetCurrentTree();
                if (currentTree != null)
                    node = currentTree.FindChannel(channel);
            }
            // Edit items are inlined in radio layouts and collapsed into a ChannelContext_Edit
            // submenu otherwise. When editing is not offered (VOD mode or the Edit flag hidden),
            // dislike and delete are still added if HybridTimeShift._m.IsFileOld is set.
            if (!isVodMode && !CPC.Customization.Manager.Current.IsHide(BaseCustom.EHideFlags.Edit))
            {
                ERightSideMode editRightSideMode = list.OwnerAppWindow.RightSideManager.RightSideMode;
                if (editRightSideMode == ERightSideMode.RadioOnRight || editRightSideMode == ERightSideMode.RadioOnTop2)
                {
                    GenChannelContextMenu.CreateChannelContextEditFunctions(list, isGUImenu, node, isBindedKey);
                    list.AddSeparatorMark();
                }
                else
                    list.AddSubMenu(EMenuMode.ChannelContext_Edit, EAction.None);
            }
            else if (HybridTimeShift._m.IsFileOld)
            {
                ChListMenuSubsDislike.AddDislikeItem(list, node);
                ChMenuDelete.AddDeleteItem(list, node);
            }
            // The main-menu link is shown only when the resize menu is not hidden and the window
            // header is not visible; the GUI menu points it at TVMenu instead of MainMenu.
            if (!CPC.Customization.Manager.Current.IsHide(BaseCustom.EHideFlags.ResizeMenu) && !list.OwnerAppWindow.AppWindowHeaderApi.IsVisible())
                list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Main menu"), isGUImenu ? EMenuMode.TVMenu : EMenuMode.MainMenu));
            // The graph switcher is skipped without multi-channel support, without a channel, or
            // for eTunerNetstrom channels. It is also skipped when there is at most one graph
            // description, because there would be nothing to switch to.
            if (!GlobalCPC.bSupportMultiChannel2 || channel == null || channel.m_TunerType == ETunerType.eTunerNetstrom)
                return;
            var graphDescriptionList = CPC.Engines.MultiChannel.GraphDescriptionListStorage._m.GetGraphDescriptions();
            if (graphDescriptionList.Count <= 1)
                return;
            list.AddSeparatorMark();
            using (List<GraphDescription>.Enumerator enumerator = graphDescriptionList.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    GraphDescription gr = enumerator.Current;
                    // Each item resolves its own graph again when clicked. Recording and
                    // record-preview graphs open the recording info dialog with that graph, which
                    // may be null; other graphs are selected if found. In every case the left side
                    // is then closed back to the main menu mode.
                    UicMenuItem uicMenuItem = new UicMenuItem(list.OwnerAppWindow, gr.m_Caption, (System.Action)(() =>
                    {
                        IBaseEngine engineByIdOrCurrent = CPC.Engines.Main.Engines.GetEngineByIDOrCurrent(gr.m_GraphID);
                        Graph graph = engineByIdOrCurrent != null ? engineByIdOrCurrent.Engine_GetGraphOrCurrent(gr.m_GraphID) : (Graph)null;
                        if (gr.m_Type == GraphDescription.EType.eRecordPreview || gr.m_Type == GraphDescription.EType.eRecording)
                        {
                            DlgPanelInitParams dlgPanelInitParams = new DlgPanelInitParams();
                            dlgPanelInitParams.ObjectParam = (object)graph;
                            list.OwnerAppWindow.RaisePopupDlgPanel(ELeftSideMode.RecordingInfoDlg, dlgPanelInitParams);
                        }
                        else if (graph != null)
                            graph.Select();
                        mainapi.IUIMainApi_SwitchMode(ELeftSideMode.None, ERightSideMode.NoChange, new DlgPanelInitParams(EMenuMode.MainMenu));
                    }));
                    // Marks recording and record-preview graphs with the record indicator, using
                    // the same two types that open the recording dialog.
                    uicMenuItem.IsRecordInd = gr.m_Type == GraphDescription.EType.eRecordPreview || gr.m_Type == GraphDescription.EType.eRecording;
                    list.Add(uicMenuItem);
                }
            }
        }

        /// <summary>
        /// Builds the audio items into a scratch list; an empty result adds nothing. Radio layouts
        /// always inline the items. Other layouts inline a single item and otherwise add one Audio
        /// submenu entry, so one item never costs an extra submenu level.
        /// </summary>
        public static void AddAudioIfNeed(UicMenuItemList list, Channel ch, bool isGuiMenu)
        {
            UicMenuItemList audioList = new UicMenuItemList(list.OwnerAppWindow);
            int current = 0;
            GenChannelContextMenu.CreateAudioFunctions(audioList, ref current, isGuiMenu);
            if (audioList.Count <= 0)
                return;
            switch (list.OwnerAppWindow.RightSideManager.RightSideMode)
            {
                case ERightSideMode.RadioOnRight:
                case ERightSideMode.RadioOnTop2:
                    list.AddRange((IEnumerable<UicMenuItem>)audioList);
                    break;
                default:
                    if (audioList.Count == 1)
                    {
                        list.AddRange((IEnumerable<UicMenuItem>)audioList);
                        break;
                    }
                    list.Add(new UicMenuItem(list.OwnerAppWindow, EMenuMode.Audio, (object)null));
                    break;
            }
        }

        /// <summary>
        /// The Video2 submenu entry is added only for television channels; a null channel adds
        /// nothing.
        /// </summary>
        public static void AddVideoIfNeed(UicMenuItemList list, Channel ch)
        {
            if (ch == null || ch.ChannelType != EChannelType.eTelevision)
                return;
            list.Add(new UicMenuItem(list.OwnerAppWindow, EMenuMode.Video2, (object)null));
        }

        /// <summary>
        /// Adds the Timeshift item only during playback and not on uicWinWMC. The menu flag must
        /// not be hidden, the video panel must be in Video2 mode, and hybrid timeshift must be
        /// enabled unless force is true.
        /// </summary>
        public static void AddTimeShiftIfNeed(UicMenuItemList list, bool force)
        {
            if (!CPC.Engines.Main.IsAnyPlayback() || GlobalCPC.CpcPlatform == Platform.uicWinWMC)
                return;
            AppWindow mainapi = list.OwnerAppWindow;
            if ((mainapi == null || list == null || CPC.Customization.Manager.Current.IsHide(BaseCustom.EHideFlags.Menu_Timeshift))
                || mainapi.IUIMainApi_VideoPanel_GetMode() != ERightSideMode.Video2
                || !force && !HybridTimeShift._m.Enabled)
                return;
            // When clicked, shows the OSD timeshift bar and closes the left side without
            // animation; if the window has no OSD, the click does nothing.
            UicMenuItem uicMenuItem = new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Timeshift"), (System.Action)(() =>
           {
               if (list.OwnerAppWindow.OSD != null)
               {
                   list.OwnerAppWindow.OSD.ShowTimeshift(true);
                   mainapi.IUIMainApi_SwitchMode(ELeftSideMode.None, ERightSideMode.NoChange, new DlgPanelInitParams(AnimationManager.EEffect.NoAnimation));
               }
           }));
            list.Add(uicMenuItem);
        }

        /// <summary>
        /// Fills list with the stream list, a Mute toggle and the equalizer items for the current
        /// channel. current is passed by reference to CreateAudioStreamsList. Nothing is added when
        /// there is no current channel.
        /// </summary>
        public static void CreateAudioFunctions(
          UicMenuItemList list,
          ref int current,
          bool isGuiMenu)
        {
            Channel uiGetCurrentChannel = CurrentChannelStore.UI_GetCurrent_Channel();
            if (uiGetCurrentChannel == null)
                return;
            int maxCount;
            List<StreamItem> audioStreams = CPC.Engines.Main.CurrentGraph_GetAudioStreams(out maxCount);
            bool streamsAdded = false;
            // By operator precedence, the stream list is built when there are at least two streams
            // and switching is possible, or always for the GUI menu. For example, one stream in a
            // non-GUI menu gives 1 > 1 false, so there is no stream list and no separator.
            if (audioStreams.Count > 1 && CPC.Engines.Main.Engine_IsAudioSwitchPossible() || isGuiMenu)
            {
                PlaybackMenusSubsFunctions.CreateAudioStreamsList(list, ref current, audioStreams, maxCount);
                streamsAdded = true;
            }
            if (streamsAdded)
                list.AddSeparatorMark();
            // Mute is offered only when a remote control is present; its check mark mirrors
            // Audio._m.bMute at build time.
            if (InputTypeManager.bRcPressent)
            {
                UicMenuItem actionItem = list.AddActionItem(EAction.Mute);
                actionItem.IsCheckable = true;
                actionItem.Checked = Audio._m.bMute;
            }
            bool eq_panel_show;
            // Without an equalizer the method stops after Mute, so neither the AGC toggle nor the
            // equalizer entry is added.
            IEqualizerImplementation equalizer = CPC.Engines.Main.GetEqualizer(true, out eq_panel_show);
            if (equalizer == null)
                return;
            if (equalizer.IsAgcPossible())
                GenChannelContextMenu.AddAgc(equalizer, list, isGuiMenu);
            GenChannelContextMenu.AddEqPanel2(equalizer, list);
        }

        /// <summary>
        /// Adds a toggle for the currently selected favorites bit and a MultiFavoritesList submenu
        /// entry; it needs a channel node with a channel. The toggle's check mark is set when
        /// Favorites is nonzero, meaning the channel belongs to any favorites group.
        /// </summary>
        public static void AddFavoritesMenu(
          UicMenuItemList list,
          Node node,
          bool GuiMenu)
        {
            if (node == null || node.Type != Node.EType.eChannel)
                return;
            Channel channel = node.Channel;
            if (channel == null)
                return;
            UicMenuItem uicMenuItem1 = new UicMenuItem(list.OwnerAppWindow, PredefindedTreeCaptions._m.GetFavoritesCaption(ChListOptions._m.m_CurrentFavoriteBitIndex), (UicMenuItem.EventHandler)((wmd, index, param) =>
           {
               // Flips the current favorites bit for the captured node. Outside the GUI menu it
               // then goes back, to the channel list when that list is in the menu history, else
               // one step.
               FavoriteStateSwitch.SwitchFavoriteState(false, ChListOptions._m.m_CurrentFavoriteBitIndex, node);
               if (!GuiMenu)
                   list.OwnerAppWindow.IUIMainApi_Back(list.OwnerAppWindow.MenuHistory.IsChannelListInStack() ? EBackType.Channels : EBackType.Simple, ELeftSideDialogButton.Unknow, false);
           }), (object)0);
            uicMenuItem1.Checked = channel.Favorites != 0U;
            uicMenuItem1.IsCheckable = true;
            list.Add(uicMenuItem1);
            UicMenuItem uicMenuItem2 = new UicMenuItem(list.OwnerAppWindow, EMenuMode.MultiFavoritesList, (object)null);
            list.Add(uicMenuItem2);
        }

        /// <summary>
        /// Builds the edit section. Favorites, adult flag and Properties need a channel node with a
        /// channel. Dislike and delete need a channel node. Undelete, the channel-list link and the
        /// resize item do not depend on node, so a null node still yields a non-empty section.
        /// </summary>
        public static void CreateChannelContextEditFunctions(
          UicMenuItemList list,
          bool guimenu,
          Node node,
          bool isBindedKey)
        {
            Channel ch = node != null && node.Type == Node.EType.eChannel ? node.Channel : (Channel)null;
            if (ch != null)
            {
                GenChannelContextMenu.AddFavoritesMenu(list, node, guimenu);
                // The adult-channel toggle is not offered for eTunerNetstrom channels; its check
                // mark reflects the eIsAdult flag.
                if (ch.m_TunerType != ETunerType.eTunerNetstrom)
                {
                    UicMenuItem procItem = list.AddProcItem(Loc.g.GetString("Adult channel"), (System.Action)(() => ChMenuAdult.OnAdultChannelClick(list.OwnerAppWindow, node)));
                    procItem.SetChecked(ch.IsFlag(EChFlags.eIsAdult));
                }
                // Properties appears only when neither the delete/properties flag nor the
                // URLs-in-report flag is hidden.
                if (!CPC.Customization.Manager.Current.IsHide(BaseCustom.EHideFlags.Menu_DeleteOrProperites) && !CPC.Customization.Manager.Current.IsHide(BaseCustom.EHideFlags.UrlsInReport))
                    list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Properties"), (System.Action)(() =>
                    {
                        DlgPanelInitParams dlgPanelInitParams = new DlgPanelInitParams();
                        // When clicked, the dialog gets the channel list's current node. If that
                        // node is not a channel, or its ID differs from ch (CompareIDes not 0), ch
                        // is also passed as ObjectParam.
                        Node currentNode = list.OwnerAppWindow.ChannelListState.CurrentNode;
                        dlgPanelInitParams.Node = currentNode;
                        if (currentNode == null || currentNode.Type != Node.EType.eChannel || currentNode.Channel.m_ID.CompareIDes(ch.m_ID) != 0)
                            dlgPanelInitParams.ObjectParam = (object)ch;
                        dlgPanelInitParams.BoolParam = false;
                        list.OwnerAppWindow.RaisePopupDlgPanel(ELeftSideMode.ChannelProperties, dlgPanelInitParams);
                        MenuPanelFunctions.ShowEpgOrTvChannelList(list.OwnerAppWindow);
                    })));
            }
            if (isBindedKey)
                ChListMenuSubsFunctions.AddEditListItem(list);
            if (node != null && node.Type == Node.EType.eChannel)
            {
                ChListMenuSubsDislike.AddDislikeItem(list, node);
                ChMenuDelete.AddDeleteItem(list, node);
            }
            GenChannelContextMenu.AddUndeleteItemIfNeed(list);
            list.AddSeparatorMark();
            // The channel-list link is left out in both radio layouts and in EPG_List mode.
            switch (list.OwnerAppWindow.RightSideManager.RightSideMode)
            {
                case ERightSideMode.RadioOnTop2:
                case ERightSideMode.RadioOnRight:
                case ERightSideMode.EPG_List:
                    break;
                default:
                    list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Action_ChannelList"), EMenuMode.ChannelListContext));
                    break;
            }
            // The resize item is added only outside the GUI menu.
            if (guimenu)
                return;
            PagesRootMenu.CreateResizeMenuItem2(list, false);
        }

        /// <summary>
        /// Builds the playback items. Stop is always added, while pause, codecs, playback way, the
        /// casting toggle, plugins and the sleep timer each depend on their own conditions.
        /// </summary>
        public static void CreateChannelContextPlaybackFunctions(UicMenuItemList list, bool isGui)
        {
            // Pause appears only in the GUI menu when hybrid timeshift allows pausing; its check
            // mark shows the last paused state.
            if (isGui && HybridTimeShift._m.IsPausePossible)
            {
                UicMenuItem uicMenuItem = new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Action_Pause"), (System.Action)(() => ActionsManager._m.Execute(EAction.TogglePause)));
                uicMenuItem.IsCheckable = true;
                uicMenuItem.Checked = HybridTimeShift._m.IsLastPausedState;
                list.Add(uicMenuItem);
            }
            // The Stop action itself is queued asynchronously, while the menu-history notice and
            // the switch to the EPG or channel list run at once in the click.
            list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Stop"), (System.Action)(() =>
           {
               Sync.UIRunAsync((System.Action)(() => ActionsManager._m.Execute(EAction.Stop)));
               list.OwnerAppWindow.MenuHistory.OnManualChannelStop();
               MenuPanelFunctions.ShowEpgOrTvChannelList(list.OwnerAppWindow);
           })));
            // Codec and playback-way items need an active playback; the playback way also needs
            // current playback parameters.
            if (CPC.Engines.Main.IsAnyPlayback())
            {
                GenChannelContextMenu.AddinGraphCodecsIfPossible(list);
                SetChannelParams currentPlaybackChannelParams = CurrentChannelStore.CurrentPlaybackChannelParams;
                if (currentPlaybackChannelParams != null)
                    GenChannelContextMenu.AddPlayBackMode(currentPlaybackChannelParams, list);
            }
            if (Chromecast.IsPossible())
            {
                // When clicked, flips the enabled state and, if there are current playback
                // parameters, passes them to SetCurrentChannel again; the EPG or channel list is
                // then shown.
                UicMenuItem uicMenuItem = new UicMenuItem(list.OwnerAppWindow, "Chromecast", (System.Action)(() =>
               {
                   Chromecast.SetEnabled(!Chromecast.IsEnabled());
                   SetChannelParams currentPlaybackChannelParams = CurrentChannelStore.CurrentPlaybackChannelParams;
                   if (currentPlaybackChannelParams != null)
                       CPC.Engines.Main.SetCurrentChannel(currentPlaybackChannelParams);
                   MenuPanelFunctions.ShowEpgOrTvChannelList(list.OwnerAppWindow);
               }));
                uicMenuItem.Checked = Chromecast.IsEnabled();
                uicMenuItem.IsCheckable = true;
                list.Add(uicMenuItem);
            }
            // Plugins are offered only on uicWin and uicWinArm: a single plugin item is added
            // directly, several go into a Plugins sublist, and none add nothing.
            if (GlobalCPC.CpcPlatform == Platform.uicWinArm || GlobalCPC.CpcPlatform == Platform.uicWin)
            {
                if (PluginsMenu.IsPressent())
                {
                    UicMenuItemList plugins = PluginsMenu.Create(list.OwnerAppWindow);
                    if (plugins.Count > 0)
                    {
                        if (plugins.Count == 1)
                            list.Add(plugins[0]);
                        else
                            list.AddSubList(Loc.g.GetString("Plugins"), plugins);
                    }
                }
            }
            // The sleep timer toggle needs a non-GUI menu, sleep support and a delay above zero.
            // It flips a per-instance flag and then closes the left side.
            if (isGui || !GlobalUI.bPossibleSleep || Options.SleepTimerDelay <= 0)
                return;
            UicMenuItem uicMenuItem1 = new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Sleeptimer"), (System.Action)(() =>
           {
               SleepTimerManager.bEnabledForInctanseOfApp = !SleepTimerManager.bEnabledForInctanseOfApp;
               list.OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.None, ERightSideMode.NoChange, new DlgPanelInitParams());
           }));
            uicMenuItem1.Checked = SleepTimerManager.bEnabledForInctanseOfApp;
            uicMenuItem1.IsCheckable = true;
            list.Add(uicMenuItem1);
        }

        /// <summary>
        /// AGC toggle: the check mark is read at build time, while a click reads the current state
        /// again and inverts it. Outside the GUI menu the EPG or channel list is shown afterwards.
        /// </summary>
        private static UicMenuItem AddAgc(
          IEqualizerImplementation eqAPI,
          UicMenuItemList list,
          bool isGuiMenu)
        {
            UicMenuItem uicMenuItem = new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Automatic gain control"), (UicMenuItem.EventHandler)((wnd, index, param) =>
           {
               eqAPI.AgcEnable(!eqAPI.AgcIsEnabled());
               if (isGuiMenu)
                   return;
               MenuPanelFunctions.ShowEpgOrTvChannelList(list.OwnerAppWindow);
           }), (object)null);
            uicMenuItem.IsCheckable = true;
            uicMenuItem.Checked = eqAPI.AgcIsEnabled();
            list.Add(uicMenuItem);
            return uicMenuItem;
        }

        /// <summary>
        /// In Video2 mode the equalizer entry can be hidden by customization. A click sends the
        /// Equalizer command, then shows the EPG or channel list in radio layouts or closes the
        /// left side in Video2; other modes do nothing more.
        /// </summary>
        private static void AddEqPanel2(IEqualizerImplementation eqAPI, UicMenuItemList list)
        {
            AppWindow mainapi = list.OwnerAppWindow;
            if (mainapi.IUIMainApi_VideoPanel_GetMode() == ERightSideMode.Video2 && CPC.Customization.Manager.Current.IsHide(BaseCustom.EHideFlags.Menu_EqualizarInTVMode))
                return;
            UicMenuItem uicMenuItem = new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Eq_Caption"), (System.Action)(() =>
           {
               mainapi.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.Equalizer);
               switch (mainapi.IUIMainApi_VideoPanel_GetMode())
               {
                   case ERightSideMode.RadioOnRight:
                   case ERightSideMode.RadioOnTop2:
                       MenuPanelFunctions.ShowEpgOrTvChannelList(list.OwnerAppWindow);
                       break;
                   case ERightSideMode.Video2:
                       mainapi.IUIMainApi_SwitchMode(ELeftSideMode.None, ERightSideMode.NoChange, new DlgPanelInitParams(AnimationManager.EEffect.NoAnimation));
                       break;
               }
           }));
            list.Add(uicMenuItem);
        }

        /// <summary>
        /// Chooses record items from the result of Record.IsPossibleRecord. During an ongoing
        /// recording only StopRecord is added. Otherwise the eRecord bit adds StartRecord, with
        /// SwitchRecord's hotkey, but only when that action exists, and the eDownload bit adds
        /// DownloadVOD. For example, eRecord | eDownload adds both items.
        /// </summary>
        public static void AddStartStopRecord(UicMenuItemList list, GraphID graphID)
        {
            RecordPossibility info = (RecordPossibility)null;
            Record.EPossible ePossible = Record.IsPossibleRecord(graphID, ref info);
            if (info != null && info.m_bIsRecodingNow)
            {
                list.AddActionItem(EAction.StopRecord, graphID);
            }
            else
            {
                if ((ePossible & Record.EPossible.eRecord) == Record.EPossible.eRecord)
                {
                    BaseAction baseAction = ActionsManager._m.FintByID(EAction.SwitchRecord);
                    if (baseAction != null)
                        list.AddActionItem(EAction.StartRecord, graphID).Hotkey = baseAction.GuiHotKey;
                }
                if ((ePossible & Record.EPossible.eDownload) != Record.EPossible.eDownload)
                    return;
                list.AddActionItem(EAction.DownloadVOD, graphID);
            }
        }

        /// <summary>
        /// Returns true only when the WinGraphCodecList submenu entry was added, which needs Video2
        /// mode and Windows codecs mode.
        /// </summary>
        public static bool AddinGraphCodecsIfPossible(UicMenuItemList list)
        {
            if (list.OwnerAppWindow.IUIMainApi_VideoPanel_GetMode() != ERightSideMode.Video2)
                return false;
            if (!GlobalCPC.IsWinCodecsMode)
                return false;
            list.AddSubMenu(EMenuMode.WinGraphCodecList, EAction.None, (ListPopup.IPopupMenuContext)null);
            return true;
        }

        /// <summary>
        /// Adds one item per graph codec: the dictionary value is the caption and the key is passed
        /// to the native dialog. A null or empty dictionary adds nothing.
        /// </summary>
        public static void CreateChannelContextWinGraphCodecs(UicMenuItemList list)
        {
            Dictionary<string, string> winCodecsGetGraphCodecs = MeldaTra.WinCodecs_GetGraphCodecs();
            if (winCodecsGetGraphCodecs == null || winCodecsGetGraphCodecs.Count == 0)
                return;
            foreach (KeyValuePair<string, string> graph in winCodecsGetGraphCodecs)
            {
                string caption = graph.Value;
                UicMenuItem uicMenuItem = new UicMenuItem(list.OwnerAppWindow, caption, (UicMenuItem.EventHandler)((wnd, index, tag) =>
               {
                   // On uicWin these three captions only play the error sound instead of opening a
                   // dialog. A false result from the dialog call also plays it. Each closure
                   // captures its own graph and caption, because foreach variables are per
                   // iteration in current C#.
                   if (GlobalCPC.CpcPlatform == Platform.uicWin && (caption == "Prog Audio renderer" || caption == "Prog Demultiplexor" || caption == "Prog ITV Demultiplexor"))
                   {
                       UiSounds.PlayError();
                   }
                   else
                       Sync.UIRunAsync((System.Action)(() =>
                      {
                          if (!MeldaTra.WinCodecs_ShowNativeCondecDialog(caption, graph.Key))
                              UiSounds.PlayError();
                      }));
               }), (object)caption);
                list.Add(uicMenuItem);
            }
        }

        /// <summary>
        /// By operator precedence this returns when the engine platform API is not possible, or
        /// when not on uicWinWMC and the panel is not in Video2 mode. So uicWinWMC skips only the
        /// Video2 requirement. Windows codecs mode without LibVLC also returns.
        /// </summary>
        public static void AddPlayBackMode(SetChannelParams prms, UicMenuItemList list)
        {
            if (GlobalCPC.CpcPlatform != Platform.uicWinWMC && list.OwnerAppWindow.IUIMainApi_VideoPanel_GetMode() != ERightSideMode.Video2 || !EnginePlatformApiCPCImp.IsPossible)
                return;
            if (GlobalCPC.IsWinCodecsMode && !GlobalCPC.IsLibVlcPossible)
                return;
            EPlayerWay currentPlaybackMode = CPC.Engines.PlaybackEnginesManager.GetCurrentPlaybackMode();
            // Video type info is used only while the prog engine runs. Without it the codec class
            // is eAuto and the stream is treated as TS when collecting modes.
            GraphPlaybackInfo info = CPC.Engines.Main.IsProgEngineWorking ? GraphPlaybackInfo.LastValue : (GraphPlaybackInfo)null;
            EChannelCodecClass typeByVideoType = info == null ? EChannelCodecClass.eAuto : PlaybackWays.GetCodecTypeByVideoType(info.VideoType);
            List<ChannelContextPlaybackWayCombobox.ChannelTagItem> channelTagItemList = new List<ChannelContextPlaybackWayCombobox.ChannelTagItem>();
            ChannelContextPlaybackWayCombobox.CollectPossibleModesForChannel(channelTagItemList, info == null || info.bIsTS, prms.Channel, typeByVideoType);
            UicMenuItemList modesList = new UicMenuItemList(list.OwnerAppWindow);
            foreach (ChannelContextPlaybackWayCombobox.ChannelTagItem tag in channelTagItemList)
            {
                UicMenuItem uicMenuItem = new UicMenuItem(list.OwnerAppWindow, tag.Caption, (System.Action)(() =>
               {
                   // For the MeldaTra way, the chosen caption is stored as the codec name for this
                   // codec class. It is saved and applied only when it differs from the current
                   // name, and then the channel is restarted with the new tag.
                   if (tag.Tag == EPlayerWay.MeldaTra)
                   {
                       CPC.Engines.Settings.PlaybackWay way = PlaybackWays._m.Find(typeByVideoType);
                       if (way != null && way.CodecName != tag.Caption)
                       {
                           way.CodecName = tag.Caption;
                           way.Save(EnginesSettings.OsIni);
                           CPC.Engines.Main.Engines.Current?.Engine_ApplySettings();
                       }
                   }
                   PlaybackEnginesManager.SetPlaybackTagOfChannelAndSetChannel(prms, tag.Tag, true, true);
                   list.OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.None, ERightSideMode.NoChange, new DlgPanelInitParams());
               }));
                // Marks the way currently set for this channel, as reported by the tag itself.
                if (tag.IsCurrent(prms.Channel))
                    uicMenuItem.SetChecked(true);
                modesList.Add(uicMenuItem);
            }
            // The sublist caption is "API: " plus the current mode's caption, or the generic
            // playback-way text when the current mode is Unknow.
            string str = currentPlaybackMode == EPlayerWay.Unknow ? Loc.g.GetString("Playback way") : "API: " + PlaybackModesConsts.GetPlaybackModeCaption(currentPlaybackMode, typeByVideoType, false);
            list.AddSubList(str, modesList);
        }

        /// <summary>
        /// Adds the guide item for non-eTunerNetstrom channels that have EPG events or an archive
        /// time above zero. ch must be non-null, since m_TunerType is read before any check.
        /// </summary>
        public static void AddGuideIfNeed(Channel ch, UicMenuItemList list)
        {
            bool flag = false;
            if (ch.m_TunerType != ETunerType.eTunerNetstrom)
            {
                EpgChannel epgChannel = EpgInstance.MainStorage.FindGlobal(ch.m_ID);
                if (epgChannel != null && epgChannel.GetEventsOrArchiveTimeline().Events.Count > 0)
                    flag = true;
                else if (ch.ArchiveRecordTime > TimeSpan.Zero)
                    flag = true;
            }
            if (!flag)
                return;
            UicMenuItem uicMenuItem = new UicMenuItem(list.OwnerAppWindow, CPC.Customization.Manager.Current.GetStringValue(BaseCustom.EString.GuideMenu), (System.Action)(() => SwitchToGuide.ShowGuide(false)));
            list.Add(uicMenuItem);
        }

        /// <summary>
        /// Falls back to the channel list's current node when node is null. Nothing is added unless
        /// the node is a channel; otherwise ChannelContextMenu, created with !guimenu, supplies the
        /// items.
        /// </summary>
        internal static void CreateChannelLongPressMenu(
          UicMenuItemList list,
          Node node,
          bool guimenu)
        {
            if (node == null)
                node = list.OwnerAppWindow.ChannelListState.CurrentNode;
            if (node == null || node.Type != Node.EType.eChannel)
                return;
            list.AddList(new ChannelContextMenu(!guimenu).Create(list.OwnerAppWindow, node));
        }

        /// <summary>
        /// Undelete is offered only outside EPG mode and when at least one node is waiting to be
        /// undeleted; a click opens the undelete channel list.
        /// </summary>
        private static void AddUndeleteItemIfNeed(UicMenuItemList list)
        {
            if (list.OwnerAppWindow.ChannelListState.bEpgMode)
                return;
            List<Node> listForUndelete = InfoFunctions.GetListForUndelete();
            if (listForUndelete == null || listForUndelete.Count <= 0)
                return;
            list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Undelete"), (System.Action)(() => list.OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.ChannelList_Undelete, ERightSideMode.NoChange, new DlgPanelInitParams()))));
        }

        /// <summary>
        /// Adds nine toggles, one per favorites bit 0 to 8, followed by a Rename sublist. For
        /// example, Favorites = 5 (binary 101) checks groups 0 and 2. Each item carries the node as
        /// its parameter for OnMultiFavoriteClick.
        /// </summary>
        public static void CreateMultiFavoritesList(UicMenuItemList list, Node node)
        {
            if (node == null || node.Type != Node.EType.eChannel)
                return;
            for (int index = 0; index < 9; ++index)
            {
                UicMenuItem uicMenuItem = new UicMenuItem(list.OwnerAppWindow, PredefindedTreeCaptions._m.GetFavoritesCaption(index), new UicMenuItem.EventHandler(GenChannelContextMenu.OnMultiFavoriteClick), (object)node);
                uicMenuItem.IsCheckable = true;
                uicMenuItem.Checked = ((long)node.Channel.Favorites & (long)(1 << index)) != 0L;
                list.Add(uicMenuItem);
            }
            list.AddSeparatorMark();
            UicMenuItemList renameList = new UicMenuItemList(list.OwnerAppWindow);
            ChMenuFavorites.AddRenameFavoritesList(renameList, true);
            list.Add(new UicMenuItem(Loc.g.GetString("Rename"), renameList));
        }

        /// <summary>
        /// Uses the index delivered to the handler as the favorites bit: it toggles that bit for
        /// the node and makes it the current favorites bit. The option is saved before the TV
        /// channel list is shown.
        /// </summary>
        private static void OnMultiFavoriteClick(AppWindow wnd, int index, object param)
        {
            FavoriteStateSwitch.SwitchFavoriteState(false, index, (Node)param);
            ChListOptions._m.m_CurrentFavoriteBitIndex = index;
            ChListOptions._m.Save();
            MenuPanelFunctions.ShowTvChannelList(wnd);
        }
    }
}
