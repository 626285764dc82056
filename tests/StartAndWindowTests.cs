using System;
using System.Diagnostics;
using System.IO;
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
		static readonly FieldInfo OptionsIni = typeof(CMyOptions).GetField("m_ini", BindingFlags.NonPublic | BindingFlags.Static);
		readonly string m_IniPath = Path.GetTempFileName();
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
			var f = new MainForm();
			Activator.CreateInstance(typeof(MainForm).Assembly.GetType("ElmeVex.UIApiImplementation", true),
				BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { f }, null);
			ActionsManager._m = new DesktopActionsManager();
			ActionsManager._m.Init();
			return f;
		}

		int SavedMode()
		{
			return new NetIniFile(new PclFileImp(m_IniPath)).ReadInt("MainTVWindow", "Mode", 0);
		}

		[Fact]
		public void The_first_start_runs_its_own_command_line()
		{
			using (MainForm f = Start())
			{
				ActionsManager._m.ExecuteCommandLine(new CPC.PEWrapper.DialogOwner(f), new[] { "/WindowMode" }, false);
				Assert.Equal(EMainFormMode.TvWindow, UIApi._m.ActionList_GetMainWindowMode());
			}
		}

		[Fact]
		public void Exit_closes_the_window_and_saves_its_mode()
		{
			MainForm f = Start();
			_ = f.Handle; // Exit closes the window through its message queue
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
			ToolStripItem exit = tray.Items[tray.Items.Count - 1];
			tray.Close();
			exit.PerformClick();
			WaitClosed(f);
		}

		static void WaitClosed(MainForm f)
		{
			var sw = Stopwatch.StartNew();
			while (!f.IsDisposed && sw.ElapsedMilliseconds < 5000) Application.DoEvents();
			Assert.True(f.IsDisposed);
		}

		[Fact]
		public void The_saved_mode_comes_back_and_a_mode_change_keeps_the_panels()
		{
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
				object config = typeof(MainForm).GetField("m_MFConfig", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f);
				foreach (string flag in new[] { "bShowToolBar", "bShowNavigatorBar" })
					Assert.True((bool)config.GetType().GetField(flag).GetValue(config), flag);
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
					var list = new ChannelListWF(tabs, ChannelList.GetDefaultChannelsPath());
					list.Load(null, false, null);
					f.Show();
					ChannelTree shown = new ChannelTree(), next = new ChannelTree();
					list.AddNewTree(shown, "shown.txt", true);
					list.AddNewTree(next, "next.txt", false);
					list.DeleteTree(shown);
					// the tree control sits on the page now selected (not on the removed one, where nothing disposes it) and shows its list
					Assert.Same(next, ChannelListWF.GetTabPageChannelTree(tabs.SelectedTab));
					Assert.Same(tabs.SelectedTab, list.GetUITreeControl().Parent);
					Assert.Same(next, list.GetCurrentTree());
				}
			}
			finally
			{
				dataPath.SetValue(null, oldPath);
				Directory.Delete(dir, true);
			}
		}
	}
}
