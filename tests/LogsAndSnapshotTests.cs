/*
 * Tests a process-wide setup that points the data folder at a fresh temporary directory and
 * restores every static it touches in Dispose. Field initializers read the log fields that
 * LogsManager.Init sets, the options ini fields, the window managers and the action list before
 * any test changes them, and Dispose writes each back by the same index. Two tests open the logs
 * and read the UI.txt files under the Logs folder. One counts the actions a toolbar click runs
 * through a small action list. One edits a list caption through the List properties panel and
 * reads the saved channel file.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using ChList;
using CPC;
using ElmeVex;
using NoPCLImp;
using UIC.Actions;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.LeftSide;
using UIC.UIElementModels;
using Xunit;

namespace ElmeVexTests
{
	/// <summary>
	/// The logs the start opens (UI.txt in the data folder's Logs), the toolbar's Screenshot button
	/// and a list caption changed in Channels→List properties.
	/// </summary>
	public class LogsAndSnapshotTests : IDisposable
	{
		/// <summary>
		/// One set of flags covers public, private, static and instance members, so every reflected
		/// lookup here uses it.
		/// </summary>
		const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
		static readonly Assembly App = typeof(MainForm).Assembly;
		static readonly FieldInfo DataPath = typeof(Tools.MyFolders).GetField("_DataPath", Any);
		// what LogsManager.Init sets
		static readonly FieldInfo[] LogFields = {
			typeof(LogsManager).GetField("m_LogPath", Any), typeof(CPC.UILog).GetField("_m", Any),
			typeof(ElmeVex.UILog).GetField("_m", Any), typeof(Tools.StartupLog).GetField("_mWR", Any) };
		readonly string m_Dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		readonly object m_OldDataPath = DataPath.GetValue(null);
		/// <summary>
		/// ConvertAll keeps the order of LogFields, and Dispose restores by the same index.
		/// </summary>
		readonly object[] m_OldLogs = Array.ConvertAll(LogFields, f => f.GetValue(null));
		readonly bool m_OldEnabled = Tools.Log.bEnabledLogs;
		readonly ActionsManager m_OldActions = ActionsManager._m;
		readonly MainForm m_OldForm = MainForm._m;
		readonly AppWindowsManager m_OldWindows = AppWindowsManager._m;
		readonly AppWindow m_OldMainWindow = AppWindowsManager.MainWindow;
		readonly ChannelList m_OldList = ChannelList._m;
		readonly UIC.PlatformDepended.IDisplayPlatformApi m_OldDisplay = UIC.PlatformDepended.API.DisplayPlatformApi;
		// the settings ini files List properties reads, opened in the test's data folder
		static readonly FieldInfo[] IniFields = { typeof(UIC.Options).GetField("_CommonIni", Any), typeof(UIC.Options).GetField("_OsIni", Any) };
		readonly object[] m_OldIni = Array.ConvertAll(IniFields, f => f.GetValue(null));

		/// <summary>
		/// Only the data folder is set here. Each test does the rest of its own setup.
		/// </summary>
		public LogsAndSnapshotTests()
		{
			Directory.CreateDirectory(m_Dir);
			NoPLCImpementation.Init(null);
			DataPath.SetValue(null, new PclFolderImp(m_Dir));
		}

		public void Dispose()
		{
			for (int i = 0; i < LogFields.Length; i++) LogFields[i].SetValue(null, m_OldLogs[i]);
			Tools.Log.bEnabledLogs = m_OldEnabled;
			DataPath.SetValue(null, m_OldDataPath);
			ActionsManager._m = m_OldActions;
			MainForm._m = m_OldForm;
			// the window's dialog hooks go with it
			if (AppWindowsManager.MainWindow != m_OldMainWindow) AppWindowsManager.MainWindow = m_OldMainWindow;
			AppWindowsManager._m = m_OldWindows;
			ChannelList._m = m_OldList;
			UIC.PlatformDepended.API.DisplayPlatformApi = m_OldDisplay;
			for (int i = 0; i < IniFields.Length; i++) IniFields[i].SetValue(null, m_OldIni[i]);
		}

		/// <summary>
		/// The tests assume Tools.MyFolders.GetLogsPath lies under m_Dir, because they read the
		/// logs from here.
		/// </summary>
		string Logs(string file) { return Path.Combine(m_Dir, "Logs", file); }

		[Fact]
		public void The_start_log_UI_txt_takes_the_desktop_UILog_lines_too()
		{
			// as UicCPCMainManager.Preinitialization opens the logs, with logging on
			LogsManager.Init(Tools.MyFolders.GetLogsPath(), true);
			CPC.UILog.Log("core line");
			ElmeVex.UILog.Log("Execute action (key):Mute");
			// Both the core UILog and the desktop UILog must write into this one file.
			string text = File.ReadAllText(Logs("UI.txt"));
			Assert.Contains("core line", text);
			Assert.Contains("Execute action (key):Mute", text);
		}

		[Fact]
		public void A_new_start_moves_the_last_session_logs_to_prev1()
		{
			LogsManager.Init(Tools.MyFolders.GetLogsPath(), true);
			ElmeVex.UILog.Log("first session");
			// A second Init on the same path starts a new session. The test expects the earlier
			// UI.txt to move to prev1 and the new one to lack the first session's line.
			LogsManager.Init(Tools.MyFolders.GetLogsPath(), true);
			ElmeVex.UILog.Log("second session");
			Assert.Contains("first session", File.ReadAllText(Logs(Path.Combine("prev1", "UI.txt"))));
			Assert.DoesNotContain("first session", File.ReadAllText(Logs("UI.txt")));
		}

		/// <summary>Counts the runs of the ScreenShot alias the toolbar button carries.</summary>
		class CountingActions : ActionsManager
		{
			/// <summary>
			/// This rises by one each time Shot.Execute runs.
			/// </summary>
			public int Shots;
			class Shot : BaseAction
			{
				readonly CountingActions m_Owner;
				public Shot(CountingActions owner) { m_Owner = owner; }
				public override EAction GetID() { return EAction.Screenshot; }
				public override EActionType GetActionType() { return EActionType.Record; }
				/// <summary>
				/// The command string is the ScreenShot alias that the toolbar button's action is
				/// looked up by.
				/// </summary>
				public override string GetECommandString() { return ECommandStrings.ScreenShot; }
				public override string GetCaption() { return "shot"; }
				public override void Execute(ExecuteParam prm) { m_Owner.Shots++; }
			}
			/// <summary>
			/// _ActionsList comes from ActionsManager, so this list holds only the counting Shot
			/// action.
			/// </summary>
			public CountingActions() { _ActionsList.Add(new Shot(this)); }
		}

		[Fact]
		public void One_click_on_the_toolbar_Screenshot_button_takes_one_snapshot()
		{
			// the main window as StartAndWindowTests makes it (no engine)
			RuntimeHelpers.RunClassConstructor(typeof(ElmeVex.Tests.ActionListTests).TypeHandle);
			var actions = new CountingActions();
			using (var f = new MainForm())
			{
				// The list is set after the window exists and just before the click, so the
				// click's lookup uses it.
				ActionsManager._m = actions;
				var button = (ToolStripItem)typeof(MainForm).GetField("ToolButtonScreenShot", Any).GetValue(f);
				// ToolStripItem.PerformClick raises Click only for an enabled item, so the button
				// is enabled first.
				button.Enabled = true;
				button.PerformClick();
				// Exactly one run is expected, so a click that ran the action twice fails here.
				Assert.Equal(1, actions.Shots);
			}
		}

		[Fact]
		public void A_list_caption_changed_in_List_properties_is_saved_at_once()
		{
			new UIC.LifeCycle.AppLoading().PrePrePreInit_InitFileSystem();
			if (AppWindowsManager._m == null) AppWindowsManager._m = new AppWindowsManager();
			if (AppWindowsManager.MainWindow == null) AppWindowsManager.MainWindow = new AppWindow(MultiAppWindow.EWCID.Main);
			UIC.Options.BeforeReload();
			// BeforeReload comes before the load, with true as its argument, so the settings are
			// read again from the test's data folder.
			UIC.Options.LoadSettingsIfFirstTime(true);
			// The display API is a type of the application assembly. It is created through its
			// non-public constructor, and true passed to Activator allows that.
			UIC.PlatformDepended.API.DisplayPlatformApi = (UIC.PlatformDepended.IDisplayPlatformApi)Activator.CreateInstance(App.GetType("ElmeVex.CD.UICWrapper.WinFormsDisplayPlatformApi", true), true);
			// The factory is set only when none exists, and Dispose does not reset it.
			if (UIElementModelsViewCreator.Factory == null)
				UIElementModelsViewCreator.Factory = (IUIElementsFactory)Activator.CreateInstance(App.GetType("ElmeVex.CD.UICWrapper.UIElements.WinFormsUIElementsFactory", true), true);
			// This list works on m_Dir directly, and its current tree is the one whose properties
			// are edited.
			var list = new ChannelList(new PclFolderImp(m_Dir));
			list.Load(null, false, null);
			ChList.ChannelTree tree = list.GetCurrentTree();

			// Channels→List properties (UicChannelListMenu.ShowListProperties), the caption edited, then OK
			var imps = new DlgPanelInitParams { ObjectParam = tree };
			// The root group is built over a new Panel through a constructor found with the Any
			// flags.
			IGroup root = (IGroup)Activator.CreateInstance(App.GetType("ElmeVex.CD.UICWrapper.UIElements.WFRootGroup", true), Any, null, new object[] { new Panel() }, null);
			BaseDlgPanel page = DlgPanelsFactory.Create(new DlgPanelsFactory.CreateParams(ELeftSideMode.ChannelList_Properties, imps, null,
				new UIElementModelsViewCreator(root, null, null), AppWindowsManager.MainWindow, false, 0), imps);
			// The first text box model of the properties panel is taken as the caption field.
			page.List.OfType<TextBoxModel>().First().SetUIText("Kept name");
			// DoSelfOK(false) acts like the OK button and must return Normal.
			Assert.Equal(BaseDlgPanel.EResult.Normal, page.DoSelfOK(false));

			// No separate save call follows, so the "#caption=" line must already be in the tree's
			// file named by m_NameForSave3 in m_Dir.
			Assert.Contains("#caption=Kept name", File.ReadAllLines(Path.Combine(m_Dir, tree.m_NameForSave3)));
		}
	}
}
