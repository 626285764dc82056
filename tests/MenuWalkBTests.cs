using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using ElmeVex;
using ElmeVex.Actions;
using NoPCLImp;
using Providers;
using Tools;
using UIC.Actions;
using UIC.AppWindows;
using Xunit;

namespace ElmeVexTests
{
	/// <summary>
	/// The main window's pop-up menus as Program.Main joins them (window, UI API, desktop actions,
	/// video panel manager); no engine started.
	/// </summary>
	public class MenuWalkBTests : IDisposable
	{
		static readonly FieldInfo OptionsIni = typeof(CMyOptions).GetField("m_ini", BindingFlags.NonPublic | BindingFlags.Static);
		readonly object m_OldIni = OptionsIni.GetValue(null);
		readonly IUIApi m_OldUi = UIApi._m;
		readonly ActionsManager m_OldActions = ActionsManager._m;
		readonly AppWindowsManager m_OldWindows = AppWindowsManager._m;
		readonly AppWindow m_OldMainWindow = AppWindowsManager.MainWindow;
		readonly MainForm m_OldForm = MainForm._m;
		readonly ProvidersManager m_OldSources = ProvidersManager._m;
		readonly ElmeVex.VideoPanels.Manager m_OldPanels = ElmeVex.VideoPanels.Manager._m;
		readonly ChList.ChannelList m_OldList = ChList.ChannelList._m;
		readonly UIC.MultiChannel.MultiChannelManagerBase m_OldMultiChannel = UIC.MultiChannel.MultiChannelManagerBase._mBase;
		static readonly FieldInfo DataPath = typeof(Tools.MyFolders).GetField("_DataPath", BindingFlags.NonPublic | BindingFlags.Static);
		readonly object m_OldDataPath = DataPath.GetValue(null);
		readonly string m_IniPath = System.IO.Path.GetTempFileName();

		public MenuWalkBTests()
		{
			RuntimeHelpers.RunClassConstructor(typeof(ElmeVex.Tests.ActionListTests).TypeHandle);
			OptionsIni.SetValue(null, new NetIniFile(new PclFileImp(m_IniPath)));
			ProvidersManager._m = new ProvidersManager(new PclFolderImp(System.IO.Path.GetTempPath()), null);
		}

		public void Dispose()
		{
			OptionsIni.SetValue(null, m_OldIni);
			UIApi._m = m_OldUi;
			ActionsManager._m = m_OldActions;
			AppWindowsManager.MainWindow = m_OldMainWindow;
			AppWindowsManager._m = m_OldWindows;
			UIC.MultiChannel.MultiChannelManagerBase._mBase = m_OldMultiChannel;
			ProvidersManager._m = m_OldSources;
			ElmeVex.VideoPanels.Manager._m = m_OldPanels;
			ChList.ChannelList._m = m_OldList;
			DataPath.SetValue(null, m_OldDataPath);
			MainForm._m = m_OldForm;
			System.IO.File.Delete(m_IniPath);
		}

