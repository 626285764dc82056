/*
 * Builds the items of the channel context menus for a playing or selected channel, adding them to
 * a UicMenuItemList supplied by the caller. CreateContextMenu is the main entry point. It branches
 * on the shared graph error status, on whether the graph ID is the current one and on VOD mode,
 * then hands off to helpers for guide, video, audio, timeshift, recording, playback and edit
 * items. Several helpers build into a temporary list first, then either add its items inline or
 * replace them with one submenu entry, depending on the item count and the owning window's
 * right-side mode. Item actions are lambdas that run on click and use the channel, node or graph
 * ID captured when the menu was built.
 */
using ChList;
using BaseEngine;
using CPC.Engines;
using CPC.Customization;
using BaseTypes;
using CPC;
using System;
using System.Collections.Generic;
using System.Linq;
using UIC;
using UIC.Actions;
using UIC.Actions.Items;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.LeftSide;
using UIC.MenuModels.ChListMenuSubs;
using UIC.MenuModels.PopupContextMenus;
using UIC.MenuModels.TopMenus;
using UIC.Managers;
using UIC.RightSide;
using UIC.UIElementModels.ComboBox;
using UIC.MenuModels.PlaybackMenusSubs;
using static CPC.PlatformDepended;

namespace UIC.MenuModels.PageMenus
{
    public class GenChannelContextMenu
    {
        /// <summary>
        /// Maps a channel list node to the menu mode to open. A null node, or a node type other
        /// than channel, folder or list, gives EMenuMode.None.
        /// </summary>
        public static LeftSide.EMenuMode SelectMenuForNode(ChList.Node node)
        {
            if (node != null)
            {
                switch (node.Type)
                {
                    case ChList.Node.EType.Ch:
                        // The long-press menu can be switched off by customization; the method
                        // then returns None, so no menu opens for a channel node.
                        return CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.LongPressOnChannel) ? LeftSide.EMenuMode.None : LeftSide.EMenuMode.ChannelLongPressMenu;
                    case ChList.Node.EType.Folder:
                        return LeftSide.EMenuMode.ChannelFolderContext;
                    case ChList.Node.EType.List:
                        return LeftSide.EMenuMode.ChannelListContext;
                }
            }

            return LeftSide.EMenuMode.None;
        }

