/*
 * Swaps the options ini, data folder, UI API, action list, window manager and main form for fresh
 * ones, and puts the old ones back in Dispose. The test then builds a main form and its UI API,
 * and toggles the quick line through the View menu item. A file typed into the quick line and
 * played through its button must show up in the engine's graph list.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using CPC.Engines;
using CPC.Engines.ProgEngine;
using ElmeVex;
using ElmeVex.Actions;
using NoPCLImp;
using Tools;
using UIC.Actions;
using UIC.AppWindows;
using UIC.MenuModels;
using Xunit;

namespace ElmeVexTests
{
	/// <summary>
	/// The quick line of the main window (IPTV / URL playback), reached from the View menu.
	/// </summary>
	public class FilesWalkTests : IDisposable
	{
		static readonly FieldInfo OptionsIni = typeof(CMyOptions).GetField("m_ini", BindingFlags.NonPublic | BindingFlags.Static);
		static readonly FieldInfo DataPath = typeof(MyFolders).GetField("_DataPath", BindingFlags.NonPublic | BindingFlags.Static);
		/// <summary>
		/// Covers public and private instance members, for the private fields of MainForm and of
		/// its quick line control.
		/// </summary>
		static readonly BindingFlags Inner = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
		readonly string m_Dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		readonly string m_IniPath = Path.GetTempFileName();
		/// <summary>
		/// Field initializers run before the constructor body, so these hold the values from before
		/// the swap, for Dispose to restore.
		/// </summary>
		readonly object m_OldIni = OptionsIni.GetValue(null);
		readonly object m_OldDataPath = DataPath.GetValue(null);
		readonly IUIApi m_OldUi = UIApi._m;
		readonly ActionsManager m_OldActions = ActionsManager._m;
		readonly AppWindowsManager m_OldWindows = AppWindowsManager._m;
		readonly AppWindow m_OldMainWindow = AppWindowsManager.MainWindow;
		readonly MainForm m_OldForm = MainForm._m;

		public FilesWalkTests()
		{
			// The runtime runs a static constructor at most once per process, so this call does
			// nothing if another test already ran it.
			RuntimeHelpers.RunClassConstructor(typeof(ElmeVex.Tests.ActionListTests).TypeHandle);
			if (AppWindowsManager._m == null) AppWindowsManager._m = new AppWindowsManager();
			if (AppWindowsManager.MainWindow == null) AppWindowsManager.MainWindow = new AppWindow(MultiAppWindow.EWCID.Main);
			OptionsIni.SetValue(null, new NetIniFile(new PclFileImp(m_IniPath)));
			Directory.CreateDirectory(Path.Combine(m_Dir, "Channels"));
			DataPath.SetValue(null, new PclFolderImp(m_Dir));
			// Runs after the data folder points at m_Dir, so a first core start creates its files
			// there.
			ElmeVex.Tests.CoreStart.Start(m_Dir);
		}

		public void Dispose()
		{
			// Stops the playback the test started before the singletons are restored and the
			// folder is deleted.
			Main.SetCurrentChannel(SetChannelParams.ParamsForStopCurrent());
			OptionsIni.SetValue(null, m_OldIni);
			DataPath.SetValue(null, m_OldDataPath);
			UIApi._m = m_OldUi;
			ActionsManager._m = m_OldActions;
			AppWindowsManager.MainWindow = m_OldMainWindow;
			AppWindowsManager._m = m_OldWindows;
			MainForm._m = m_OldForm;
			File.Delete(m_IniPath);
			Directory.Delete(m_Dir, true);
		}

		// View→Quick line shows the line (the View menu had no item for it and nothing showed it);
		// a URL typed in it and its play button reach the engine; the item again hides the line.
		[Fact]
		public void View_Quick_line_shows_the_line_and_its_url_plays()
		{
			using (var f = new MainForm())
			{
				// The instance is not kept here; Dispose puts UIApi._m back either way.
				Activator.CreateInstance(typeof(MainForm).Assembly.GetType("ElmeVex.UIApiImplementation", true), Inner, null, new object[] { f }, null);
				ActionsManager._m = new DesktopActionsManager();
				ActionsManager._m.Init();
				object config = typeof(MainForm).GetField("m_MFConfig", Inner).GetValue(f);
				FieldInfo shown = config.GetType().GetField("bShowQuickLinePanel");
				Assert.False((bool)shown.GetValue(config));

				UicMenuItem item = new UIC.MenuModels.TopMenus.UicViewMenu().Create(AppWindowsManager.CurrentWindow)
					.Find(i => i.Text == PLoc.P.GetString("MF_MM_View_Quick line"));
				Assert.NotNull(item);
				// The same item toggles: this call shows the line, and the second call hides it.
				item.RaiseAction(0);
				Assert.True((bool)shown.GetValue(config));

				string file = Path.Combine(m_Dir, "quick.ts");
				// Twenty 188-byte transport stream packets, all zero.
				File.WriteAllBytes(file, new byte[188 * 20]);
				object line = typeof(MainForm).GetField("m_QuickUrlPanelControl", Inner).GetValue(f);
				((TextBox)line.GetType().GetField("QuickUrlTextBox", Inner).GetValue(line)).Text = file;
				// its play button clicked (the window isn't on screen, so PerformClick would do nothing)
				typeof(Control).GetMethod("OnClick", Inner).Invoke(line.GetType().GetField("QuickOpenUrlButton", Inner).GetValue(line), new object[] { EventArgs.Empty });
				// Contains checks for a substring of the list the engine returns.
				Assert.Contains("quick.ts", IEnginePlatformApi.g_EnginePlatformApi.EnAPI_GraphsGetList());

				item.RaiseAction(0);
				Assert.False((bool)shown.GetValue(config));
			}
		}
	}
}
