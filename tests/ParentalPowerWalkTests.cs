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
using ElmeVex;
using ElmeVex.Actions;
using NoPCLImp;
using Providers;
using Tools;
using UIC.Actions;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.LeftSide;
using UIC.MenuModels;
using UIC.RightSide;
using UIC.UIElementModels;
using Xunit;

namespace ElmeVexTests
{
	/// <summary>
	/// Parental control, power and picture as a user reaches them from the main window: the picture
	/// items of the video area's right-click menu (engine stand-in), the age limit of Options→Parental control.
	/// </summary>
	public class ParentalPowerWalkTests : IDisposable
	{
		static readonly FieldInfo OptionsIni = typeof(CMyOptions).GetField("m_ini", BindingFlags.NonPublic | BindingFlags.Static);
		static readonly FieldInfo DataPath = typeof(MyFolders).GetField("_DataPath", BindingFlags.NonPublic | BindingFlags.Static);
		readonly object m_OldIni = OptionsIni.GetValue(null);
		readonly object m_OldDataPath = DataPath.GetValue(null);
		readonly IUIApi m_OldUi = UIApi._m;
		readonly ActionsManager m_OldActions = ActionsManager._m;
		readonly AppWindowsManager m_OldWindows = AppWindowsManager._m;
		readonly AppWindow m_OldMainWindow = AppWindowsManager.MainWindow;
		readonly MainForm m_OldForm = MainForm._m;
		readonly ProvidersManager m_OldSources = ProvidersManager._m;
		readonly ChannelList m_OldList = ChannelList._m;
		readonly CPC.Engines.Storage.ChannelsHistory m_OldHistory = CPC.Engines.Storage.ChannelsHistory._m;
		readonly string m_IniPath = Path.GetTempFileName();
		readonly string m_Dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

		public ParentalPowerWalkTests()
		{
			RuntimeHelpers.RunClassConstructor(typeof(ElmeVex.Tests.ActionListTests).TypeHandle);
			OptionsIni.SetValue(null, new NetIniFile(new PclFileImp(m_IniPath)));
			Directory.CreateDirectory(m_Dir);
		}

		public void Dispose()
		{
			Main.SetCurrentChannel(SetChannelParams.ParamsForStopAll());
			OptionsIni.SetValue(null, m_OldIni);
			DataPath.SetValue(null, m_OldDataPath);
			UIApi._m = m_OldUi;
			ActionsManager._m = m_OldActions;
			AppWindowsManager.MainWindow = m_OldMainWindow;
			AppWindowsManager._m = m_OldWindows;
			MainForm._m = m_OldForm;
			ProvidersManager._m = m_OldSources;
			ChannelList._m = m_OldList;
			CPC.Engines.Storage.ChannelsHistory._m = m_OldHistory;
			File.Delete(m_IniPath);
		}

		/// <summary>Items of the menu and of its sub-menus, as the menu opens them.</summary>
		static IEnumerable<UicMenuItem> All(UicMenuItemList list)
		{
			foreach (UicMenuItem i in list)
			{
				yield return i;
				UicMenuItemList sub = i.ActionSubMenu == EMenuMode.Ratio ? null : i.GetSubMenuList(GraphID.Current());
				if (sub != null)
					foreach (UicMenuItem j in All(sub)) yield return j;
			}
		}

		// The core started on the test's folder with one TV channel (a file) in a new channel list.
		Channel ImportTvChannel(ushort sid)
		{
			ElmeVex.Tests.CoreStart.Start(m_Dir);
			DataPath.SetValue(null, new PclFolderImp(m_Dir));
			CPC.Engines.Storage.ChannelsHistory._m = new CPC.Engines.Storage.ChannelsHistory();
			string source = Path.Combine(m_Dir, "tv.ts");
			File.WriteAllBytes(source, new byte[188 * 4]);
			var id = new ChannelID();
			id.m_DevID = new DeviceID(0, 9);
			id.m_SID = sid;
			var ch = new Channel(id) { m_Caption = "Tv", m_Url = new Uri(source).AbsoluteUri, m_VideoPID = 0x100 };
			new ChannelList(new PclFolderImp(m_Dir)).Import(new ImportChannelsParams(new List<Channel> { ch }));
			return ch;
		}

