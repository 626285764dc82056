/*
 * Builds the Service menu from the current graph's recording state and the functions the providers
 * report. Create reads the graph's RecordPossibility to choose between stop and start record,
 * direct or per-stream Download entries and a Record Clip submenu, then adds scan, EPG update,
 * scheduler, multiplex properties and module entries. The Record Clip submenu offers end times
 * from EPG events or from fixed intervals, and the chosen time goes to
 * CStartRecordAction.MainStartRecordPoint. Downloads go through ClipsDownloadManager into a folder
 * asked from the user at click time.
 */
using BaseEngine;
using BaseTypes;
using CPC;
using CPC.Engines;
using CPC.Loc;
using CPC.Scheduler;
using CPC.UI;
using CPC.UI.MenuPanels;
using ExchangeHub;
using NoPCL;
using NotModalForms;
using ElmeVex.Actions;
using ProgDvbNet.EpgCD;
using ElmeVex.VideoPanels;
using Providers;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using Tools;
using UIC.Actions;
using UIC.Actions.MenuHotKeysActions;
using UIC.LeftMenuPages.ProgDVB;
using UIC.UIManager;

namespace ElmeVex.Menu
{
	// ------------------------------------------------------------------------
	/// <summary>
	/// Клас, который создает меню "Сервис" из главного ТВ-меню ))
	/// </summary>
	internal class ServiceMenu : ProgDvbMenuBase
	{
		[SuppressMessage( "Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity" )]
		public static UicMenuItemList Create()
		{
			UicMenuItemList list = new UicMenuItemList();

			Channel currentChannel = BaseEngine.CurrentGraph.GetCurrentChannel();
			AvailableFunctions availableFunctions = ProvidersManager._m.GetAllAvailableFunctions();
			Graph graph = Main.GetGraph( Manager._m.CurrrentGraph );
			// This is true when there is no graph or when the graph has a media channel status; it
			// is passed on as is_current_not_playback.
			bool bGraphIsPlayed = graph==null || graph.GetMediaChannelStatus()!=null;
			bool is_recording = false;
			bool possible_start_record = false;
			bool possible_record_clip = false;
			RecordPossibility recPos = null;
			// Without a graph, with an invalid graph ID or without a RecordPossibility, all three
			// recording flags stay false.
			if( graph!=null && !graph.ID.IsInvalid )
			{
				recPos = graph.GetRecordPossibility();
				if( recPos!=null )
				{
					is_recording = recPos.m_bIsRecodingNow;
					// The two checks differ only in their two flags: the first allows a direct
					// Download, the second allows StartRecord and Record Clip; recPos is passed by
					// ref and the Download lambda later captures it.
					possible_start_record = Main.IsPossibleRecord(GraphID.Current(), ref recPos, false, true);
					possible_record_clip = Main.IsPossibleRecord(GraphID.Current(), ref recPos, true, false);
				}
			}
			
			if( is_recording )// ведем запись потока
			{
				list.AddActionItem( EAction.StopRecord );

				list.AddProcItem( PLoc.GetString( "MF_MM_Service_Clip params" ), ShowRecordParamsDialog );
			}
			else
			{
				if( possible_record_clip )
					list.AddActionItem( EAction.StartRecord ).Hotkey = ActionsManager._m.FintByID(EAction.StartRecordSchedule).GuiHotKey;
			} // не ведем, но можно начать запись
			
			if(graph!=null)
			{
				bool bSearchMultyChAvail = MainForm._m.ToolButtonSubChannels.Visible && MainForm._m.ToolButtonSubChannels.Enabled;
				// Entered when a direct start is possible or the sub-channels toolbar button is
				// visible and enabled.
				if( possible_start_record | bSearchMultyChAvail )
				{
					AdditionStreamUrlCollection aColl = AdditionStreamUrlManager.GetAdditionStreamUrlCollecttion(currentChannel, graph.ID, AdditionStreamUrlManager.EFilter.GetStreamRecordList);
					UicMenuItemList proxyList = new UicMenuItemList();
					bool bWasSep = false;
					// proxyList is filled with one item per extra record stream of the current
					// graph.
					SubChannelsMenuGenerator.InitSubChannelsMenuItem(Main.GetCurrentGraph(), proxyList, AdditionStreamUrlManager.EFilter.GetStreamRecordList, ref bWasSep);
					// A direct Download item is added when a direct start is possible and there
					// are no extra streams.
					if( possible_start_record && proxyList.Count == 0 )
					{
						// The lambda passes recPos, so DownloadClipClick takes its
						// RecordPossibility branch.
						list.AddProcItem( g.GetString( "Download" ), () => DownloadClipClick( recPos ) );
					}
					else
					if(proxyList.Count>0)
					{
						// A single stream item is renamed Download and added directly; with
						// several, for example three, they are placed under one Download submenu.
						if( proxyList.Count == 1 )
						{
							proxyList[0].Text = g.GetString("Download"); // вместо "Record Clip" должно быть "Download"
							list.Add(proxyList[0]);					
						}
						else
						{
							UicMenuItem sub = new UicMenuItem(g.GetString("Download"), null, proxyList);
							sub.ActionSubMenu = EMenuMode.ChildList;
							list.Add(sub);
						}
					}
				}
				if( possible_record_clip)
				{
					AddRecordClipMenuItem( list, graph, is_recording, bGraphIsPlayed );
				}
			}
			list.AddSeparatorMark();

			list.AddActionItem( EAction.ScanDialog );

			list.AddProcItem(PLoc.GetString("MF_MM_Service_Update EPG Base"), DoUpdateGuideBase);
			list.AddMenuHotkeyAction(Shortcuts2.Scheduler);

			// Multiplex properties are offered only when the Properties bit is set in the combined
			// provider functions.
			if( ( availableFunctions & AvailableFunctions.Properties ) == AvailableFunctions.Properties )
				list.AddActionItem( EAction.MultiplexProps );

			list.AddSeparatorMark();

			if( ( availableFunctions & AvailableFunctions.Modules ) == AvailableFunctions.Modules )
			{
				UpdateModuleList( list );
			}

			return list;
		}


