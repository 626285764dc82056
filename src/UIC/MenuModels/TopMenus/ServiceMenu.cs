/*
 * Builds the service menu from live engine state: current recording commands, one entry per active
 * recording, screenshot, guide, EPG scan, scheduler, teletext, VOD, mosaic and plugin modules.
 * Availability comes from the provider function flags, the current channel and the current graph,
 * so the menu has to be rebuilt to reflect state changes. AddRecordCommands decides the
 * start/stop, clip and download items. The record-clip submenu either offers EPG events, each
 * leading to an immediate or a scheduled recording, or offers fixed durations. Plugin entries and
 * DebugStartServer both open a module dialog through ModuleClick.
 */
using System;
using System.Collections.Generic;
using BaseEngine;
using CPC.Engines;
using UIC.AppWindows;

namespace UIC.MenuModels.TopMenus
{
	public class ServiceMenu
	{
		public static UicMenuItemList Create(AppWindow wnd)
		{
			UicMenuItemList list = new UicMenuItemList(wnd);
			Providers.AvailableFunctions afs = Providers.ProvidersManager._m.GetAllAvailableFunctions();
			BaseTypes.Channel ch = CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel();

			AddRecordCommands(list, true);
			
			list.AddSeparatorMark();



			var records = CPC.Engines.MultiChannel.RecordIdCollection._m.GetStatusAll();
			foreach (BaseEngine.RecordStatus rec in records)
			{
				// The click lambda captures this per-iteration copy so each item opens the dialog
				// for its own recording process ID.
				BaseEngine.RecordStatus rec_local = rec;

				string s = Tools.MyFolders.RemoveRecordPathIfNeed(rec.m_FileName);
				UicMenuItem mi = list.AddProcItem(s, () => { UIC.Actions.MenuHotKeysActions.UicRecordInfoMenuHotKeyAction.ShowRecordParamsDialog(rec_local.m_RecordProcessID); });
				mi.MenuLogos = UicMenuItem.EMenuLogos.Record;
			}

			
			
			// Screenshot is shown but disabled when nothing is playing; AddActionItem can return
			// null, so the result is checked before use.
			bool bAnyPlayback = Main.IsAnyPlayback();
			UicMenuItem mmi = list.AddActionItem(Actions.EAction.Screenshot);
			if (mmi != null)
				mmi.bEnabled = bAnyPlayback;

			list.AddSeparatorMark();

			// Guide is hidden only for a channel whose URL starts with "rtsp" in any letter case;
			// no channel or a null URL still shows it.
			if (ch == null || ch.m_Url == null || !ch.m_Url.StartsWith("rtsp", StringComparison.OrdinalIgnoreCase))
				list.AddActionItem(Actions.EAction.Guide);
			list.AddMenuHotkeyAction(Actions.MenuHotKeysActions.Shortcuts.UpdateAndScanEpg);

			list.AddMenuHotkeyAction(Actions.MenuHotKeysActions.Shortcuts.Scheduler);

			BaseEngine.MediaProperties mp_info = CPC.Engines.Main.CurrentGraph_GetMediaInfo();
			// Because && binds tighter than ||, teletext qualifies when the current media reports
			// teletext or the provider flags include Teletext. The item is then added only while
			// the prog engine works, and enabled only for a channel with an MPEG teletext PID
			// above 0.
			if (mp_info != null && mp_info.m_IsTeletextPresent || ((afs & Providers.AvailableFunctions.EFlags.Teletext) == Providers.AvailableFunctions.EFlags.Teletext))
			{
				if (CPC.Engines.Main.IsProgEngineWorking)
					list.AddActionItem(Actions.EAction.Teletext).bEnabled = (ch != null && ch.Mpeg != null && ch.Mpeg.GetTeletextPid() > 0);
			}
			
			list.AddSeparatorMark();

			// VOD and Mosaic stay visible but are disabled while any recording runs; Mosaic also
			// needs a current channel.
			if ((afs & Providers.AvailableFunctions.EFlags.VOD) == Providers.AvailableFunctions.EFlags.VOD)
			{
				list.AddMenuHotkeyAction(UIC.Actions.MenuHotKeysActions.Shortcuts.Vod).bEnabled = !BaseEngine.RecordProcessID.IsAnyRecording();
			}
			if (ch != null && (afs & Providers.AvailableFunctions.EFlags.Mosaic) == Providers.AvailableFunctions.EFlags.Mosaic)
			{
				var mi2 = list.AddMenuHotkeyAction(Actions.MenuHotKeysActions.Shortcuts.Mosaic);
				if (mi2 != null)
					mi2.bEnabled = !BaseEngine.RecordProcessID.IsAnyRecording();
			}
			list.AddSeparatorMark();

			if ((afs & Providers.AvailableFunctions.EFlags.HasUserModules) == Providers.AvailableFunctions.EFlags.HasUserModules)
			{
				UpdateModuleList(list);
			}

			return list;
		}
		