		// A right-click on the video area: played graphs show on the all-channels page's video
		// control, whose menu is the UIC video menu (window modes, record, stop, Exit).
		[Fact]
		public void The_video_areas_right_click_menu_is_the_UIC_video_menu()
		{
			using (MainForm f = Start())
			{
				var panels = ElmeVex.VideoPanels.Manager._m;
				// the page a played graph goes to
				panels.IMultiChannelCreator_CreatePipPanelsPage(panels, null);
				var tab = (Control)typeof(ElmeVex.VideoPanels.Manager).GetField("m_AllTabPage", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(panels);
				ContextMenuStrip menu = tab.Controls[0].ContextMenuStrip;
				menu.Show(0, 0);
				string[] items = menu.Items.Cast<ToolStripItem>().Select(i => i.Text).ToArray();
				menu.Close();
				Assert.Contains(ActionsManager._m.FindByID(EAction.Exit).GetCaption(), items);
			}
		}

		// The video and tray menus' Stop, once a window's channel list state has read its position
		// (as the menus do): the state hears the stop and the playback ends.
		[Fact]
		public void Stop_ends_the_playback_once_a_channel_list_state_listens()
		{
			string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());
			System.IO.Directory.CreateDirectory(dir);
			string file = System.IO.Path.Combine(dir, "a.ts");
			System.IO.File.WriteAllBytes(file, new byte[188 * 10]);
			ElmeVex.Tests.CoreStart.Start(dir);
			DesktopActions();
			if (AppWindowsManager._m == null) AppWindowsManager._m = new AppWindowsManager();
			if (AppWindowsManager.MainWindow == null) AppWindowsManager.MainWindow = new AppWindow(MultiAppWindow.EWCID.Main);
			_ = AppWindowsManager.MainWindow.ChannelListState.CurrentNode;
			Assert.True(CPC.Engines.Main.SetCurrentChannel(CPC.Engines.SetChannelParams.PlaybackAnyUrl(file)).IsGood);
			ActionsManager._m.Execute(EAction.Stop);
			Assert.Null(CPC.Engines.CurrentChannelStore.GetCurrentPlaybackParams());
		}

		// Delete in the channel list's right-click menu, confirmed: the desktop's window has no UIC
		// list (no left side) to refresh; the channel goes and the list is saved.
		[Fact]
		public void Delete_in_the_channel_menu_removes_and_saves_the_channel_in_a_window_without_a_UIC_list()
		{
			using (Start())
			{
				ChList.Node one = OpenList().Enums_GetAllChannelsNodes().Single(n => n.Text == "One");
				// the confirmation's OK, as the desktop's dialog runs it
				var wnd = new AppWindow(MultiAppWindow.EWCID.Main);
				wnd.SwitchModeHook += (ref UIC.LeftSide.ELeftSideMode l, ref UIC.RightSide.ERightSideMode r, UIC.DialogPanels.DlgPanelInitParams p) => { p.PopupOKEvent(); return true; };
				UIC.MenuModels.UicMenuItemList menu = new UIC.MenuModels.PopupContextMenus.ChannelContextMenu(false).Create(wnd, one);
				menu.Single(i => i.Text == CPC.Loc.g.GetString("Delete")).RaiseAction(0);
				var again = new ChList.ChannelList(ChList.ChannelList.GetDefaultChannelsPath());
				again.Load(null, false, null);
				Assert.Equal(new[] { "Two" }, again.GetTreesList().Single(t => t.GetTreeCaption() == "mylist").Enums_GetAllChannelsNodes().Select(n => n.Text).ToArray());
			}
		}

		// Delete in the channel menu, Undo, then Delete of another channel: the row shown goes (the
		// undo copies were views of the old nodes, whose stale sources were deleted), and the channel
		// the Undo brought back is no longer among the deleted ones.
		[Fact]
		public void After_an_Undo_Delete_in_the_channel_menu_removes_the_row_and_the_undone_channel_is_not_deleted()
		{
			using (Start())
			{
				ChList.ChannelTree tree = OpenList();
				var wnd = new AppWindow(MultiAppWindow.EWCID.Main);
				wnd.SwitchModeHook += (ref UIC.LeftSide.ELeftSideMode l, ref UIC.RightSide.ERightSideMode r, UIC.DialogPanels.DlgPanelInitParams p) => { p.PopupOKEvent(); return true; };
				foreach (string name in new[] { "One", "Two" })
				{
					ChList.Node node = tree.Enums_GetAllChannelsNodes().Single(n => n.Text == name);
					new UIC.MenuModels.PopupContextMenus.ChannelContextMenu(false).Create(wnd, node).Single(i => i.Text == CPC.Loc.g.GetString("Delete")).RaiseAction(0);
					if (name == "One") tree.m_History.Undo();
				}
				Assert.Equal(new[] { "One" }, tree.Enums_GetAllChannelsNodes().Select(n => n.Text).ToArray());
				Assert.Equal(new[] { "Two" }, tree.GetDeletedChannels().Select(c => c.m_Caption).ToArray());
			}
		}