		// A right-click on a playing TV channel: the menu offers the picture (ratio, letterbox) and
		// subtitles; the ratio chosen there reaches the engine.
		[Fact]
		public void The_video_menu_of_a_TV_channel_sets_the_ratio_on_the_engine()
		{
			Channel ch = ImportTvChannel(4711);

			using (var f = new MainForm())
			{
				Activator.CreateInstance(typeof(MainForm).Assembly.GetType("ElmeVex.UIApiImplementation", true),
					BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { f }, null);
				ActionsManager._m = new DesktopActionsManager();
				ActionsManager._m.Init();
				Assert.True(Main.SetCurrentChannel(new SetChannelParams(ch, false)).IsGood);
				// what the video window list does when the engine reports its graphs
				GraphDescriptionList graphs = Main.Engines.Current.Engine_GetGraphDescriptionList();
				Main.AddNewGraphsIfNeedAndSelectCurrent(graphs.m_List, graphs.m_CurrentGraph);
				Assert.Equal(EChannelType.Tv, CurrentChannelStore.UI_GetCurrent_Channel().ChannelType);

				UicMenuItemList menu = UIC.MenuModels.PopupContextMenus.ProgDvbVideoContextMenu.Create(AppWindowsManager.MainWindow, GraphID.Current());
				List<UicMenuItem> items = All(menu).ToList();
				Assert.Contains(items, i => i.ActionSubMenu == EMenuMode.ChannelSubtitles);
				UicMenuItem ratio = items.Single(i => i.ActionSubMenu == EMenuMode.Ratio);
				UicMenuItemList ratios = ratio.GetSubMenuList(GraphID.Current());
				int wide = ratios.FindIndex(i => i.Text == new Ratio(16, 9).ToLocSting());
				ratios[wide].RaiseAction(wide);

				var engine = (StandInEngine)EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper;
				Assert.Equal(new Ratio(16, 9).Value, engine.EnAPI_Video_GetParam(Main.GetCurrentGraph().ID, IEnginePlatformApi.EVideoParamID.Ratio));
			}
		}

		// The lock on with a 12+ age limit: a playing channel whose guide rates the running programme 18
		// (an event from the stream) asks for the parental password.
		[Fact]
		public void A_programme_rated_above_the_age_limit_asks_for_the_password()
		{
			Channel ch = ImportTvChannel(4712);
			var f = new MainForm();
			// as Program.Main: the video panels follow the played graphs
			ElmeVex.VideoPanels.Manager oldVideos = ElmeVex.VideoPanels.Manager._m;
			UIC.MultiChannel.MultiChannelManagerBase oldVideosBase = UIC.MultiChannel.MultiChannelManagerBase._mBase;
			var videos = new ElmeVex.VideoPanels.Manager(f);
			videos.InitEvents();
			ParentControlStorage oldLock = ChListOptions.g_ParentControl;
			var asked = new List<ELeftSideMode>();
			AppWindow.SwitchModeHookHandler take = (ref ELeftSideMode m, ref ERightSideMode r, DlgPanelInitParams p) => { asked.Add(m); return true; };
			ChListOptions.g_ParentControl = new ParentControlStorage();
			// the dialog the window would show is taken here
			AppWindowsManager.DefaultDialogWindow.SwitchModeHook -= ElmeVex.CD.UICWrapper.UicDialogsManager._m.SwitchModeHookProc;
			AppWindowsManager.DefaultDialogWindow.SwitchModeHook += take;
			try
			{
				Assert.True(ChListOptions.g_ParentControl.SetAdminPassword("", "1234", false));
				ChListOptions.g_ParentControl.SetParams2(12);
				CPC.Engines.Storage.ParentControlBC._m.Init(EPG.EpgInstance.MainStorage, UIC.LifeCycle.MainLifeCycle.OnAskParentControlPasswordShowDialog);
				Assert.True(Main.SetCurrentChannel(new SetChannelParams(ch, false)).IsGood);
				var ev = new EPG.Data.EpgEvent { UtcTime = DateTime.UtcNow.AddMinutes(-5), Duration = TimeSpan.FromHours(1), ParentControl = 18 };
				CPC.Engines.StaticEngineEvents.OnAddNewEvent(new NewEpgEventParams { ChannelID = ch.m_ID, FromEIT = true }, ev);
				Assert.Contains(ELeftSideMode.ParentControl, asked);
			}
			finally
			{
				ChListOptions.g_ParentControl = oldLock;
				videos.DoneEvents();
				ElmeVex.VideoPanels.Manager._m = oldVideos;
				UIC.MultiChannel.MultiChannelManagerBase._mBase = oldVideosBase;
				f.Dispose();
			}
		}