		/// <summary>
		/// Adds Stop/Start record, optionally Record Clip, and a Download item or submenu, based on
		/// the record possibility of the current graph. With no graph or an invalid graph ID, the
		/// possibility flags stay false.
		/// </summary>
		public static void AddRecordCommands(UicMenuItemList list, bool includeClip)
		{
			BaseEngine.Graph graph = CPC.Engines.Main.GetCurrentGraph();

			// True when there is no graph or when the graph reports a media channel status;
			// AddRecordClipMenuItem disables its item when this is false.
			bool bIsPlaybackCurrent = graph == null || graph.GetMediaChannelStatus() != null;
			BaseTypes.Channel ch = CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel();

			bool bIsRecordingNow = false, bIsPossibleRecordingClip = false, bIsPossibleRecordingNormal = false;

			BaseEngine.RecordPossibility rec_possib = null;

			if (graph != null && !graph.ID.IsInvalid)
			{
				rec_possib = graph.GetRecordPossibility();
				if (rec_possib != null)
				{
					bIsRecordingNow = rec_possib.m_bIsRecodingNow;

					var enRecord = CPC.Engines.Record.IsPossibleRecord(BaseEngine.GraphID.Current(), ref rec_possib);

					bIsPossibleRecordingClip = (enRecord & CPC.Engines.Record.EPossible.Clip) == CPC.Engines.Record.EPossible.Clip;
					bIsPossibleRecordingNormal = (enRecord & CPC.Engines.Record.EPossible.Normal) == CPC.Engines.Record.EPossible.Normal;
				}
			}

			// Without the SwitchRecord action, neither Stop nor Start record is added.
			var hotkey = Actions.ActionsManager._m.FindByID(Actions.EAction.SwitchRecord);
			
			if (hotkey != null)
			{
				var hk = hotkey.GuiHotKey;
				if (bIsRecordingNow)
				{
					list.AddActionItem(Actions.EAction.StopRecord).Hotkey = hk;
				}
				if (bIsPossibleRecordingNormal)
				{
					// The SwitchRecord hotkey goes to exactly one item: Stop while recording,
					// otherwise Start, which then gets Unknown.
					list.AddActionItem(Actions.EAction.StartRecord).Hotkey = (bIsRecordingNow) ? Actions.MyKeycode.Unknown : hk;
					if (includeClip) AddRecordClipMenuItem(list, graph, bIsRecordingNow, bIsPlaybackCurrent);
				}
			}

			if (graph != null)
			{
				var additionStreams1 = Tools.AdditionStreamUrlManager.GetAdditionStreamUrlCollection(ch,
					graph.ID, Tools.AdditionStreamUrlManager.EFilter.OnlyPossibleDownload);

				// Если записывается только галочка
				// и в список попадает как минимум одна ссылка для записи, 
				// то показывается кнопка "Загрузить"

				bool bPossibleDownload = additionStreams1 != null && additionStreams1.IsMoreThanOneItemPresent();

				// Download items appear when a clip can be recorded or the download-only stream
				// collection qualifies.
				if (bIsPossibleRecordingClip || bPossibleDownload)
				{
					var additionStreams2 = additionStreams1;
					Tools.AdditionStreamUrlManager.GetAdditionStreamUrlCollection(ch,
						graph.ID, Tools.AdditionStreamUrlManager.EFilter.All, ref additionStreams2);

					UicMenuItemList subList = new UicMenuItemList(list.OwnerAppWindow);

					bool bTest = false;
					PlaybackMenusSubs.SubChannelsMenuGenerator.
						InitSubChannelsMenuItem(CPC.Engines.Main.GetCurrentGraph(), subList, Tools.AdditionStreamUrlManager.EFilter.All,
							ref bTest, null);

					// Exactly one of three outcomes holds. A clip with no sub-channel entries
					// gives a plain Download item using the record possibility. A single entry is
					// renamed "Download" and added directly. Several entries go into a "Download"
					// submenu.
					if (bIsPossibleRecordingClip && subList.Count == 0)
					{
						list.AddProcItem(CPC.Loc.g.GetString("Download"), () => DownloadClipClick(rec_possib));
					}
					else if (subList.Count > 0)
					{
						if (subList.Count == 1)
						{
							subList[0].Text = CPC.Loc.g.GetString("Download");
							list.Add(subList[0]);
						}
						else
						{
							list.AddSubList(CPC.Loc.g.GetString("Download"), subList);
						}
					}
				}
			}
		}