		#region class SchedulerMenuHotKeyAction : BaseMenuHotKeyAction
		/// <summary>
		/// Hotkey action bound to the Scheduler shortcut; Execute toggles the scheduler window
		/// against the main form and reports the action as handled.
		/// </summary>
		public class SchedulerMenuHotKeyAction : BaseMenuHotKeyAction
		{
			public SchedulerMenuHotKeyAction() : base( Loc.g.GetString( "Scheduler" ), Shortcuts2.Scheduler )
			{
			}

			public override bool Execute()
			{
				Sheduler.InvertShow( MainForm._m );
				return true;
			}
		}
		#endregion

		/// <summary>
		/// A RecordPossibility tag supplies the clip URL and extension; any other tag is read as an
		/// AdditionStreamUrl for its URL and record extension. A failed download gives an error
		/// beep.
		/// </summary>
		private static void DownloadClipClick(object tag)
		{
			if(tag is RecordPossibility)
			{
				RecordPossibility recArgs = (RecordPossibility) tag;
				PclFolder destination = API.Owner.Folder_FromPath(CStartRecordAction.GetRecordDirectoryAndAsk());
				if( !ClipsDownloadManager._m.DownloadClip( BaseEngine.CurrentGraph.GetCurrentChannel(), 
					recArgs.m_ClipUrl, 
					recArgs.m_ClipExt, destination ) )
				{
					GuiSounds.ErrorBeep();
				}
			}
			else
			{
				AdditionStreamUrl url = (AdditionStreamUrl) tag;
				PclFolder destination = API.Owner.Folder_FromPath(CStartRecordAction.GetRecordDirectoryAndAsk());
				if(!ClipsDownloadManager._m.DownloadClip(BaseEngine.CurrentGraph.GetCurrentChannel(),
					url.m_Url, 
					url.m_RecordExt, destination))
				{
					GuiSounds.ErrorBeep();
				}
			}
		}

		private static void ShowRecordParamsDialog()
		{
			using( RecordClipParamsForm f = new RecordClipParamsForm() )
			{
				f.ShowDialog( MainForm._m );
			}
		}

