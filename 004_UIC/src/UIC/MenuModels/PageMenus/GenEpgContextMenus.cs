/*
 * Builds the EPG grid and list context menus into a UicMenuItemList, plus submenus for guide
 * style, grid zoom and EPG language. Each public Create method calls shared helpers in a fixed
 * order: actions for the focused event, then an "EPG_Now" item, a separator, and view settings.
 * Event actions appear only while the static EpgUIContextMenuApi is set. That API supplies an
 * EpgContextMenuParams whose event may be replaced by the one carried in the panel params, and the
 * item delegates capture that object so they act on it when clicked later. The guimenu flag hides
 * some items and skips the back navigation the handlers otherwise perform after a click.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace UIC.MenuModels.PageMenus
{
	public class GenEpgContextMenus
	{
		/// <summary>
		/// Carries the channel, channel node, event, scheduler intervals and language for one menu
		/// build; its computed properties decide which event actions are offered.
		/// </summary>
		public class EpgContextMenuParams
		{
			public EPG.Data.EpgChannel EpgChannel2;

			public ChList.Node ChannelNode;

			public EPG.Data.EpgEvent EpgEvent;

			public UIC.RightSide.Scheduler.SchedulerTimeIntervals SchedulerTimeIntervals;

			public BaseTypes.LanguageID LanguageID;

			public bool IsArchive
			{
				get
				{
					// Not archived when there is no event, no EPG channel, or the channel keeps no
					// archive (zero ArchiveRecordTime).
					if (EpgEvent == null || EpgChannel2 == null || EpgChannel2.OrigenalChannel.ArchiveRecordTime == TimeSpan.Zero)
					{
						return false;
					}
					DateTime now = DateTime.UtcNow;
					// The event start must lie strictly inside the window (now minus
					// ArchiveRecordTime, now). With a 3-day archive, an event that started 2 hours
					// ago passes; one that started 4 days ago, or a future event, does not.
					return EpgEvent.UtcTimeAsDT > now - EpgChannel2.OrigenalChannel.ArchiveRecordTime && EpgEvent.UtcTimeAsDT < now;
				}
			}

			/// <summary>
			/// Fake events used as day headers get no event operations.
			/// </summary>
			public bool bNeedEventsOperations => EpgEvent != null && !EpgEvent.IsFakeEventForDayHeader;

			/// <summary>
			/// With a channel but no event, playback is always offered; with an event, only once
			/// its start time is at or before now.
			/// </summary>
			public bool bNeedChannelPlayback
			{
				get
				{
					if (EpgChannel2 != null)
					{
						if (EpgEvent != null)
						{
							return EpgEvent.UtcTimeAsDT <= DateTime.UtcNow;
						}
						return true;
					}
					return false;
				}
			}
		}

		/// <summary>
		/// GetEpgContext is called once for each menu build that includes event actions.
		/// </summary>
		public interface IEpgUIContextMenuApi
		{
			EpgContextMenuParams GetEpgContext();

			bool OpenChannel(EPG.Data.EpgChannel ch, EPG.Data.EpgEvent ev);
		}

		/// <summary>
		/// While this is null, AddCurrentElementActions adds nothing, not even its separator.
		/// </summary>
		public static IEpgUIContextMenuApi EpgUIContextMenuApi { get; set; }

		public static void CreateEpgGridMenu(UIC.DialogPanels.DlgPanelInitParams item, UicMenuItemList list, bool guimenu)
		{
			// The event comes from TagForResultOrSecondParam only when that is an EpgEvent;
			// otherwise null is passed and the context's own event is kept.
			AddCurrentElementActions(list, guimenu, (item != null) ? (item.TagForResultOrSecondParam as EPG.Data.EpgEvent) : null);
			AddEpgNow(list, guimenu);
			list.AddSeparatorMark();
			list.Add(new UicMenuItem(list.OwnerAppWindow, UIC.LeftSide.EMenuMode.EpgGridZoom, null));
			AddCommonEpgMenu(list, guimenu);
		}

		/// <summary>
		/// Always built as a GUI menu, so the Back-to-channel, search and resize items of
		/// AddCommonEpgMenu are never involved here.
		/// </summary>
		public static void CreateEpgGridTopMenu(UIC.DialogPanels.DlgPanelInitParams item, UicMenuItemList list)
		{
			bool guimenu = true;
			AddCurrentElementActions(list, guimenu, (item != null) ? (item.TagForResultOrSecondParam as EPG.Data.EpgEvent) : null);
			AddEpgNow(list, guimenu);
			list.AddSeparatorMark();
			list.Add(new UicMenuItem(list.OwnerAppWindow, UIC.LeftSide.EMenuMode.EpgGridZoom, null));
			AddEpgStyleSelector(list);
			AddShowDescription(list, guimenu);
			AddEpgLanguagesIfNeed(list);
		}

		/// <summary>
		/// Only the actions for the focused event, with no "EPG_Now" item or view settings.
		/// </summary>
		public static void CreateEpgShortListMenu(UIC.DialogPanels.DlgPanelInitParams item, UicMenuItemList list, bool guimenu)
		{
			AddCurrentElementActions(list, guimenu, (item != null) ? (item.TagForResultOrSecondParam as EPG.Data.EpgEvent) : null);
		}

		public static void CreateEpgListMenu(UIC.DialogPanels.DlgPanelInitParams item, UicMenuItemList list, bool guimenu)
		{
			AddCurrentElementActions(list, guimenu, (item != null) ? (item.TagForResultOrSecondParam as EPG.Data.EpgEvent) : null);
			AddEpgNow(list, guimenu);
			list.AddSeparatorMark();
			AddCommonEpgMenu(list, guimenu);
		}

		public static void CreateEpgListTopMenu(UIC.DialogPanels.DlgPanelInitParams item, UicMenuItemList list)
		{
			AddCurrentElementActions(list, guimenu: true, (item != null) ? (item.TagForResultOrSecondParam as EPG.Data.EpgEvent) : null);
			AddEpgNow(list, isGuiMenu: true);
			list.AddSeparatorMark();
			AddEpgStyleSelector(list);
			AddShowDescription(list, isGuiMenu: true);
			AddEpgLanguagesIfNeed(list);
		}

		/// <summary>
		/// The description is the trimmed Description, then a line break and AdditionDescription
		/// (untrimmed), then " (N+)" when ParentControl is positive. The caption is the short UTC
		/// start time, the duration as "(hh:mm)" and the event caption, joined with two spaces; a
		/// 65-minute event gives "(01:05)".
		/// </summary>
		public static void GetEventCaptionAndDescription(EPG.Data.EpgEvent ev, out string caption, out string description, BaseTypes.LanguageID lngID)
		{
			EPG.Data.EpgEventText text = ev.GetDefaultEpgText(lngID);
			StringBuilder sbDescription = new StringBuilder();
			if (!string.IsNullOrEmpty(text.Description))
			{
				sbDescription.Append(text.Description.Trim());
			}
			if (!string.IsNullOrEmpty(text.AdditionDescription))
			{
				if (sbDescription.Length != 0)
				{
					// The line break is added only when a main description precedes it, so an
					// event with just an additional description does not start with a blank line.
					sbDescription.AppendLine("");
				}
				sbDescription.Append(text.AdditionDescription);
			}
			if (ev.ParentControl > 0)
			{
				sbDescription.AppendFormat(" ({0}+)", ev.ParentControl);
			}
			string iconsPart = $"{Tools.TimeFormat.ShortTimeStringUtc(ev.UtcTimeAsDT)}  ({ev.DurationAsTS.Hours:d2}:{ev.DurationAsTS.Minutes:d2})";
			caption = iconsPart + "  " + text.Caption;
			description = sbDescription.ToString();
		}

		/// <summary>
		/// Adds the event's actions in groups: playback (open channel, record from archive), a
		/// separator if either was added, then event operations. A trailing separator follows
		/// whenever the API is set.
		/// </summary>
		private static void AddCurrentElementActions(UicMenuItemList list, bool guimenu, EPG.Data.EpgEvent ev)
		{
			if (EpgUIContextMenuApi != null)
			{
				EpgContextMenuParams prm = EpgUIContextMenuApi.GetEpgContext();
				if (ev != null)
				{
					// A passed-in event overrides the context's event before any property is
					// evaluated.
					prm.EpgEvent = ev;
				}
				bool isExist = false;
				// "OpenChannel" is offered for events that have already started, or for a channel
				// with no event.
				if (prm.bNeedChannelPlayback || prm.IsArchive)
				{
					list.Add(new UicMenuItem(list.OwnerAppWindow, CPC.Loc.g.GetString("OpenChannel"), delegate
					{
						// Leaves EPG mode and clears both side panels before switching, so the
						// channel is shown instead of the guide.
						list.OwnerAppWindow.ChannelListState.SetEpgMode(isEpgMode: false);
						list.OwnerAppWindow.IUIMainApi_SwitchMode(UIC.LeftSide.ELeftSideMode.None, UIC.RightSide.ERightSideMode.NoneExtOrRadio, new UIC.DialogPanels.DlgPanelInitParams());
						CPC.Engines.SetChannelParams chParam = new CPC.Engines.SetChannelParams(prm.ChannelNode, addInChannelHistory: true);
						if (prm.EpgEvent != null)
						{
							// The event start is passed as the channel's utcTime; without an event
							// no time is set.
							chParam.utcTime = prm.EpgEvent.UtcTimeAsDT;
						}
						CPC.Engines.Main.SetCurrentChannel(chParam);
					}));
					isExist = true;
				}
				if (prm.IsArchive)
				{
					// "Options_Record" appears only for archived events and sets the channel with
					// a ByTime child-channel mode plus a clip duration.
					list.Add(new UicMenuItem(list.OwnerAppWindow, CPC.Loc.g.GetString("Options_Record"), delegate
					{
						CPC.Engines.SetChannelParams setChannelParams = new CPC.Engines.SetChannelParams(prm.ChannelNode, addInChannelHistory: true);
						setChannelParams.SetChildChannelMode = CPC.Engines.BaseEngine.ESetChildChannelMode.ByTime;
						TimeSpan addition = UIC.OptionsElements.SchedulerOptions.AdditionTime;
						// The clip is padded by AdditionTime on both sides: a 60-minute event at
						// 20:00 with 5 minutes of addition starts at 19:55 and lasts 70 minutes.
						setChannelParams.RecordClipDuration = prm.EpgEvent.DurationAsTS + addition + addition;
						setChannelParams.utcTime = prm.EpgEvent.UtcTimeAsDT - addition;
						CPC.Engines.Main.SetCurrentChannel(setChannelParams);
					}));
					isExist = true;
				}
				if (isExist)
				{
					list.AddSeparatorMark();
				}
				// Description, copy, planned record and reminder need a real event, because each
				// handler reads prm.EpgEvent.
				if (prm.bNeedEventsOperations)
				{
					list.Add(new UicMenuItem(list.OwnerAppWindow, CPC.Loc.g.GetString("Full description"), delegate
					{
						GetEventCaptionAndDescription(prm.EpgEvent, out var caption, out var description, prm.LanguageID);
						UIC.PopupDialogs.MessageBox.ShowMessageBox(caption, description, null, list.OwnerAppWindow);
					}));
					list.Add(new UicMenuItem(list.OwnerAppWindow, CPC.Loc.g.GetString("Copy"), delegate
					{
						GetEventCaptionAndDescription(prm.EpgEvent, out var caption, out var description, prm.LanguageID);
						UIC.PlatformDepended.API.Clipboard.SetClipboardLine(caption + "\n" + description);
					}));
					// Planned recording and reminders are offered only for events that start in
					// the future.
					if (prm.EpgEvent.UtcTimeAsDT > DateTime.UtcNow)
					{
						list.Add(new UicMenuItem(list.OwnerAppWindow, CPC.Loc.g.GetString("Planned record"), delegate
						{
							UIC.RightSide.UicEpg.EpgFunctions.AddRecordTask(prm.SchedulerTimeIntervals, prm.EpgChannel2, prm.EpgEvent, list.OwnerAppWindow);
						}));
						list.Add(new UicMenuItem(list.OwnerAppWindow, CPC.Loc.g.GetString("Set a reminder"), delegate
						{
							UIC.RightSide.UicEpg.EpgFunctions.AddReminder(prm.SchedulerTimeIntervals, prm.EpgChannel2, prm.EpgEvent, prm.LanguageID, list.OwnerAppWindow);
						}));
					}
				}
				list.AddSeparatorMark();
			}
		}

		/// <summary>
		/// Appends the view settings, a separator, then navigation items; several items appear only
		/// when guimenu is false.
		/// </summary>
		private static void AddCommonEpgMenu(UicMenuItemList list, bool guimenu)
		{
			AddEpgStyleSelector(list);
			AddShowDescription(list, guimenu);
			AddEpgLanguagesIfNeed(list);
			list.AddSeparatorMark();
			// "Back to channel" requires the multichannel manager to exist and be in playback.
			if ((UIC.MultiChannel.ProgTVMultiChannelManager._m != null) && UIC.MultiChannel.ProgTVMultiChannelManager._m.IsPlayback && !guimenu)
			{
				list.Add(new UicMenuItem(list.OwnerAppWindow, CPC.Loc.g.GetString("Back to channel"), delegate
				{
					UIC.Actions.Items.LastChannel.BackToChannelClick();
				}));
			}
			// Search is offered only when a remote control is present.
			if (UIC.Managers.InputTypeManager.bRcPressent && !guimenu)
			{
				list.Add(new UicMenuItem(list.OwnerAppWindow, CPC.Loc.g.GetString("EPG_Search"), delegate
				{
					list.OwnerAppWindow.IUIMainApi_SendSimpleCommand(UIC.AppWindows.EUICSimpleCommands.SearchMode);
					MenuPanelFunctions.LeftMenuItemTvRadioBack(list.OwnerAppWindow);
				}));
			}
			if (CPC.Customization.GlobalCPC.IsMeldaTraEnginePossible)
			{
				list.Add(new UicMenuItem(list.OwnerAppWindow, CPC.Loc.g.GetString("Scheduler"), delegate
				{
					list.OwnerAppWindow.IUIMainApi_SwitchMode(UIC.LeftSide.ELeftSideMode.SchedulerCommandsMenu, UIC.RightSide.ERightSideMode.Scheduler, new UIC.DialogPanels.DlgPanelInitParams());
				}));
			}
			// "Main menu" is added only in the main window and only while its header is hidden.
			if (list.OwnerAppWindow.WindowClassID == UIC.AppWindows.AppWindow.EWindowClassID.Main && !list.OwnerAppWindow.AppWindowHeaderApi.IsVisible())
			{
				list.Add(new UicMenuItem(list.OwnerAppWindow, CPC.Loc.g.GetString("Main menu"), delegate
				{
					list.OwnerAppWindow.IUIMainApi_SwitchMode(UIC.LeftSide.ELeftSideMode.Menu, UIC.RightSide.ERightSideMode.NoChange, new UIC.DialogPanels.DlgPanelInitParams(UIC.LeftSide.EMenuMode.MainMenu));
				}));
			}
			if (!guimenu)
			{
				PagesRootMenu.CreateResizeMenuItem2(list, multiChannelSupport: false);
			}
		}

		/// <summary>
		/// Orders languages by the name GetName returns for -1.
		/// </summary>
		private static int ILanguageComparer_Compare(BaseTypes.LanguageID x, BaseTypes.LanguageID y)
		{
			return x.GetName(-1).CompareTo(y.GetName(-1));
		}

		/// <summary>
		/// Adds a "Language" submenu only when the current channel tree exists and reports two or
		/// more EPG languages; otherwise the list is left untouched.
		/// </summary>
		public static void AddEpgLanguagesIfNeed(UicMenuItemList list)
		{
			ChList.ChannelTree currentTree = ChList.ChannelList._m.GetCurrentTree();
			if (currentTree == null)
			{
				return;
			}
			Dictionary<uint, int> languages_dic = currentTree.Info_GetLanguageList();
			if (languages_dic.Count < 2)
			{
				return;
			}
			List<BaseTypes.LanguageID> languages_list = new List<BaseTypes.LanguageID>();
			foreach (uint u in languages_dic.Keys)
			{
				// The dictionary keys are language codes, wrapped here as LanguageID; the counts
				// stored as values are not used for ordering.
				languages_list.Add(new BaseTypes.LanguageID(u));
			}
			languages_list.Sort(ILanguageComparer_Compare);
			UicMenuItemList submenu = new UicMenuItemList(list.OwnerAppWindow);
			int epg_id = 0;
			foreach (BaseTypes.LanguageID lng in languages_list)
			{
				// Each item is labelled with GetName of its position after sorting and carries its
				// LanguageID as the click parameter. Clicking sets the default EPG language, asks
				// the window to refresh the EPG, then switches the left side to the channel list
				// mode or none.
				submenu.Add(new UicMenuItem(list.OwnerAppWindow, lng.GetName(epg_id), delegate(UIC.AppWindows.AppWindow wnd, int idx, object param)
				{
					EPG.EpgInstance.MainStorage.MainBaseDefaultLanguage = (BaseTypes.LanguageID)param;
					list.OwnerAppWindow.IUIMainApi_SendSimpleCommand(UIC.AppWindows.EUICSimpleCommands.UpdateEpgAfterSetLanguage);
					list.OwnerAppWindow.IUIMainApi_SwitchMode(MenuPanelFunctions.GetChannelListModeOrNone(list.OwnerAppWindow), UIC.RightSide.ERightSideMode.NoChange, null);
				}, lng));
				epg_id++;
			}
			list.Add(new UicMenuItem(CPC.Loc.g.GetString("Language"), submenu));
		}

		public static void AddShowDescription(UicMenuItemList list, bool isGuiMenu)
		{
			// The description toggle is not offered when the guide is in grid-plus-TV mode.
			if (UIC.OptionsElements.EpgGridSettings.EpgMode(list.OwnerAppWindow) != UIC.RightSide.ERightSideMode.EPG_GridTV)
			{
				UicMenuItem item = new UicMenuItem(list.OwnerAppWindow, CPC.Loc.g.GetString("GridDescription"), delegate
				{
					// The click flips the stored setting and then tells the window to refresh the
					// description; the check mark is set only when the menu is built.
					UIC.OptionsElements.EpgGridSettings.ShowDescription = !UIC.OptionsElements.EpgGridSettings.ShowDescription;
					list.OwnerAppWindow.IUIMainApi_SendSimpleCommand(UIC.AppWindows.EUICSimpleCommands.Epg_UpdateDescription);
					if (!isGuiMenu)
					{
						list.OwnerAppWindow.IUIMainApi_Back(UIC.AppWindows.EBackType.NotExit, UIC.AppWindows.ELeftSideDialogButton.Unknow, false);
					}
				});
				item.IsCheckable = true;
				item.Checked = UIC.OptionsElements.EpgGridSettings.ShowDescription;
				list.Add(item);
			}
		}

		public static void AddEpgNow(UicMenuItemList list, bool isGuiMenu)
		{
			list.Add(new UicMenuItem(list.OwnerAppWindow, CPC.Loc.g.GetString("EPG_Now"), delegate
			{
				// An error sound plays when the window does not accept the Now command; the back
				// step still runs afterwards.
				if (!list.OwnerAppWindow.IUIMainApi_SendSimpleCommand(UIC.AppWindows.EUICSimpleCommands.Now))
				{
					UIC.PlatformDepended.API.UiSounds.PlayError();
				}
				if (!isGuiMenu)
				{
					list.OwnerAppWindow.IUIMainApi_Back(UIC.AppWindows.EBackType.NotExit, UIC.AppWindows.ELeftSideDialogButton.Unknow, false);
				}
			}));
		}

		public static void AddEpgStyleSelector(UicMenuItemList list)
		{
			// The style entry requires grid mode to be possible and the timeline not to be hidden
			// by customization.
			if (UIC.OptionsElements.EpgGridSettings.IsGridModePossible && !CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.Timeline))
			{
				list.Add(new UicMenuItem(list.OwnerAppWindow, UIC.LeftSide.EMenuMode.EpgGridStyle, null));
			}
		}

		private static void CreateEpgToolsMenu_StyleProc(UIC.AppWindows.AppWindow wnd, UIC.OptionsElements.EpgGridSettings.EGuideMode mode, bool isGuiMenu)
		{
			if (!isGuiMenu)
			{
				// The back step is taken before the mode is stored, and the guide is shown again
				// asynchronously on the UI thread.
				wnd.IUIMainApi_Back(UIC.AppWindows.EBackType.NotExit, UIC.AppWindows.ELeftSideDialogButton.Unknow, false);
			}
			UIC.OptionsElements.EpgGridSettings.GridMode = mode;
			CPC.PlatformDepended.Sync.UIRunAsync(delegate
			{
				UIC.Actions.Items.SwitchToGuide.ShowGuide(false);
			});
		}

		/// <summary>
		/// Items are added in the order Grid, Grid+TV (only if the window supports it), List, and
		/// the check mark is placed by absolute index. This assumes the list is empty on entry:
		/// without Grid+TV, List sits at index 1 instead of 2.
		/// </summary>
		public static void CreateEpgToolsMenu_Style(UicMenuItemList list, bool isGuiMenu)
		{
			bool disableTv = !UIC.OptionsElements.EpgGridSettings.IsGridTVPossible(list.OwnerAppWindow);
			list.Add(new UicMenuItem(list.OwnerAppWindow, CPC.Loc.g.GetString("Epg_Grid"), delegate
			{
				CreateEpgToolsMenu_StyleProc(list.OwnerAppWindow, UIC.OptionsElements.EpgGridSettings.EGuideMode.Grid, isGuiMenu);
			}));
			if (!disableTv)
			{
				list.Add(new UicMenuItem(list.OwnerAppWindow, CPC.Loc.g.GetString("Epg_Grid") + "+TV", delegate
				{
					CreateEpgToolsMenu_StyleProc(list.OwnerAppWindow, UIC.OptionsElements.EpgGridSettings.EGuideMode.GridTV, isGuiMenu);
				}));
			}
			list.Add(new UicMenuItem(list.OwnerAppWindow, CPC.Loc.g.GetString("Epg_List"), delegate
			{
				CreateEpgToolsMenu_StyleProc(list.OwnerAppWindow, UIC.OptionsElements.EpgGridSettings.EGuideMode.List, isGuiMenu);
			}));
			switch (UIC.OptionsElements.EpgGridSettings.GridMode)
			{
			case UIC.OptionsElements.EpgGridSettings.EGuideMode.Grid:
				list[0].Checked = true;
				list[0].IsCheckable = true;
				break;
			case UIC.OptionsElements.EpgGridSettings.EGuideMode.GridTV:
				list[1].Checked = true;
				list[1].IsCheckable = true;
				break;
			case UIC.OptionsElements.EpgGridSettings.EGuideMode.List:
				list[(!disableTv) ? 2 : 1].Checked = true;
				list[(!disableTv) ? 2 : 1].IsCheckable = true;
				break;
			}
		}

		public static void CreateEpgToolsMenu_Grid_Zoom(UicMenuItemList list, bool isGuiMenu)
		{
			// One item per Grid_Zooms entry, labelled like "150%" and given its array index as the
			// click parameter.
			for (int i = 0; i < UIC.OptionsElements.EpgGridSettings.Grid_Zooms.Length; i++)
			{
				UicMenuItem item = new UicMenuItem(list.OwnerAppWindow, UIC.OptionsElements.EpgGridSettings.Grid_Zooms[i] + "%", delegate(UIC.AppWindows.AppWindow wnd, int index, object param)
				{
					UIC.OptionsElements.EpgGridSettings.GridZoom = UIC.OptionsElements.EpgGridSettings.Grid_Zooms[(int)param];
					list.OwnerAppWindow.IUIMainApi_SendSimpleCommand(UIC.AppWindows.EUICSimpleCommands.Epg_UpdateZoom);
					if (!isGuiMenu)
					{
						// Non-GUI menus step back twice here, where the other handlers in this
						// file step back once.
						list.OwnerAppWindow.IUIMainApi_Back(UIC.AppWindows.EBackType.NotExit, UIC.AppWindows.ELeftSideDialogButton.Unknow, false);
						list.OwnerAppWindow.IUIMainApi_Back(UIC.AppWindows.EBackType.NotExit, UIC.AppWindows.ELeftSideDialogButton.Unknow, false);
					}
				}, i);
				// Only the entry equal to the current GridZoom becomes checkable and checked; if
				// none matches, no entry shows a check mark.
				item.IsCheckable = (item.Checked = (UIC.OptionsElements.EpgGridSettings.Grid_Zooms[i] == UIC.OptionsElements.EpgGridSettings.GridZoom));
				list.Add(item);
			}
		}

		/// <summary>
		/// Lists the languages of all channels across all trees in the storage's sorted order,
		/// setting current to the index of the default language. When none matches, current keeps
		/// its incoming value; when there are no languages, nothing is added.
		/// </summary>
		private static void CreateEpgLanguages(UicMenuItemList list, ref int current)
		{
			List<BaseTypes.Channel> ch_list = ((ChList.Storage.ChannelsStorage)ChList.ChannelList._m).GetSubChannelListProc(ChList.Storage.ESubListType.AllChannelsFromAllTrees, null, null);
			List<BaseTypes.LanguageID> languages = EPG.EpgInstance.MainStorage.GetLanguageSortedList(ch_list);
			if (languages.Count <= 0)
			{
				return;
			}
			int tt = 0;
			foreach (BaseTypes.LanguageID lng in languages)
			{
				if (lng.IsSame(EPG.EpgInstance.MainStorage.MainBaseDefaultLanguage))
				{
					current = tt;
				}
				list.Add(new UicMenuItem(list.OwnerAppWindow, lng.GetName(tt), delegate(UIC.AppWindows.AppWindow wnd, int idx, object param)
				{
					EPG.EpgInstance.MainStorage.MainBaseDefaultLanguage = (BaseTypes.LanguageID)param;
					list.OwnerAppWindow.IUIMainApi_SendSimpleCommand(UIC.AppWindows.EUICSimpleCommands.UpdateEpgAfterSetLanguage);
					list.OwnerAppWindow.IUIMainApi_SwitchMode(MenuPanelFunctions.GetChannelListModeOrNone(list.OwnerAppWindow), UIC.RightSide.ERightSideMode.NoChange, null);
				}, lng));
				tt++;
			}
		}
	}
}