		/// <summary>
		/// The tag must be a RecordPossibility or an AdditionStreamUrl: anything else makes the
		/// cast throw. Both paths ask for the record directory, start the download for the current
		/// channel, and play the error sound if it is refused.
		/// </summary>
		private static void DownloadClipClick(object tag)
		{
			if (tag is BaseEngine.RecordPossibility)
			{
				var rp = (BaseEngine.RecordPossibility) tag;
				var folder = NoPCL.API.Owner.Folder_FromPath(CPC.PlatformDepended.FileSystem.GetRecordDirectoryAndAsk());
				if (!ExchangeHub.ClipsDownloadManager._m.DownloadClip(
					CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel(), rp.m_ClipUrl, rp.m_ClipExt, folder))
				{
					UIC.PlatformDepended.API.UiSounds.PlayError();
				}
			}
			else
			{
				var rp = (BaseEngine.AdditionStreamUrl)tag;
				var folder = NoPCL.API.Owner.Folder_FromPath(CPC.PlatformDepended.FileSystem.GetRecordDirectoryAndAsk());
				if (!ExchangeHub.ClipsDownloadManager._m.DownloadClip(
					CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel(), rp.m_Url, rp.m_RecordExt, folder))
				{
					UIC.PlatformDepended.API.UiSounds.PlayError();
				}
			}
		}

		/// <summary>
		/// The Record Clip item is disabled for an invalid graph ID or when the playback flag is
		/// false. Otherwise it gets a submenu of clip-recordable EPG events or, if there are none,
		/// fixed durations.
		/// </summary>
		private static void AddRecordClipMenuItem(UicMenuItemList destList, BaseEngine.Graph graph, bool is_recording, bool is_current_not_playback)
		{
			UicMenuItem mi = new UicMenuItem(destList.OwnerAppWindow, CPC.Loc.g.GetString("Record Clip"));
			destList.Add(mi);


			if (graph.ID.IsInvalid || !is_current_not_playback)
				mi.bEnabled = false;
			else
			{
				BaseTypes.Channel ch;
				UicMenuItemList list = new UicMenuItemList(destList.OwnerAppWindow);

				// Загружаем список текущих событий
				List<EPG.Data.EpgEvent> 
					items = EPG.EpgInstance.MainStorage.GetEventsForClipRecording(out ch);

				if (items.Count > 0)
				{
					DateTime utcnow = DateTime.UtcNow;
					// Starts at today's UTC date while events are compared by local date, so the
					// first event can already trigger a separator. Example: an evening event
					// falling on the next local day gets a separator above it.
					DateTime last_date = utcnow.Date;

					foreach (EPG.Data.EpgEvent ev in items)
					{
						string info;
						BaseTypes.EpgEventText txt = ev.GetDefaultEpgText(EPG.EpgInstance.MainStorage.MainBaseDefaultLanguage);

						string txtd = txt.Caption + " " + txt.Description;
						// The caption plus description is cut to 80 characters at a word boundary,
						// then technical characters are replaced, before the time and duration
						// prefix is added.
						txtd = Tools.MyStrings.LimitWithEllipsisOnWordBoundary(txtd, 80);
						txtd = Tools.MyStrings.ReplaceTechChars(txtd);
						info = Tools.TimeFormat.ShortTimeStringUtc(ev.UtcTimeAsDT) + string.Format("  ({0:d2}:{1:d2}) - {2}",
							ev.DurationAsTS.Hours, ev.DurationAsTS.Minutes, txtd);

						DateTime dt = ev.UtcTimeAsDT.ToLocalTime();
						if (last_date != dt.Date)
						{
							last_date = dt.Date;
							list.AddSeparatorMark();
						}


						// An event that has already started records from now until its end; a
						// future event becomes a scheduler entry.
						if (utcnow >= ev.UtcTimeAsDT)
						{
							// Duration uses utcnow from menu build time, not click time: an event
							// ending at 21:00 UTC with the menu built at 20:40 records 20 minutes.
							list.AddProcItem(info, () => ClipRecNowParamsMenuItemClick(ev.UtcEndTimeAsDT - utcnow));
						}
						else
						{
						    list.AddProcItem(info, () => ClipSchedulerParamsMenuItemClick(ch, ev));
						}

						// The list stops growing once its count exceeds 15 after an event is
						// added.
						if (list.Count > 15) break;
					}
				}
				else
				{
					int[] itms = new int[] {5, 15, 30, 60, 120};
					for (int i = 0; i < itms.Length; i++)
					{
						// Copying into a local per iteration matters because lambdas capturing the
						// for-loop index i would all see its final value.
						int minute = itms[i];
						list.AddProcItem(string.Format("{0} {1}", minute, CPC.Loc.g.GetString("Minutes")), () => ClipRecNowParamsMenuItemClick(TimeSpan.FromMinutes(minute)));
					}
				}

				mi.ActionSubMenu = UIC.LeftSide.EMenuMode.RESERVED_FOR_SUBLIST_IN_PARAM2;
				mi.SubList = list;
			}
		}

