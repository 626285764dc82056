/*
 * Drives the program's scheduler, its record calls, the sleep timer, guide, key and command-line
 * actions and the update check through their real entry points, then checks what each raised on
 * the main app window and what it left behind. Watch hooks the main window for the length of one
 * call and returns every panel request made during it. Tests that need playback start the engine
 * in a new temp folder, point a channel at a local file written there, set that channel current
 * and then register the engine's graphs, so that Main.GetCurrentGraph has a graph. Shared statics
 * such as UIApi._m, the OSD manager and the providers' back API are swapped inside try and
 * restored in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using System.Windows.Forms;
using BaseEngine;
using BaseTypes;
using ChList;
using CPC.Engines;
using CPC.Engines.Settings;
using CPC.Scheduler;
using ElmeVex.Actions;
using ElmeVex.UiEpg.EpgRenderers;
using ExchangeHub;
using ExchangeHub.AppUpdate;
using NoPCLImp;
using ProvidersEngine;
using Tools;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.LeftSide;
using UIC.MenuModels.TopMenus;
using UIC.RightSide;
using Xunit;

namespace ElmeVex.Tests
{
	/// <summary>
	/// The program's scheduler (a reminder task kept over a restart and raised at its time), its
	/// record call (file name from the format, refused by the licence check) and the sleep timer.
	/// </summary>
	public class SchedulerAndRecordTests
	{
		/// <summary>The UIC panels raised on the main app window while it runs; handled (not shown).</summary>
		static LeftSideMode_Log Watch(Action body)
		{
			NoPLCImpementation.Init(null);
			// The manager and main window are created only if no earlier test made them, so every
			// test hooks the same shared main window.
			if (AppWindowsManager._m == null) AppWindowsManager._m = new AppWindowsManager();
			if (AppWindowsManager.MainWindow == null) AppWindowsManager.MainWindow = new AppWindow(MultiAppWindow.EWCID.Main);
			var log = new LeftSideMode_Log();
			// Each requested left-side mode is logged with its init params, and returning true
			// answers the request as handled; the ref modes are left as they came.
			AppWindow.SwitchModeHookHandler hook = (ref ELeftSideMode l, ref ERightSideMode r, DlgPanelInitParams p) => { log.Add(l, p); return true; };
			AppWindowsManager.MainWindow.SwitchModeHook += hook;
			// The hook is removed in finally so a failing body cannot leave it on the shared main
			// window; an exception from body still propagates and no log is returned.
			try { body(); }
			finally { AppWindowsManager.MainWindow.SwitchModeHook -= hook; }
			return log;
		}

		/// <summary>
		/// A list of (mode, params) pairs; the two-argument Add only wraps them in a tuple so the
		/// hook lambda can log without building one.
		/// </summary>
		class LeftSideMode_Log : System.Collections.Generic.List<Tuple<ELeftSideMode, DlgPanelInitParams>>
		{
			public void Add(ELeftSideMode m, DlgPanelInitParams p) { Add(Tuple.Create(m, p)); }
		}

		static string NewDir()
		{
			// A random name under the temp folder gives each test its own data folder, so items
			// and channels saved by one test are not read by another.
			string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(dir);
			return dir;
		}

		/// <summary>The engine as the program starts it (CoreTests does the same when first).</summary>
		static void StartEngine(string dir)
		{
			CoreStart.Start(dir);
		}

		[Fact]
		public void A_reminder_task_is_kept_over_a_restart_and_raised_at_its_time()
		{
			string dir = NewDir();
			StartEngine(dir);
			SchedulerProcessor.InitLog(null, false);
			SCreateInstanceParams2 p = new SCreateInstanceParams2();
			p.m_DataPath = new PclFolderImp(dir);
			p.m_Mode = ESchedulerMode.Simple;
			// The scheduler sends the commands it performs to the program's CPCScheduler instance.
			p.m_pCommandPerformance = CPCScheduler._m;
			ChannelID id = new ChannelID();
			id.m_DevID = new DeviceID(0, 9);
			id.m_SID = 77;

			SchedulerProcessor.Start(p);
			// a reminder is raised 30 s before its start
			SchedulerItem task = new SchedulerItem(EType.Reminder, DateTime.UtcNow.AddSeconds(30 + 1.5));
			task.m_ChannelID = id;
			task.m_Name = "Match";
			SchedulerProcessor.AddItem(task);
			// Stop and then Start with the same params finds the item again only if it was written
			// to the data folder, which is what the restart checks.
			SchedulerProcessor.Stop();

			// the next start reads it back from the data folder
			SchedulerProcessor.Start(p);
			try
			{
				// Single also checks that exactly one reminder was read back.
				Assert.Equal("Match", SchedulerProcessor.GetList().Single(i => i.m_Type == EType.Reminder).m_Name);
				// The start is now + 31.5 s and the reminder is due 30 s earlier, at now + 1.5 s,
				// so a tick right after the restart must raise nothing.
				var early = Watch(SchedulerProcessor.OnTimer);
				Assert.Empty(early);
				// 2 s is past the 1.5 s margin, so the next tick falls after the reminder's raise
				// time.
				Thread.Sleep(2000);
				var raised = Watch(SchedulerProcessor.OnTimer);
				var shown = raised.Single(r => r.Item1 == ELeftSideMode.DoReminder);
				// ObjectParam carries the reminder's SReminderParams; the cast fails the test if
				// any other type was passed.
				SReminderParams rp = (SReminderParams)shown.Item2.ObjectParam;
				Assert.Equal("Match", rp.m_Text);
				Assert.Equal(0, rp.m_ChannelID.CompareIDes(id));
				// Once raised, the reminder has left the list, so a later tick will not raise it
				// again.
				Assert.Empty(SchedulerProcessor.GetList());
			}
			finally
			{
				// Deleting the folder comes after the finally block, so it happens only when the
				// asserts pass.
				SchedulerProcessor.Stop();
			}
			Directory.Delete(dir, true);
		}

		[Fact]
		public void A_record_gets_its_name_from_the_format_and_is_refused_by_the_licence_check()
		{
			string dir = NewDir();
			StartEngine(dir);
			// The providers' back API is a shared static: the WinForms one is put in for this test
			// and the old one is restored in finally.
			IProviderEngineBackApi oldBack = ProvidersEngineInterface.BackApi;
			ProvidersEngineInterface.BackApi = new PEWrapper.ProviderEngineBackApiWF();
			try
			{
				string src = Path.Combine(dir, "source.ts");
				File.WriteAllBytes(src, new byte[188 * 20]);
				ChannelID id = new ChannelID();
				id.m_DevID = new DeviceID(0, 9);
				id.m_SID = 78;
				Channel ch = new Channel(id);
				// The ':' in this caption is what the file name assert below checks.
				ch.m_Caption = "Film: one";
				ch.m_Url = new Uri(src).AbsoluteUri;
				Assert.True(Main.SetCurrentChannel(new SetChannelParams(ch, false)).IsGood);
				GraphDescriptionList list = Main.Engines.Current.Engine_GetGraphDescriptionList();
				// Registering the engine's graph list selects the current graph, so
				// Main.GetCurrentGraph has the playing graph to record from.
				Main.AddNewGraphsIfNeedAndSelectCurrent(list.m_List, list.m_CurrentGraph);

				// fname is passed by ref, and Record fills it from the format even when the record
				// is refused.
				string fname = "";
				ERecordResult rr = ERecordResult.OK;
				RecordProcessID rec = null;
				// With the format %channel%_%date%, the caption 'Film: one' becomes 'Film_ one'
				// (the ':' replaced and the space kept), then '_' and the local date as
				// yyyy-MM-dd.
				var raised = Watch(() => rec = CPC.Actions.ActionsHelperFunctions.Record(false, Main.GetCurrentGraph(), ref fname, DateTime.MinValue,
					BaseEngineCP.ESchedulerCommand.None, "%channel%_%date%", out rr, false));

				// the name is made before the check: the caption's ':' is not allowed in a file name
				Assert.Equal("Film_ one_" + DateTime.Now.ToString("yyyy-MM-dd"), fname);
				// A refused record gives no process and reports the limit result through rr; a
				// message box is raised and nothing is left recording.
				Assert.Null(rec);
				Assert.Equal(ERecordResult.GRAPH_RECORD_LIMIT_NOTIFICATION_CLIPS_SAVE, rr);
				Assert.Contains(raised, r => r.Item1 == ELeftSideMode.MessageBox);
				Assert.False(RecordProcessID.IsAnyRecording());
			}
			finally
			{
				ProvidersEngineInterface.BackApi = oldBack;
				// Stopping all playback leaves no channel playing for the next test.
				Main.SetCurrentChannel(SetChannelParams.ParamsForStopAll());
			}
		}

		[Fact]
		public void The_sleep_timer_asks_after_the_idle_time_and_then_runs_its_action()
		{
			// the action list as ActionListTests sets it up (temp data folder)
			RuntimeHelpers.RunClassConstructor(typeof(ActionListTests).TypeHandle);
			// The settings are loaded once per process; a temp ini file is used only if nothing
			// has loaded them yet.
			if (CpcEnginesOptions.Ini == null)
				CpcEnginesOptions.LoadSettingsIfFirstTime(new NetIniFile(new PclFileImp(Path.GetTempFileName())));
			// The OSD manager is a shared static; COSDManager.manager is put in so the timer's
			// confirmation uses its forms, and the old one is restored in finally.
			IOSDManager oldOsd = UIApi.m_pOsdManager;
			SleepTimerClass timer = CActionList._m.m_SleepTimer;
			UIApi.m_pOsdManager = COSDManager.manager;
			try
			{
				// Mute is the action the timer runs at the end; since Mute starts false, running
				// the action shows as CpcEnginesOptions.Mute turning true.
				timer.m_Command = "Mute";
				// With no minimum delay, the idle time is already reached on the first tick.
				timer.m_MinDelay = TimeSpan.Zero;
				CpcEnginesOptions.Mute = false;
				// Before m_Mode is set to Enabled, a tick shows no confirmation.
				timer.OnTimer();
				Assert.False(COSDManager.manager.osdExitConfirmation.IsVisible);

				timer.m_Mode = SleepTimerClass.EMode.Enabled;
				// Once enabled, a tick shows the exit confirmation but does not run the action
				// yet, so Mute is still false.
				timer.OnTimer();
				Assert.True(COSDManager.manager.osdExitConfirmation.IsVisible);
				Assert.False(CpcEnginesOptions.Mute);

				// the confirmation counts down its delay, then runs the timer's action
				var ask = Application.OpenForms.OfType<OSDExitConfirmationForm>().Single();
				// IsRequestClose takes the current time: at the moment of showing, the delay has
				// not passed, so nothing closes and nothing runs.
				Assert.False(ask.IsRequestClose(DateTime.UtcNow, TimeSpan.Zero));
				// One second past GetDelayBeforeDoOperationInSeconds the delay is over, so it
				// requests close and runs Mute.
				Assert.True(ask.IsRequestClose(DateTime.UtcNow.AddSeconds(timer.GetDelayBeforeDoOperationInSeconds() + 1), TimeSpan.Zero));
				Assert.True(CpcEnginesOptions.Mute);
			}
			finally
			{
				// The confirmation, the volume OSD, the OSD manager, the timer's settings and Mute
				// are all shared, so each is put back for later tests.
				COSDManager.manager.osdExitConfirmation.Hide();
				COSDManager.manager.osdVolume.Hide();
				UIApi.m_pOsdManager = oldOsd;
				timer.SetDefault();
				CpcEnginesOptions.Mute = false;
			}
		}

		/// <summary>The desktop's window side answering the current graph only (as UIApiImplementation does).</summary>
		class CurrentGraphUi : RealProxy
		{
			/// <summary>
			/// A transparent proxy of IUIApi: every call made through it lands in Invoke.
			/// </summary>
			public CurrentGraphUi() : base(typeof(IUIApi)) { }
			public override IMessage Invoke(IMessage msg)
			{
				var call = (IMethodCallMessage)msg;
				Type t = ((MethodInfo)call.MethodBase).ReturnType;
				// Only ActionList_GetCurrentGraph returns something real, the current graph; other
				// calls get a default value for value return types (false, 0) and null for
				// reference types and void.
				object r = call.MethodName == "ActionList_GetCurrentGraph" ? Main.GetCurrentGraph() : t.IsValueType && t != typeof(void) ? Activator.CreateInstance(t) : null;
				// There are no out arguments, and the call's logical context is handed back
				// unchanged.
				return new ReturnMessage(r, null, 0, call.LogicalCallContext, call);
			}
		}

		// Service > Guide, an event selected, Add > Recording: the record task panel opens through the
		// licence check, which refuses (no licence registered); no task is added.
		[Fact]
		public void Recording_an_event_from_the_guide_window_reaches_the_licence_check_and_adds_no_task()
		{
			// EpgTests sets up the channel list and the guide data that the guide window shows; it
			// is disposed in finally.
			var guide = new EpgTests();
			AppWindow w = AppWindowsManager.CurrentWindow;
			var raised = new List<ELeftSideMode>();
			DlgPanelInitParams task = null;
			AppWindow.SwitchModeHookHandler hook = (ref ELeftSideMode l, ref ERightSideMode r, DlgPanelInitParams p) =>
			{
				raised.Add(l);
				// Only the scheduler task request goes on to the desktop's dialogs manager; every
				// other request, the message box included, is only recorded.
				if (l != ELeftSideMode.SchedulerTask) return true;
				task = p;
				// as the desktop opens it: a dialog holding the UIC panel
				return CD.UICWrapper.UicDialogsManager._m.SwitchModeHookProc(ref l, ref r, p);
			};
			w.SwitchModeHook += hook;
			try
			{
				// The Guide item is found by its localized caption and raised as a menu click
				// would, which opens the guide window.
				ServiceMenu.Create(w).Single(i => i.Text == UIC.Actions.ActionsManager._m.FindByID(UIC.Actions.EAction.Guide).GetCaption()).RaiseAction(0);
				EpgForm f = Application.OpenForms.OfType<EpgForm>().Single();
				// The grid view button, the renderer and the Recording menu item are private
				// fields of EpgForm, reached here by reflection.
				BindingFlags field = BindingFlags.NonPublic | BindingFlags.Instance;
				((RadioButton)typeof(EpgForm).GetField("GridViewButton", field).GetValue(f)).PerformClick();
				var render = (BaseEpgRender)typeof(EpgForm).GetField("EpgRender", field).GetValue(f);
				// FindText selects the 'Sport tonight' event, so the Recording command applies to
				// it.
				Assert.True(render.FindText("Sport tonight", true, false));
				ChannelID id = render.GetCurrentEpgChannel().OrigenalChannel.m_ID;
				DateTime start = render.GetCurrentEpgEvent().UtcTimeAsDT;

				((ToolStripMenuItem)typeof(EpgForm).GetField("recordingToolStripMenuItem", field).GetValue(f)).PerformClick();

				// a new record task over the event, widened by the addition time on both sides
				Assert.True(task.BoolParam);
				Assert.Equal(EType.Record, task.SchedulerItem.m_Type);
				Assert.Equal(0, task.SchedulerItem.m_ChannelID.CompareIDes(id));
				// The task starts at the event start minus SchedulerOptions.AdditionTime; for
				// example, an addition of 5 min moves an event at 20:00 to 19:55.
				Assert.Equal(start - UIC.OptionsElements.SchedulerOptions.AdditionTime, task.SchedulerItem.m_UtcStartTime);
				// The order matters: the task panel is requested first and the licence message
				// second, with nothing else in between.
				Assert.Equal(new[] { ELeftSideMode.SchedulerTask, ELeftSideMode.MessageBox }, raised.ToArray());
				// After the refusal, the scheduler holds no record task for that channel.
				Assert.DoesNotContain(CPCScheduler._m.GetList(), i => i.m_Type == EType.Record && i.m_ChannelID.CompareIDes(id) == 0);
			}
			finally
			{
				w.SwitchModeHook -= hook;
				CPCScheduler._m.Done();
				guide.Dispose();
			}
		}

		// R (alias Record) while a channel plays: the desktop's record action asks the licence check,
		// which refuses; nothing records.
		[Fact]
		public void The_record_key_while_a_channel_plays_is_refused_by_the_licence_check()
		{
			string dir = NewDir();
			StartEngine(dir);
			// RunClassConstructor runs ActionListTests' static constructor at most once per
			// process, giving the action list as that class sets it up.
			RuntimeHelpers.RunClassConstructor(typeof(ActionListTests).TypeHandle);
			IUIApi oldUi = UIApi._m;
			IOSDManager oldOsd = UIApi.m_pOsdManager;
			// The proxy replaces the desktop's UI API, so the action list finds the playing graph
			// through ActionList_GetCurrentGraph.
			UIApi._m = (IUIApi)new CurrentGraphUi().GetTransparentProxy();
			UIApi.m_pOsdManager = COSDManager.manager;
			try
			{
				string src = Path.Combine(dir, "source.ts");
				File.WriteAllBytes(src, new byte[188 * 20]);
				ChannelID id = new ChannelID();
				id.m_DevID = new DeviceID(0, 9);
				id.m_SID = 79;
				Channel ch = new Channel(id);
				ch.m_Caption = "Keyed";
				ch.m_Url = new Uri(src).AbsoluteUri;
				Assert.True(Main.SetCurrentChannel(new SetChannelParams(ch, false)).IsGood);
				GraphDescriptionList list = Main.Engines.Current.Engine_GetGraphDescriptionList();
				Main.AddNewGraphsIfNeedAndSelectCurrent(list.m_List, list.m_CurrentGraph);

				bool handled = false;
				// SendKey reports through handled whether the key was taken; R is taken even
				// though the recording is refused.
				var raised = Watch(() => CActionList._m.SendKey(Keys.R, out handled));

				Assert.True(handled);
				Assert.Contains(raised, r => r.Item1 == ELeftSideMode.MessageBox);
				Assert.Null(Main.GetCurrentGraph().IsAnyRecordingInGraph());
			}
			finally
			{
				UIApi._m = oldUi;
				UIApi.m_pOsdManager = oldOsd;
				Main.SetCurrentChannel(SetChannelParams.ParamsForStopAll());
			}
		}

		// CancelRecord@<number> while a manual recording also runs: the chosen recording stops and its
		// file goes; the manual one keeps running.
		[Fact]
		public void Cancelling_a_recording_by_number_stops_that_recording_only()
		{
			string dir = NewDir();
			StartEngine(dir);
			RuntimeHelpers.RunClassConstructor(typeof(ActionListTests).TypeHandle);
			IUIApi oldUi = UIApi._m;
			UIApi._m = (IUIApi)new CurrentGraphUi().GetTransparentProxy();
			try
			{
				string src = Path.Combine(dir, "source.ts");
				File.WriteAllBytes(src, new byte[188 * 20]);
				// The channel id is built inline with sid 80, so it does not clash with the other
				// tests' channels.
				Channel ch = new Channel(new ChannelID { m_DevID = new DeviceID(0, 9), m_SID = 80 });
				ch.m_Url = new Uri(src).AbsoluteUri;
				Assert.True(Main.SetCurrentChannel(new SetChannelParams(ch, false)).IsGood);
				// The default engine's OsWrapper is a StandInEngine, whose record start is called
				// directly here to begin two recordings.
				var engine = (CPC.Engines.ProgEngine.StandInEngine)CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper;
				// Each call returns the new record's id as a string; the third argument is true
				// for the one named manual and false for the other.
				string manual = engine.EnAPI_Record_ThStart(Main.GetCurrentGraph().ID, Path.Combine(dir, "manual.ts"), true, -1, 0, false);
				string other = engine.EnAPI_Record_ThStart(Main.GetCurrentGraph().ID, Path.Combine(dir, "other.ts"), false, -1, 0, false);
				// Half a second lets both recordings run before one of them is cancelled.
				Thread.Sleep(500);

				// The command line's CancelRecord takes the record id after '@'.
				CActionList._m.ExecCmdLine("CancelRecord@" + other);

				// Reads the private Stop field of the record that the private FindRecord returns
				// for the id parsed back to an int.
				Func<string, bool> stopped = id => (bool)typeof(CPC.Engines.ProgEngine.StandInEngine).GetNestedType("RecordState", BindingFlags.NonPublic).GetField("Stop").GetValue(
					typeof(CPC.Engines.ProgEngine.StandInEngine).GetMethod("FindRecord", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(engine, new object[] { int.Parse(id) }));
				Assert.True(stopped(other));
				Assert.False(stopped(manual));
				// Cancelling removes the cancelled record's file, while the manual recording's
				// file stays.
				Assert.False(File.Exists(Path.Combine(dir, "other.ts")));
				Assert.True(File.Exists(Path.Combine(dir, "manual.ts")));
			}
			finally
			{
				UIApi._m = oldUi;
				Main.SetCurrentChannel(SetChannelParams.ParamsForStopAll());
			}
		}

		// Help > Update with no update source: the update runs its tasks and shows its status; the version
		// check the program makes has no address to ask (none in this build) and finds nothing.
		[Fact]
		public void Help_Update_and_the_version_check_end_cleanly_without_an_update_source()
		{
			var guide = new EpgTests();
			AppWindow w = AppWindowsManager.CurrentWindow;
			var raised = new List<ELeftSideMode>();
			AppWindow.SwitchModeHookHandler hook = (ref ELeftSideMode l, ref ERightSideMode r, DlgPanelInitParams p) => { raised.Add(l); return true; };
			w.SwitchModeHook += hook;
			try
			{
				// TaskManager is started with null before any task is added.
				TaskManager._m.Start(null);
				int channels = ChannelList._m.GetAll().Count;
				// HelpMenu is internal to the desktop assembly, so it is created by reflection and
				// used as a UicHelpMenu.
				var help = (UicHelpMenu)Activator.CreateInstance(typeof(MainForm).Assembly.GetType("ElmeVex.Menu.HelpMenu"), true);
				help.Create(w).Single(i => i.Text == CPC.Loc.g.GetString("Update")).RaiseAction(0);

				var checks = new List<Task>();
				bool found = false;
				// Create2 puts the version check task into checks; the callback sets found only if
				// a version is reported.
				VersionCheckerCreator._m.Create2(checks, Task.EForceMode.ForceNo, vp => found = true);
				Assert.Equal("", checks.Single().m_Url);
				var done = new ManualResetEvent(false);
				// The event is set when the check finishes, and WaitOne waits for it for up to 20
				// s.
				checks[0].OnFinishEvent += () => done.Set();
				Assert.True(TaskManager._m.AddTasks(checks));
				Assert.True(done.WaitOne(20000));

				// Update asks for exactly one panel, the updating status.
				Assert.Equal(new[] { ELeftSideMode.UpdatingStatus }, raised.ToArray());
				Assert.False(found);
				Assert.False(TaskManager._m.NewVersionNotificator.IsNewVersionAvailable());
				// The update leaves the channel count as it was.
				Assert.Equal(channels, ChannelList._m.GetAll().Count);
			}
			finally
			{
				w.SwitchModeHook -= hook;
				guide.Dispose();
			}
		}
	}
}
