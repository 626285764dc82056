/*
 * Builds the context menus for the EPG grid and list views by filling a UicMenuItemList with
 * entries: actions for the selected event, a jump to "now", guide style, zoom and description
 * toggles, language choices and navigation. The per-event part depends on the static
 * EpgUIContextMenuApi, which the hosting view must set before menus are built; while it is null
 * those entries are skipped. Each menu item's handler captures the list and its owner window and
 * acts at click time through IUIMainApi calls, the shared static EpgGridSettings and
 * Main.SetCurrentChannel. The guimenu/isGuiMenu flag decides whether handlers step back out of the
 * menu after acting, and whether a few navigation entries are added at all.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UIC.AppWindows;
using UIC.LeftSide;
using UIC.MenuModels;
using ChList;
using ChList.Storage;
using UIC.RightSide.Scheduler;
using static CPC.Loc;
using UIC.PlatformDepended;
using Tools;
using BaseTypes;
using EPG;
using static UIC.PlatformDepended.API;
using static CPC.PlatformDepended;
using UIC.PopupDialogs;
using UIC.RightSide.UicEpg;
using EPG.Data;
using UIC.OptionsElements;
using CPC.Customization;
using UIC.Actions.Items;
using BaseEngine;
using CPC.Engines;
using UIC.MultiChannel;
using UIC.Managers;
using UIC.DialogPanels;
using UIC.Actions;

namespace UIC.MenuModels.PageMenus
{

    public class GenEpgContextMenus
    {
        #region Interfaces

        /// <summary>
        /// Snapshot of what the EPG view points at, as returned by GetEpgContext.
        /// AddCurrentElementActions may replace EpgEvent afterwards, and the flags below read the
        /// fields each time they are accessed.
        /// </summary>
        public class EpgContextMenuParams
        {
            public EpgChannel EpgChannel2;
            public Node ChannelNode;
            public SchedulerTimeIntervals SchedulerTimeIntervals;

            /// <summary>
            /// True only when the event started inside the archive window that ends now, with both
            /// bounds strict. Example: ArchiveRecordTime 3 h and now 20:00 UTC give the window
            /// (17:00, 20:00); a start at 18:30 is true, while 16:00 or 20:30 is false. A missing
            /// event or channel, or a zero archive time, gives false.
            /// </summary>
            public bool IsArchive
            {
                get
                {
                    if (EpgEvent == null || EpgChannel2 == null || EpgChannel2.OrigenalChannel.ArchiveRecordTime == TimeSpan.Zero)
                        return false;
                    var utcNow = DateTime.UtcNow;
                    return EpgEvent.UtcTimeAsDT > utcNow - EpgChannel2.OrigenalChannel.ArchiveRecordTime && EpgEvent.UtcTimeAsDT < utcNow;
                }
            }

            /// <summary>
            /// Fake events that only stand for day headers get no description, copy, record or
            /// reminder items.
            /// </summary>
            public bool bNeedEventsOperations
            {
                get { return EpgEvent != null && !EpgEvent.IsFakeEventForDayHeader; }
            }

            /// <summary>
            /// Playback needs a channel, plus either no event or an event whose start is not later
            /// than now, so future events cannot be opened this way.
            /// </summary>
            public bool bNeedChannelPlayback
            {
                get { return EpgChannel2 != null && (EpgEvent == null || EpgEvent.UtcTimeAsDT <= DateTime.UtcNow); }
            }

            /// <summary>
            /// Null means no event; AddCurrentElementActions overwrites it when the caller supplies
            /// an event.
            /// </summary>
            public EpgEvent EpgEvent = null;

            public BaseTypes.LanguageID LanguageID;
        }

        public interface IEpgUIContextMenuApi
        {
            EpgContextMenuParams GetEpgContext();
            bool OpenChannel(EpgChannel ch, EpgEvent ev);
        }

        /// <summary>
        /// Set by the hosting EPG view. While null, AddCurrentElementActions adds nothing at all,
        /// not even its trailing separator.
        /// </summary>
        public static IEpgUIContextMenuApi EpgUIContextMenuApi { get; set; }

        #endregion

        /// <summary>
        /// Order: event actions, Now, separator, zoom submenu, then the common entries. The event
        /// comes from item.TagForResultOrSecondParam only if that is an EpgEvent; a null item or
        /// another tag passes null, which keeps the event reported by GetEpgContext.
        /// </summary>
        public static void CreateEpgGridMenu(DlgPanelInitParams item, UicMenuItemList list, bool guimenu)
        {
            AddCurrentElementActions(list, guimenu, (item == null ? null : item.TagForResultOrSecondParam as EpgEvent));
            AddEpgNow(list, guimenu);

            list.AddSeparatorMark();
            list.Add(new UicMenuItem(list.OwnerAppWindow, EMenuMode.EpgGridZoom, null));
            AddCommonEpgMenu(list, guimenu);
        }

        /// <summary>
        /// Top-bar variant fixed to GUI mode, so handlers do not step back afterwards. It repeats
        /// the grid menu's first part but takes only the style, description and language entries
        /// from the common menu, not the navigation items.
        /// </summary>
        public static void CreateEpgGridTopMenu(DlgPanelInitParams item, UicMenuItemList list)
        {
            var guimenu = true;
            AddCurrentElementActions(list, guimenu, (item == null ? null : item.TagForResultOrSecondParam as EpgEvent));
            AddEpgNow(list, guimenu);
            list.AddSeparatorMark();
            list.Add(new UicMenuItem(list.OwnerAppWindow, EMenuMode.EpgGridZoom, null));
            AddEpgStyleSelector(list);
            AddShowDescription(list, guimenu);
            AddEpgLanguagesIfNeed(list);
        }

        /// <summary>
        /// The short list gets only the actions for the selected event.
        /// </summary>
        public static void CreateEpgShortListMenu(DlgPanelInitParams item, UicMenuItemList list, bool guimenu)
        {
            AddCurrentElementActions(list, guimenu, (item == null ? null : item.TagForResultOrSecondParam as EpgEvent));
        }

        /// <summary>
        /// Same as the grid menu, but without the zoom submenu.
        /// </summary>
        public static void CreateEpgListMenu(DlgPanelInitParams item, UicMenuItemList list, bool guimenu)
        {
            AddCurrentElementActions(list, guimenu, (item == null ? null : item.TagForResultOrSecondParam as EpgEvent));
            AddEpgNow(list, guimenu);
            list.AddSeparatorMark();
            AddCommonEpgMenu(list, guimenu);
        }

        /// <summary>
        /// List counterpart of CreateEpgGridTopMenu, with GUI mode passed as a literal true.
        /// </summary>
        public static void CreateEpgListTopMenu(DlgPanelInitParams item, UicMenuItemList list)
        {
            AddCurrentElementActions(list, true, (item == null ? null : item.TagForResultOrSecondParam as EpgEvent));
            AddEpgNow(list, true);
            list.AddSeparatorMark();
            AddEpgStyleSelector(list);
            AddShowDescription(list, true);
            AddEpgLanguagesIfNeed(list);
        }

        #region Current element

        /// <summary>
        /// ev must not be null because it is dereferenced at once. The description is the trimmed
        /// Description, then AdditionDescription on a new line when both exist, then " (N+)" when
        /// ParentControl is positive. Example: Description "News", no addition and ParentControl 16
        /// give "News (16+)".
        /// </summary>
        public static void GetEventCaptionAndDescription(EpgEvent ev, out string caption, out string description,
            LanguageID lngID)
        {
            EpgEventText eet = ev.GetDefaultEpgText(lngID);
            StringBuilder descrival = new StringBuilder();
            if (!string.IsNullOrEmpty(eet.Description))
                descrival.Append(eet.Description.Trim());
            if (!string.IsNullOrEmpty(eet.AdditionDescription))
            {
                if (descrival.Length != 0)
                    descrival.AppendLine("");
                descrival.Append(eet.AdditionDescription);
            }
            if (ev.ParentControl > 0)
            {
                descrival.AppendFormat(" ({0}+)", ev.ParentControl);
            }

            // Start time, two spaces, then the duration as hh:mm in parentheses. A 1 h 35 min
            // event shows "(01:35)", and the caption follows after two more spaces.
            string stat = string.Format("{0}  ({1:d2}:{2:d2})", TimeFormat.ShortTimeStringUtc(ev.UtcTimeAsDT), ev.DurationAsTS.Hours, ev.DurationAsTS.Minutes);
            caption = stat + "  " + eet.Caption;
            description = descrival.ToString();
        }

        /// <summary>
        /// Adds the playback, archive-record, description, copy, planned-record and reminder items
        /// for the current event. One prm object is shared by every handler closure, so handlers
        /// read its fields when clicked rather than copying them at build time.
        /// </summary>
        static void AddCurrentElementActions(UicMenuItemList list, bool guimenu, EpgEvent ev)
        {
            if (EpgUIContextMenuApi != null)
            {
                var prm = EpgUIContextMenuApi.GetEpgContext();
                // An event passed by the caller, such as the one under the cursor, takes
                // precedence over the event the view reports.
                if (ev != null)
                    prm.EpgEvent = ev;
                bool bNeedSeparator = false;

                // The Open channel entry is offered for playable or archived events. Its handler
                // leaves EPG mode, clears both sides of the window, then tunes the channel; when
                // an event is set, its start time is passed as utcTime, so the event is opened at
                // its start.
                if (prm.bNeedChannelPlayback || prm.IsArchive)
                {
                    list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("OpenChannel"), () =>
                    {
                        list.OwnerAppWindow.ChannelListState.SetEpgMode(false);

                        list.OwnerAppWindow.IUIMainApi_SwitchMode
                            (ELeftSideMode.None,
                             UIC.RightSide.ERightSideMode.NoneExtOrRadio,
                             new DlgPanelInitParams());

                        SetChannelParams scp = new SetChannelParams(prm.ChannelNode, true);
                        if (prm.EpgEvent != null)
                            scp.utcTime = prm.EpgEvent.UtcTimeAsDT;
                        Main.SetCurrentChannel(scp);
                    }));
                    bNeedSeparator = true;
                }
                // Records an archived event by tuning it with a clip duration. Padding is added on
                // both sides: event 20:00 for 60 min with AdditionTime 5 min gives start 19:55 and
                // duration 70 min, ending 21:05.
                if (prm.IsArchive)
                {
                    list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Options_Record"), () =>
                    {
                        SetChannelParams scp = new SetChannelParams(prm.ChannelNode, true);
                        scp.SetChildChannelMode = ESetChildChannelMode.Normal;
                        TimeSpan addtimeBefore = SchedulerOptions.AdditionTime;
                        scp.RecordClipDuration = prm.EpgEvent.DurationAsTS + addtimeBefore + addtimeBefore;
                        scp.utcTime = prm.EpgEvent.UtcTimeAsDT - addtimeBefore;
                        Main.SetCurrentChannel(scp);
                    }));
                    bNeedSeparator = true;
                }

                // The separator appears only if at least one playback-related item was added
                // above.
                if (bNeedSeparator)
                    list.AddSeparatorMark();

                // Description and Copy are offered for every real event; the record and reminder
                // items are offered only for events that have not started yet.
                if (prm.bNeedEventsOperations)
                {
                    list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Full description"), () =>
                    {
                        string caption;
                        string description;
                        GetEventCaptionAndDescription
                          (prm.EpgEvent, out caption, out description, prm.LanguageID);
                        MessageBox.ShowMessageBox(caption, description, null, list.OwnerAppWindow);
                    }));
                    list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Copy"), () =>
                    {
                        string caption;
                        string description;
                        GetEventCaptionAndDescription(prm.EpgEvent, out caption, out description, prm.LanguageID);
                        // The clipboard text is the caption and the description joined by a single
                        // "\n".
                        Clipboard.SetClipboardLine(caption + "\n" + description);
                    }));

                    // The start time is compared with now when the menu is built, not when an item
                    // is clicked.
                    var evUTime = prm.EpgEvent.UtcTimeAsDT;

                    if (evUTime > DateTime.UtcNow)
                    {
                        list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Planned record"), () =>
                        {
                            EpgFunctions.AddRecordTask(prm.SchedulerTimeIntervals, prm.EpgChannel2, prm.EpgEvent, list.OwnerAppWindow);
                        }));
                        list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Set a reminder"), () =>
                        {
                            EpgFunctions.AddReminder
                                (prm.SchedulerTimeIntervals, prm.EpgChannel2, prm.EpgEvent, prm.LanguageID, list.OwnerAppWindow);
                        }));
                    }
                }
                // Added whenever the API is set, even if no item above was added.
                list.AddSeparatorMark();
            }
        }

        #endregion

        /// <summary>
        /// Adds style, description and language entries, a separator, then navigation items that
        /// depend on playback state, input hardware, the recording engine and the window.
        /// </summary>
        static void AddCommonEpgMenu(UicMenuItemList list, bool guimenu)
        {
            AddEpgStyleSelector(list);
            AddShowDescription(list, guimenu);
            AddEpgLanguagesIfNeed(list);
            list.AddSeparatorMark();

            // Back to channel is offered only while the multichannel manager exists and reports
            // playback, and only outside GUI menus.
            if (UIC.MultiChannel.ProgTVMultiChannelManager._m != null && UIC.MultiChannel.ProgTVMultiChannelManager._m.IsPlayback && !guimenu)
            {
                list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Back to channel"), () =>
                {
                    LastChannel.BackToChannelClick();

                }));
            }

            // The search entry needs a remote control and a non-GUI menu. It sends SearchMode
            // first and then runs the left-menu TV/radio back step.
            if (InputTypeManager.bRcPresent && !guimenu)
            {
                list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("EPG_Search"), () =>
                {
                    list.OwnerAppWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.SearchMode);


                    MenuPanelFunctions.LeftMenuItemTvRadioBack(list.OwnerAppWindow);
                }));
            }

            // The scheduler entry is offered only when GlobalCPC reports the engine possible; it
            // opens the scheduler commands menu with the scheduler panel.
            if (GlobalCPC.IsMeldaTraEnginePossible)
            {
                list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Scheduler"), () =>
                {
                    list.OwnerAppWindow.IUIMainApi_SwitchMode
                        (ELeftSideMode.SchedulerCommandsMenu,
                        UIC.RightSide.ERightSideMode.Scheduler,
                        new DlgPanelInitParams());
                }));
            }

            // Only in the main window while its header is hidden; opens the main menu on the left
            // side and leaves the right side unchanged.
            if (list.OwnerAppWindow.WindowClassID == AppWindows.MultiAppWindow.EWCID.Main && !list.OwnerAppWindow.AppWindowHeaderApi.IsVisible())
            {
                list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Main menu"), () =>
                {
                    list.OwnerAppWindow.IUIMainApi_SwitchMode
                        (ELeftSideMode.Menu,
                         UIC.RightSide.ERightSideMode.NoChange,
                         new DlgPanelInitParams(EMenuMode.MainMenu));
                }));
            }


            // The resize item is added only outside GUI menus.
            if (!guimenu)
            {
                PagesRootMenu.CreateResizeMenuItem2(list, false);
            }
        }

        #region AddEpgLang

        /// <summary>
        /// Orders languages by the string that GetName(-1) returns, using string.CompareTo.
        /// </summary>
        static int ILanguageComparer_Compare(BaseTypes.LanguageID x, BaseTypes.LanguageID y)
        {
            return x.GetName(-1).CompareTo(y.GetName(-1));
        }

        /// <summary>
        /// Builds a Language submenu from the languages counted in the current channel tree, sorted
        /// by name. Each item carries its LanguageID as the handler parameter; the handler sets it
        /// as the storage default, asks the window to refresh the EPG, then switches the left side
        /// to the channel list or to none.
        /// </summary>
        public static void AddEpgLanguagesIfNeed(UicMenuItemList list)
        {
            ChannelTree tree = ChList.ChannelList._m.GetCurrentTree();
            if (tree == null)
                return;
            Dictionary<uint, int> chLngStat = tree.Info_GetLanguageList();
            // No submenu when there is no tree or fewer than two languages, so zero or one
            // language gives no choice.
            if (chLngStat.Count < 2)
                return;

            var listL = new List<LanguageID>();
            foreach (uint lng in chLngStat.Keys)
            {
                listL.Add(new LanguageID(lng));
            }
            listL.Sort(ILanguageComparer_Compare);

            UicMenuItemList submenu = new UicMenuItemList(list.OwnerAppWindow);

            // n is the item's position in the sorted list and is passed to GetName for its label.
            int n = 0;
            foreach (LanguageID lng in listL)
            {
                submenu.Add(new UicMenuItem(list.OwnerAppWindow, lng.GetName(n),
                                          (AppWindows.AppWindow wnd, int idx, object param) =>
                                          {
                                              EpgInstance.MainStorage.MainBaseDefaultLanguage = (LanguageID)param;
                                              list.OwnerAppWindow.IUIMainApi_SendSimpleCommand(UIC.AppWindows.EUICSimpleCommands.UpdateEpgAfterSetLanguage);
                                              list.OwnerAppWindow.IUIMainApi_SwitchMode
                                                  (MenuPanelFunctions.GetChannelListModeOrNone(list.OwnerAppWindow),
                                                   UIC.RightSide.ERightSideMode.NoChange,
                                                   null);
                                          }, lng));
                n++;
            }

            // The submenu item is built without an owner window, unlike the other items here.
            list.Add(new UicMenuItem(Loc.g.GetString("Language"), submenu));
        }

        #endregion
        #region AddEpgShowDescrAndNow

        /// <summary>
        /// Omitted in Grid+TV mode. The item toggles the shared static ShowDescription flag and
        /// tells the window to update; outside GUI menus it then steps back without exiting. The
        /// check mark shows the flag as it was when the menu was built.
        /// </summary>
        public static void AddShowDescription(UicMenuItemList list, bool isGuiMenu)
        {
            if (EpgGridSettings.EpgMode(list.OwnerAppWindow) != UIC.RightSide.ERightSideMode.EPG_GridTV)
            {
                UicMenuItem mi = new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("GridDescription"), () =>
                {
                    EpgGridSettings.ShowDescription = !EpgGridSettings.ShowDescription;
                    list.OwnerAppWindow.IUIMainApi_SendSimpleCommand(UIC.AppWindows.EUICSimpleCommands.Epg_UpdateDescription);

                    if (!isGuiMenu)
                        list.OwnerAppWindow.IUIMainApi_Back(EBackType.NotExit);
                });
                mi.IsCheckable = true;
                mi.Checked = EpgGridSettings.ShowDescription;

                list.Add(mi);
            }
        }

        /// <summary>
        /// Sends the Now command and plays the error sound if the window reports it as not handled;
        /// outside GUI menus it steps back in either case.
        /// </summary>
        public static void AddEpgNow(UicMenuItemList list, bool isGuiMenu)
        {
            list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("EPG_Now"), () =>
            {
                if (!list.OwnerAppWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.Now))
                {
                    UiSounds.PlayError();
                }

                if (!isGuiMenu)
                {
                    list.OwnerAppWindow.IUIMainApi_Back(EBackType.NotExit);
                }
            }));
        }

        #endregion
        #region AddEpgStyle

        /// <summary>
        /// The style entry needs grid mode to be possible and the timeline not to be hidden by
        /// customization.
        /// </summary>
        public static void AddEpgStyleSelector(UicMenuItemList list)
        {
            if (!EpgGridSettings.IsGridModePossible)
                return;
            if (Manager.Current.IsHide(BaseCustom.EHideFlags.Timeline))
                return;
            list.Add(new UicMenuItem(list.OwnerAppWindow, EMenuMode.EpgGridStyle, null));
        }

        /// <summary>
        /// Outside GUI menus it steps back first, then stores the new mode and queues
        /// ShowGuide(false) on the UI thread instead of calling it inline.
        /// </summary>
        static void CreateEpgToolsMenu_StyleProc(AppWindow wnd, EpgGridSettings.EGuideMode mode, bool isGuiMenu)
        {
            if (!isGuiMenu)
            {
                wnd.IUIMainApi_Back(EBackType.NotExit);
            }

            EpgGridSettings.GridMode = mode;

            Sync.UIRunAsync(() =>
            {
                SwitchToGuide.ShowGuide(false);
            });
        }

        /// <summary>
        /// Lists Grid, Grid+TV (only when possible for this window) and List, then checks the
        /// current mode by position. The positions are absolute, so list must be empty on entry.
        /// Example: when Grid+TV is locked, List sits at index 1, not 2.
        /// </summary>
        public static void CreateEpgToolsMenu_Style(UicMenuItemList list, bool isGuiMenu)
        {
            bool isGridTvLocked = !EpgGridSettings.IsGridTVPossible(list.OwnerAppWindow);

            list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Epg_Grid"), () =>
            {
                CreateEpgToolsMenu_StyleProc(list.OwnerAppWindow, EpgGridSettings.EGuideMode.Grid, isGuiMenu);
            }));

            if (!isGridTvLocked)
            {
                list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Epg_Grid") + "+TV", () =>
                {
                    CreateEpgToolsMenu_StyleProc(list.OwnerAppWindow, EpgGridSettings.EGuideMode.GridTV, isGuiMenu);
                }));
            }

            list.Add(new UicMenuItem(list.OwnerAppWindow, Loc.g.GetString("Epg_List"), () =>
            {
                CreateEpgToolsMenu_StyleProc(list.OwnerAppWindow, EpgGridSettings.EGuideMode.List, isGuiMenu);
            }));

            switch (EpgGridSettings.GridMode)
            {
                case EpgGridSettings.EGuideMode.Grid:
                    list[0].Checked = true;
                    list[0].IsCheckable = true;
                    break;
                case EpgGridSettings.EGuideMode.GridTV:
                    list[1].Checked = true;
                    list[1].IsCheckable = true;
                    break;
                case EpgGridSettings.EGuideMode.List:
                    list[isGridTvLocked ? 1 : 2].Checked = true;
                    list[isGridTvLocked ? 1 : 2].IsCheckable = true;
                    break;
            }
        }

        /// <summary>
        /// One item per Grid_Zooms entry, labelled like "150%", carrying its index as the
        /// parameter. The handler stores that zoom and sends Epg_UpdateZoom; outside GUI menus it
        /// calls Back(NotExit) twice, where other handlers call it once.
        /// </summary>
        public static void CreateEpgToolsMenu_Grid_Zoom(UicMenuItemList list, bool isGuiMenu)
        {
            for (int n = 0; n < EpgGridSettings.Grid_Zooms.Length; n++)
            {
                var mi = new UicMenuItem(list.OwnerAppWindow, EpgGridSettings.Grid_Zooms[n].ToString() + "%",
                                   (AppWindows.AppWindow wnd, int index, object param) =>
                                   {
                                       EpgGridSettings.GridZoom = EpgGridSettings.Grid_Zooms[(int)param];
                                       list.OwnerAppWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.Epg_UpdateZoom);

                                       if (!isGuiMenu)
                                       {
                                           list.OwnerAppWindow.IUIMainApi_Back(EBackType.NotExit);

                                           list.OwnerAppWindow.IUIMainApi_Back(EBackType.NotExit);
                                       }
                                   }, n);
                // Only the item matching the current GridZoom is made checkable and checked; all
                // the others are neither.
                mi.IsCheckable = mi.Checked = EpgGridSettings.Grid_Zooms[n] == EpgGridSettings.GridZoom;
                list.Add(mi);
            }
        }

        /// <summary>
        /// Adds one item per language that storage reports for all channels, with the same handler
        /// as the Language submenu. current receives the index of the present default language and
        /// is left unchanged when no entry matches or the list is empty.
        /// </summary>
        static void CreateEpgLanguages(UicMenuItemList list, ref int current)
        {
            List<Channel> list1 =
             ChList.ChannelList._m.GetSubChannelListProc(ESubListType.AllChannel, null, null);
            List<LanguageID> resGen = EpgInstance.MainStorage.GetLanguageSortedList(list1);
            if (resGen.Count > 0)
            {
                int n = 0;
                foreach (LanguageID lngID in resGen)
                {
                    LanguageID oldID = EpgInstance.MainStorage.MainBaseDefaultLanguage;
                    if (lngID.IsSame(EpgInstance.MainStorage.MainBaseDefaultLanguage))
                    {
                        current = n;
                    }
                    list.Add(new UicMenuItem(list.OwnerAppWindow, lngID.GetName(n),
                                              (AppWindows.AppWindow wnd, int idx, object param) =>
                                              {
                                                  EpgInstance.MainStorage.MainBaseDefaultLanguage = (LanguageID)param;
                                                  list.OwnerAppWindow.IUIMainApi_SendSimpleCommand(UIC.AppWindows.EUICSimpleCommands.UpdateEpgAfterSetLanguage);
                                                  list.OwnerAppWindow.IUIMainApi_SwitchMode(
                                                      MenuPanelFunctions.GetChannelListModeOrNone(list.OwnerAppWindow),
                                                      UIC.RightSide.ERightSideMode.NoChange,
                                                      null);
                                              }, lngID));
                    n++;
                }
            }
        }

        #endregion
    }
}
