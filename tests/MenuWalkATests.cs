using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using BaseEngine;
using ChList;
using CPC.Engines;
using ElmeVex;
using ElmeVex.Actions;
using NoPCLImp;
using Providers;
using Tools;
using UIC.Actions;
using UIC.AppWindows;
using UIC.MenuModels;
using UIC.PlatformDepended;
using Xunit;

namespace ElmeVexTests
{
	/// <summary>
	/// Items of the main window's menus that reach a desktop part through the UIC layer: File→Save
	/// playlist (the platform's save dialog) and Playback→Audio→Equalizer (the window's panel).
	/// </summary>
	public class MenuWalkATests : IDisposable
	{
		static readonly FieldInfo OptionsIni = typeof(CMyOptions).GetField("m_ini", BindingFlags.NonPublic | BindingFlags.Static);
		static readonly FieldInfo DataPath = typeof(MyFolders).GetField("_DataPath", BindingFlags.NonPublic | BindingFlags.Static);
		static string _Dir;
		readonly string m_IniPath = Path.GetTempFileName();
		readonly object m_OldIni = OptionsIni.GetValue(null);
		readonly object m_OldDataPath = DataPath.GetValue(null);
		readonly IPlatformDialogs m_OldDialogs = API.PlatformDialogs;
		readonly IUIApi m_OldUi = UIApi._m;
		readonly ActionsManager m_OldActions = ActionsManager._m;
		readonly AppWindowsManager m_OldWindows = AppWindowsManager._m;
		readonly AppWindow m_OldMainWindow = AppWindowsManager.MainWindow;
		readonly MainForm m_OldForm = MainForm._m;
		readonly ProvidersManager m_OldSources = ProvidersManager._m;
		readonly ChannelList m_OldList = ChannelList._m;

		public MenuWalkATests()
		{
			// no OSD dialog open (as ActionListTests sets it up); the window's settings in a temp file
			RuntimeHelpers.RunClassConstructor(typeof(ElmeVex.Tests.ActionListTests).TypeHandle);
			if (AppWindowsManager._m == null) AppWindowsManager._m = new AppWindowsManager();
			if (AppWindowsManager.MainWindow == null) AppWindowsManager.MainWindow = new AppWindow(MultiAppWindow.EWCID.Main);
			OptionsIni.SetValue(null, new NetIniFile(new PclFileImp(m_IniPath)));
			if (_Dir == null)
			{
				_Dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
				Directory.CreateDirectory(Path.Combine(_Dir, "Channels"));
			}
			DataPath.SetValue(null, new PclFolderImp(_Dir));
			ElmeVex.Tests.CoreStart.Start(_Dir);
		}

		public void Dispose()
		{
			Main.SetCurrentChannel(SetChannelParams.ParamsForStopCurrent());
			OptionsIni.SetValue(null, m_OldIni);
			DataPath.SetValue(null, m_OldDataPath);
			API.PlatformDialogs = m_OldDialogs;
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

		static string NewFile(string name, int size)
		{
			string f = Path.Combine(_Dir, name);
			File.WriteAllBytes(f, new byte[size]);
			return f;
		}

		/// <summary>File→Save playlist on the program's dialogs: the save dialog opens with playlist.m3u; Save writes the list.</summary>
		[Fact]
		public void File_Save_playlist_asks_for_a_file_and_writes_the_current_list_as_m3u()
		{
			API.PlatformDialogs = (IPlatformDialogs)Activator.CreateInstance(typeof(MainForm).Assembly.GetType("ElmeVex.CD.UICWrapper.WinFormsPlatformDialogs", true), true);
			UIApi._m = (IUIApi)Activator.CreateInstance(typeof(UIApi).Assembly.GetType("ElmeVex.UIApiImplementation"), new object[] { null });
			// a list of two played files, as an m3u opened from the File menu makes it
			string m3u = Path.Combine(_Dir, "walk.m3u");
			File.WriteAllText(m3u, "#EXTM3U\n#EXTINF:-1,One\n" + NewFile("one.ts", 188) + "\n#EXTINF:-1,Two\n" + NewFile("two.ts", 188) + "\n");
			ProvidersManager._m = new ProvidersManager(new PclFolderImp(_Dir), null);
			new ChannelList(ChannelList.GetDefaultChannelsPath()).Load(null, false, null);
			Assert.True(ProvidersManager._m.SetIptvUrlOrNewIptvProvider(null, m3u));
			ChannelList._m.SelectList(ChannelList._m.GetTreesList().Single(t => t.GetTreeCaption() == "walk"), false);

			string saved = Path.Combine(_Dir, "saved.m3u");
			string asked = null;
			var timer = new Timer { Interval = 200 };
			timer.Tick += delegate
			{
				// the save dialog: type the file's path, then Save
				Form dlg = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Modal);
				if (dlg == null) return;
				timer.Stop();
				Control name = All(dlg).First(c => c is ComboBox && c.Text == "playlist.m3u");
				asked = name.Text;
				name.Text = saved;
				((Button)All(dlg).First(c => c is Button && c.Text == "Save")).PerformClick();
			};
			timer.Start();
			UicMenuItemList file = new UIC.MenuModels.TopMenus.UicFileMenu().Create(AppWindowsManager.CurrentWindow);
			file.Find(i => i.Text == CPC.Loc.g.GetString("Save playlist")).RaiseAction(0);
			timer.Dispose();
			Assert.Equal("playlist.m3u", asked);
			string text = File.ReadAllText(saved);
			Assert.Contains(Path.Combine(_Dir, "one.ts"), text);
			Assert.Contains(Path.Combine(_Dir, "two.ts"), text);
		}

		static System.Collections.Generic.IEnumerable<Control> All(Control c)
		{
			return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));
		}

		/// <summary>Playback→Options Audio→Equalizer (and the audio button's menu) shows the window's equalizer panel.</summary>
		[Fact]
		public void The_audio_menus_equalizer_item_shows_the_windows_equalizer_panel()
		{
			using (MainForm f = Start())
			{
				// a channel plays (a file of the channel base)
				var id = new BaseTypes.ChannelID();
				id.m_DevID = new BaseTypes.DeviceID(0, 9);
				id.m_SID = 377;
				var ch = new BaseTypes.Channel(id);
				ch.m_Caption = "Eq";
				ch.m_Url = new Uri(NewFile("eq.ts", 188 * 100)).AbsoluteUri;
				ChannelList._m.Save(ch);
				Main.SetCurrentChannel(new SetChannelParams(ch, false));
				// what the video window list does when the engine reports its graphs
				GraphDescriptionList graphs = Main.Engines.Current.Engine_GetGraphDescriptionList();
				Main.AddNewGraphsIfNeedAndSelectCurrent(graphs.m_List, graphs.m_CurrentGraph);

				object config = typeof(MainForm).GetField("m_MFConfig", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f);
				FieldInfo shown = config.GetType().GetField("bShowEqualizerPanel");
				bool before = (bool)shown.GetValue(config);
				int cur;
				UicMenuItemList audio = MenuModelsFactory.CreateMenus3(AppWindowsManager.CurrentWindow, UIC.LeftSide.EMenuMode.Audio, new UIC.DialogPanels.DlgPanelInitParams(), out cur);
				audio.Find(i => i.Text == CPC.Loc.g.GetString("Eq_Caption")).RaiseAction(0);
				Assert.Equal(!before, (bool)shown.GetValue(config));
			}
		}
	}
}