		// Options→Parental control with the lock on: a new age limit asks for the password; refused,
		// the limit stays as it was when OK applies the page.
		[Fact]
		public void A_refused_password_leaves_the_age_limit_as_it_was()
		{
			RuntimeHelpers.RunClassConstructor(typeof(ElmeVex.Tests.OptionsAndControlsTests).TypeHandle);
			Assembly app = typeof(MainForm).Assembly;
			ParentControlStorage oldLock = ChListOptions.g_ParentControl;
			PEMain oldPe = PEMain.st;
			UIC.PlatformDepended.IDisplayPlatformApi oldDisplay = UIC.PlatformDepended.API.DisplayPlatformApi;
			var asked = new List<DlgPanelInitParams>();
			AppWindow.SwitchModeHookHandler take = (ref ELeftSideMode m, ref ERightSideMode r, DlgPanelInitParams p) => { asked.Add(p); return true; };
			// the file system and main window as OptionsAndControlsTests sets them; the program's data folder, settings, WinForms views and dialogs
			DataPath.SetValue(null, new PclFolderImp(m_Dir));
			UIC.Options.BeforeReload();
			UIC.Options.LoadSettingsIfFirstTime(true);
			UIC.PlatformDepended.API.DisplayPlatformApi = (UIC.PlatformDepended.IDisplayPlatformApi)Activator.CreateInstance(app.GetType("ElmeVex.CD.UICWrapper.WinFormsDisplayPlatformApi", true), true);
			if (UIElementModelsViewCreator.Factory == null)
				UIElementModelsViewCreator.Factory = (IUIElementsFactory)Activator.CreateInstance(app.GetType("ElmeVex.CD.UICWrapper.UIElements.WinFormsUIElementsFactory", true), true);
			PEMain.st = new PEMain(new ProvidersEngine.InitParameters { DialogsApi = new CPC.PEWrapper.MyUICDialogsInterface() }, null, null);
			ChListOptions.g_ParentControl = new ParentControlStorage();
			AppWindowsManager.DefaultDialogWindow.SwitchModeHook += take;
			try
			{
				Assert.True(ChListOptions.g_ParentControl.SetAdminPassword("", "1234", true));
				var place = new Panel();
				BaseDlgPanel page = OpenPanel(app, place, ELeftSideMode.Options_ParentControl, new DlgPanelInitParams());
				// 12+ picked in the Max age list
				ComboBox age = All(place).OfType<ComboBox>().Single();
				age.SelectedItem = "12+";
				typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(age, new object[] { EventArgs.Empty });
				for (int i = 0; i < 50 && asked.Count == 0; i++) Application.DoEvents();
				// a wrong password in the dialog it asks with
				BaseDlgPanel ask = OpenPanel(app, new Panel(), ELeftSideMode.ParentControl, asked.Single());
				ask.List.OfType<PasswordModel>().Single().SetValueFromUI("4321");
				ask.DoSelfOK(false);

				page.ApplyOptions();
				Assert.Equal(0, ChListOptions.g_ParentControl.GetAge());
			}
			finally
			{
				AppWindowsManager.DefaultDialogWindow.SwitchModeHook -= take;
				ChListOptions.g_ParentControl = oldLock;
				PEMain.st = oldPe;
				UIC.PlatformDepended.API.DisplayPlatformApi = oldDisplay;
			}
		}

		static IEnumerable<Control> All(Control c)
		{
			foreach (Control x in c.Controls)
			{
				yield return x;
				foreach (Control y in All(x)) yield return y;
			}
		}

		/// <summary>A UIC page or dialog panel on the program's WinForms views, in place.</summary>
		static BaseDlgPanel OpenPanel(Assembly app, Panel place, ELeftSideMode mode, DlgPanelInitParams imps)
		{
			IGroup root = (IGroup)Activator.CreateInstance(app.GetType("ElmeVex.CD.UICWrapper.UIElements.WFRootGroup", true),
				BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { place }, null);
			var creator = new UIElementModelsViewCreator(root, null, null);
			return DlgPanelsFactory.Create(new DlgPanelsFactory.CreateParams(mode, imps, null, creator, AppWindowsManager.MainWindow, false, 0), imps);
		}
	}
}