		/// <summary>
		/// The item is always added but is left disabled, with no submenu, when the graph ID is
		/// invalid or is_current_not_playback is false.
		/// </summary>
		private static void AddRecordClipMenuItem(UicMenuItemList destList, Graph graph, bool is_recording, bool is_current_not_playback)
		{
			UicMenuItem mi = new UicMenuItem( PLoc.GetString( "MF_MM_Service_Record Clip" ), null );
			destList.Add( mi );
			if( graph.ID.IsInvalid || !is_current_not_playback )
			{
				mi.bEnabled = false;
			}
			else
			{
				UicMenuItemList sub = new UicMenuItemList();

				List<EpgEvent> list = EPG.EpgInstance.MainStorage.GetEventsForClipRecoring();

				if( list.Count > 0 )
				{
					// currDay starts at the current UTC date and is compared with local event
					// dates; a separator is added each time the local date changes.
					DateTime currDay = DateTime.UtcNow.Date;

					foreach( var ev in list )
					{
						var epgt = ev.GetDefaultEpgText( EPG.EpgInstance.MainStorage.MainBaseDefaultLanguage );
						string desc = epgt.Caption + " " + epgt.Description;
						desc = desc.LimitWithElipsesOnWordBoundary( 80 );
						desc = desc.ReplaceTechChars();

						// An event lasting 1 h 30 min gets its short UTC start time followed by "
						// (01:30) - " and the shortened caption and description.
						string str = TimeFormat.ShortTimeStringUtc( ev.UtcTime ) + String.Format( "  ({0:d2}:{1:d2}) - {2}", ev.Duration.Hours, ev.Duration.Minutes, desc );

						// смотрим важно ли нам сейчас проставить разделитель
						DateTime localTime = ev.UtcTime.ToLocalTime();
						if( currDay != localTime.Date )
						{
							currDay = localTime.Date;
							sub.AddSeparatorMark();
						}

						// Recording ends at the event's end plus the scheduler addition time from
						// options.
						sub.AddProcItem( str, () => ClipParamsMenuItemClick(ev.UtcEndTime + CMyOptions._m.m_SchedulerAdditionTime));

						// Separators count toward sub.Count, so the loop stops after more than 10
						// entries, which can mean fewer than 11 events.
						if( sub.Count > 10 ) // лучше с самого начала не добавлять потенциально длинный список Не - плавные меню. Решается парсингом при открытии меню.
						{
							break;
						}
					}
				}
				else
				{
					// Without clip events, fixed durations are offered; DateTime.UtcNow is read
					// inside the lambda, so the end time counts from the click, for example 15
					// minutes after it.
					int[] intervals = { 5, 15, 30, 60, 120 };

					foreach( var minute in intervals )
					{
						sub.AddProcItem( String.Format( "{0} {1}", minute, PLoc.GetString( "Options_Record_Op_Minutes" ) ), 
						                () => ClipParamsMenuItemClick( DateTime.UtcNow + TimeSpan.FromMinutes(minute) ) );
					}
				}
				mi.ActionSubMenu = EMenuMode.ChildList;
				mi.SubList = sub;
			}
		}

		private static void ClipParamsMenuItemClick(DateTime utcEndTIme)
		{
			GraphID gId = Manager._m.CurrrentGraph;
			Graph graph = Main.GetGraph( gId );

			// Starts recording on the current graph with an empty string argument and the chosen
			// UTC end time, as ActionOnly.
			CStartRecordAction.MainStartRecordPoint( false, gId, String.Empty, utcEndTIme, ESchedulerCommand.ActionOnly );
		}
		//--------------------------------------------------------------------------------------------------
		public static void DoUpdateGuideBase()
		{
			ChannelTree tree = ChList.ChannelList._m.GetCurrentTree();
			// With no current tree nothing is scanned.
			if( tree == null ) return;

			List<Channel> list = new List<Channel>();
			foreach( Node n in tree )
			{
				// Only channel nodes are collected, and the EPG scanner receives them in tree
				// order.
				if( n.Type == Node.EType.Channel )
				{
					list.Add( n.Channel );
				}
			}
			
			EPGScanner.StartEpgScanner(list, MainForm._m);			
		}
		//----------------------------------------------------------------------------------------
		private static void SleepTimerClick()
		{
			SleepTimerManager.bEnabledForInctanseOfApp = !SleepTimerManager.bEnabledForInctanseOfApp;
		}
		//----------------------------------------------------------------------------------------
		private static void UpdateModuleList( UicMenuItemList list )
		{
			// The DisableAllModules customization flag suppresses every module entry.
			if( Customization._m.GetFlag( Customization.EFlags.DisableAllModules, false ) ) return;
			int nCount;
			List<ModuleInfo> ModuleInfoList = CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.Module_GetList( EModuleListType.Lessons, out nCount );
			// A null module list adds nothing; nCount is not used.
			if( ModuleInfoList != null )
			{
				foreach( ModuleInfo module in ModuleInfoList )
				{
					// Each item's lambda captures its own module, so the click opens that module's
					// dialog.
					list.AddProcItem( module.Name, () => ModuleClick(module) );
				}
			}
		}

		private static void ModuleClick( ModuleInfo module )
		{
			// The module dialog is parented to the main form's handle and given the module ID and
			// the current graph.
			CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.Module_ShowDialog(MainForm._m.Handle, EModuleListType.Lessons, module.ID, GraphID.Current() );
		}

	}
	// ------------------------------------------------------------------------
}