        /// <summary>
        /// Fills the context menu for the graph identified by graphID. isBindedKey controls the EPG
        /// search item and is passed on to the edit functions. isGUImenu decides whether the "Main
        /// menu" item opens the GUI menu or the main menu.
        /// </summary>
        public static void CreateContextMenu(UicMenuItemList list, BaseEngine.GraphID graphID, bool isBindedKey, bool isGUImenu)
        {
            AppWindow mainapi = list.OwnerAppWindow;
            bool bIsVodPlayback = CPC.Engines.CurrentChannelStore.IsVodPlaybackMode;
            bool bIsCurrent = Main.IsCurrentGraphID(graphID);
            var ch = CurrentChannelStore.UI_GetCurrent_Channel(graphID);
            // When the customization manager returns true it has filled the list itself, and none
            // of the items below are added.
            if (CPC.Customization.Manager.Current.GetChannelContextMenu(list, ch))
                return;
            // When this flag is set, the guide item is added near the top, in the error or normal
            // branch. Otherwise it is added after the optional EPG search item further down.
            bool bGuideFirst = CPC.Customization.Manager.Current.GetDefault_BoolValue(CPC.Customization.BaseCustom.EBool.GuideIfFirstInContextMenu);

            var gs = CPC.Engines.GraphStatus.g_CurrentStatus;
            // The error state is read from GraphStatus.g_CurrentStatus, not from graphID. A null
            // status counts as no error.
            bool bIsError = gs != null && gs.IsError;

            // In the error state only a few items are offered: the user-agent list for network
            // devices, the substream submenu and, if it comes first, the guide.
            if (bIsError)
            {
                if (ch != null)
                {
                    if (ch.m_ID.m_DevID.IsNetDevice)
                    {
                        ProgDvbVideoContextMenu.AddUserAgentValuesList(list, ch);
                        list.AddSeparatorMark();
                    }

                    if (MultiLink.IsMultiLink2(ch))
                        list.Add(new UicMenuItem(list.OwnerAppWindow, LeftSide.EMenuMode.ChannelSubStreams, null));

                    if (bGuideFirst)
                        AddGuideIfNeed(ch, list);
                }
            }
            else
            {
                if (ch != null && bGuideFirst)
                {
                    AddGuideIfNeed(ch, list);
                }

                // For a graph that is not the current one, only the record items and a Stop item
                // are offered.
                if (!bIsCurrent)
                {
                    AddStartStopRecord(list, graphID);

                    list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Stop"), () =>
                    {
                        Sync.UIRunAsync(() =>
                        {
                            // The graph is looked up again when Stop is clicked. If it no longer
                            // exists by then, nothing is closed.
                            var g = Main.GetGraph(graphID);
                            if (g != null)
                            {
                                g.Close();
                            }
                        });
                    }));
                }
                else
                {
                    // The current graph gets the full set: substreams, video, audio, subtitles,
                    // teletext, timeshift, record and playback items.
                    if (MultiLink.IsMultiLink2(ch))
                        list.Add(new UicMenuItem(list.OwnerAppWindow, LeftSide.EMenuMode.ChannelSubStreams, null));

                    list.AddSeparatorMark();

                    AddVideoIfNeed(list, ch);

                    AddAudioIfNeed(list, ch, false);

                    // The subtitles submenu is added only when the engine supports subtitles and
                    // at least one subtitle track is reported. The current track index is not used
                    // here.
                    if (Main.Engine_IsSubtitlesPossible())
                    {
                        int current;
                        var l = Main.CurrentGraph_GetSubtitles(out current);
                        if (l.Count > 0)
                            list.Add(new UicMenuItem(list.OwnerAppWindow, LeftSide.EMenuMode.ChannelSubtitles, null));
                    }

                    // Teletext is detected in two ways. In the Telvolor custom mode the channel's
                    // MPEG teletext PID is checked; otherwise the media info flag of the current
                    // graph is used.
                    if (CpcEnginesCustomManager.EngineCustomMode == EEngineCustomMode.Telvolor)
                    {
                        if (ch != null && ch.Mpeg != null && BaseTypes.Channel.IsPidPresent(ch.Mpeg.GetTeletextPid()))
                            list.AddActionItem(EAction.Teletext);

                    }
                    else
                    {
                        var iinfo = Main.CurrentGraph_GetMediaInfo();
                        if (iinfo != null && iinfo.m_IsTeletextPresent)
                            list.AddActionItem(EAction.Teletext);

                    }

                    if (!bIsVodPlayback)
                    {
                        if (ch != null)
                        {
                            list.AddSeparatorMark();

                            AddTimeShiftIfNeed(list, false);
                        }
                    }

                    if (ch != null)
                    {
                        AddStartStopRecord(list, graphID);
                    }

                    // The playback items are built into a separate list first, so they can be
                    // added inline or folded into a submenu.
                    var listPlb = new UicMenuItemList(list.OwnerAppWindow);

                    CreateChannelContextPlaybackFunctions(listPlb, false);

                    var rmode = list.OwnerAppWindow.RightSideManager.RightSideMode;
                    // By De Morgan this is: exactly one item, or the RadioOnRight mode, or the
                    // RadioOnTop2 mode. Example: three items with the mode at Video2 gives a
                    // ChannelContext_Playback submenu; the same three items with the mode at
                    // RadioOnRight are added inline.
                    if (!(listPlb.Count != 1 &&
                        rmode != ERightSideMode.RadioOnRight) ||
                        rmode == ERightSideMode.RadioOnTop2
                        )
                    {
                        // The trailing separator is added only on the inline path; the submenu
                        // entry gets none.
                        list.AddRange(listPlb.ToArray());
                        list.AddSeparatorMark();
                    }
                    else
                    {
                        UicMenuItem ml = new UicMenuItem(list.OwnerAppWindow, LeftSide.EMenuMode.ChannelContext_Playback, null);
                        list.Add(ml);
                    }
                }
            }

            // EPG search is offered only outside VOD playback and only when the menu was opened
            // with a bound key.
            if (!bIsVodPlayback && isBindedKey)
            {
                UicMenuItem m = new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("EPG_Search"), () =>
                {
                    mainapi.IUIMainApi_DoSearch();
                });

                list.Add(m);
            }

            if (ch != null && !bGuideFirst)
            {
                AddGuideIfNeed(ch, list);
            }


            // The node stays null if there is no channel, no current tree, or the channel is not
            // in that tree. The edit functions then add only the items that need no channel node.
            Node node = null;

            if (ch != null)
            {
                var tree = ChList.ChannelList._m.GetCurrentTree();
                if (tree != null)
                    node = tree.FindChannel(ch);
            }

            // In the radio layouts the edit items are added inline; in other layouts they are
            // placed behind the ChannelContext_Edit submenu. When editing is hidden or VOD is
            // playing, only dislike and delete can appear, and only while HybridTimeShift reports
            // IsFileOld.
            if (!bIsVodPlayback && !CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.Edit))
            {
                var mode = list.OwnerAppWindow.RightSideManager.RightSideMode;
                if (mode == ERightSideMode.RadioOnRight || mode == ERightSideMode.RadioOnTop2)
                {
                    CreateChannelContextEditFunctions(list, isGUImenu, node, isBindedKey);
                    list.AddSeparatorMark();
                }
                else
                    list.AddSubMenu(LeftSide.EMenuMode.ChannelContext_Edit, EAction.None, null);
            }
            else
            {
                if (HybridTimeShift._m.IsFileOld)
                {
                    ChListMenuSubsDislike.AddDislikeItem(list, node);
                    ChMenuDelete.AddDeleteItem(list, node);
                }
            }


            // The "Main menu" item is added only when it is not hidden and the window header is
            // not visible.
            if (!CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.ResizeMenu) && !list.OwnerAppWindow.AppWindowHeaderApi.IsVisible())
                list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Main menu"), isGUImenu ? LeftSide.EMenuMode.GUIMenu : LeftSide.EMenuMode.MainMenu));


            // The list of graphs is shown only when multi-channel support is on, the channel is
            // not OnlineTV and more than one graph description exists.
            if (GlobalCPC.bSupportMultiChannel2 && ch != null && ch.m_TunerType != BaseTypes.ETunerTypes.OnlineTV)
            {
                var gr = CPC.Engines.MultiChannel.GraphDescriptionListStorage._m.GetGraphDescriptions();
                if (gr.Count > 1)
                {
                    list.AddSeparatorMark();

                    foreach (var d in gr)
                    {
                        var mi = new UicMenuItem(list.OwnerAppWindow, d.m_Caption, () =>
                                {
                                    // If no engine is found, g stays null. A recording item then
                                    // opens the dialog with a null ObjectParam, and any other item
                                    // selects nothing.
                                    var api = CPC.Engines.Main.Engines.GetEngineByIDOrCurrent(d.m_GraphID);
                                    var g = api != null ? api.Engine_GetGraphOrCurrent(d.m_GraphID) : null;
                                    if (d.m_Type == GraphDescription.EType.RecPlayback ||
                                    d.m_Type == GraphDescription.EType.Rec)
                                    {
                                        var sp = new DlgPanelInitParams();
                                        sp.ObjectParam = g;
                                        list.OwnerAppWindow.RaisePopupDlgPanel(LeftSide.ELeftSideMode.RecordingInfoDlg, sp);
                                    }
                                    else
                                    {
                                        if (g != null)
                                            g.Select();
                                    }

                                    // Whichever branch runs, the click ends by closing the left
                                    // side and resetting the menu to MainMenu.
                                    mainapi.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.None, RightSide.ERightSideMode.NoChange, new DlgPanelInitParams(EMenuMode.MainMenu));
                                });

                        // Recording and recorded-playback graphs are marked with the record
                        // indicator.
                        mi.IsRecordInd = d.m_Type == GraphDescription.EType.RecPlayback ||
                                d.m_Type == GraphDescription.EType.Rec;

                        list.Add(mi);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the audio items in a temporary list. An empty list adds nothing. Exactly one
        /// item, or a radio layout, adds the items inline; otherwise a single Audio submenu entry
        /// is added. The current index from CreateAudioFunctions is discarded.
        /// </summary>
        public static void AddAudioIfNeed(UicMenuItemList list, BaseTypes.Channel ch, bool isGuiMenu)
        {
            var ml = new UicMenuItemList(list.OwnerAppWindow);
            int tmp = 0;
            CreateAudioFunctions(ml, ref tmp, isGuiMenu);
            if (ml.Count > 0)

            {
                {
                    var mode = list.OwnerAppWindow.RightSideManager.RightSideMode;
                    if (!(ml.Count != 1 && mode != ERightSideMode.RadioOnRight) || mode == ERightSideMode.RadioOnTop2)
                    {
                        list.AddRange(ml);
                        return;
                    }
                }

                // Reached only when the inline test fails. Example: three audio items in the
                // Video2 layout give this single Audio entry.
                list.Add(new UicMenuItem(list.OwnerAppWindow, LeftSide.EMenuMode.Audio, null));
            }
        }

        public static void AddVideoIfNeed(UicMenuItemList list, BaseTypes.Channel ch)
        {
            if (ch != null)
            {
                if (ch.ChannelType == BaseTypes.EChannelType.Tv)
                    list.Add(new UicMenuItem(list.OwnerAppWindow, LeftSide.EMenuMode.Video2, null));
            }
        }

        /// <summary>
        /// Adds the Timeshift item only when all of these hold: some playback is running, the
        /// platform is not SysatiaPelbeDex, the window exists, the item is not hidden, the video
        /// panel is in Video2 mode, and either force is set or HybridTimeShift is enabled.
        /// </summary>
        public static void AddTimeShiftIfNeed(UicMenuItemList list, bool force)
        {
            if (Main.IsAnyPlayback())
            {
                if (GlobalCPC.CpcPlatform != CPC.Customization.ECpcPlatform.SysatiaPelbeDex)
                {
                    AppWindow mainapi = list.OwnerAppWindow;
                    if (mainapi == null || list == null) return;
                    if (CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.Menu_Timeshift)) return;

                    if (mainapi.IUIMainApi_VideoPanel_GetMode() == ERightSideMode.Video2)
                        if (force || HybridTimeShift._m.Enabled)
                        {
                            // On click the timeshift OSD is shown and the left side is closed
                            // without animation. If the window has no OSD, nothing happens.
                            UicMenuItem m = new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Timeshift"), () =>
                            {
                                if (list.OwnerAppWindow.OSD != null)
                                {
                                    list.OwnerAppWindow.OSD.ShowTimeshift(true);
                                    mainapi.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.None, RightSide.ERightSideMode.NoChange, new DlgPanelInitParams(AnimationManager.EEffect.NoAnimation));
                                }
                            });

                            list.Add(m);
                        }
                }
            }
        }

        /// <summary>
        /// Uses the current channel and the current graph's audio streams, not a graph ID. The
        /// stream list is offered when there is more than one stream and switching is possible, and
        /// always in the GUI menu. The current index is passed through to CreateAudioStreamsList.
        /// </summary>
        public static void CreateAudioFunctions(UicMenuItemList list, ref int current, bool isGuiMenu)
        {
            Channel ch = CurrentChannelStore.UI_GetCurrent_Channel();
            AppWindow mainapi = list.OwnerAppWindow;
            if (ch != null)
            {
                int trackIndex;

                List<StreamItem> streams = Main.CurrentGraph_GetAudioStreams(out trackIndex);
                bool added = false;


                            if ((streams.Count > 1 && Main.Engine_IsAudioSwitchPossible()) || isGuiMenu)
                            {
                                PlaybackMenusSubsFunctions.CreateAudioStreamsList(list, ref current, streams, trackIndex);
                                added = true;
                            }

                // The separator follows only a stream list, so mute, AGC and the equalizer are not
                // preceded by an empty separator.
                if (added)

                    list.AddSeparatorMark();

                // The mute item is added only when a remote control is present. Its checked state
                // is taken from the audio mute flag when the menu is built.
                if (InputTypeManager.bRcPresent)
                {
                        UicMenuItem m = list.AddActionItem(EAction.Mute);
                    m.IsCheckable = true;
                    m.Checked = Audio._m.bMute;
                }

                bool bIsLib;
                // Without an equalizer implementation neither the AGC item nor the equalizer item
                // is added.
                var eqAPI = Main.GetEqualizer(true, out bIsLib);
                if (eqAPI != null)
                {
                    if (eqAPI.IsAgcPossible())
                    {
                        AddAgc(eqAPI, list, isGuiMenu);
                    }

                    AddEqPanel2(eqAPI, list);
                }
            }
        }

        /// <summary>
        /// Works only on channel nodes that have a channel. It adds a toggle for the current
        /// favorite bit and an entry to the nine-slot MultiFavoritesList submenu.
        /// </summary>
        public static void AddFavoritesMenu(UicMenuItemList list, Node node, bool GuiMenu)
        {
            if (node == null || node.Type != Node.EType.Ch) return;
            var ch = node.Channel; if (ch == null) return;

            // The toggle acts on m_CurrentFavoriteBitIndex as it is when clicked;
            // OnMultiFavoriteClick changes that index.
            var im = new UicMenuItem(list.OwnerAppWindow, ChList.Helpers.PredefindedTreeCaptions._m.GetFavoritesCaption(ChListOptions._m.m_CurrentFavoriteBitIndex), (wmd, index, param) =>
                        {
                            FavoriteStateSwitch.SwitchFavoriteState(false, ChListOptions._m.m_CurrentFavoriteBitIndex, node);

                            // Outside the GUI menu the click goes back. It goes to SmartEpg when
                            // the channel list is in the menu history stack, otherwise back to the
                            // channel.
                            if (!GuiMenu)
                                list.OwnerAppWindow.IUIMainApi_Back(list.OwnerAppWindow.MenuHistory.IsChannelListInStack() ? EBackType.SmartEpg : EBackType.BackAtChannel, ELeftSideDialogButton.Unknow, false);
                        }, 0);

            // The check reflects membership in any favorite list, not only the current bit.
            // Example: Favorites = 4 (bit 2) with current index 0 shows the item as checked.
            im.Checked = ch.Favorites != 0;
            im.IsCheckable = true;
            list.Add(im);

            im = new UicMenuItem(list.OwnerAppWindow, LeftSide.EMenuMode.MultiFavoritesList, null);
            list.Add(im);
        }

        /// <summary>
        /// Builds the edit items for a node. Channel-specific items need a channel node, while the
        /// undelete, channel-list and resize items do not.
        /// </summary>
        public static void CreateChannelContextEditFunctions(UicMenuItemList list, bool guimenu, Node node, bool isBindedKey = false)
        {
            var ch = node != null && node.Type == ChList.Node.EType.Ch ? node.Channel : null;
            var selNotNull = ch != null;

            if (selNotNull)
            {
                AddFavoritesMenu(list, node, guimenu);

                // The adult flag item is not offered for OnlineTV channels. Its check state
                // reflects the AdultChannel flag when the menu is built.
                if (ch.m_TunerType != BaseTypes.ETunerTypes.OnlineTV)
                    list.AddProcItem(Loc.g.GetString("Adult channel"), () => ChMenuAdult.OnAdultChannelClick(list.OwnerAppWindow, node)).SetChecked(ch.IsFlag(BaseTypes.EChFlags.AdultChannel));

                // Properties needs both the delete/properties flag and the URLs-in-report flag to
                // be visible.
                if (!CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.Menu_DeleteOrProperites) && !CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.UrlsInReport))
                    list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Properties"), () =>
                    {
                        var prms = new DlgPanelInitParams();
                        var nd = list.OwnerAppWindow.ChannelListState.CurrentNode;
                        prms.Node = nd;

                        // If the channel list's current node at click time is not this channel,
                        // the captured channel is passed as ObjectParam, so the dialog still shows
                        // the channel the menu was built for.
                        if (nd == null || nd.Type != ChList.Node.EType.Ch || nd.Channel.m_ID.CompareIDes(ch.m_ID) != 0)
                        {
                            prms.ObjectParam = ch;
                        }

                        prms.BoolParam = false;
                        list.OwnerAppWindow.RaisePopupDlgPanel(LeftSide.ELeftSideMode.ChannelProperties, prms);

                        MenuPanelFunctions.ShowEpgOrTvChannelList(list.OwnerAppWindow);
                    }));
            }

            // The edit-list item is offered only when the menu was opened with a bound key.
            if (isBindedKey)
                ChListMenuSubsFunctions.AddEditListItem(list);

            {
                if (node != null && node.Type == ChList.Node.EType.Ch)
                {
                    ChListMenuSubsDislike.AddDislikeItem(list, node);
                    ChMenuDelete.AddDeleteItem(list, node);
                }
            }

            AddUndeleteItemIfNeed(list);

            list.AddSeparatorMark();

            // The entry to the channel list context menu is left out in the radio layouts and in
            // the EPG list mode.
            switch (list.OwnerAppWindow.RightSideManager.RightSideMode)
            {
                case ERightSideMode.RadioOnTop2:
                case ERightSideMode.RadioOnRight:
                case ERightSideMode.EPG_List:
                    break;
                default:
                    list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Action_ChannelList"), LeftSide.EMenuMode.ChannelListContext));
                    break;
            }

            // The resize item is added only outside the GUI menu.
            if (!guimenu)
                PagesRootMenu.CreateResizeMenuItem2(list, false);

        }

        /// <summary>
        /// Builds the playback items. Pause appears only in the GUI menu and only when pausing is
        /// possible. Stop is always added. Codec and playback-way submenus need active playback.
        /// Chromecast, plugins and the sleep timer depend on platform and options.
        /// </summary>
        public static void CreateChannelContextPlaybackFunctions(UicMenuItemList list, bool isGui)
        {
            var ch = CurrentChannelStore.UI_GetCurrent_Channel();

            bool bTimeShiftMode = !HybridTimeShift._m.IsFileOld && ch != null;

            if (isGui)
            {
                if (HybridTimeShift._m.IsPausePossible)
                {
                    var pm = new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Action_Pause"), () =>
                    {
                        ActionsManager._m.Execute(EAction.TogglePause);
                    });
                    pm.IsCheckable = true;
                    // The check shows the last pause state recorded by HybridTimeShift; the click
                    // toggles pause through the action manager.
                    pm.Checked = HybridTimeShift._m.IsLastPausedState;
                    list.Add(pm);
                }
            }

            // The Stop action goes through Sync.UIRunAsync, while the manual-stop history update
            // and the switch to the list are called directly in the handler.
            list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Stop"), () =>
            {
                Sync.UIRunAsync(() =>
                {
                    ActionsManager._m.Execute(EAction.Stop);
                });

                list.OwnerAppWindow.MenuHistory.OnManualChannelStop();

                MenuPanelFunctions.ShowEpgOrTvChannelList(list.OwnerAppWindow);
            }));

            if (Main.IsAnyPlayback())
            {
                AddinGraphCodecsIfPossible(list);

                var prms = CurrentChannelStore.CurrentPlaybackChannelParams;
                if (prms != null)
                {
                    AddPlayBackMode(prms, list);
                }
            }

            if (CPC.PlatformDepended.Chromecast.IsPossible())
            {
                UicMenuItem mi = new UicMenuItem(list.OwnerAppWindow, "Chromecast", () =>
                {
                    CPC.PlatformDepended.Chromecast.SetEnabled(!CPC.PlatformDepended.Chromecast.IsEnabled());

                    //Restart the current playback after switching Chromecast
                    var prms = CurrentChannelStore.CurrentPlaybackChannelParams;
                    // Without current playback parameters the Chromecast state still toggles, but
                    // no channel is restarted.
                    if (prms != null)
                    {
                        Main.SetCurrentChannel(prms);
                    }

                    MenuPanelFunctions.ShowEpgOrTvChannelList(list.OwnerAppWindow);
                });
                mi.Checked = CPC.PlatformDepended.Chromecast.IsEnabled();
                mi.IsCheckable = true;
                list.Add(mi);
            }

            if (GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.SysatiaOslo || GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.SysatiaCairo)
            {
                if (PluginsMenu.IsPresent())
                {
                    var plist = PluginsMenu.Create(list.OwnerAppWindow);

                    // One plugin is added as a plain item; several are grouped under a "Plugins"
                    // sublist; none adds nothing.
                    if (plist.Count > 0)
                    {
                        if (plist.Count == 1)
                        {
                            list.Add(plist[0]);
                        }
                        else
                        {
                            list.AddSubList(Loc.g.GetString("Plugins"), plist);
                        }
                    }
                }
            }


            if (!isGui)
            {
                // The sleep timer toggle needs sleep support and a positive delay. It flips a flag
                // that applies to this app instance, then closes the left side.
                if (GlobalUI.bPossibleSleep && Options.SleepTimerDelay > 0)
                {
                    UicMenuItem mi = new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Sleeptimer"), () =>
                    {
                        SleepTimerManager.bEnabledForInstanceOfApp = !SleepTimerManager.bEnabledForInstanceOfApp;
                        list.OwnerAppWindow.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.None, RightSide.ERightSideMode.NoChange, new DlgPanelInitParams());
                    });
                    mi.Checked = SleepTimerManager.bEnabledForInstanceOfApp;
                    mi.IsCheckable = true;
                    list.Add(mi);
                }
            }
        }

        /// <summary>
        /// Adds the automatic gain control toggle. The click reads the AGC state again instead of
        /// relying on the check shown when the menu was built. Outside the GUI menu the channel
        /// list is shown afterwards. The created item is returned.
        /// </summary>
        private static UicMenuItem AddAgc(IEqualizerImplementation eqAPI, UicMenuItemList list, bool isGuiMenu)
        {
            UicMenuItem im = new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Automatic gain control"), (AppWindow a, int b, object c) =>
            {
                eqAPI.AgcEnable(!eqAPI.AgcIsEnabled());
                if (!isGuiMenu)
                    MenuPanelFunctions.ShowEpgOrTvChannelList(list.OwnerAppWindow);
            }, null);
            im.IsCheckable = true;
            im.Checked = eqAPI.AgcIsEnabled();
            list.Add(im);

            return im;
        }

        /// <summary>
        /// The equalizer item is hidden only when the video panel is in Video2 mode and the
        /// customization flag hides it there.
        /// </summary>
        private static void AddEqPanel2(IEqualizerImplementation eqAPI, UicMenuItemList list)
        {
            AppWindow mainapi = list.OwnerAppWindow;
            {
                if (mainapi.IUIMainApi_VideoPanel_GetMode() == ERightSideMode.Video2)
                {
                    if (CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.Menu_EqualizarInTVMode)) return;
                }

            }
            // After the equalizer command, Video2 closes the left side without animation, the
            // radio layouts show the channel list, and any other mode stays as it is.
            UicMenuItem im = new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Eq_Caption"), () =>
            {
                mainapi.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.Equalizer);

                var mode = mainapi.IUIMainApi_VideoPanel_GetMode();
                switch (mode)
                {
                    case ERightSideMode.Video2:
                        mainapi.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.None, RightSide.ERightSideMode.NoChange, new DlgPanelInitParams(AnimationManager.EEffect.NoAnimation));
                        break;
                    case ERightSideMode.RadioOnRight:
                    case ERightSideMode.RadioOnTop2:
                        MenuPanelFunctions.ShowEpgOrTvChannelList(list.OwnerAppWindow);
                        break;
                    default:
                        break;
                }
            }

            );
            list.Add(im);
        }

        /// <summary>
        /// IsPossibleRecord returns a flag set and fills rp. While recording is running, only Stop
        /// record is offered.
        /// </summary>
        public static void AddStartStopRecord(UicMenuItemList list, GraphID graphID)
        {
            RecordPossibility rp = null;
            var possible = CPC.Engines.Record.IsPossibleRecord(graphID, ref rp);

            var bIsRecording = rp != null ? rp.m_bIsRecodingNow : false;

            if (bIsRecording)
            {
                list.AddActionItem(EAction.StopRecord, graphID);
            }
            else
            {
                // The flags are tested separately, so both items can appear. Example:
                // RecordPossible | DownloadPossible adds Start record and Download VOD.
                if ((possible & CPC.Engines.Record.EPossible.RecordPossible) == CPC.Engines.Record.EPossible.RecordPossible)
                {
                    // Start record is added only if the SwitchRecord action exists, and it copies
                    // that action's GUI hotkey.
                    var act = ActionsManager._m.FindByID(EAction.SwitchRecord);
                    if (act != null)
                        list.AddActionItem(EAction.StartRecord, graphID).Hotkey = act.GuiHotKey;

                }
                if ((possible & CPC.Engines.Record.EPossible.DownloadPossible) == CPC.Engines.Record.EPossible.DownloadPossible)
                {
                    list.AddActionItem(EAction.DownloadVOD, graphID);
                }
            }
        }

        /// <summary>
        /// Returns true only when the codec submenu was added. That requires the Video2 panel mode
        /// and the Windows codecs mode.
        /// </summary>
        public static bool AddinGraphCodecsIfPossible(UicMenuItemList list)
        {
            if (list.OwnerAppWindow.IUIMainApi_VideoPanel_GetMode() != RightSide.ERightSideMode.Video2)
                return false;

            if (!GlobalCPC.IsWinCodecsMode)
                return false;

            list.AddSubMenu(LeftSide.EMenuMode.WinGraphCodecList, EAction.None, null);

            return true;
        }

        /// <summary>
        /// Adds one item per codec pair. The value is the caption and the key is passed to the
        /// native dialog. A null or empty codec map adds nothing.
        /// </summary>
        public static void CreateChannelContextWinGraphCodecs(UicMenuItemList list)
        {
            var codecs = UIC.PlatformDepended.API.ProgDVB.WinCodecs_GetGraphCodecs();
            if (codecs == null || codecs.Count == 0) return;

            foreach (KeyValuePair<string, string> p in codecs)
            {
                string caption = p.Value;

                var im = new UicMenuItem(list.OwnerAppWindow, caption, (AppWindow wnd, int index, object tag) =>
                {
                    // On the SysatiaCairo platform these three filters are refused with an error
                    // sound, and no dialog is opened.
                    if (GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.SysatiaCairo)
                        if (caption == "Prog Audio renderer" || caption == "Prog Demultiplexor" || caption == "Prog ITV Demultiplexor")
                        {
                            UIC.PlatformDepended.API.UiSounds.PlayError();
                            return;
                        }

                    Sync.UIRunAsync(() =>
                    {

                        string sfilter = (string)tag;
                        // The native dialog call returns false on failure, and the error sound is
                        // played then.
                        if (
                            !UIC.PlatformDepended.API.ProgDVB.WinCodecs_ShowNativeCondecDialog(caption, p.Key)
                            )
                            UIC.PlatformDepended.API.UiSounds.PlayError();
                    });
                }, caption);
                list.Add(im);
            }
        }

        /// <summary>
        /// Adds the playback-way submenu for the given channel parameters. Outside SysatiaPelbeDex
        /// it needs the Video2 panel. It also needs the engine platform API, and is skipped in
        /// Windows codecs mode unless LibVLC is possible.
        /// </summary>
        public static void AddPlayBackMode(CPC.Engines.SetChannelParams prms, UicMenuItemList list)
        {
            if (GlobalCPC.CpcPlatform != CPC.Customization.ECpcPlatform.SysatiaPelbeDex)
            {
                if (list.OwnerAppWindow.IUIMainApi_VideoPanel_GetMode() != RightSide.ERightSideMode.Video2)
                    return;
            }

            if (!CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.IsPossible)
                return;

            if (GlobalCPC.IsWinCodecsMode && !GlobalCPC.IsLibVlcPossible)
                return;

            var mode = PlaybackEnginesManager.GetCurrentPlaybackMode();

            GraphPlaybackInfo gi = Main.IsProgEngineWorking ? GraphPlaybackInfo.LastValue : null;
            // With no playback info, either because the engine is not working or LastValue is
            // null, the codec class defaults to SD and the stream is treated as TS.
            CPC.Engines.Settings.EChannelCodecClass codecType = gi == null ? CPC.Engines.Settings.EChannelCodecClass.SD : CPC.Engines.Settings.PlaybackWays.GetCodecTypeByVideoType(gi.VideoType);

            List<ChannelContextPlaybackWayCombobox.ChannelTagItem> list2 = new List<ChannelContextPlaybackWayCombobox.ChannelTagItem>();
            ChannelContextPlaybackWayCombobox.CollectPossibleModesForChannel(list2, gi == null || gi.bIsTS, prms.Channel, codecType);

            var listpm = new UicMenuItemList(list.OwnerAppWindow);
            foreach (var tag in list2)
            {
                var im = new UicMenuItem(list.OwnerAppWindow, tag.Caption, () =>
                    {
                        // For the External way, the codec name is saved only when it differs from
                        // the caption. The current engine then reapplies its settings before the
                        // channel is switched.
                        if (tag.Tag == BaseTypes.EPlayerWay.External)
                        {
                            {
                                var pb = CPC.Engines.Settings.PlaybackWays._m.Find(codecType);

                                if (pb != null)
                                    if (pb.CodecName != tag.Caption)
                                    {
                                        pb.CodecName = tag.Caption;
                                        pb.Save(CPC.Engines.Settings.EnginesSettings.OsIni);

                                        var eng = Main.Engines.Current;
                                        if (eng != null)
                                            eng.Engine_ApplySettings();
                                    }
                            }
                        }

                       // The chosen playback way is stored for the channel and the channel is set
                       // again with it, for every choice, external or not.
                       PlaybackEnginesManager.SetPlaybackTagOfChannelAndSetChannel(prms, tag.Tag, true, true);

                    list.OwnerAppWindow.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.None, RightSide.ERightSideMode.NoChange, new DlgPanelInitParams());

                });

                // The item for the way already used by the channel is shown checked.
                if (tag.IsCurrent(prms.Channel))
                    im.SetChecked(true);

                listpm.Add(im);
            }

            string caption;
            // A playback mode of 0 gets the generic "Playback way" caption; any other value gets
            // an "API: " caption built from the mode and codec class.
            if (mode != 0)
                caption = "API: " + PlaybackModesConsts.GetPlaybackModeCaption(mode, codecType, false);
            else
                caption = Loc.g.GetString("Playback way");

            list.AddSubList(caption, listpm);
        }

        /// <summary>
        /// The guide item is added only for non-OnlineTV channels that have EPG or archive-timeline
        /// events, or a positive archive record time. Its caption comes from customization.
        /// </summary>
        public static void AddGuideIfNeed(Channel ch, UicMenuItemList list)
        {
            bool isItem = false;

            if (ch.m_TunerType != BaseTypes.ETunerTypes.OnlineTV)
            {
                var chE = EPG.EpgInstance.MainStorage.FindGlobal(ch.m_ID);
                if (chE != null && chE.GetEventsOrArchiveTimeline().Events.Count > 0)
                {
                    isItem = true;
                }
                else
                    if (ch.ArchiveRecordTime > TimeSpan.Zero)
                    {
                        isItem = true;
                    }
            }

            if (isItem)
            {
                UicMenuItem im = new UicMenuItem(list.OwnerAppWindow, CPC.Customization.Manager.Current.GetStringValue(CPC.Customization.BaseCustom.EString.GuideMenu), () =>
                    {
                        SwitchToGuide.ShowGuide(false);
                    });
                list.Add(im);
            }
        }

        internal static void CreateChannelLongPressMenu(UicMenuItemList list, Node node, bool guimenu)
        {
            // With no node given, the channel list's current node is used. If both are null,
            // nothing is added.
            if (node == null) node = list.OwnerAppWindow.ChannelListState.CurrentNode;
            if (node == null) return;

            switch (node.Type)
            {
                case Node.EType.Ch:

                    // The ChannelContextMenu constructor gets the inverse of guimenu; only channel
                    // nodes get items.
                    var ml = new ChannelContextMenu(!guimenu).Create(list.OwnerAppWindow, node);

                    list.AddList(ml);
                    break;
                default: return;
            }
        }

        private static void AddUndeleteItemIfNeed(UicMenuItemList list)
        {
            // Undelete is never offered in EPG mode. Outside it, the item appears only when the
            // undelete list is non-empty.
            if (list.OwnerAppWindow.ChannelListState.bEpgMode) return;

            var l = InfoFunctions.GetListForUndelete();
            if (l != null && l.Count > 0)
            {
                list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Undelete"), () =>
                {
                    list.OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.ChannelList_Undelete, RightSide.ERightSideMode.NoChange, new DlgPanelInitParams());
                }));
            }
        }

        /// <summary>
        /// Adds nine checkable items, one per favorite bit 0 to 8, then a Rename sublist. Example:
        /// Favorites = 5 (binary 101) checks the items for bits 0 and 2.
        /// </summary>
        public static void CreateMultiFavoritesList(UicMenuItemList list, Node node)
        {
            if (node == null) return;
            if (node.Type != Node.EType.Ch) return;

            for (int i = 0; i < 9; i++)
            {
                // The node is passed as the item parameter; OnMultiFavoriteClick casts it back to
                // Node.
                UicMenuItem im = new UicMenuItem(list.OwnerAppWindow, ChList.Helpers.PredefindedTreeCaptions._m.GetFavoritesCaption(i), OnMultiFavoriteClick, node);
                im.IsCheckable = true;
                im.Checked = ((node.Channel.Favorites & (1 << i)) != 0);
                list.Add(im);
            }

            list.AddSeparatorMark();


            var mlist = new UicMenuItemList(list.OwnerAppWindow);
            ChMenuFavorites.AddRenameFavoritesList(mlist, true);
            list.Add(new UicMenuItem(Loc.g.GetString("Rename"), mlist));
        }

        /// <summary>
        /// Toggles the clicked favorite bit for the node. It then stores that bit as the current
        /// favorite index and saves the options, so the single favorites toggle in AddFavoritesMenu
        /// works on this bit afterwards.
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
