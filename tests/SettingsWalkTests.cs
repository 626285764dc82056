/*
 * Drives the settings dialogs through their real desktop views, creating desktop types by name
 * from the application assembly and reading private fields by reflection. The static constructor
 * prepares the file system, the window manager and the main window once. Each test instance then
 * points the data folder at a shared temp directory, reloads the options and installs the desktop
 * display platform and element factory. Dispose puts back the display, dialogs, UI API and data
 * folder it captured in its field initialisers. Tests that swap further singletons save and
 * restore those themselves in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using BaseEngine;
using BaseEngine.DeviceInfo;
using CPC.Engines.ProgEngine;
using CPC.Engines.Settings;
using ElmeVex;
using ElmeVex.CD.UICWrapper;
using NoPCLImp;
using Providers;
using Providers.Devices;
using Tools;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.LeftSide;
using UIC.PlatformDepended;
using UIC.UIElementModels;
using Xunit;

namespace ElmeVexTests
{
	/// <summary>
	/// Settings→TV Sources, Channels→Channel search and the options dialog, as a user walks them: the
	/// dialogs' own third button, a source's address field, the options' OK and the search menu.
	/// </summary>
	public class SettingsWalkTests : IDisposable
	{
		/// <summary>
		/// The application assembly, from which desktop types are created by name with GetType and
		/// Activator.
		/// </summary>
		static readonly Assembly App = typeof(MainForm).Assembly;
		/// <summary>
		/// The private static data folder of MyFolders; setting it points the data folder at
		/// another directory.
		/// </summary>
		static readonly FieldInfo DataPath = typeof(MyFolders).GetField("_DataPath", BindingFlags.NonPublic | BindingFlags.Static);
		static readonly string DataDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		/// <summary>
		/// Field initialisers run before the constructor body, so these capture the global objects
		/// before the constructor replaces them, and Dispose restores exactly these.
		/// </summary>
		readonly object m_OldDataPath = DataPath.GetValue(null);
		readonly IDisplayPlatformApi m_OldDisplay = API.DisplayPlatformApi;
		readonly IPlatformDialogs m_OldDialogs = API.PlatformDialogs;
		readonly IUIApi m_OldUi = UIApi._m;

		/// <summary>
		/// Runs once for the class. It creates the shared data directory and sets the window
		/// manager and main window only when nothing set them before. It also runs ActionListTests'
		/// static constructor so that class's setup is in place.
		/// </summary>
		static SettingsWalkTests()
		{
			Directory.CreateDirectory(DataDir);
			NoPLCImpementation.Init(null);
			new UIC.LifeCycle.AppLoading().PrePrePreInit_InitFileSystem();
			if (AppWindowsManager._m == null) AppWindowsManager._m = new AppWindowsManager();
			if (AppWindowsManager.MainWindow == null) AppWindowsManager.MainWindow = new AppWindow(MultiAppWindow.EWCID.Main);
			RuntimeHelpers.RunClassConstructor(typeof(ElmeVex.Tests.ActionListTests).TypeHandle);
		}

		public SettingsWalkTests()
		{
			// The data folder is set before the options reload so that the reload reads from the
			// temp directory.
			DataPath.SetValue(null, new PclFolderImp(DataDir));
			UIC.Options.BeforeReload();
			UIC.Options.LoadSettingsIfFirstTime(true);
			// The true argument lets Activator use a non-public constructor. The factory is
			// created only when the static is still empty, so later tests reuse it.
			API.DisplayPlatformApi = (IDisplayPlatformApi)Activator.CreateInstance(App.GetType("ElmeVex.CD.UICWrapper.WinFormsDisplayPlatformApi", true), true);
			if (UIElementModelsViewCreator.Factory == null)
				UIElementModelsViewCreator.Factory = (IUIElementsFactory)Activator.CreateInstance(App.GetType("ElmeVex.CD.UICWrapper.UIElements.WinFormsUIElementsFactory", true), true);
		}

		public void Dispose()
		{
			API.DisplayPlatformApi = m_OldDisplay;
			API.PlatformDialogs = m_OldDialogs;
			UIApi._m = m_OldUi;
			DataPath.SetValue(null, m_OldDataPath);
		}

		/// <summary>
		/// Reads a private instance field by name. A wrong name throws, because GetField then
		/// returns null.
		/// </summary>
		static object Field(object o, string name)
		{
			return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
		}

		/// <summary>
		/// Every descendant control, depth first, with each parent before its children; the control
		/// passed in is not included.
		/// </summary>
		static IEnumerable<Control> All(Control c)
		{
			return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));
		}

		/// <summary>A dialog panel's own button (a source's Update, a tuner's Scan, a message box's choice) is on its desktop window and runs there.</summary>
		[Fact]
		public void The_panels_third_button_is_shown_on_its_desktop_dialog_and_runs()
		{
			bool done = false;
			var imps = new DlgPanelInitParams { DialogText = "text", PopupCustomText = "Retry", PopupCustomEvent = () => done = true };
			var f = new UicDialogWrapperForm(ELeftSideMode.MessageBox, imps);
			f.Show();
			// _Custom is the form's third button, which should carry PopupCustomText and run
			// PopupCustomEvent.
			var custom = (Button)Field(f, "_Custom");
			Assert.True(custom.Visible);
			Assert.Equal("Retry", custom.Text);
			custom.PerformClick();
			Assert.True(done);
			// the message box has nothing more to do: its window closes
			Assert.True(f.IsDisposed);
		}

		/// <summary>A source's (here the guide links') address field stacks in its page like the other fields, and its Select file opens the desktop's open dialog.</summary>
		[Fact]
		public void A_sources_address_field_stacks_in_the_page_and_Select_file_fills_it_from_the_open_dialog()
		{
			// The root group wraps a plain panel, so the created page's controls land in it and
			// can be searched with All.
			var panel = new Panel { Width = 420, Height = 400 };
			IGroup root = (IGroup)Activator.CreateInstance(App.GetType("ElmeVex.CD.UICWrapper.UIElements.WFRootGroup", true),
				BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { panel }, null);
			var cp = new DlgPanelsFactory.CreateParams(ELeftSideMode.Options_ProgDvbGuide, new DlgPanelInitParams(), null, new UIElementModelsViewCreator(root, null, null), AppWindowsManager.MainWindow, false, 0);
			DlgPanelsFactory.Create(cp, cp.Imps);
			// Address fields are recognised by the type name of the view object stored in each
			// control's Tag.
			List<Control> urls = All(panel).Where(c => c.Tag != null && c.Tag.GetType().Name == "UrlPanelWFView").ToList();
			Assert.NotEmpty(urls);
			Assert.All(urls, c => Assert.Equal(DockStyle.Top, c.Dock));

			// The desktop dialogs and UI API are needed for Select file to show the open dialog;
			// Dispose restores both.
			API.PlatformDialogs = (IPlatformDialogs)Activator.CreateInstance(App.GetType("ElmeVex.CD.UICWrapper.WinFormsPlatformDialogs", true), true);
			UIApi._m = (IUIApi)Activator.CreateInstance(App.GetType("ElmeVex.UIApiImplementation"), new object[] { null });
			string file = Path.Combine(DataDir, "guide.xml");
			File.WriteAllText(file, "<tv/>");
			// The open dialog is modal and blocks DoMenuAction. A WinForms timer ticks through the
			// dialog's own message loop, types the path and clicks Open. On any failure it closes
			// the dialog so the test cannot hang.
			var timer = new Timer { Interval = 200 };
			timer.Tick += delegate
			{
				Form dlg = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Modal);
				// Ticks before the dialog appears do nothing, and the timer keeps running.
				if (dlg == null) return;
				// Stopping first keeps a later tick from acting on the same dialog again.
				timer.Stop();
				try
				{
					// the open dialog: type the file's path, then Open
					All(dlg).OfType<ComboBox>().First(c => c.DropDownStyle != ComboBoxStyle.DropDownList).Text = file;
					((Button)All(dlg).First(c => c is Button && c.Text == "Open")).PerformClick();
				}
				catch { dlg.Close(); }
			};
			timer.Start();
			var model = (UrlPanelModel)Field(urls[0].Tag, "_Model");
			// The item is looked up by the same localized caption the menu shows.
			model.DoMenuAction(CPC.Loc.g.GetString("Select file"));
			timer.Dispose();
			Assert.Equal(file, model.GetValueFromUI());
		}

		/// <summary>The options' OK keeps what the Scanner page changed (and the subtitles one), which no page of the dialog writes itself.</summary>
		[Fact]
		public void OK_in_the_options_dialog_saves_the_scanner_pages_setting()
		{
			// The engine ini is swapped for a temp file and the flag's value is saved, so the test
			// can flip it and the finally block can restore both.
			NetIniFile oldIni = EnginesSettings._Ini;
			bool before = EnginesSettings.DVBEngine.m_bPlayTimePmtParser;
			EnginesSettings._Ini = new NetIniFile(new PclFileImp(Path.Combine(DataDir, "engine.ini")));
			try
			{
				using (var f = new ProgDVBOptionsForm(CPC.PlatformDepended.EOptionsPages.Opt_Default))
				{
					f.Show();
					var list = (ListBox)Field(f, "_List");
					// Selecting the localized Scanner entry makes that page current; the same
					// index then picks the page object out of _Pages.
					list.SelectedIndex = list.Items.IndexOf(CPC.Loc.g.GetString("Scanner"));
					object page = ((System.Collections.IList)Field(f, "_Pages"))[list.SelectedIndex];
					var ctx = (BaseDlgPanel)page.GetType().GetProperty("ModelContext").GetValue(page);
					// The AutoUpdateChParams check box is set to the opposite of the current flag,
					// so the saved value can only come from OK.
					ctx.List.OfType<UIC.UIElementModels.CheckBox.BaseModel>().Single(m => m.GetType().Name == "AutoUpdateChParams").SetValue(!before);
					((Button)f.AcceptButton).PerformClick();
				}
				// After the form is disposed, the temp ini must hold the flipped value under
				// DVB/PmtParser. Passing before as the default makes a missing key fail the
				// assertion too.
				Assert.Equal(!before, EnginesSettings._Ini.ReadBool("DVB", "PmtParser", before));
			}
			finally
			{
				EnginesSettings.DVBEngine.m_bPlayTimePmtParser = before;
				EnginesSettings._Ini = oldIni;
			}
		}

		/// <summary>Channels→Channel search offers a tuner once, also after its TV Sources dialog's OK registered it with the sources.</summary>
		[Fact]
		public void Channel_search_lists_a_tuner_set_up_in_TV_Sources_once()
		{
			// Saves the sources, providers and channel list singletons so the finally block can
			// put them back.
			TvSourcesManager oldTv = TvSourcesManager._m;
			ProvidersManager oldSources = ProvidersManager._m;
			ChList.ChannelList oldList = ChList.ChannelList._m;
			EnginePlatformApiCPCImp engine = EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi;
			string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(dir);
			// Starts the core on a fresh folder. The devices enabled at this point are recorded so
			// the finally block restarts exactly those.
			ElmeVex.Tests.CoreStart.Start(dir);
			List<DevDllNameID> running = DeviceInfoWrapper.GetDeviceList(DeviceInfoWrapper.EGetParams.GetAll, false).Where(d => d.Enabled).Select(d => d.m_DllNameID).ToList();
			try
			{
				DataPath.SetValue(null, new PclFolderImp(dir));
				ProvidersManager._m = new ProvidersManager(new PclFolderImp(dir), null);
				// Only the StandInEngine device is started, so it is the one whose tuner is looked
				// up next.
				engine.StartDevices(new List<DevDllNameID> { DeviceInfoWrapper.GetDeviceList(DeviceInfoWrapper.EGetParams.GetAll, false).Single(d => d.Name == StandInEngine.DeviceName).m_DllNameID });
				TvSourcesManager._m = new TvSourcesManager();
				ProviderType tuner = TvSourcesManager._m.GetTunerForDevice(StandInEngine.DeviceID.m_ID);
				// the tuner dialog's OK (and Scan) hand the tuner to the sources
				ProvidersManager.AddNewProviderTypeBeforeAction(tuner);
				// Assert.Single fails if the tuner is missing from the menu or listed twice, once
				// for its device and once for the sources.
				MenuTree.Item menu = TvSourcesManager._m.GetMenuTree(MenuTree.EMode.All, true);
				Assert.Single(menu.Nodes, n => n.Tag == tuner);
			}
			finally
			{
				DataPath.SetValue(null, m_OldDataPath);
				engine.StartDevices(running);
				TvSourcesManager._m = oldTv;
				ProvidersManager._m = oldSources;
				ChList.ChannelList._m = oldList;
				Directory.Delete(dir, true);
			}
		}
	}
}
