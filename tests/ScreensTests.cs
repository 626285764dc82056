/*
 * Starts the program's core in a temp data folder shared by the whole class, then drives file
 * open, drop, navigation, snapshot, PIP, menus, plugins, visualizations and subtitles through the
 * desktop's actions and menus against the engine. The constructor saves the shared statics
 * (platform dialogs, sounds, UI API, actions manager, channel list), installs the desktop's UI API
 * and actions manager plus a beep counter, and hooks the main window to record the panels
 * requested; Dispose stops the current channel, removes the hook and puts each saved static back.
 * xUnit makes a new instance for every test, so each test runs between one constructor call and
 * one Dispose. OpenFile is the usual way to get a playing graph: it writes a file, answers the
 * file dialog with it, runs the Open file hotkey action and registers the engine's graphs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using BaseEngine;
using BaseTypes;
using ChList;
using CPC.Engines;
using CPC.Engines.ProgEngine;
using CPC.Engines.Settings;
using ElmeVex.Actions;
using NoPCLImp;
using ProvidersEngine;
using Tools;
using UIC.Actions;
using UIC.Actions.MenuHotKeysActions;
using UIC.AppWindows;
using UIC.MenuModels;
using UIC.PlatformDepended;
using Xunit;

namespace ElmeVex.Tests
{
	/// <summary>
	/// Screens and commands around playback: open a file, the navigation bar, snapshot, PIP, the
	/// status and teletext windows, plugins. The core plays on the engine stand-in.
	/// </summary>
	public class ScreensTests : IDisposable
	{
		/// <summary>
		/// _Dir is static: it is made once and shared by every test of the class, so the files
		/// NewFile writes build up in it.
		/// </summary>
		static string _Dir;
		/// <summary>
		/// These field initializers read the shared statics before the constructor replaces them;
		/// Dispose writes them back.
		/// </summary>
		readonly IPlatformDialogs m_OldDialogs = API.PlatformDialogs;
		readonly IUiSounds m_OldSounds = API.UiSounds;
		readonly IUIApi m_OldUi = UIApi._m;
		readonly ActionsManager m_OldActions = ActionsManager._m;
		readonly ChannelList m_OldList = ChannelList._m;

		/// <summary>The file dialog answers with the files it was given; counts beeps.</summary>
		class Dialogs : IPlatformDialogs
		{
			/// <summary>
			/// Files must be set before the dialog is used; OsOpenMultiFiles passes them to the
			/// callback at once.
			/// </summary>
			public string[] Files;
			public override bool IsOsOpenMultiFilesPossible() { return true; }
			public override void OsOpenMultiFiles(string extMaskList, SelectMultiFileEventHandler ev) { ev(Files.ToList()); }
		}

		class Beeps : IUiSounds
		{
			public int Errors;
			/// <summary>
			/// Counts error sounds instead of playing them.
			/// </summary>
			public override void PlayError() { Errors++; }
		}

		readonly Beeps m_Beeps = new Beeps();
		/// <summary>the panels the program asked the main window to show (the desktop opens them as dialogs)</summary>
		readonly List<UIC.LeftSide.ELeftSideMode> m_Panels = new List<UIC.LeftSide.ELeftSideMode>();

		/// <summary>
		/// Logs each requested left-side mode and answers it as handled; m_Panels belongs to one
		/// test instance, so a test can expect a single entry.
		/// </summary>
		bool OnSwitchMode(ref UIC.LeftSide.ELeftSideMode left, ref UIC.RightSide.ERightSideMode right, UIC.DialogPanels.DlgPanelInitParams p)
		{
			m_Panels.Add(left);
			return true;
		}

		// The program's start: owner, settings, TV sources, engine; the desktop's UI API and actions.
		public ScreensTests()
		{
			NoPLCImpementation.Init(null);
			// the main window's app window (MainForm sets it), where UIC actions show their panels
			if (AppWindowsManager._m == null) AppWindowsManager._m = new AppWindowsManager();
			if (AppWindowsManager.MainWindow == null) AppWindowsManager.MainWindow = new AppWindow(MultiAppWindow.EWCID.Main);
			AppWindowsManager.MainWindow.SwitchModeHook += OnSwitchMode;
			// no OSD dialog open (as ActionListTests sets it up)
			RuntimeHelpers.RunClassConstructor(typeof(ActionListTests).TypeHandle);
			// The folder is made only on the first construction; later instances reuse it.
			if (_Dir == null)
			{
				_Dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
				Directory.CreateDirectory(_Dir);
			}
			// CoreStart.Start runs on every construction, each time with the same folder.
			CoreStart.Start(_Dir);
			// the channel base and lists of our data folder
			new ChannelList(new PclFolderImp(_Dir));
			API.UiSounds = m_Beeps;
			// UIApiImplementation is created by reflection from the assembly that holds UIApi,
			// with one null constructor argument.
			UIApi._m = (IUIApi)Activator.CreateInstance(typeof(UIApi).Assembly.GetType("ElmeVex.UIApiImplementation"), new object[] { null });
			// The desktop's actions manager is installed and initialized, so the hotkey and alias
			// lookups in the tests find the desktop's actions.
			ActionsManager._m = new DesktopActionsManager();
			ActionsManager._m.Init();
		}

		public void Dispose()
		{
			// Stops only the current channel.
			Main.SetCurrentChannel(SetChannelParams.ParamsForStopCurrent());
			AppWindowsManager.MainWindow.SwitchModeHook -= OnSwitchMode;
			API.PlatformDialogs = m_OldDialogs;
			API.UiSounds = m_OldSounds;
			UIApi._m = m_OldUi;
			ActionsManager._m = m_OldActions;
			// Puts back the ChannelList._m saved before the constructor made its own channel list.
			ChannelList._m = m_OldList;
		}

		static string NewFile(string name, int size)
		{
			string f = Path.Combine(_Dir, name);
			byte[] data = new byte[size];
			// Random is seeded with the size, so files of equal size get the same bytes and a
			// rerun writes the same content.
			new Random(size).NextBytes(data);
			File.WriteAllBytes(f, data);
			return f;
		}

		/// <summary>A channel of the channel base whose source is a new local file.</summary>
		static Channel NewChannel(string caption, ushort sid)
		{
			ChannelID id = new ChannelID();
			id.m_DevID = new DeviceID(0, 9);
			id.m_SID = sid;
			Channel ch = new Channel(id);
			ch.m_Caption = caption;
			// The file is named after the caption, so 'Second' gives Second.ts, which the PIP test
			// then looks for in the engine's graph list; the source is stored as a file URI.
			ch.m_Url = new Uri(NewFile(caption + ".ts", 188 * 10)).AbsoluteUri;
			// Saving the channel in the channel base lets actions find it by its id.
			ChannelList._m.Save(ch);
			return ch;
		}

		/// <summary>File→Open file (Ctrl+O) as the menu runs it: the chosen file plays.</summary>
		Graph OpenFile(string name)
		{
			string file = NewFile(name, 188 * 100);
			// The file dialog answers with this one file only.
			API.PlatformDialogs = new Dialogs { Files = new[] { file } };
			// Runs the action bound to the OpenFile shortcut, as Ctrl+O does, and requires it to
			// report success.
			Assert.True(ActionsManager._m.FindMenuHotkeyAction(Shortcuts.OpenFile).Execute());
			// What the video window list does when the engine reports its graphs.
			GraphDescriptionList list = Main.Engines.Current.Engine_GetGraphDescriptionList();
			Main.AddNewGraphsIfNeedAndSelectCurrent(list.m_List, list.m_CurrentGraph);
			Graph g = Main.GetCurrentGraph();
			Assert.NotNull(g);
			return g;
		}

		[Fact]
		public void File_Open_plays_the_chosen_file_on_the_engine()
		{
			Graph g = OpenFile("open.ts");
			Assert.True(Main.IsAnyPlayback());
			// EnAPI_ThGetState with PlaybackFileName returns the path the graph plays, which must
			// be the opened file's path.
			Assert.Equal(Path.Combine(_Dir, "open.ts"), IEnginePlatformApi.g_EnginePlatformApi.EnAPI_ThGetState((uint)g.ID.UnsafeID, IEnginePlatformApi.EStateMode.PlaybackFileName));
		}

		[Fact]
		public void A_drop_takes_media_files_and_playlists_and_two_files_play_as_a_playlist_from_the_first()
		{
			// A .txt alone is not supported, but adding the .m3u8 playlist makes the same drop
			// supported.
			Assert.False(UIC.Managers.OpenFilesManager.IsSupported(new[] { "notes.txt" }));
			Assert.True(UIC.Managers.OpenFilesManager.IsSupported(new[] { "notes.txt", "list.m3u8" }));
			string a = NewFile("drop1.ts", 188 * 20), b = NewFile("drop2.ts", 188 * 30);
			Assert.True(UIC.Managers.OpenFilesManager.IsSupported(new[] { a, b }));
			// Two files open as a playlist, and the engine's graph list names the first file.
			Assert.True(UIC.Managers.OpenFilesManager.Do(null, new[] { a, b }));
			Assert.Contains("drop1.ts", IEnginePlatformApi.g_EnginePlatformApi.EnAPI_GraphsGetList());
		}

		[Fact]
		public void Opening_a_folder_with_no_media_files_opens_nothing()
		{
			string empty = Path.Combine(_Dir, "no_media");
			Directory.CreateDirectory(empty);
			// A folder with no media files makes Do return false.
			Assert.False(UIC.Managers.OpenFilesManager.Do(null, new[] { empty }));
		}

		[Fact]
		public void Navigation_bar_Pause_toggles_a_step_back_stops_at_the_buffer_start_and_Stop_ends_the_file()
		{
			Graph g = OpenFile("nav.ts");
			// Init is called before reading whether pause is possible and the buffer times.
			HybridTimeShift._m.Init();
			Assert.True(HybridTimeShift._m.IsPausePossible);
			Assert.True(ActionsManager._m.ExecuteByAlias("Pause", ""));
			Assert.True(g.IsPaused());
			// After the pause, the view time is past the buffer start, so there is room to step
			// back.
			Assert.True(HybridTimeShift._m.UtcViewTime > HybridTimeShift._m.UtcBeginTime);
			// the file began under a step ago
			HybridTimeShift._m.Play("-");
			// A step back would go before the start, so the view time stops at UtcBeginTime
			// instead of passing it.
			Assert.Equal(HybridTimeShift._m.UtcBeginTime, HybridTimeShift._m.UtcViewTime);
			// Pause a second time resumes.
			Assert.True(ActionsManager._m.ExecuteByAlias("Pause", ""));
			Assert.False(g.IsPaused());
			// Stop ends playback of the file, and nothing is left playing.
			Assert.True(ActionsManager._m.ExecuteByAlias("Stop", ""));
			Assert.False(Main.IsAnyPlayback());
		}

		[Fact]
		public void Snapshot_of_a_playing_file_saves_the_engines_picture_in_the_format_and_folder_of_the_options()
		{
			OpenFile("shot.ts");
			// The screenshot folder, the format and the converter are shared settings, saved here
			// and put back in finally.
			string old = EnginesSettings.Record.m_ScreenShortsFolder;
			RecordSettings.EScreenshotFormat oldFormat = EnginesSettings.Record.m_ScreenshotFormat;
			IFrameworkFunctions oldConverter = API.FrameworkFunctions;
			EnginesSettings.Record.m_ScreenShortsFolder = Path.Combine(_Dir, "shots");
			EnginesSettings.Record.m_ScreenshotFormat = RecordSettings.EScreenshotFormat.PNG;
			try {
				// F11: the desktop's snapshot action
				Assert.True((bool)CActionList._m.FindByAlias("ScreenShot").Execute(""));
				// Single requires exactly one picture in the new folder after the first snapshot.
				string shot = Directory.GetFiles(EnginesSettings.Record.m_ScreenShortsFolder).Single();
				Assert.Equal(".png", Path.GetExtension(shot));
				// Bitmap reads the file's real format, so a file named .png that holds another
				// format fails here.
				using (var picture = new System.Drawing.Bitmap(shot))
					Assert.Equal(System.Drawing.Imaging.ImageFormat.Png, picture.RawFormat);
				// Service→Screenshot (F12): the UIC action, with the desktop's converter (as Program.Main sets it)
				API.FrameworkFunctions = (IFrameworkFunctions)Activator.CreateInstance(typeof(MainForm).Assembly.GetType("ElmeVex.CD.UICWrapper.WinFormsFrameworkFunctions", true), true);
				Assert.True(ActionsManager._m.ExecuteByAlias("ScreenShot", ""));
				// The second snapshot adds a second PNG beside the first, in the same folder.
				Assert.Equal(new[] { ".png", ".png" }, Directory.GetFiles(EnginesSettings.Record.m_ScreenShortsFolder).Select(Path.GetExtension));
			} finally {
				EnginesSettings.Record.m_ScreenShortsFolder = old;
				EnginesSettings.Record.m_ScreenshotFormat = oldFormat;
				API.FrameworkFunctions = oldConverter;
			}
		}

		[Fact]
		public void Snapshot_into_a_folder_that_cant_be_made_fails_as_the_action_reports_it()
		{
			OpenFile("noshot.ts");
			string old = EnginesSettings.Record.m_ScreenShortsFolder;
			// A plain file named 'plain' makes it impossible to create plain/shots as a folder.
			File.WriteAllText(Path.Combine(_Dir, "plain"), "");
			EnginesSettings.Record.m_ScreenShortsFolder = Path.Combine(_Dir, "plain", "shots");
			try {
				// F11: the engine writes no picture, the action says so
				Assert.False((bool)CActionList._m.FindByAlias("ScreenShot").Execute(""));
			} finally {
				EnginesSettings.Record.m_ScreenShortsFolder = old;
			}
		}

		[Fact]
		public void PIP_is_refused_by_the_licence_check_and_ChNew_opens_a_channel_in_a_second_graph()
		{
			OpenFile("pip.ts");
			// The graph ids from before PIP are used to compare the count after the refusal and to
			// find the new graph after ChNew.
			List<GraphID> before = Main.Engines.Current.Engine_GetGraphDescriptionList().m_List.Select(d => d.m_GraphID).ToList();
			// TogglePIP returns false when refused, and the only panel it asks for is the message
			// box.
			Assert.False(ActionsManager._m.ExecuteByAlias("TogglePIP", ""));
			Assert.Equal(UIC.LeftSide.ELeftSideMode.MessageBox, m_Panels.Single());
			Assert.Equal(before.Count, Main.Engines.Current.Engine_GetGraphDescriptionList().m_List.Count());

			Channel second = NewChannel("Second", 321);
			// ChNew takes the channel id as a string and opens that channel in a new graph.
			CActionList._m.FindByAlias("ChNew").Execute(second.m_ID.GetAsString());
			// Except drops the graphs that existed before, and Single requires exactly one new
			// graph.
			GraphID child = Main.Engines.Current.Engine_GetGraphDescriptionList().m_List.Select(d => d.m_GraphID).Except(before).Single();
			Assert.Contains("Second.ts", IEnginePlatformApi.g_EnginePlatformApi.EnAPI_GraphsGetList());
			// The second graph is closed so that later tests do not find it open.
			IEnginePlatformApi.g_EnginePlatformApi.EnAPI_Graph_Close(child);
		}

		static UicMenuItem Item(UicMenuItemList list, string captionKey)
		{
			// Returns the item whose text is the localized caption, or null if there is none.
			return list.FirstOrDefault(i => i.Text == CPC.Loc.g.GetString(captionKey));
		}

		[Fact]
		public void A_file_without_teletext_gets_no_Teletext_entry_and_the_Teletext_key_is_not_taken()
		{
			OpenFile("text.ts");
			// With no teletext in the file, the Service menu has no Teletext item and T is not
			// taken.
			Assert.Null(Item(UIC.MenuModels.TopMenus.ServiceMenu.Create(AppWindowsManager.MainWindow), "Teletext"));
			Assert.False(ActionsManager._m.TryExecuteByKeycode(MyKeycode.T, true, true));
		}

		[Fact]
		public void Playback_Information_asks_for_the_traffic_panel_and_the_timeshift_window_shows_the_buffer()
		{
			Main.SetCurrentChannel(new SetChannelParams(NewChannel("Info", 322), false));
			// The Information item of the Playback menu asks for ChFormatInfo, which OnSwitchMode
			// records.
			Item(UIC.MenuModels.TopMenus.PlaybackTopMenu.Create(AppWindowsManager.MainWindow), "Information").RaiseAction(0);
			Assert.Equal(UIC.LeftSide.ELeftSideMode.ChFormatInfo, m_Panels.Single());

			// the navigation bar's status button: the engine keeps all of the playing channel's buffer
			HybridTimeShift._m.Init();
			// InvertShow toggles: it is called once here to show and again in finally to hide, so
			// the check after finally sees the window closed.
			NotModalForms.TimeShiftBufferStatus.InvertShow(null);
			try {
				Assert.True(NotModalForms.TimeShiftBufferStatus.IsVisible());
				// The status window is taken as the last form opened.
				Form f = Application.OpenForms.Cast<Form>().Last();
				// The single progress bar shows 100, and no control's text holds '--:--:--'.
				Assert.Equal(100, f.Controls.OfType<ProgressBar>().Single().Value);
				Assert.DoesNotContain(f.Controls.Cast<Control>(), c => c.Text.Contains("--:--:--"));
			} finally {
				NotModalForms.TimeShiftBufferStatus.InvertShow(null);
			}
			Assert.False(NotModalForms.TimeShiftBufferStatus.IsVisible());
		}

		/// <summary>Two plugin files in the Plugins folder beside the exe, as a user puts them.</summary>
		internal static string PutPlugins()
		{
			// The Plugins folder is under the app's base directory; b.dll is written before a.dll,
			// so the menu's order does not follow the order of writing.
			string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins");
			Directory.CreateDirectory(dir);
			File.WriteAllText(Path.Combine(dir, "b.dll"), "");
			File.WriteAllText(Path.Combine(dir, "a.dll"), "");
			return dir;
		}

		[Fact]
		public void Two_plugin_files_are_in_the_Plugins_menu_and_a_click_reaches_the_engine()
		{
			string dir = PutPlugins();
			try {
				UicMenuItemList menu = UIC.MenuModels.TopMenus.PluginsMenu.Create(AppWindowsManager.MainWindow);
				// The menu lists a.dll before b.dll, even though b.dll was written first.
				Assert.Equal(new[] { "a.dll", "b.dll" }, menu.Select(i => i.Text));
				menu[1].RaiseAction(0);
				// The item at index 1 sends '2 b.dll' to the engine: the item's 1-based position
				// and then the file name.
				Assert.Equal("2 b.dll", ((StandInEngine)IEnginePlatformApi.g_EnginePlatformApi).LastPluginCommand);
			} finally {
				// The folder is removed so the files do not reach other tests that read Plugins.
				Directory.Delete(dir, true);
			}
		}

		[Fact]
		public void The_Visualization_menu_picks_the_visualization_the_radio_display_draws()
		{
			// the visualization settings live in the common ini, here one of our own data folder
			FieldInfo dataPath = typeof(MyFolders).GetField("_DataPath", BindingFlags.NonPublic | BindingFlags.Static);
			FieldInfo commonIni = typeof(UIC.Options).GetField("_CommonIni", BindingFlags.NonPublic | BindingFlags.Static);
			object oldPath = dataPath.GetValue(null), oldIni = commonIni.GetValue(null);
			dataPath.SetValue(null, new PclFolderImp(_Dir));
			commonIni.SetValue(null, null);
			IAudioVisualizationFactory old = API.AudioVisualizationFactory;
			// The desktop's visualization factory supplies the visualization names.
			API.AudioVisualizationFactory = new AudioVisualizationItems.AudioVisualizationFactory();
			try {
			var list = new UicMenuItemList(AppWindowsManager.MainWindow);
			// A channel with a default id is used as the radio channel.
			Channel radio = new Channel(new ChannelID());
			UIC.MenuModels.PopupContextMenus.ProgDvbVideoContextMenu.AddVisualisations(list, radio);
			// DoOpeningEvent builds the items of the single visualization submenu.
			UicMenuItemList names = list.Single().DoOpeningEvent();
			// "Disabled", then the desktop's visualizations
			Assert.Equal(11, names.Count);
			// Item 3 is raised with 3, and the factory's current index must then name the same
			// visualization.
			names[3].RaiseAction(3);
			int current;
			string[] all = API.AudioVisualizationFactory.GetNames(out current);
			Assert.Equal(names[3].Text, all[current]);
			// After picking a visualization it is visible on the main window; item 0, Disabled,
			// hides it again.
			Assert.True(UIC.OptionsElements.AudioVisualizationOptions.GetCurrentVisible(AppWindowsManager.MainWindow));
			names[0].RaiseAction(0);
			Assert.False(UIC.OptionsElements.AudioVisualizationOptions.GetCurrentVisible(AppWindowsManager.MainWindow));
			} finally {
				API.AudioVisualizationFactory = old;
				dataPath.SetValue(null, oldPath);
				commonIni.SetValue(null, oldIni);
			}
		}

		[Fact]
		public void Back_in_a_UIC_panel_closes_the_window_on_top_through_the_desktop_hook()
		{
			// as MainForm joins the desktop's dialogs to the UIC panels
			AppWindowsManager.MainWindow.SwitchModeHook += ElmeVex.CD.UICWrapper.UicDialogsManager._m.SwitchModeHookProc;
			// A plain form is shown so that there is a window on top.
			Form top = new Form();
			top.Show();
			try {
				// Back goes through the hook to the desktop's dialogs manager, which disposes the
				// window on top.
				AppWindowsManager.MainWindow.IUIMainApi_Back(EBackType.Normal);
				Assert.True(top.IsDisposed);
			} finally {
				AppWindowsManager.MainWindow.SwitchModeHook -= ElmeVex.CD.UICWrapper.UicDialogsManager._m.SwitchModeHookProc;
				// Disposing again in finally does no harm when Back has already disposed the form.
				top.Dispose();
			}
		}

		[Fact]
		public void Subtitles_off_from_the_subtitles_menu_and_from_the_desktop_actions_reaches_the_engine()
		{
			Graph g = OpenFile("subs.ts");
			// The default engine's wrapper is cast to StandInEngine to read the selected subtitle
			// pid.
			StandInEngine engine = (StandInEngine)EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper;
			// bEnableSubtitles is shared, so it is restored in finally.
			bool old = EnginesSettings.bEnableSubtitles;
			try {
				// the menu of the video window: "Disabled", then the engine's tracks
				IEnginePlatformApi.g_EnginePlatformApi.EnAPI_SetSubtitles(true, 201, false);
				int current;
				UicMenuItemList list = MenuModelsFactory.CreateMenus3(AppWindowsManager.MainWindow, UIC.LeftSide.EMenuMode.ChannelSubtitles,
					new UIC.DialogPanels.DlgPanelInitParams(UIC.LeftSide.EMenuMode.ChannelSubtitles) { Node = new ChList.Node(g.GetCurrentChannel()) }, out current);
				// Item 0 is Disabled: it clears the setting and sets the engine's subtitle pid to
				// -1.
				list[0].RaiseAction(0);
				Assert.False(EnginesSettings.bEnableSubtitles);
				Assert.Equal(-1, engine.GetSubtitlesPid(GraphID.Current()));
				// the Subtitle and SubtitleOnOff actions tell the OSD manager
				IEnginePlatformApi.g_EnginePlatformApi.EnAPI_SetSubtitles(true, 201, false);
				// Subtitles were turned on again with pid 201 just before, so the -1 checked next
				// comes from this second path.
				COSDManager.manager.Actions_EnableSubtitles(false);
				Assert.Equal(-1, engine.GetSubtitlesPid(GraphID.Current()));
			} finally {
				EnginesSettings.bEnableSubtitles = old;
			}
		}
	}
}