		/// <summary>
		/// Pads the event by AdditionTime on both sides. With 5 minutes and an event at 20:00
		/// lasting 60 minutes, the entry starts at 19:55 and lasts 70 minutes.
		/// </summary>
		private static void ClipSchedulerParamsMenuItemClick(
			BaseTypes.Channel ch, EPG.Data.EpgEvent ev)
		{
			var si = new CPC.Scheduler.SchedulerItem(); 
			si.m_ChannelID = ch.m_ID;
			si.m_UtcStartTime = ev.UtcTimeAsDT - UIC.OptionsElements.SchedulerOptions.AdditionTime;
			si.m_Duration = ev.DurationAsTS + UIC.OptionsElements.SchedulerOptions.AdditionTime + UIC.OptionsElements.SchedulerOptions.AdditionTime;
			si.m_Name = ev.GetDefaultCaption(EPG.EpgInstance.MainStorage.MainBaseDefaultLanguage);

			// Looks up the EPG item 2 seconds after the event start, so the lookup lands inside
			// this event for file naming.
			var eparams = EPG.EpgInstance.GetEpgItemForRecord(ch.m_ID, ev.UtcTimeAsDT + TimeSpan.FromSeconds(2));

			// Составляем имя записи
			si.m_FileName = Tools.RecordFileNameGenerator._m.Make(CPC.Engines.Settings.CpcEnginesOptions.RecordFormat, ch, eparams, ev.UtcTimeAsDT.ToLocalTime());
			
			CPC.Scheduler.CPCScheduler._m.AddSchedulerItem(si);
		}

		private static void ClipRecNowParamsMenuItemClick(TimeSpan durationOr0)
		{
			var graph = CPC.Engines.Main.GetCurrentGraph();
			// Falls back to GraphID.Current() when there is no current graph.
			Actions.Items.StartRecord.MainStartRecordPoint(false, graph != null ? graph.ID : BaseEngine.GraphID.Current(), "", durationOr0, CPC.Scheduler.ESchedulerCommand.None);
		}


		private static void SleepTimerClick()
		{
			if (UIC.Managers.SleepTimerManager.bEnabledForInstanceOfApp == false)
				UIC.Managers.SleepTimerManager.bEnabledForInstanceOfApp = true;
			else
				UIC.Managers.SleepTimerManager.bEnabledForInstanceOfApp = false;
		}
		/// <summary>
		/// Adds one item per plugin module; a null module list adds nothing, and the returned
		/// version number is ignored.
		/// </summary>
		static void UpdateModuleList(UicMenuItemList list)
		{
			int ver;
			var md_list = CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.Module_GetList(EModuleListType.Plugins, out ver);

			if (md_list != null)
			{
				foreach (var module in md_list)
				{
					list.AddProcItem(module.Name, () => ModuleClick(module));
				}
			}
		}

		private static void ModuleClick(ModuleInfo module)
		{

			CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.
				Module_ShowDialog(CPC.PlatformDepended.Application.GetMainWinHandleForDialogs(), EModuleListType.Plugins, module.ID, BaseEngine.GraphID.Current());
		}

		/// <summary>
		/// Opens the dialog of the first plugin whose lower-cased name contains "server"; does
		/// nothing if none matches.
		/// </summary>
		public static void DebugStartServer()
		{
			int ver;
			var md_list =
				CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.Module_GetList(
					BaseEngine.EModuleListType.Plugins, out ver);

			if (md_list != null)
			{
				foreach (var module in md_list)
				{
					if (module.Name.ToLower().IndexOf("server") < 0) continue;
					ModuleClick(module);
					break;
				}
			}
		}
	}
}
