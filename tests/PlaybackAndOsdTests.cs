/*
 * Drives channel switching, the list tabs, OSD windows, audio, subtitles, picture and teletext
 * through the actions, keys, menus and forms the desktop uses, and checks the results on
 * StandInEngine and the program's singletons. The constructor writes a temp data folder with three
 * file channels numbered 1, 2 and 12 in two lists, starts the core, then builds the main window,
 * its UI API, the OSD manager and the WinForms channel list, so each test starts from the same A,
 * B and C. Field initializers capture several singletons and options before the constructor runs;
 * Dispose puts them back, hides the OSD windows and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BaseEngine;
using BaseTypes;
using ChList;
using CPC.Engines;
using CPC.Engines.MultiChannel;
using CPC.Engines.ProgEngine;
using CPC.Engines.Settings;
using CPC.Engines.Storage;
using DaldeRix.Skins;
using ElmeVex.Actions;
using ElmeVex.PEWrapper;
using NoPCLImp;
using ProvidersEngine;
using Tools;
using Xunit;

namespace ElmeVex.Tests
{
	/// <summary>
	/// Watching and switching channels, the channel list view, the classic OSD, sound, streams and
	/// picture, as the main window joins them, on the engine stand-in. The data folder is a temp
	/// folder with three numbered channels in two lists.
	/// </summary>
	public class PlaybackAndOsdTests : IDisposable
	{
		/// <summary>
		/// The data folder is a private static of MyFolders, so it is reached by reflection; the
		/// constructor points it at the temp folder before the core starts, and Dispose restores
		/// the old value.
		/// </summary>
		static readonly FieldInfo DataPath = typeof(MyFolders).GetField("_DataPath", BindingFlags.NonPublic | BindingFlags.Static);
		readonly object m_OldDataPath = DataPath.GetValue(null);
		readonly ChannelList m_OldList = ChannelList._m;
		readonly IUIApi m_OldUi = UIApi._m;
		readonly IOSDManager m_OldOsd = UIApi.m_pOsdManager;
		readonly ChannelsHistory m_OldHistory = ChannelsHistory._m;
		readonly bool m_OldSubtitles = EnginesSettings.bEnableSubtitles;
		readonly int m_OldVolume = CpcEnginesOptions.Volume;
		/// <summary>
		/// Two tests change the OSD display time (to one hour and to one second), so the value is
		/// saved here and restored in Dispose.
		/// </summary>
		readonly TimeSpan m_OldOsdTime = CMyOptions._m.UI.m_AutoHidePanelsTime;
		readonly string m_Dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		readonly MainForm m_Form;
		readonly ChannelListWF m_List;
		/// <summary>
		/// Taken from ChannelList._m.GetAll() in channel-base order: A is Alpha (number 1, teletext
		/// PID 33), B is Beta (number 2, two audio tracks and one subtitles track), C is Gamma
		/// (number 12, the only channel in News).
		/// </summary>
		readonly Channel A, B, C;
		/// <summary>
		/// The default engine platform API's OS wrapper, cast to StandInEngine so tests can read
		/// back the audio PID, subtitles PID and video parameters the program sets.
		/// </summary>
		static readonly StandInEngine Engine = (StandInEngine)EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper;

		public PlaybackAndOsdTests()
		{
			NoPLCImpementation.Init(null);
			// the main window's app window (MainForm sets it): the OSD2 windows measure with its density
			if (UIC.AppWindows.AppWindowsManager._m == null) UIC.AppWindows.AppWindowsManager._m = new UIC.AppWindows.AppWindowsManager();
			// Created only when missing, so an app window already set up is kept.
			if (UIC.AppWindows.AppWindowsManager.MainWindow == null) UIC.AppWindows.AppWindowsManager.MainWindow = new UIC.AppWindows.AppWindow(UIC.AppWindows.MultiAppWindow.EWCID.Main);
			string ch = Path.Combine(m_Dir, "Channels");
			Directory.CreateDirectory(ch);
			var ids = new List<string>();
			var lines = new List<string>();
			// Numbers in base order: 1 and 12 both begin with the digit 1, which gives the number
			// entry an ambiguous first digit, while 2 matches Beta alone.
			int[] numbers = { 1, 2, 12 };
			foreach (string name in new[] { "Alpha", "Beta", "Gamma" })
			{
				string src = Path.Combine(m_Dir, name + ".ts");
				// The source is ten 188-byte packets of zeros: a whole number of transport-stream
				// packets for the engine to open as a file.
				File.WriteAllBytes(src, new byte[188 * 10]);
				ChannelID id = new ChannelID();
				id.m_DevID = new DeviceID(0, 9);
				// SIDs 1001, 1002 and 1003, taken from the count of ids already added; the device
				// id is the same for all three, so the SID alone tells the channels apart.
				id.m_SID = (ushort)(1001 + ids.Count);
				ids.Add(id.GetAsString());
				// Tab-separated key=value pairs: id, name, file URL and number. numbers[ids.Count
				// - 1] picks the number of the channel just added, because ids already holds its
				// id. Only Alpha gets tpid=33.
				lines.Add("id=" + ids.Last() + "\tname=" + name + "\turl=" + new Uri(src).AbsoluteUri + "\tnum=" + numbers[ids.Count - 1] + (name == "Alpha" ? "\ttpid=33" : ""));
			}
			// Beta's audio and subtitles tracks
			lines[1] += "\tlng=Audio:101:eng,Audio:102:ger,Subtitle:201:eng";
			File.WriteAllLines(Path.Combine(ch, "channelbase.txt"), lines);
			File.WriteAllLines(Path.Combine(ch, "lists.txt"), new[] { "all.txt", "news.txt" });
			// The All list has its caption and #all=1 header, then one "|" line for every id; News
			// holds Gamma alone.
			File.WriteAllLines(Path.Combine(ch, "all.txt"), new[] { "#caption=All", "#all=1" }.Concat(ids.Select(i => "|" + i)));
			File.WriteAllLines(Path.Combine(ch, "news.txt"), new[] { "#caption=News", "|" + ids[2] });
			// Set before StartCore, so the core starts with the temp folder as its data folder.
			DataPath.SetValue(null, new PclFolderImp(m_Dir));
			StartCore();

			// as Program.Main: the main window, its API, the OSD, the lists on the tabs, the video panels' graph list
			m_Form = new MainForm(true);
			CActionList._m.Enable();
			// The instance is thrown away, so only the constructor's side effects count: it is
			// relied on to install itself as the UI API, and Dispose restores the old UIApi._m.
			Activator.CreateInstance(typeof(MainForm).Assembly.GetType("ElmeVex.UIApiImplementation"), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { m_Form }, null);
			UIApi.m_pOsdManager = COSDManager.manager;
			// The list view goes onto the form's ChannelsTabControl, found by name among all
			// descendants, and reads the Channels subfolder; Load then makes one tab per list
			// file.
			m_List = new ChannelListWF((SkinTabControl)m_Form.Controls.Find("ChannelsTabControl", true)[0], new PclFolderImp(ch));
			m_List.Load(null, false, null);
			// OnGraphs is empty; it only keeps a subscriber on the Changed event for the test's
			// lifetime, and Dispose detaches it.
			GraphDescriptionListStorage._m.Changed += OnGraphs;
			// A new history after the load, so back, forward and last work only over the switches
			// the test makes.
			ChannelsHistory._m = new ChannelsHistory();
			A = ChannelList._m.GetAll()[0];
			B = ChannelList._m.GetAll()[1];
			C = ChannelList._m.GetAll()[2];
		}

		static void OnGraphs(GraphID id) { }

		public void Dispose()
		{
			// Hides the list, main menu, caption and volume OSD windows, which the tests open, so
			// none stays visible once the test ends.
			foreach (OSDWindowHelper w in new[] { COSDManager.manager.osdChannelList, COSDManager.manager.osdSmallMainDialog, COSDManager.manager.osdCaption, COSDManager.manager.osdVolume })
				w.Hide();
			GraphDescriptionListStorage._m.Changed -= OnGraphs;
			m_List.GetUITreeControl().Dispose();
			m_Form.Dispose();
			DataPath.SetValue(null, m_OldDataPath);
			ChannelList._m = m_OldList;
			UIApi._m = m_OldUi;
			UIApi.m_pOsdManager = m_OldOsd;
			ChannelsHistory._m = m_OldHistory;
			EnginesSettings.bEnableSubtitles = m_OldSubtitles;
			CpcEnginesOptions.Volume = m_OldVolume;
			CMyOptions._m.UI.m_AutoHidePanelsTime = m_OldOsdTime;
			// Deleted last, after the form and list are disposed; the recursive delete also
			// removes the Channels and Teletext subfolders.
			Directory.Delete(m_Dir, true);
		}

		/// <summary> The core's start (as EngineTests): owner, settings, TV sources, engine. </summary>
		void StartCore()
		{
			CoreStart.Start(m_Dir, false);
		}

		/// <summary>
		/// The channel on the current graph, as the engine side holds it; tests compare it against
		/// what they clicked or ran.
		/// </summary>
		static ChannelID Current() { return Main.GetCurrentGraph().GetCurrentChannel().m_ID; }

		/// <summary> A double click (or Enter) on the channel in the list's tree. </summary>
		void Click(Channel ch)
		{
			ChTreeGuiControl tree = m_List.GetUITreeControl();
			// Looks up the channel's node in the source tree, maps it to its tree-view node and
			// clicks it in Normal mode; the test fails if the click returns false.
			Assert.True(tree.ClickOnChannel2(tree.GetControlNode(tree.m_SourceTree.FindChannel(ch)), ESetChildChannelMode.Normal));
		}

		static object Run(string alias)
		{
			// Finds the registered action by alias and executes it with an empty argument; callers
			// cast the result to bool where the action reports success.
			return CActionList._m.FindByAlias(alias).Execute("");
		}

		[Fact]
		public void A_channel_clicked_in_the_list_plays_and_the_next_start_plays_it_again()
		{
			Click(B);
			Assert.Equal(B.m_ID, Current());
			Assert.Equal(B.m_ID, CurrentChannelStore.UI_GetCurrent_Channel().m_ID);

			// exit, another channel, then the next start with "set last channel"
			NetIniFile ini = new NetIniFile(new PclFileImp(Path.Combine(m_Dir, "ProgTV.ini")));
			// OnExit writes B as the last played channel into a ProgTV.ini in the temp folder;
			// clicking A next makes the live channel differ, so restoring B can only come from the
			// file read by the new history's OnStart.
			ChannelsHistory._m.OnExit(ini);
			Click(A);
			ChannelsHistory._m = new ChannelsHistory();
			ChannelsHistory._m.OnStart(ini);
			// SetLastPlayedItem returns the string "OK" when it starts the saved channel.
			Assert.Equal("OK", ChannelsHistory._m.SetLastPlayedItem());
			Assert.Equal(B.m_ID, Current());
		}

		[Fact]
		public void A_digit_opens_the_number_entry_that_tunes_its_channel_and_back_forward_and_last_go_through_the_history()
		{
			Click(B);
			bool handled;
			// "1" fits 1 and 12: the number form waits; "12" fits one channel: it plays at once
			CActionList._m.SendKey(Keys.D1, out handled);
			Assert.True(handled);
			// The form is read from the OSD helper after the key, since the key is what shows it.
			BaseOsdForm numbers = (BaseOsdForm)COSDManager.manager.osdChannelList.Form;
			Assert.True(numbers.Visible);
			Assert.Equal(B.m_ID, Current());
			CActionList._m.SendKey(Keys.D2, out handled);
			Assert.Equal(C.m_ID, Current());

			// "1" alone: three seconds after the digit the form plays the first that fits
			COSDManager.manager.osdChannelList.Hide();
			CActionList._m.SendKey(Keys.D1, out handled);
			numbers = (BaseOsdForm)COSDManager.manager.osdChannelList.Form;
			// IsRequestClose is given explicit UTC times: at UtcNow the 3 s after the digit have
			// not passed, at UtcNow plus 4 s they have, and that call is what tunes the first
			// fitting channel, A.
			Assert.False(numbers.IsRequestClose(DateTime.UtcNow, TimeSpan.FromHours(1)));
			Assert.True(numbers.IsRequestClose(DateTime.UtcNow.AddSeconds(4), TimeSpan.FromHours(1)));
			Assert.Equal(A.m_ID, Current());

			// history: B, C, A
			Assert.True((bool)Run("BackChannel"));
			// Played order is B, C, A: Back gives C, then B; Forward returns to C; LastChannel
			// then jumps to the channel played just before C, which is B.
			Assert.Equal(C.m_ID, Current());
			Assert.True((bool)Run("BackChannel"));
			Assert.Equal(B.m_ID, Current());
			Assert.True((bool)Run("ForwardChannel"));
			Assert.Equal(C.m_ID, Current());
			Run("LastChannel");
			Assert.Equal(B.m_ID, Current());

			// "2" as the first digit fits one channel: it plays and the number form is done
			Run("ForwardChannel");
			// Hiding the form first makes the next digit start a new entry instead of adding to
			// the one left open.
			COSDManager.manager.osdChannelList.Hide();
			CActionList._m.SendKey(Keys.D2, out handled);
			Assert.Equal(B.m_ID, Current());
			Assert.False(COSDManager.manager.osdChannelList.IsVisible);
		}

		// A file played after a channel joins the history: back goes to the channel.
		[Fact]
		public void Back_after_a_played_file_goes_to_the_channel_played_before_it()
		{
			Click(B);
			// Alpha's source file is played by URL, not as channel A, so the item after B in the
			// history is the file itself.
			Assert.True(Main.SetCurrentChannel(SetChannelParams.PlaybackAnyUrl(Path.Combine(m_Dir, "Alpha.ts"))).IsGood);
			Assert.True((bool)Run("BackChannel"));
			Assert.Equal(B.m_ID, Current());
		}

		[Fact]
		public void Each_list_is_a_tab_whose_tree_shows_its_channels_and_the_OSD_list_opens_by_alias()
		{
			SkinTabControl tabs = (SkinTabControl)m_List.GetTabControl();
			Assert.Equal(new[] { "All", "News" }, tabs.TabPages.Cast<TabPage>().Select(p => p.Text));
			// the tabs raise their events once they have a window, as on screen
			Assert.NotEqual(IntPtr.Zero, tabs.Handle);

			// SelectList takes the list's file name; the tree moves to the second tab page, shows
			// only Gamma, and the current tree's caption becomes News.
			Assert.True(m_List.SelectList("news.txt", false));
			ChTreeGuiControl tree = m_List.GetUITreeControl();
			Assert.Same(tabs.TabPages[1], tree.Parent);
			Assert.Equal(new[] { "Gamma" }, tree.m_SourceTree.Enums_GetAllChannelsNodes().Select(n => n.Text));
			Assert.Equal("News", ChannelList._m.GetCurrentTree().GetTreeCaption());

			Run("ChannelList");
			Assert.True(COSDManager.manager.osdChannelList.IsVisible);
			Run("OsdCancel");
			Assert.False(COSDManager.manager.osdChannelList.IsVisible);
		}

		[Fact]
		public void Keys_move_in_the_OSD_list_and_the_main_menu_and_banner_open_by_alias_and_the_banner_hides_after_the_display_time()
		{
			// arrows and OK go to the open OSD list: the next channel plays and the list closes
			Click(A);
			Run("ChannelList");
			bool handled;
			// Both the return value and handled must be true, showing the open OSD list took the
			// arrow; Down moves from A to B and Enter plays B and closes the list.
			Assert.True(CActionList._m.SendKey(Keys.Down, out handled) && handled);
			CActionList._m.SendKey(Keys.Enter, out handled);
			Assert.Equal(B.m_ID, Current());
			Assert.False(COSDManager.manager.osdChannelList.IsVisible);

			// ShowOSDMainMenu toggles: a second run hides the menu it opened.
			Run("ShowOSDMainMenu");
			Assert.True(COSDManager.manager.osdSmallMainDialog.IsVisible);
			Run("ShowOSDMainMenu");
			Assert.False(COSDManager.manager.osdSmallMainDialog.IsVisible);

			Run("ChannelInfo");
			Assert.True(COSDManager.manager.osdCaption.IsVisible);
			// With a one-hour display time the banner survives the expiry check.
			CMyOptions._m.UI.m_AutoHidePanelsTime = TimeSpan.FromHours(1);
			COSDManager.manager.HideExpiredWindows();
			Assert.True(COSDManager.manager.osdCaption.IsVisible);
			CMyOptions._m.UI.m_AutoHidePanelsTime = TimeSpan.FromSeconds(1);
			// With a one-second display time, sleeping 1.1 s puts the banner past its time; the
			// extra 100 ms keeps the check from landing on the limit itself.
			System.Threading.Thread.Sleep(1100);
			COSDManager.manager.HideExpiredWindows();
			Assert.False(COSDManager.manager.osdCaption.IsVisible);

			// OK on the record statistic's focused Close button closes it
			COSDManager.manager.osdRecordStatistic.Show();
			((BaseOsdForm)COSDManager.manager.osdRecordStatistic.Form).SendRcKey(CPC.Actions.BaseAction.EOsdKeys.OK);
			// The focused Close button takes OK, so the window must be hidden afterwards.
			Assert.False(COSDManager.manager.osdRecordStatistic.IsVisible);
		}

		// old-style keys, opened with nothing selected: Back has no list to leave, so OK still opens the list picked
		[Fact]
		public void With_old_style_keys_Back_in_the_OSD_list_of_lists_keeps_OK_opening_the_list_picked()
		{
			Click(B);
			// Clearing the current tree makes the OSD list open with no list selected, on the list
			// of lists.
			ChannelList._m.m_UiChannelTree = null;
			bool old = CMyOptions._m.UI.m_bOldStyleOsdChannelListControl;
			// Dispose does not restore this option, so the finally block puts the old value back.
			CMyOptions._m.UI.m_bOldStyleOsdChannelListControl = true;
			try
			{
				Run("ChannelList");
				var osd = (BaseOsdForm)COSDManager.manager.osdChannelList.Form;
				// Escape at the top level has no list to leave; the first OK then opens the list
				// picked and the second plays its first channel, which must be A.
				osd.SendRcKey(CPC.Actions.BaseAction.EOsdKeys.Escape);
				osd.SendRcKey(CPC.Actions.BaseAction.EOsdKeys.OK);
				osd.SendRcKey(CPC.Actions.BaseAction.EOsdKeys.OK);
				Assert.Equal(A.m_ID, Current());
			}
			finally { CMyOptions._m.UI.m_bOldStyleOsdChannelListControl = old; }
		}

		[Fact]
		public void OSD_windows_open_over_the_video_panel_and_OSD2_windows_in_their_own_strips_inside_it()
		{
			// as Program.Main: the video panels follow the played graph
			VideoPanels.Manager oldVideos = VideoPanels.Manager._m;
			UIC.MultiChannel.MultiChannelManagerBase oldVideosBase = UIC.MultiChannel.MultiChannelManagerBase._mBase;
			VideoPanels.Manager videos = new VideoPanels.Manager(m_Form);
			videos.InitEvents();
			// The form is shown and DoEvents runs before the rectangle is read, so the video panel
			// has been laid out on screen.
			m_Form.Show();
			try {
				Click(A);
				Application.DoEvents();
				System.Drawing.Rectangle video = videos.GetMainDisplayRectangle();
				Assert.False(video.IsEmpty);
				Run("ShowOSDMainMenu");
				System.Drawing.Point menu = COSDManager.manager.osdSmallMainDialog.Form.Location;
				// For the classic menu only the top-left corner must lie inside the video area.
				Assert.True(video.Contains(menu), video + " does not hold " + menu);
				// each OSD2 window hides the other: looked at as it opens
				foreach (var osd in new[] { Tuple.Create("ChannelInfo", COSDManager.manager.osdCaption), Tuple.Create("VolumeUp", COSDManager.manager.osdVolume) })
				{
					Run(osd.Item1);
					System.Drawing.Rectangle bounds = osd.Item2.Form.Bounds;
					// For OSD2 windows the whole bounds must fit inside the video area, not only
					// the corner.
					Assert.True(video.Contains(bounds), osd.Item1 + ": " + video + " does not hold " + bounds);
				}
			} finally {
				videos.DoneEvents();
				VideoPanels.Manager._m = oldVideos;
				UIC.MultiChannel.MultiChannelManagerBase._mBase = oldVideosBase;
			}
		}

		[Fact]
		public void Volume_keys_reach_the_engine_and_show_the_volume_OSD_and_the_user_presets_file_is_read()
		{
			Click(A);
			// Starting at 50 fixes the expected values: VolumeUp gives 50 plus m_VolumeStep and
			// VolumeDown brings it back to 50.
			CpcEnginesOptions.Volume = 50;
			Run("VolumeUp");
			Assert.Equal(50 + CMyOptions._m.UI.m_VolumeStep, CpcEnginesOptions.Volume);
			Assert.True(COSDManager.manager.osdVolume.IsVisible);
			Run("VolumeDown");
			Assert.Equal(50, CpcEnginesOptions.Volume);

			// the mute button and the command line run the UIC Mute: the mute flips and the volume OSD shows it
			COSDManager.manager.osdVolume.Hide();
			// The mute state before the toggle; Mute must leave CpcEnginesOptions.Mute at its
			// inverse, and the old state is written back afterwards.
			bool mute = CPC.Engines.Audio._m.bMute;
			new UIC.Actions.Items.Mute().Execute(new UIC.Actions.BaseAction.ExecuteParam(""));
			Assert.Equal(!mute, CpcEnginesOptions.Mute);
			Assert.True(COSDManager.manager.osdVolume.IsVisible);
			CPC.Engines.Audio._m.bMute = mute;

			// the presets file the start names (UicCPCMainManager.Start2), in the desktop's format
			var file = CPC.UicCPCMainManager.GetPresetsFileName();
			// One preset line: the quoted name, a 0, then ten band values, which must come back in
			// the same order as m_Band.
			file.WriteAllLinesDef(new[] { "\"Mine\":0:10,20,30,40,50,60,70,80,90,100" });
			// Both file names point at the file just written, so LoadPresets reads only it.
			CPC.Engines.AP.EqualizerPreset.SetPresetsFileName(file, file);
			var list = new List<CPC.Engines.AP.EqualizerPreset>();
			CPC.Engines.AP.EqualizerPreset.LoadPresets(list, "Off", "", null);
			Assert.Equal(new[] { 10, 20, 30, 40, 50, 60, 70, 80, 90, 100 }, list.Single(p => p.m_Name == "Mine").m_Band);
		}

		[Fact]
		public void The_audio_menus_back_item_of_a_channel_without_tracks_leaves_the_main_window_open()
		{
			// Alpha has no language streams, so the audio menu holds no tracks but still has its
			// "..." back item.
			Click(A);
			MainForm old = MainForm._m;
			MainForm._m = m_Form;
			m_Form.Show();
			// MainForm._m is set to the shown test form and UicDialogsManager's hook is attached,
			// so raising the back item switches the real window's mode; both are undone in
			// finally.
			UIC.AppWindows.AppWindowsManager.MainWindow.SwitchModeHook += CD.UICWrapper.UicDialogsManager._m.SwitchModeHookProc;
			try {
				int current;
				UIC.MenuModels.UicMenuItemList list = UIC.MenuModels.MenuModelsFactory.CreateMenus3(UIC.AppWindows.AppWindowsManager.MainWindow, UIC.LeftSide.EMenuMode.Audio,
					new UIC.DialogPanels.DlgPanelInitParams(UIC.LeftSide.EMenuMode.Audio), out current, true);
				int back = list.FindIndex(i => i.Text == "...");
				list[back].RaiseAction(back);
				Assert.False(m_Form.IsDisposed);
			} finally {
				UIC.AppWindows.AppWindowsManager.MainWindow.SwitchModeHook -= CD.UICWrapper.UicDialogsManager._m.SwitchModeHookProc;
				MainForm._m = old;
			}
		}

		[Fact]
		public void The_ChannelListGui_action_hides_and_shows_the_channel_list_panel()
		{
			// The form is shown first; ChannelListGui toggles, so two runs bring the panel back to
			// visible.
			m_Form.Show();
			Assert.True(m_Form.LeftPanelVisible);
			Run("ChannelListGui");
			Assert.False(m_Form.LeftPanelVisible);
			Run("ChannelListGui");
			Assert.True(m_Form.LeftPanelVisible);
		}

		static ChannelLngStream Stream(EStreamTypes type, int pid)
		{
			// Builds one language stream of a type and PID; the cast to ushort keeps the PIDs the
			// tests pass (111 to 211) unchanged.
			return new ChannelLngStream { m_StreamType = type, m_Pid = (ushort)pid };
		}

		[Fact]
		public void The_audio_key_and_the_track_menus_switch_the_streams_of_the_channel_base_on_the_engine()
		{
			MediaProperties reported = null;
			// The last MediaProperties the engine reported for any graph; the static handler is
			// detached in finally so it does not outlive the test.
			StaticEngineEvents.OnMediaPropertiesHandler onMedia = (id, mp) => reported = mp;
			StaticEngineEvents.MediaPropertiesChanged += onMedia;
			try {
				// B's line in channelbase.txt gives two audio tracks and a subtitles track
				Click(B);
				// Set during Click from Beta's lng field, which lists two audio PIDs and one
				// subtitles PID.
				Assert.Equal(2, reported.m_AudioStreams);
				Assert.True(reported.m_IsSubtitlesPresent);
				// the first track plays: the key goes to the second, then round to the first
				Assert.True((bool)Run("ChangeAudio"));
				// Beta's tracks are PIDs 101 then 102, so the first press moves to 102 and the
				// second wraps round to 101.
				Assert.Equal(102, Engine.GetAudioPid(GraphID.Current()));
				Assert.True((bool)Run("ChangeAudio"));
				Assert.Equal(101, Engine.GetAudioPid(GraphID.Current()));
				Assert.Equal(101, reported.m_AudioPid);
				// the audio menu's tracks and the subtitles menu (after "Disabled")
				int current;
				UIC.MenuModels.UicMenuItemList audio = UIC.MenuModels.MenuModelsFactory.CreateMenus3(UIC.AppWindows.AppWindowsManager.MainWindow, UIC.LeftSide.EMenuMode.Audio,
					new UIC.DialogPanels.DlgPanelInitParams(UIC.LeftSide.EMenuMode.Audio), out current, true);
				// Tracks are listed by language name: the ger code of PID 102 shows as German, so
				// picking it sets PID 102.
				int german = audio.FindIndex(i => i.Text == "German");
				audio[german].RaiseAction(german);
				Assert.Equal(102, Engine.GetAudioPid(GraphID.Current()));
				UIC.MenuModels.UicMenuItemList subtitles = UIC.MenuModels.MenuModelsFactory.CreateMenus3(UIC.AppWindows.AppWindowsManager.MainWindow, UIC.LeftSide.EMenuMode.ChannelSubtitles,
					new UIC.DialogPanels.DlgPanelInitParams(UIC.LeftSide.EMenuMode.ChannelSubtitles) { Node = new Node(B) }, out current);
				// Skip(1) passes over the first item, leaving Beta's single track, eng shown as
				// English, at index 1, which is PID 201.
				Assert.Equal(new[] { "English" }, subtitles.Skip(1).Select(i => i.Text));
				subtitles[1].RaiseAction(1);
				Assert.Equal(201, Engine.GetSubtitlesPid(GraphID.Current()));
			} finally {
				StaticEngineEvents.MediaPropertiesChanged -= onMedia;
			}
		}

		[Fact]
		public void Playback_Information_shows_the_streams_the_engine_plays()
		{
			// The WinForms UI-element factory is created by reflection from the app assembly only
			// when no earlier test has set it.
			if (UIC.UIElementModels.UIElementModelsViewCreator.Factory == null)
				UIC.UIElementModels.UIElementModelsViewCreator.Factory = (UIC.UIElementModels.IUIElementsFactory)Activator.CreateInstance(typeof(MainForm).Assembly.GetType("ElmeVex.CD.UICWrapper.UIElements.WinFormsUIElementsFactory", true), true);
			// Beta as a TV channel (what vpid=256 in its channel-base line gives), with its audio tracks
			B.m_VideoPID = 256;
			Click(B);
			string[] shown = null;
			// The Information dialog opens as a UIC wrapper form; on the next idle the handler
			// copies the text of its visible labels and closes it, ending the dialog.
			EventHandler idle = delegate
			{
				Form f = Application.OpenForms.OfType<CD.UICWrapper.UicDialogWrapperForm>().FirstOrDefault(x => x.Visible);
				if (f == null) return;
				shown = Descendants(f).OfType<Label>().Where(l => l.Visible).Select(l => l.Text).ToArray();
				f.Close();
			};
			UIC.AppWindows.AppWindowsManager.MainWindow.SwitchModeHook += CD.UICWrapper.UicDialogsManager._m.SwitchModeHookProc;
			Application.Idle += idle;
			try {
				// The Information item is found by its localized caption and raised.
				UIC.MenuModels.TopMenus.PlaybackTopMenu.Create(UIC.AppWindows.AppWindowsManager.MainWindow).Single(i => i.Text == CPC.Loc.g.GetString("Information")).RaiseAction(0);
			} finally {
				Application.Idle -= idle;
				UIC.AppWindows.AppWindowsManager.MainWindow.SwitchModeHook -= CD.UICWrapper.UicDialogsManager._m.SwitchModeHookProc;
			}
			// The labels show the video PID set on B and its first audio track, 101.
			Assert.Contains("V: #256 - ", shown);
			Assert.Contains("A: #101 - ", shown);
		}

		static IEnumerable<Control> Descendants(Control c)
		{
			return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(Descendants(x)));
		}

		[Fact]
		public void The_subtitles_key_turns_them_on_with_the_first_stream_on_the_engine_and_off_after_the_last()
		{
			// Assigned before Click, so the played channel carries exactly this one subtitles
			// stream.
			C.m_LngStreams = new[] { Stream(EStreamTypes.Subtitle, 201) };
			Click(C);
			// Forced off after the click, so the first Subtitle press starts from off.
			EnginesSettings.bEnableSubtitles = false;
			Assert.True((bool)Run("Subtitle"));
			Assert.True(EnginesSettings.bEnableSubtitles);
			Assert.Equal(201, Engine.GetSubtitlesPid(GraphID.Current()));
			Assert.True((bool)Run("Subtitle"));
			Assert.False(EnginesSettings.bEnableSubtitles);
		}

		[Fact]
		public void A_subtitles_track_chosen_keeps_the_audio_menus_tick_on_the_audio_track_played()
		{
			C.m_LngStreams = new[] { Stream(EStreamTypes.Audio, 111), Stream(EStreamTypes.Audio, 112), Stream(EStreamTypes.Subtitle, 211) };
			Click(C);
			// ChangeAudio moves from 111 to 112; choosing the subtitles track next must not reset
			// audio to the first track.
			Assert.True((bool)Run("ChangeAudio"));
			int current;
			UIC.MenuModels.UicMenuItemList subtitles = UIC.MenuModels.MenuModelsFactory.CreateMenus3(UIC.AppWindows.AppWindowsManager.MainWindow, UIC.LeftSide.EMenuMode.ChannelSubtitles,
				new UIC.DialogPanels.DlgPanelInitParams(UIC.LeftSide.EMenuMode.ChannelSubtitles) { Node = new Node(C) }, out current);
			subtitles[1].RaiseAction(1);
			UIC.MenuModels.UicMenuItemList audio = UIC.MenuModels.MenuModelsFactory.CreateMenus3(UIC.AppWindows.AppWindowsManager.MainWindow, UIC.LeftSide.EMenuMode.Audio,
				new UIC.DialogPanels.DlgPanelInitParams(UIC.LeftSide.EMenuMode.Audio), out current, true);
			Assert.Equal(112, Engine.GetAudioPid(GraphID.Current()));
			// The engine keeps 112, and item 1 of the audio menu stays ticked.
			Assert.True(audio[1].Checked);
		}

		/// <summary> The desktop's menu items as MainForm() makes them, with the plain (no skin) improver. </summary>
		static void DesktopMenus(Action a)
		{
			// ImproverBase._m is swapped by reflection for a NoSkinImprover and restored in
			// finally, even when the action throws.
			FieldInfo improver = typeof(MainForm).Assembly.GetType("ElmeVex.Improvers.ImproverBase", true).GetField("_m");
			object old = improver.GetValue(null);
			improver.SetValue(null, Activator.CreateInstance(typeof(MainForm).Assembly.GetType("ElmeVex.Improvers.NoSkinImprover", true), true));
			try { a(); } finally { improver.SetValue(null, old); }
		}

		[Fact]
		public void The_desktop_Playback_menus_Subtitles_ticks_the_track_shown()
		{
			B.m_VideoPID = 256;
			Click(B);
			DesktopMenus(() => {
				var playback = new ToolStripMenuItem();
				// DFOS_Menus.ConvertMenus turns the UIC Playback menu into ToolStrip items under a
				// throwaway parent item.
				typeof(MainForm).Assembly.GetType("ElmeVex.Code.DFOS_Menus", true).GetMethod("ConvertMenus").Invoke(null, new object[] { UIC.MenuModels.TopMenus.PlaybackTopMenu.Create(UIC.AppWindows.AppWindowsManager.MainWindow), playback.DropDownItems, null, GraphID.Current() });
				var subtitles = (ToolStripMenuItem)playback.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == CPC.Loc.g.GetString("Subtitles"));
				// The Subtitles submenu has two items and only the second, the track shown, is
				// ticked.
				Assert.Equal(new[] { false, true }, subtitles.DropDownItems.Cast<ToolStripMenuItem>().Select(i => i.Checked));
			});
		}

		[Fact]
		public void A_subtitles_track_picked_in_the_toolbar_drop_down_turns_subtitles_on()
		{
			C.m_LngStreams = new[] { Stream(EStreamTypes.Subtitle, 211) };
			Click(C);
			EnginesSettings.bEnableSubtitles = false;
			DesktopMenus(() => {
				Type type = typeof(MainForm).Assembly.GetType("ElmeVex.MainFormParts.MainFormToolbar", true);
				object toolbar = Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { m_Form }, null);
				var menu = new ContextMenuStrip();
				// The toolbar is built by reflection on the test form, and
				// UpdateAudioLanguagePopupMenu fills the drop-down; with C's single subtitles
				// stream, item 0 is that track.
				type.GetMethod("UpdateAudioLanguagePopupMenu", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(toolbar, new object[] { menu.Items, true });
				menu.Items[0].PerformClick();
			});
			Assert.Equal(211, Engine.GetSubtitlesPid(GraphID.Current()));
			Assert.True(EnginesSettings.bEnableSubtitles);
		}

		[Fact]
		public void With_subtitles_off_the_toolbar_drop_down_ticks_no_subtitles_track()
		{
			C.m_LngStreams = new[] { Stream(EStreamTypes.Subtitle, 211) };
			Click(C);
			EnginesSettings.bEnableSubtitles = false;
			DesktopMenus(() => {
				Type type = typeof(MainForm).Assembly.GetType("ElmeVex.MainFormParts.MainFormToolbar", true);
				object toolbar = Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { m_Form }, null);
				var menu = new ContextMenuStrip();
				type.GetMethod("UpdateAudioLanguagePopupMenu", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(toolbar, new object[] { menu.Items, true });
				// With subtitles forced off, the track item must not be ticked.
				Assert.False(((ToolStripMenuItem)menu.Items[0]).Checked);
			});
		}

		[Fact]
		public void Zoom_ratio_and_letterbox_keys_set_the_video_window_on_the_engine_and_in_the_channel()
		{
			Click(A);
			Graph g = Main.GetCurrentGraph();
			int zoom = g.VideoWindow_GetZoom();
			Run("ZoomIn");
			// ZoomIn raises the zoom by one on both the graph and the engine.
			Assert.Equal(zoom + 1, g.VideoWindow_GetZoom());
			Assert.Equal(zoom + 1, Engine.EnAPI_Video_GetParam(g.ID, IEnginePlatformApi.EVideoParamID.Zoom));

			// Reset to Unknow so that one Ratio press lands on 4:3.
			g.VideoWindow_SetRatio(Ratio.Unknow());
			Run("Ratio");
			Assert.Equal(new Ratio(4, 3).Value, g.VideoWindow_GetRatio().Value);
			Assert.Equal(new Ratio(4, 3).Value, Engine.EnAPI_Video_GetParam(g.ID, IEnginePlatformApi.EVideoParamID.Ratio));

			// Reset to LBM_NONE so that one LetterBox press gives LBM_4_3.
			g.VideoWindow_SetLetterBox(ELetterBox.LBM_NONE);
			Run("LetterBox");
			Assert.Equal(ELetterBox.LBM_4_3, g.VideoWindow_GetLetterBox());
			Assert.Equal((int)ELetterBox.LBM_4_3, Engine.EnAPI_Video_GetParam(g.ID, IEnginePlatformApi.EVideoParamID.LetterBox));
			// The letterbox is also stored on channel A itself.
			Assert.Equal(ELetterBox.LBM_4_3, A.m_LetterBox);
		}

		static object Member(object o, string name)
		{
			// Reads an instance field of any visibility by name; if the runtime type has no such
			// field, GetField returns null and the GetValue call throws.
			return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
		}

		[Fact]
		public void Teletext_pages_written_in_the_data_folder_show_in_the_OSD_and_teletext_windows_of_a_channel_with_teletext()
		{
			string dir = Path.Combine(m_Dir, "Teletext");
			Directory.CreateDirectory(dir);
			// Page files are named page.txt or page-subpage.txt; the empty first line leaves row 0
			// blank, and Substring(40) skips that one 40-character row so the asserts start at row
			// 1.
			File.WriteAllLines(Path.Combine(dir, "100.txt"), new[] { "", "Index          News 101" });
			File.WriteAllLines(Path.Combine(dir, "100-1.txt"), new[] { "", "Index, second subpage" });
			File.WriteAllLines(Path.Combine(dir, "101.txt"), new[] { "", "News" });
			// the channel base gives Alpha a teletext PID (the toolbar and Service menu entries ask for it)
			Click(A);
			// Alpha's tpid=33 from the channel base becomes the current channel's teletext PID.
			Assert.Equal(33, CurrentChannelStore.UI_GetCurrent_Channel().Mpeg.GetTeletextPid());

			// T: the OSD teletext window on page 100; Right: its subpage 1; Up: page 101 (it has no subpage 1)
			Run("Teletext");
			var osd = (BaseOsdForm)COSDManager.manager.osdTeletext.Form;
			// The renderer's m_LastPage holds the text of the page last drawn.
			var render = (UIC.Teletext.TeletextRenderBase)Member(osd, "m_TeletextRender");
			Assert.StartsWith("Index          News 101", render.m_LastPage.Substring(40));
			osd.SendRcKey(CPC.Actions.BaseAction.EOsdKeys.Right);
			Assert.StartsWith("Index, second subpage", render.m_LastPage.Substring(40));
			osd.SendRcKey(CPC.Actions.BaseAction.EOsdKeys.Up);
			// The page label reads page/subpage.
			Assert.Equal("101/0", ((Control)Member(osd, "PageLabel1")).Text);
			Assert.StartsWith("News", render.m_LastPage.Substring(40));
			// Teletext is run again before the separate window is opened.
			Run("Teletext");

			// the teletext window (what its toolbar button and Service menu entry open): page 100, then 101 chosen in its page box
			NotModalForms.Teletext.InvertShow(m_Form);
			TeletextForm form = Application.OpenForms.OfType<TeletextForm>().Single();
			try {
				render = (UIC.Teletext.TeletextRenderBase)Member(form, "m_TeletextRender");
				Assert.Equal("Teletext", form.Text);
				Assert.StartsWith("Index          News 101", render.m_LastPage.Substring(40));
				((NumericUpDown)Member(form, "PageUpDown")).Value = 101;
				// Setting the page box's Value alone makes the window render page 101.
				Assert.StartsWith("News", render.m_LastPage.Substring(40));
			} finally {
				form.Close();
			}
		}

		[Fact]
		public void A_click_on_a_page_number_in_the_teletext_window_opens_that_page()
		{
			string dir = Path.Combine(m_Dir, "Teletext");
			Directory.CreateDirectory(dir);
			// Row 1 is "Index" padded to 30 characters, then "More 300", so "300" sits at columns
			// 35 to 37 and its middle 0 at column 36.
			File.WriteAllLines(Path.Combine(dir, "100.txt"), new[] { "", "Index".PadRight(30) + "More 300" });
			File.WriteAllLines(Path.Combine(dir, "300.txt"), new[] { "", "More" });
			Click(A);
			NotModalForms.Teletext.InvertShow(m_Form);
			TeletextForm form = Application.OpenForms.OfType<TeletextForm>().Single();
			try {
				// the pointer on the middle 0 of 300 (row 1, column 36 of the 40x25 page the box shows)
				var box = (PictureBox)Member(form, "TeletextPictureBox");
				// X is width*73/80, the centre of column 36 of 40 (36.5/40); Y is height*3/50, the
				// centre of row 1 of 25 (1.5/25).
				Cursor.Position = box.PointToScreen(new System.Drawing.Point(box.Image.Width * 73 / 80, box.Image.Height * 3 / 50));
				// The click's own coordinates are zero, so the page number is found from
				// Cursor.Position set above.
				typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) });
				Assert.Equal(300, ((NumericUpDown)Member(form, "PageUpDown")).Value);
			} finally {
				form.Close();
			}
		}

		[Fact]
		public void A_code_page_picked_in_the_teletext_window_is_the_channels_code_page_when_it_opens_again()
		{
			Click(A);
			NotModalForms.Teletext.InvertShow(m_Form);
			TeletextForm form = Application.OpenForms.OfType<TeletextForm>().Single();
			try {
				// ContextMenu_Opening is called directly to fill the code page items, as opening
				// the menu would.
				typeof(TeletextForm).GetMethod("ContextMenu_Opening", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, new System.ComponentModel.CancelEventArgs() });
				var codepages = (ToolStripMenuItem)Member(form, "codepageToolStripMenuItem");
				// The item is matched by its exact text.
				codepages.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "Romaian").PerformClick();
			} finally {
				form.Close();
			}
			// A second window for the same channel must open on the code page picked in the first.
			NotModalForms.Teletext.InvertShow(m_Form);
			form = Application.OpenForms.OfType<TeletextForm>().Single();
			try {
				Assert.Equal(TeletextApi.ECodePage.Romaian, Member(form, "m_CurrentCodePage"));
			} finally {
				form.Close();
			}
		}

		[Fact]
		public void Back_in_the_teletext_window_goes_to_the_page_seen_before_the_current_one()
		{
			string dir = Path.Combine(m_Dir, "Teletext");
			Directory.CreateDirectory(dir);
			// Pages 100 to 500 exist; the window opens on 100.
			foreach (int page in new[] { 100, 200, 300, 400, 500 })
				File.WriteAllLines(Path.Combine(dir, page + ".txt"), new[] { "", "Page " + page });
			Click(A);
			NotModalForms.Teletext.InvertShow(m_Form);
			TeletextForm form = Application.OpenForms.OfType<TeletextForm>().Single();
			try {
				var pageBox = (NumericUpDown)Member(form, "PageUpDown");
				foreach (int page in new[] { 200, 300, 400, 500 })
					pageBox.Value = page;
				((Button)Member(form, "BackButton")).PerformClick();
				// After 200, 300, 400 and 500 are set in turn, Back returns to 400, the page
				// before the current one.
				Assert.Equal(400, pageBox.Value);
			} finally {
				form.Close();
			}
		}

		[Fact]
		public void Without_OSD2_mode_a_recording_shows_the_classic_record_indicator()
		{
			bool old = AVSettings.bProgDvbOsd2Mode;
			AVSettings.bProgDvbOsd2Mode = false;
			try {
				// With OSD2 mode off, showing the record indicator must create the classic
				// OSDRecordIndForm.
				COSDManager.manager.osdRecordInd.Show(null);
				Assert.IsType<OSDRecordIndForm>(COSDManager.manager.osdRecordInd.Form);
				Assert.True(COSDManager.manager.osdRecordInd.IsVisible);
			} finally {
				COSDManager.manager.osdRecordInd.Hide();
				AVSettings.bProgDvbOsd2Mode = old;
			}
		}

		[Fact]
		public void The_OSD_main_menu_shows_its_captions_and_opens_on_the_submenu_of_the_calling_action()
		{
			Click(A);
			Run("ShowOSDMainMenu");
			// The small menu view is read through its private field; its first root node is
			// Channels.
			var menu = (DaldeRix.Skins.SmallMenuView)Member(COSDManager.manager.osdSmallMainDialog.Form, "smallMenuView1");
			Assert.Equal("Channels", menu.MenuView.Nodes[0].Text);
			// Run again to close the menu before it is opened for an action.
			Run("ShowOSDMainMenu");

			// the small menu of the ratio action: the ratio submenu under its caption
			COSDManager.manager.Actions_ShowMainDialog(CActionList._m.FindByAlias("Ratio"));
			// Opened for the Ratio action, the small menu shows Ratio as its caption and Auto as
			// its first option.
			Form small = COSDManager.manager.osdSmallMainDialog.Form;
			Assert.Equal("Ratio", ((Control)Member(small, "CaptionLabel1")).Text);
			Assert.Equal("Auto", ((DaldeRix.Skins.Menu.MenuNode)Member(small, "m_RootNode")).Nodes[0].Text);
		}
	}
}