		// The channel list's right-click menu on a channel of an opened playlist: open, rename and the
		// channel's properties are offered (the list's caps under the menu's names).
		[Fact]
		public void The_channel_menu_offers_open_rename_and_properties_for_a_channel_of_a_list()
		{
			using (Start())
			{
				ChList.Node one = OpenList().Enums_GetAllChannelsNodes().Single(n => n.Text == "One");
				UIC.MenuModels.UicMenuItemList menu = new UIC.MenuModels.PopupContextMenus.ChannelContextMenu(false).Create(new AppWindow(MultiAppWindow.EWCID.Main), one);
				Assert.True(menu.Single(i => i.Text == CPC.Loc.g.GetString("Properties")).bEnabled);
				Assert.Contains(menu, i => i.Text == CPC.Loc.g.GetString("OpenChannel"));
				Assert.Contains(menu, i => i.Hotkey == UIC.Actions.MenuHotKeysActions.Shortcuts.Rename);
			}
		}

		// The list of lists' right-click menu with History turned off: History is still a usable,
		// unticked item, and a click turns it on again.
		[Fact]
		public void The_list_of_lists_menu_turns_History_on_again_after_it_was_turned_off()
		{
			bool old = ChList.ChListOptions.bChannelsHistory;
			try
			{
				ChList.ChListOptions.bChannelsHistory = false;
				int cur;
				UIC.MenuModels.UicMenuItemList menu = UIC.MenuModels.MenuModelsFactory.CreateMenus3(new AppWindow(MultiAppWindow.EWCID.Main), UIC.LeftSide.EMenuMode.Fake_TvSources, new UIC.DialogPanels.DlgPanelInitParams { ChannelTree = new ChList.ChannelTree() }, out cur);
				UIC.MenuModels.UicMenuItem history = menu.Single(i => i.Text == CPC.Loc.g.GetString("History"));
				Assert.True(history.bEnabled);
				Assert.False(history.Checked);
				history.RaiseAction(menu.IndexOf(history));
				Assert.True(ChList.ChListOptions.bChannelsHistory);
			}
			finally { ChList.ChListOptions.bChannelsHistory = old; }
		}

		/// <summary>A playlist opened as the desktop opens one: a new IPTV source and list in a new data folder.</summary>
		ChList.ChannelTree OpenList()
		{
			string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());
			System.IO.Directory.CreateDirectory(System.IO.Path.Combine(dir, "Channels"));
			DataPath.SetValue(null, new PclFolderImp(dir));
			ProvidersManager._m = new ProvidersManager(new PclFolderImp(dir), null);
			new ChList.ChannelList(ChList.ChannelList.GetDefaultChannelsPath()).Load(null, false, null);
			string m3u = System.IO.Path.Combine(dir, "mylist.m3u");
			System.IO.File.WriteAllText(m3u, "#EXTM3U\n#EXTINF:-1,One\nhttp://example.invalid/one.m3u8\n#EXTINF:-1,Two\nhttp://example.invalid/two.m3u8\n");
			Assert.True(ProvidersManager._m.SetIptvUrlOrNewIptvProvider(null, m3u));
			return ChList.ChannelList._m.GetTreesList().Single(t => t.GetTreeCaption() == "mylist");
		}

		/// <summary>The window, its UI API, the desktop actions and the video panel manager, as Program.Main makes them.</summary>
		static MainForm Start()
		{
			var f = new MainForm();
			Activator.CreateInstance(typeof(MainForm).Assembly.GetType("ElmeVex.UIApiImplementation", true),
				BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { f }, null);
			ActionsManager._m = new DesktopActionsManager();
			ActionsManager._m.Init();
			new ElmeVex.VideoPanels.Manager(f);
			return f;
		}

		static void DesktopActions()
		{
			UIApi._m = (IUIApi)Activator.CreateInstance(typeof(UIApi).Assembly.GetType("ElmeVex.UIApiImplementation"), new object[] { null });
			ActionsManager._m = new DesktopActionsManager();
			ActionsManager._m.Init();
		}
	}
}
