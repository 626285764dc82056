/*
 * Builds the main window the way program start does, with no engine, and reaches its private
 * fields and handlers by reflection. The tests cover command lines, exit, window modes, the
 * channel tabs, the toolbar and skin loading. The constructor points the options ini at a fresh
 * temp file and installs an empty sources manager. Start then creates the window, its UI API and
 * the desktop action list, in that order. Dispose restores every singleton captured by the field
 * initialisers and deletes the temp ini. Tests that change the data folder or the sync controller
 * restore those in their own finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using ChList;
using DaldeRix.Skins;
using ElmeVex;
using ElmeVex.Actions;
using ElmeVex.PEWrapper;
using NoPCLImp;
using Providers;
using Tools;
using UIC.Actions;
using UIC.AppWindows;
using Xunit;

namespace ElmeVexTests
{
	/// <summary>
	/// The main window and its action lists as Program.Main joins them (no engine started): the
	/// first start's command line, Exit, and the window mode kept in MeldaTra.ini.
	/// </summary>
	public class StartAndWindowTests : IDisposable
	{
		/// <summary>
		/// The private static ini behind CMyOptions; replacing it sends the window's settings, such
		/// as Mode, to m_IniPath.
		/// </summary>
		static readonly FieldInfo OptionsIni = typeof(CMyOptions).GetField("m_ini", BindingFlags.NonPublic | BindingFlags.Static);
		/// <summary>
		/// GetTempFileName creates an empty file, so reads before any write find no keys and return
		/// their defaults.
		/// </summary>
		readonly string m_IniPath = Path.GetTempFileName();
		/// <summary>
		/// Captured before the constructor body runs, so these are the values Dispose puts back.
		/// </summary>
		readonly object m_OldIni = OptionsIni.GetValue(null);
		readonly IUIApi m_OldUi = UIApi._m;
		readonly ActionsManager m_OldActions = ActionsManager._m;
		readonly AppWindowsManager m_OldWindows = AppWindowsManager._m;
		readonly AppWindow m_OldMainWindow = AppWindowsManager.MainWindow;
		readonly MainForm m_OldForm = MainForm._m;
		readonly ProvidersManager m_OldSources = ProvidersManager._m;
		readonly ChannelList m_OldList = ChannelList._m;

		public StartAndWindowTests()
		{
			// the action list as ActionListTests sets it up (temp data folder, no OSD dialog open)
			RuntimeHelpers.RunClassConstructor(typeof(ElmeVex.Tests.ActionListTests).TypeHandle);
			OptionsIni.SetValue(null, new NetIniFile(new PclFileImp(m_IniPath)));
			// no TV sources: the toolbar's state asks the sources for their functions
			ProvidersManager._m = new ProvidersManager(new PclFolderImp(Path.GetTempPath()), null);
		}

		public void Dispose()
		{
			OptionsIni.SetValue(null, m_OldIni);
			UIApi._m = m_OldUi;
			ActionsManager._m = m_OldActions;
			AppWindowsManager.MainWindow = m_OldMainWindow;
			AppWindowsManager._m = m_OldWindows;
			ProvidersManager._m = m_OldSources;
			ChannelList._m = m_OldList;
			MainForm._m = m_OldForm;
			File.Delete(m_IniPath);
		}

		/// <summary>The window, its UI API and the desktop action list, as Program.Main makes them.</summary>
		static MainForm Start()
		{
			// The window comes first because the UI API is constructed with it. The created UI API
			// is not kept here; tests read it through UIApi._m afterwards. The action list is
			// initialised after both.
			var f = new MainForm();
			Activator.CreateInstance(typeof(MainForm).Assembly.GetType("ElmeVex.UIApiImplementation", true),
				BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { f }, null);
			ActionsManager._m = new DesktopActionsManager();
			ActionsManager._m.Init();
			return f;
		}

		int SavedMode()
		{
			// A fresh reader on the temp ini sees what the window wrote there; 0 comes back when
			// Mode is missing.
			return new NetIniFile(new PclFileImp(m_IniPath)).ReadInt("MainTVWindow", "Mode", 0);
		}

		[Fact]
		public void The_first_start_runs_its_own_command_line()
		{
			using (MainForm f = Start())
			{
				// /WindowMode should switch to the TV window mode, which the next line reads back
				// through the UI API.
				ActionsManager._m.ExecuteCommandLine(new CPC.PEWrapper.DialogOwner(f), new[] { "/WindowMode" }, false);
				Assert.Equal(EMainFormMode.TvWindow, UIApi._m.ActionList_GetMainWindowMode());
			}
		}

		[Fact]
		public void Work_a_worker_queues_for_the_window_runs_on_the_window_s_thread()
		{
			using (MainForm f = Start())
			{
				// Reading Handle creates the window handle, which work queued to the window needs
				// to reach its thread.
				_ = f.Handle;
				BaseTypes.ISyncController old = PEMain.st.InitParameters.SyncController;
				PEMain.st.InitParameters.SyncController = f; // as Program.Main
				try
				{
					// as TV Sources turns a device on (TvSourcesPanelItem.caption_Click): a worker queues the device's dialog
					System.Threading.Thread ranOn = null;
					// Waiting on the task covers only the queuing. The loop then pumps messages up
					// to 100 times, with 10 ms sleeps (about a second), until the queued work has
					// run.
					System.Threading.Tasks.Task.Run(() => CPC.PlatformDepended.Sync.UIRunAsync(() => ranOn = System.Threading.Thread.CurrentThread)).Wait();
					for (int i = 0; i < 100 && ranOn == null; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(10); }
					// Assert.Same fails if the work ran on the pool thread instead of the test's
					// thread, or never ran.
					Assert.Same(System.Threading.Thread.CurrentThread, ranOn);
				}
				finally
				{
					PEMain.st.InitParameters.SyncController = old;
				}
			}
		}

		[Fact]
		public void A_command_line_handed_over_as_the_window_text_is_run()
		{
			using (MainForm f = Start())
			{
				// what a second start sends the first copy's window (CommandLineSender)
				IntPtr text = System.Runtime.InteropServices.Marshal.StringToHGlobalAuto(CommonWin32.CommandLineSender.CMD_LINE_PREFIX + "\"ElmeVex.exe\" /WindowMode");
				try {
					var wndProc = typeof(MainForm).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
					// 0x000C is the Win32 WM_SETTEXT message. Calling the protected WndProc
					// directly delivers it with the text pointer as LParam.
					wndProc.Invoke(f, new object[] { Message.Create(f.Handle, 0x000C, IntPtr.Zero, text) });
				} finally {
					// Freed only after WndProc returns, since the handler reads the text during
					// the call.
					System.Runtime.InteropServices.Marshal.FreeHGlobal(text);
				}
				Assert.Equal(EMainFormMode.TvWindow, UIApi._m.ActionList_GetMainWindowMode());
			}
		}

		[Fact]
		public void Exit_closes_the_window_and_saves_its_mode()
		{
			// Not in a using block, because Exit disposes the window itself, which WaitClosed then
			// checks.
			MainForm f = Start();
			_ = f.Handle; // Exit closes the window through its message queue
			// Switching to full screen first means the saved mode must differ from a plain normal
			// window: 2 is expected below.
			ActionsManager._m.ExecuteByAlias(ECommandStrings.FullScreen);
			Assert.True(ActionsManager._m.ExecuteByAlias(ECommandStrings.Exit));
			WaitClosed(f);
			Assert.Equal(2, SavedMode()); // Fullscreen
		}

		[Fact]
		public void The_tray_menu_ends_with_Exit_which_closes_the_window()
		{
			MainForm f = Start();
			_ = f.Handle;
			var tray = (ContextMenuStrip)typeof(MainForm).GetField("TrayContextMenuStrip1", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f);
			tray.Show(0, 0);
			// The menu is shown so its items are in place as on screen, then closed before its
			// last item is clicked.
			ToolStripItem exit = tray.Items[tray.Items.Count - 1];
			tray.Close();
			exit.PerformClick();
			WaitClosed(f);
		}

		/// <summary>
		/// Pumps messages for up to 5000 ms so the queued close can run, then fails if the window
		/// is still not disposed.
		/// </summary>
		static void WaitClosed(MainForm f)
		{
			var sw = Stopwatch.StartNew();
			while (!f.IsDisposed && sw.ElapsedMilliseconds < 5000) Application.DoEvents();
			Assert.True(f.IsDisposed);
		}

		[Fact]
		public void The_saved_mode_comes_back_and_a_mode_change_keeps_the_panels()
		{
			// Mode=3 in the ini should come back as the TV window mode on start, as the first
			// assertion checks.
			File.WriteAllText(m_IniPath, "[MainTVWindow]\r\nMode=3\r\n");
			using (MainForm f = Start())
			{
				Assert.Equal(EMainFormMode.TvWindow, UIApi._m.ActionList_GetMainWindowMode());
				// full screen (the toolbar's button) hides the toolbar and navigation bar; back in normal mode they are shown again
				ActionsManager._m.ExecuteByAlias("Normal");
				((ToolStripItem)typeof(MainForm).GetField("ToolButtonFullScreen", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f)).PerformClick();
				Assert.Equal(EMainFormMode.Fullscreen, UIApi._m.ActionList_GetMainWindowMode());
				ActionsManager._m.ExecuteByAlias("Normal");
				Assert.Equal(EMainFormMode.Normal, UIApi._m.ActionList_GetMainWindowMode());
				// m_MFConfig holds the panel flags; both must be true again after the return to
				// Normal.
				object config = typeof(MainForm).GetField("m_MFConfig", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f);
				foreach (string flag in new[] { "bShowToolBar", "bShowNavigatorBar" })
					Assert.True((bool)config.GetType().GetField(flag).GetValue(config), flag);
			}
		}

		[Fact]
		public void The_View_menu_switches_to_the_TV_window_and_full_screen()
		{
			using (MainForm f = Start())
			{
				// The View menu is built for the current window. Each item is found by its
				// action's caption, so menu and action stay matched through the same text.
				UIC.MenuModels.UicMenuItemList view = new UIC.MenuModels.TopMenus.UicViewMenu().Create(AppWindowsManager.CurrentWindow);
				// Each pair is run in order, TV window then full screen, and the mode is read back
				// after each step.
				foreach (var mode in new[] { Tuple.Create(EAction.TvModeWindow, EMainFormMode.TvWindow), Tuple.Create(EAction.AppWindowFullScreen, EMainFormMode.Fullscreen) })
				{
					view.Find(i => i.Text == ActionsManager._m.FindByID(mode.Item1).GetCaption()).RaiseAction(0);
					Assert.Equal(mode.Item2, UIApi._m.ActionList_GetMainWindowMode());
				}
			}
		}

		[Fact]
		public void Double_click_and_middle_click_on_the_video_area_switch_the_window_mode()
		{
			// The new video panels manager can replace these two singletons, so they are saved
			// here and put back in finally.
			var oldPanels = ElmeVex.VideoPanels.Manager._m;
			var oldMultiChannel = UIC.MultiChannel.MultiChannelManagerBase._mBase;
			using (MainForm f = Start())
			try {
				// the all-channels page's video control, its events as its messages raise them
				var panels = new ElmeVex.VideoPanels.Manager(f);
				var tab = (Control)typeof(ElmeVex.VideoPanels.Manager).GetField("m_AllTabPage", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(panels);
				Control video = tab.Controls[0];
				// Invoking the protected handlers raises the video control's mouse events without
				// the window being on screen.
				MethodInfo dbl = typeof(Control).GetMethod("OnMouseDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic);
				MethodInfo down = typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic);

				// From the normal start, a left double click goes to full screen and a second one
				// back to normal; a middle-button press then goes to the TV window.
				dbl.Invoke(video, new object[] { new MouseEventArgs(MouseButtons.Left, 2, 10, 10, 0) });
				Assert.Equal(EMainFormMode.Fullscreen, UIApi._m.ActionList_GetMainWindowMode());
				dbl.Invoke(video, new object[] { new MouseEventArgs(MouseButtons.Left, 2, 10, 10, 0) });
				Assert.Equal(EMainFormMode.Normal, UIApi._m.ActionList_GetMainWindowMode());
				down.Invoke(video, new object[] { new MouseEventArgs(MouseButtons.Middle, 1, 10, 10, 0) });
				Assert.Equal(EMainFormMode.TvWindow, UIApi._m.ActionList_GetMainWindowMode());
			} finally {
				ElmeVex.VideoPanels.Manager._m = oldPanels;
				UIC.MultiChannel.MultiChannelManagerBase._mBase = oldMultiChannel;
			}
		}

		[Fact]
		public void Channels_All_channels_shows_the_list_in_the_window_without_a_channel_list_dialog()
		{
			using (MainForm f = Start())
			{
				// the Channels menu's list item (UicChannelListMenu.SelectTree) asks the main UIC window for its channel list;
				// the desktop shows its lists on its own tabs, so its dialogs manager opens nothing for it
				int forms = Application.OpenForms.Count;
				UIC.MenuModels.MenuPanelFunctions.ShowTvChannelList(AppWindowsManager.MainWindow);
				Assert.Equal(forms, Application.OpenForms.Count);
			}
		}

		[Fact]
		public void A_channel_opened_from_a_url_goes_into_the_Internet_TV_source()
		{
			// The data folder is redirected to a temp directory holding a Channels folder and an
			// internettv.txt with one playlist line, its name and address separated by a bar.
			FieldInfo dataPath = typeof(Tools.MyFolders).GetField("_DataPath", BindingFlags.NonPublic | BindingFlags.Static);
			object oldPath = dataPath.GetValue(null);
			string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(Path.Combine(dir, "Channels"));
			File.WriteAllText(Path.Combine(dir, "internettv.txt"), "Free TV|http://example.invalid/free.m3u\n");
			dataPath.SetValue(null, new PclFolderImp(dir));
			try
			{
				Start().Dispose(); // the window's singletons, restored by Dispose
				// the sources with Internet TV on (as TV Sources adds it) and the channel lists of the data folder
				ProvidersManager._m = new ProvidersManager(new PclFolderImp(dir), null);
				// Registering the Internet TV type gives its device ID a provider, which
				// FindProviderForDeviceID must then return.
				ProvidersManager.AddNewProviderTypeBeforeAction(Providers.Devices.NetProviders.CreateProviderTypeDeviceID(Providers.Devices.NetProviders.g_InternetTV.m_BaseDeviceID));
				new ChannelList(ChannelList.GetDefaultChannelsPath()).Load(null, false, null);
				// File->OpenURL's channel; "Add channel to list" then OK in its properties (ChannelPropertiesDlgPanel.DoSelfOK) imports it through its source
				const string url = "http://example.invalid/live.m3u8";
				BaseTypes.Channel ch = ItvFunctions.GetChannelForCustomUrl(url, "Live");
				// The channel's device ID has to lead to the Internet TV provider; importing
				// through it must add the URL to the loaded list.
				Provider p = ProvidersManager._m.FindProviderForDeviceID(ch.m_ID.m_DevID);
				Assert.IsType<InternetTVProvider>(p);
				ChannelList._m.ImportChannelsFromOneProvider(new ImportChannelsParams(p, new List<BaseTypes.Channel> { ch }, EUpdateChannelsMode.AddAllNewChannels));
				Assert.Contains(ChannelList._m.GetAll(), c => c.m_Url == url);
			}
			finally
			{
				dataPath.SetValue(null, oldPath);
				Directory.Delete(dir, true);
			}
		}

		[Fact]
		public void Deleting_the_shown_list_moves_the_channel_tree_onto_the_next_tab()
		{
			FieldInfo dataPath = typeof(Tools.MyFolders).GetField("_DataPath", BindingFlags.NonPublic | BindingFlags.Static);
			object oldPath = dataPath.GetValue(null);
			string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(dir);
			dataPath.SetValue(null, new PclFolderImp(dir));
			try
			{
				using (MainForm f = Start())
				{
					// the channel lists on the window's tabs, as Program.Main joins them
					var tabs = (SkinTabControl)typeof(MainForm).GetField("ChannelsTabControl", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f);
					_ = f.Handle; _ = tabs.Handle; // the tabs raise their events once they have a window, as on screen
					var list = new ChannelListWF(tabs, ChannelList.GetDefaultChannelsPath());
					list.Load(null, false, null);
					ChannelTree shown = new ChannelTree(), next = new ChannelTree();
					// shown is added as the current tab (true) and next after it (false), so
					// deleting shown leaves next selected.
					list.AddNewTree(shown, "shown.txt", true);
					list.AddNewTree(next, "next.txt", false);
					list.DeleteTree(shown);
					// the tree control sits on the page now selected, not on the removed one (where nothing disposes it)
					Assert.Same(next, ChannelListWF.GetTabPageChannelTree(tabs.SelectedTab));
					Assert.Same(tabs.SelectedTab, list.GetUITreeControl().Parent);
				}
			}
			finally
			{
				dataPath.SetValue(null, oldPath);
				Directory.Delete(dir, true);
			}
		}

		[Fact]
		public void A_playlist_re_read_on_a_worker_makes_the_window_s_tab_pages_on_the_window_s_thread()
		{
			FieldInfo dataPath = typeof(Tools.MyFolders).GetField("_DataPath", BindingFlags.NonPublic | BindingFlags.Static);
			object oldPath = dataPath.GetValue(null);
			string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(dir);
			dataPath.SetValue(null, new PclFolderImp(dir));
			// The sync controller is saved before the try so finally can restore it even if Start
			// throws.
			BaseTypes.ISyncController old = PEMain.st.InitParameters.SyncController;
			try
			{
				using (MainForm f = Start())
				{
					var tabs = (SkinTabControl)typeof(MainForm).GetField("ChannelsTabControl", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f);
					_ = f.Handle; _ = tabs.Handle;
					// The window becomes the sync controller only after its handle and the tabs'
					// handle exist, so queued work has a window to reach.
					PEMain.st.InitParameters.SyncController = f; // as Program.Main
					var list = new ChannelListWF(tabs, ChannelList.GetDefaultChannelsPath());
					list.Load(null, false, null);
					list.AddNewTree(new ChannelTree(), "shown.txt", true);
					var threads = new List<System.Threading.Thread>();
					// Records the thread on which each page is added to the tab control.
					tabs.ControlAdded += (s, e) => threads.Add(System.Threading.Thread.CurrentThread);
					// as a playlist's update task (Help→Update) imports its channels on the task manager's thread
					var worker = System.Threading.Tasks.Task.Run(() => list.ImportChannels(new ImportChannelsParams(new List<BaseTypes.Channel>())));
					while (!worker.Wait(10)) Application.DoEvents();
					// NotEmpty ensures at least one page was added, so All cannot pass on an empty
					// list.
					Assert.NotEmpty(threads);
					Assert.All(threads, t => Assert.Same(System.Threading.Thread.CurrentThread, t));
				}
			}
			finally
			{
				PEMain.st.InitParameters.SyncController = old;
				dataPath.SetValue(null, oldPath);
				Directory.Delete(dir, true);
			}
		}

		[Fact]
		public void A_click_on_the_equalizer_button_shows_the_equalizer_panel_and_the_next_hides_it()
		{
			using (MainForm f = Start())
			{
				// the window's load, as its first show runs it (the show itself would open TV sources)
				typeof(Form).GetMethod("OnLoad", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, new object[] { EventArgs.Empty });
				var button = (SkinButton)typeof(MainForm).GetField("EqualizerskinButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f);
				MethodInfo click = typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic); // a click (the window is not on screen)
				object config = typeof(MainForm).GetField("m_MFConfig", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f);
				FieldInfo shown = config.GetType().GetField("bShowEqualizerPanel");
				// The flag's starting value is whatever the config holds; two clicks must flip it
				// and then flip it back.
				bool before = (bool)shown.GetValue(config);
				click.Invoke(button, new object[] { EventArgs.Empty });
				Assert.Equal(!before, (bool)shown.GetValue(config));
				click.Invoke(button, new object[] { EventArgs.Empty });
				Assert.Equal(before, (bool)shown.GetValue(config));
			}
		}

		[Fact]
		public void The_toolbar_shows_the_subtitles_button_while_a_playlist_is_a_source()
		{
			using (MainForm f = Start())
			{
				var button = (ToolStripItem)typeof(MainForm).GetField("ToolButtonSubtitle", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f);
				// A channel list on an empty temp folder and a fresh state update leave the
				// subtitles button hidden at first.
				new ChannelList(new PclFolderImp(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName));
				f.UpdateControlsState();
				Assert.False(button.Available);
				// an IPTV source, as opening a playlist makes it
				var id = Providers.Devices.VirtualDevID.GetUniqDeviceID(Providers.Devices.NetProviders.g_Iptv.m_BaseDeviceID);
				var type = new IptvProviderType(id);
				// The type gets its single provider before it is registered, then
				// UpdateControlsState is expected to show the button.
				type.m_SingleProvider = new CustomListProvider(id, type);
				ProvidersManager.AddNewProviderTypeBeforeAction(type);
				f.UpdateControlsState();
				Assert.True(button.Available);
			}
		}

		[Fact]
		public void A_skin_that_cannot_be_read_is_refused_with_a_message_and_the_window_opens()
		{
			// The broken file goes into the Skins folder under the root path, and the temp options
			// ini names it as the skin, so creating the window tries to load it.
			string skins = Path.Combine(CMyOptions.GetMyRootPath(), "Skins");
			string file = Path.Combine(skins, "S20Broken.xskinz");
			Directory.CreateDirectory(skins);
			File.WriteAllText(file, "not a zip");
			CMyOptions.ProgDVB_Ini.WriteString("MainTVWindow", "Skin", "S20Broken");
			int boxes = 0;
			// closes the refusal's message box
			var timer = new Timer { Interval = 200 };
			// Each tick closes and counts every open modal form. The list is copied first because
			// closing a form changes Application.OpenForms.
			timer.Tick += (s, e) => { foreach (Form box in new List<Form>(Application.OpenForms.Cast<Form>())) if (box.Modal) { boxes++; box.Close(); } };
			timer.Start();
			try
			{
				using (MainForm f = Start())
					Assert.Equal(1, boxes);
			}
			finally
			{
				// The timer is disposed and the broken skin removed even when the assertion fails.
				timer.Dispose();
				File.Delete(file);
			}
		}
	}
}
