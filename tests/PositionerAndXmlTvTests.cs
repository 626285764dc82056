using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using System.Windows.Forms;
using BaseEngine;
using BaseTypes;
using ChList;
using CPC.Engines.ProgEngine;
using CPC.Engines.Settings;
using NoPCLImp;
using Providers;
using Providers.Devices;
using Providers.Satellite.Objects;
using Tools;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.DialogPanels.TVSourcesDlgPanel;
using UIC.LeftSide;
using UIC.RightSide;
using UIC.UIElementModels;
using UIC.UIElementModels.ComboBox;
using Xunit;

namespace ElmeVex.Tests
{
	/// <summary>
	/// The older desktop dialogs joined to the current program: the positioner and USALS dialogs
	/// (008) reached from the toolbar, on the stand-in satellite tuner with a positioner that an
	/// earlier run saved in tvsources.ini; the guide window's import (002 progress form) and find dialog;
	/// the TV Sources pages of the stand-in tuners (LNB, positioner, satellites, transponder tables).
	/// </summary>
	public class PositionerAndXmlTvTests : IDisposable
	{
		static readonly FieldInfo DataPath = typeof(MyFolders).GetField("_DataPath", BindingFlags.NonPublic | BindingFlags.Static);
		readonly object m_OldDataPath = DataPath.GetValue(null);
		readonly TvSourcesManager m_OldTvSources = TvSourcesManager._m;
		readonly ProvidersManager m_OldSources = ProvidersManager._m;
		readonly ChannelList m_OldList = ChannelList._m;
		readonly IUIApi m_OldUi = UIApi._m;
		readonly NetIniFile m_OldIni = EnginesSettings._Ini;
		readonly DVBEngineSettings m_OldDvb = EnginesSettings.DVBEngine;
		readonly AppWindow m_OldWindow = AppWindowsManager.MainWindow;
		readonly ProvidersEngine.IDialogsInterface m_OldDialogs;
		readonly List<BaseEngine.DeviceInfo.DevDllNameID> m_Running;
		readonly string m_Dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		readonly StandInEngine m_Engine = (StandInEngine)EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper;
		/// <summary> modes the UIC asked the desktop for, other than the positioner dialog </summary>
		readonly List<ELeftSideMode> m_Modes = new List<ELeftSideMode>();
		readonly DvbTunerProviderType m_Tuner;

		// Stands for the desktop's window side of an interface: answers nothing.
		class NoUi : RealProxy
		{
			public NoUi(Type t) : base(t) { }
			public override IMessage Invoke(IMessage msg)
			{
				var call = (IMethodCallMessage)msg;
				return new ReturnMessage(null, null, 0, call.LogicalCallContext, call);
			}
		}
		readonly NoUi m_Ui = new NoUi(typeof(IUIApi));

		public PositionerAndXmlTvTests()
		{
			NoPLCImpementation.Init(null);
			Directory.CreateDirectory(Path.Combine(m_Dir, "Channels"));
			CoreStart.Start(m_Dir);
			DataPath.SetValue(null, new PclFolderImp(m_Dir));
			IEnginePlatformApi.g_EnginePlatformApi = m_Engine;
			EnginesSettings._Ini = new NetIniFile(new PclFileImp(Path.Combine(m_Dir, "engine.ini")));
			EnginesSettings.DVBEngine = new DVBEngineSettings();
			UIApi._m = (IUIApi)m_Ui.GetTransparentProxy();
			new ChannelList(ChannelList.GetDefaultChannelsPath()).Load(null, false, null);

			// The desktop's dialogs for the TV sources and its app window, which opens the UIC panels as dialogs.
			if (PEMain.st == null) PEMain.st = new PEMain(new ProvidersEngine.InitParameters { ApplicationDataPath = new PclFolderImp(m_Dir) }, null, null);
			m_OldDialogs = PEMain.st.Dialogs;
			PEMain.st.Dialogs = new CPC.PEWrapper.MyUICDialogsInterface();
			if (AppWindowsManager._m == null) AppWindowsManager._m = new AppWindowsManager();
			AppWindowsManager.MainWindow = new AppWindow(MultiAppWindow.EWCID.Main);
			AppWindowsManager.MainWindow.SwitchModeHook += Hook;

			// The stand-in satellite tuner started as TV Sources starts a device, and the source tree of an
			// earlier run: a positioner moving an LNB set to 13.0E.
			List<DeviceInfoWrapper> devs = DeviceInfoWrapper.GetDeviceList(DeviceInfoWrapper.EGetParams.GetAll, false);
			m_Running = devs.Where(d => d.Enabled).Select(d => d.m_DllNameID).ToList();
			EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.StartDevices(m_Running.Concat(devs.Where(d => d.Name == StandInEngine.SatTunerName).Select(d => d.m_DllNameID)).ToList());
			string key = StandInEngine.SatTunerID.m_ID.All + ".0";
			File.WriteAllText(Path.Combine(m_Dir, "tvsources.ini"), "[" + key + "]\nID=" + (int)TvSourceItem.EObjID.Positioner + "\n[" + key + ".0]\nID=" + (int)TvSourceItem.EObjID.LNB +
				"\nLOF=9750000;10600000;11700000;0;1\nPositions=130\n");
			TvSourcesManager._m = new TvSourcesManager();
			ProvidersManager._m = new ProvidersManager(new PclFolderImp(m_Dir), null);
			m_Tuner = (DvbTunerProviderType)TvSourcesManager._m.GetTunerForDevice(StandInEngine.SatTunerID.m_ID);
		}

		public void Dispose()
		{
			EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.StartDevices(m_Running);
			AppWindowsManager.MainWindow.SwitchModeHook -= Hook;
			AppWindowsManager.MainWindow = m_OldWindow;
			PEMain.st.Dialogs = m_OldDialogs;
			TvSourcesManager._m = m_OldTvSources;
			ProvidersManager._m = m_OldSources;
			ChannelList._m = m_OldList;
			UIApi._m = m_OldUi;
			EnginesSettings._Ini = m_OldIni;
			EnginesSettings.DVBEngine = m_OldDvb;
			DataPath.SetValue(null, m_OldDataPath);
			Providers.Satellite.TranspondersBase.MuxTablesManager._m.Refresh();
			Directory.Delete(m_Dir, true);
		}

		// The desktop opens the positioner dialog for its mode; other modes (message boxes) are only noted.
		bool Hook(ref ELeftSideMode l, ref ERightSideMode r, DlgPanelInitParams p)
		{
			m_Modes.Add(l);
			if (l == ELeftSideMode.ATuneDisecPositionner) return CD.UICWrapper.UicDialogsManager._m.SwitchModeHookProc(ref l, ref r, p);
			return true;
		}

		/// <summary>Opens a TV-sources page as the left side does, on the program's WinForms views.</summary>
		static BaseDlgPanel OpenPage(ELeftSideMode mode, DlgPanelInitParams prms)
		{
			Assembly app = typeof(MainForm).Assembly;
			if (UIElementModelsViewCreator.Factory == null)
				UIElementModelsViewCreator.Factory = (IUIElementsFactory)Activator.CreateInstance(app.GetType("ElmeVex.CD.UICWrapper.UIElements.WinFormsUIElementsFactory", true), true);
			IGroup root = (IGroup)Activator.CreateInstance(app.GetType("ElmeVex.CD.UICWrapper.UIElements.WFRootGroup", true),
				BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { new Panel() }, null);
			var creator = new UIElementModelsViewCreator(root, null, (UIElementModelsViewCreator.ILeftMenuPageOwnerApi)new NoUi(typeof(UIElementModelsViewCreator.ILeftMenuPageOwnerApi)).GetTransparentProxy());
			return DlgPanelsFactory.Create(new DlgPanelsFactory.CreateParams(mode, prms, null, creator, AppWindowsManager.MainWindow, false, 0), prms);
		}

		static T Field<T>(object form, string name)
		{
			return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		static void Click(object form, string button)
		{
			typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Field<Button>(form, button), new object[] { EventArgs.Empty });
		}

		/// <summary>Runs act on the dialog of type T once the program shows it (modal), then closes it.</summary>
		static EventHandler WhenShown<T>(Action<T> act, List<Exception> errors, Func<T, bool> which = null) where T : Form
		{
			EventHandler h = null;
			h = delegate
			{
				T f = Application.OpenForms.OfType<T>().FirstOrDefault(x => which == null || which(x));
				if (f == null || !f.Visible) return;
				Application.Idle -= h;
				try { act(f); }
				catch (Exception e) { errors.Add(e); }
				if (!f.IsDisposed && f.Visible) f.Close();
			};
			Application.Idle += h;
			return h;
		}

		[Fact]
		public void The_toolbar_positioner_entry_opens_the_tuners_positioner_whose_buttons_reach_the_engine_and_whose_usals_site_is_saved()
		{
			// The toolbar shows the positioner button (MainFormToolbar: DiseqPositioner among the functions).
			Assert.True(ProvidersManager._m.GetAllAvailableFunctions().HasFlag(AvailableFunctions.EFlags.DiseqPositioner));

			var errors = new List<Exception>();
			var sent = new List<Tuple<EDiseq12PositionerCmd, int>>();
			object[] satellites = null;
			WhenShown<DiseqPositionerForm>(f =>
			{
				satellites = Field<ComboBox>(f, "SatelliteComboBox").Items.Cast<object>().ToArray();
				Field<NumericUpDown>(f, "PositionNumericUpDown1").Value = 7;
				foreach (string b in new[] { "GotoButton", "StoreButton", "EastButton", "WestButton", "StopButton", "EastLimitButton", "WestLimitButton", "ResetLimitButton" })
				{
					Click(f, b);
					sent.Add(Tuple.Create(m_Engine.LastDiseqCommand, m_Engine.LastDiseqParam));
				}
				// The USALS button inside the positioner dialog: a site typed in and confirmed.
				WhenShown<UsalsForm>(u =>
				{
					Field<CheckBox>(u, "EnableUsalsCheckBox").Checked = true;
					Field<TextBox>(u, "LatitudeTextBox").Text = "55.75";
					Field<TextBox>(u, "LongitudeTextBox").Text = "37.62";
					Click(u, "OkButton");
				}, errors);
				Click(f, "UsalsButton1");
			}, errors);

			// What the toolbar button's click does (MainFormToolbar.ToolButtonDiseq_Click).
			TvSourcesManager._m.ShowDiseqPositionerDialog(new CPC.PEWrapper.DialogOwner(null));

			Assert.Empty(errors);
			Assert.Equal(new[] { Providers.Satellite.CTransponderListID.PositionToString(130) }, satellites.Select(o => o.ToString()));
			Assert.Equal(new[] {
				Tuple.Create(EDiseq12PositionerCmd.GotoPosition, 7), Tuple.Create(EDiseq12PositionerCmd.Store, 7),
				Tuple.Create(EDiseq12PositionerCmd.StepEast, 1), Tuple.Create(EDiseq12PositionerCmd.StepWest, 1),
				Tuple.Create(EDiseq12PositionerCmd.Stop, 0), Tuple.Create(EDiseq12PositionerCmd.SetEastLimit, 0),
				Tuple.Create(EDiseq12PositionerCmd.SetWestLimit, 0), Tuple.Create(EDiseq12PositionerCmd.ResetLimit, 0) }, sent);

			// The site is in the engine settings file.
			DVBEngineSettings back = new DVBEngineSettings();
			back.Load(new NetIniFile(new PclFileImp(Path.Combine(m_Dir, "engine.ini"))));
			Assert.True(back.m_Usals.m_bEnabled);
			Assert.Equal(55.75, back.m_Usals.m_Latitude, 6);
			Assert.Equal(37.62, back.m_Usals.m_Longitude, 6);
		}

		[Fact]
		public void Auto_tuning_leaves_the_dish_where_it_ends_when_the_last_sample_of_the_sweep_is_the_strongest()
		{
			using (DiseqPositionerForm f = new DiseqPositionerForm((Positioner)m_Tuner.GetPort(0)))
			{
				Field<NumericUpDown>(f, "ATStepsnumericUpDown1").Value = 1;
				Field<RadioButton>(f, "LevelATradioButton1").Checked = true;
				Click(f, "StartATbutton1");
				// One step each way: samples at 0 and +1, two steps west (one tick left for the move), the sample at -1.
				MethodInfo step = typeof(DiseqPositionerForm).GetMethod("PerformAT", BindingFlags.NonPublic | BindingFlags.Instance);
				foreach (int level in new[] { 10, 20, 0, 90 })
				{
					Field<ProgressBar>(f, "LevelProgressBar").Value = level;
					step.Invoke(f, null);
				}
			}
			// No move after the sweep's last step west: the dish already stands at the best sample.
			Assert.Equal(Tuple.Create(EDiseq12PositionerCmd.StepWest, 2), Tuple.Create(m_Engine.LastDiseqCommand, m_Engine.LastDiseqParam));
		}

		[Fact]
		public void A_tuner_whose_lnb_hangs_on_it_directly_has_no_positioner_button_and_the_entry_opens_nothing()
		{
			Lnb lnb = (Lnb)m_Tuner.GetPort(0).GetPort(0);
			lnb.SetParent(m_Tuner);
			m_Tuner.SetPort(0, lnb);

			Assert.False(ProvidersManager._m.GetAllAvailableFunctions().HasFlag(AvailableFunctions.EFlags.DiseqPositioner));
			TvSourcesManager._m.ShowDiseqPositionerDialog(new CPC.PEWrapper.DialogOwner(null));
			Assert.Empty(m_Modes);
		}

		[Fact]
		public void An_xmltv_file_imported_from_the_guide_window_lands_in_the_main_guide_storage_and_its_find_dialog_finds_it()
		{
			// A channel list opened from a playlist (File - Open) and a guide file that names its channel.
			string m3u = Path.Combine(m_Dir, "mylist.m3u");
			File.WriteAllText(m3u, "#EXTM3U\n#EXTINF:-1 tvg-id=\"one\",Test One\nhttp://example.invalid/one.m3u8\n");
			Assert.True(ProvidersManager._m.SetIptvUrlOrNewIptvProvider(null, m3u));
			ChannelID id = ChannelList._m.m_Storage.GetAll().Single(c => c.m_Caption == "Test One").m_ID;
			DateTime start = DateTime.UtcNow.AddHours(1);
			string file = Path.Combine(m_Dir, "guide.xml");
			File.WriteAllText(file,
				"<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<tv>\n" +
				" <channel id=\"one\"><display-name>Test One</display-name></channel>\n" +
				" <programme start=\"" + start.ToString("yyyyMMddHH0000") + " +0000\" stop=\"" + start.AddHours(1).ToString("yyyyMMddHH0000") +
				" +0000\" channel=\"one\"><title>Evening news</title></programme>\n</tv>\n");

			// The guide window's import button; the file is chosen in the open dialog.
			var errors = new List<Exception>();
			using (EpgForm f = new EpgForm())
			{
				f.Show();
				OpenFileDialog open = Field<OpenFileDialog>(f, "importDialog");
				WhenShown<Form>(d =>
				{
					((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(open)).Text = file;
					typeof(FileDialog).GetMethod("OnClickOpenSaveButton", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(open, new object[] { null, EventArgs.Empty });
				}, errors, d => d != f && d.Modal);
				Click(f, "importButton");

				// The guide window's find dialog: the text, any case.
				WhenShown<FindDialog>(d =>
				{
					Field<TextBox>(d, "findTextBox").Text = "EVENING";
					Field<CheckBox>(d, "ignoreCaseBox").Checked = true;
					Click(d, "okButton");
				}, errors);
				// A "not found" message would be a modal box too.
				EventHandler notFound = WhenShown<Form>(d => errors.Add(new Exception("message: " + d.Text)), errors, d => d.Modal && !(d is FindDialog));
				Click(f, "findButton");
				Application.Idle -= notFound;
				Assert.Equal("Evening news", Field<UiEpg.EpgRenderers.BaseEpgRender>(f, "EpgRender").GetCurrentEpgEvent().GetDefaultCaption());
				f.Close();
			}

			Assert.Empty(errors);
			EPG.Data.EpgChannel found = EPG.EpgInstance.MainStorage.Find(id);
			Assert.NotNull(found);
			Assert.Contains(found.Events, e => e.GetDefaultCaption() == "Evening news");
			// The guide storage is shared by the tests: this list's channel ids come again in others.
			EPG.EpgInstance.MainStorage.ResetBase();
		}

		// A file the guide reader can't read (not a guide file): the import shows the window's import error.
		[Fact]
		public void Importing_a_file_that_is_no_guide_in_the_guide_window_shows_the_import_error()
		{
			string file = Path.Combine(m_Dir, "notes.xml");
			File.WriteAllText(file, string.Concat(Enumerable.Repeat("These are notes, not a programme guide.\n", 5)));
			var errors = new List<Exception>();
			string message = null;
			using (EpgForm f = new EpgForm())
			{
				f.Show();
				OpenFileDialog open = Field<OpenFileDialog>(f, "importDialog");
				EventHandler box = WhenShown<Form>(m => message = (string)m.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m), errors, m => m.GetType().Name == "MessageBoxForm");
				WhenShown<Form>(d =>
				{
					((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(open)).Text = file;
					typeof(FileDialog).GetMethod("OnClickOpenSaveButton", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(open, new object[] { null, EventArgs.Empty });
				}, errors, d => d != f && d.Modal && d.GetType().Name != "MessageBoxForm");
				Field<ToolStripMenuItem>(f, "FilterCurrentTreeFolderItem").PerformClick();
				Click(f, "importButton");
				Application.Idle -= box;
				// the import keeps the guide's channel filter
				Assert.Equal(UiEpg.EpgRenderers.EChannelsFilter.CurrentFolder, Field<UiEpg.EpgRenderers.EChannelsFilter>(f, "m_lastFilter"));
				Field<ToolStripMenuItem>(f, "FilterCurrentPageItem").PerformClick();
				f.Close();
			}
			Assert.Empty(errors);
			Assert.StartsWith(ElmeVex.PLoc.P.GetString("EPG_Import_Error_during|_importing_file"), message);
		}

		[Fact]
		public void Changing_the_diseqc_device_in_tv_sources_is_refused_without_a_licence_and_the_positioner_stays()
		{
			BaseDlgPanel page = OpenPage(ELeftSideMode.DVBTunerProperties, new DlgPanelInitParams { DeviceID = StandInEngine.SatTunerID.m_ID });
			DiseqDeviceType type = page.List.OfType<DiseqDeviceType>().Single();
			Assert.Equal(EDiseqTypes.DT_Positioner, type.Current);

			// The desktop's sounds, as Program sets them.
			var sounds = UIC.PlatformDepended.API.UiSounds;
			if (sounds == null) UIC.PlatformDepended.API.UiSounds = (UIC.PlatformDepended.IUiSounds)Activator.CreateInstance(typeof(MainForm).Assembly.GetType("ElmeVex.GuiUiSounds", true), true);

			// The user picks "None" in the list.
			string none = DiseqDeviceType.GetCaption(EDiseqTypes.DT_NONE);
			typeof(UIC.UIElementModels.ComboBox.BaseModel).GetMethod("SetValue", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(type, new object[] { none });
			m_Modes.Clear();
			try { type.OnChanged(none); }
			finally { UIC.PlatformDepended.API.UiSounds = sounds; }

			// The licence check refuses (the registration stand-in has no licence): its message, and the
			// positioner still moves the LNB.
			Assert.Contains(ELeftSideMode.MessageBox, m_Modes);
			Assert.IsType<Positioner>(m_Tuner.GetPort(0));
			Assert.IsType<Lnb>(m_Tuner.GetPort(0).GetPort(0));
		}

		/// <summary>A tuner turned on in TV Sources: a new LNB hangs on it directly.</summary>
		void NewLnb() { m_Tuner.SetPort(0, new Lnb(m_Tuner)); }

		/// <summary>A transponder table in the data folder: Transponders/type/name.txt.</summary>
		string Table(string type, string name, string caption)
		{
			string f = Path.Combine(m_Dir, "Transponders", type, name + ".txt");
			Directory.CreateDirectory(Path.GetDirectoryName(f));
			File.WriteAllText(f, "#name=" + caption + "\n474000;6900;H\n");
			Providers.Satellite.TranspondersBase.MuxTablesManager._m.Refresh();
			return f;
		}

		string[] TvSourcesIni() { return File.ReadAllLines(Path.Combine(m_Dir, "tvsources.ini")); }

		[Fact]
		public void The_dvb_s_page_shows_a_new_lnbs_frequencies_in_MHz_and_OK_saves_them_in_kHz()
		{
			NewLnb();
			BaseDlgPanel page = OpenPage(ELeftSideMode.DVBTunerProperties, new DlgPanelInitParams { DeviceID = StandInEngine.SatTunerID.m_ID });
			Assert.Equal(new[] { "9750", "11700", "10600" }, page.List.OfType<TextBoxModel>().Select(t => t.GetValueFromUI()));
			page.DoSelfOK(false);
			Assert.Contains("LOF=9750000;10600000;11700000;0;1", TvSourcesIni());
		}

		// The LNB page opened with a result action, as a source's dialog opens it, gives OK back.
		[Fact]
		public void The_lnb_page_gives_OK_back_to_its_callers_result_action()
		{
			NewLnb();
			var result = new ProvidersEngine.DialogResultActionWithResult();
			BaseDlgPanel page = OpenPage(ELeftSideMode.LnbProperties, new DlgPanelInitParams { TvSourceItem = m_Tuner.GetPort(0), ResultAction = result });
			page.DoSelfOK(false);
			Assert.True(result.Result);
		}

		// The tuner page of a device that has no tuner in the source tree (left empty) still gives
		// its buttons' captions.
		[Fact]
		public void The_dvb_tuner_page_of_a_device_without_a_tuner_has_no_scan_button()
		{
			BaseDlgPanel page = OpenPage(ELeftSideMode.DVBTunerProperties, new DlgPanelInitParams { DeviceID = new BaseTypes.DeviceID(0x12345678) });
			Assert.Null(page.GetCustomButtonCaptionOrNull());
		}

		[Fact]
		public void The_positioner_page_saves_the_usals_site_typed_there()
		{
			BaseDlgPanel page = OpenPage(ELeftSideMode.PositionerProperties, new DlgPanelInitParams());
			page.List.OfType<UIC.UIElementModels.CheckBox.BaseModel2>().Single().SetValue(true);
			List<TextBoxModel> boxes = page.List.OfType<TextBoxModel>().ToList();
			boxes[0].SetUIText("30.5");
			boxes[1].SetUIText("50.4");
			Assert.Equal(EApplyDialogResult.Changed, page.ApplyOptions());

			DVBEngineSettings back = new DVBEngineSettings();
			back.Load(new NetIniFile(new PclFileImp(Path.Combine(m_Dir, "engine.ini"))));
			Assert.True(back.m_Usals.m_bEnabled);
			Assert.Equal(50.4, back.m_Usals.m_Latitude, 6);
			Assert.Equal(30.5, back.m_Usals.m_Longitude, 6);
		}

		[Fact]
		public void The_positioner_page_shows_a_western_longitude_of_whole_degrees_with_its_minus()
		{
			EnginesSettings.DVBEngine.m_Usals.m_Longitude = -5;
			BaseDlgPanel page = OpenPage(ELeftSideMode.PositionerProperties, new DlgPanelInitParams());
			Assert.Equal("-5", page.List.OfType<TextBoxModel>().First().GetValueFromUI());
		}

		// The DVB-S page's "Satellite positions": a satellite of the tables not on the LNB is unticked;
		// ticked there, it is the position OK saves.
		[Fact]
		public void A_satellite_ticked_in_the_satellite_positions_is_the_lnbs_position_at_OK()
		{
			Table("DVB_S", "190", "Test Sat 19E");
			NewLnb();
			BaseDlgPanel page = OpenPage(ELeftSideMode.DVBTunerProperties, new DlgPanelInitParams { DeviceID = StandInEngine.SatTunerID.m_ID });
			AppWindow.SwitchModeHookHandler list = delegate (ref ELeftSideMode l, ref ERightSideMode r, DlgPanelInitParams p)
			{
				BaseDlgPanel sats = OpenPage(l, p);
				SatPositionItemModel row = sats.List.OfType<SatPositionItemModel>().Single();
				Assert.Equal(-1, row.GetAlias());
				Field<CheckBox>(Field<object>(row, "_View"), "_CheckBox").Checked = true;
				sats.ApplyOptions();
				return true;
			};
			AppWindowsManager.MainWindow.SwitchModeHook += list;
			try { page.List.OfType<ButtonModel>().Single(b => Field<EventHandler>(b, "_EventHandler").Method.Name == "MoreOnePositionClick").OnClick(); }
			finally { AppWindowsManager.MainWindow.SwitchModeHook -= list; }
			page.DoSelfOK(false);
			Assert.Contains("Positions=190", TvSourcesIni());
		}

		// The number a satellite is given under Satellite positions is there again at the next start.
		[Fact]
		public void A_satellites_number_under_satellite_positions_is_kept_at_the_next_start()
		{
			Table("DVB_S", "190", "Test Sat 19E");
			NewLnb();
			BaseDlgPanel sats = OpenPage(ELeftSideMode.SatPositionsProperties, new DlgPanelInitParams { ObjectParam = m_Tuner.GetPort(0) });
			object row = Field<object>(sats.List.OfType<SatPositionItemModel>().Single(), "_View");
			Field<CheckBox>(row, "_CheckBox").Checked = true;
			Field<NumericUpDown>(row, "_NumericUpDown").Value = 5;
			sats.ApplyOptions();
			TvSourcesManager._m.SaveTree();
			TvSourcesManager._m = new TvSourcesManager();
			TvSourceItem lnb = TvSourcesManager._m.GetTunerForDevice(StandInEngine.SatTunerID.m_ID).GetPort(0);
			BaseDlgPanel again = OpenPage(ELeftSideMode.SatPositionsProperties, new DlgPanelInitParams { ObjectParam = lnb });
			Assert.Equal(5, again.List.OfType<SatPositionItemModel>().Single().GetAlias());
		}

		// The DVB-S page's "Satellite positions" window: a ticked satellite's number box lies in its row.
		[Fact]
		public void The_satellite_positions_window_shows_the_number_box_of_a_ticked_satellite()
		{
			Table("DVB_S", "190", "Test Sat 19E");
			Lnb lnb = new Lnb(m_Tuner);
			lnb.SetLnbPositionsList(new List<int> { 190 });
			if (UIElementModelsViewCreator.Factory == null)
				UIElementModelsViewCreator.Factory = (IUIElementsFactory)Activator.CreateInstance(typeof(MainForm).Assembly.GetType("ElmeVex.CD.UICWrapper.UIElements.WinFormsUIElementsFactory", true), true);
			using (var f = new CD.UICWrapper.UicDialogWrapperForm(ELeftSideMode.SatPositionsProperties, new DlgPanelInitParams { ObjectParam = lnb }))
			{
				f.Show();
				Func<Control, IEnumerable<Control>> all = null;
				all = c => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(all(x)));
				NumericUpDown box = all(f).OfType<NumericUpDown>().Single();
				Assert.True(box.Visible && box.Parent.ClientRectangle.Contains(box.Bounds), box.Bounds + " is outside its row " + box.Parent.ClientRectangle);
			}
		}

		// TV Sources: the DVB-S tuner ticked (off, no LNB yet) is turned on and its page opens.
		[Fact]
		public void Ticking_the_dvb_s_tuner_in_TV_sources_opens_its_page()
		{
			EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.StartDevices(m_Running);
			File.Delete(Path.Combine(m_Dir, "tvsources.ini"));
			TvSourcesManager._m = new TvSourcesManager();
			BaseDlgPanel page = OpenPage(ELeftSideMode.TvSources2, new DlgPanelInitParams());
			Field<List<TvSourcesPanelItem>>(page, "_Panels").Single(i => i.GetDeviceID().All == StandInEngine.SatTunerID.m_ID.All).caption_Click();
			for (int i = 0; i < 50 && !m_Modes.Contains(ELeftSideMode.DVBTunerProperties); i++) { Application.DoEvents(); Thread.Sleep(100); }
			page.OnCancel();
			Assert.Contains(ELeftSideMode.DVBTunerProperties, m_Modes);
		}

		// The DVB-S page's Satellite drop-down shows the LNB's satellite as its list names it.
		[Fact]
		public void The_dvb_s_pages_satellite_list_shows_the_lnbs_satellite()
		{
			Table("DVB_S", "130", "Test Sat 13E");
			BaseDlgPanel page = OpenPage(ELeftSideMode.DVBTunerProperties, new DlgPanelInitParams { DeviceID = StandInEngine.SatTunerID.m_ID });
			Assert.Contains("Test Sat 13E", page.List.OfType<UIC.UIElementModels.ComboBox.BaseModel>().Select(c => c.GetValueFromUI()));
		}

		// The DVB-S page's Scan with two satellites on the LNB: its pick list lists them and the one
		// clicked there is scanned.
		[Fact]
		public void The_dvb_s_pages_scan_with_two_satellites_scans_the_one_picked_in_its_list()
		{
			((Lnb)m_Tuner.GetPort(0).GetPort(0)).SetLnbPositionsList(new List<int> { 130, 192 });
			BaseDlgPanel page = OpenPage(ELeftSideMode.DVBTunerProperties, new DlgPanelInitParams { DeviceID = StandInEngine.SatTunerID.m_ID });
			var dialogs = UIC.PlatformDepended.API.PlatformDialogs;
			UIC.PlatformDepended.API.PlatformDialogs = (UIC.PlatformDepended.IPlatformDialogs)Activator.CreateInstance(typeof(MainForm).Assembly.GetType("ElmeVex.CD.UICWrapper.WinFormsPlatformDialogs", true), true);
			try { page.DoCustomButton(); }
			finally { UIC.PlatformDepended.API.PlatformDialogs = dialogs; }
			// the menu shown (Mono keeps the shown tool strips in ToolStripManager)
			ContextMenuStrip menu = ((List<WeakReference>)typeof(ToolStripManager).GetField("toolstrips", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Select(w => w.Target).OfType<ContextMenuStrip>().Last(m => m.Visible);
			Provider scanned = null;
			AppWindow.SwitchModeHookHandler scan = delegate (ref ELeftSideMode l, ref ERightSideMode r, DlgPanelInitParams p) { scanned = p.Provider; return true; };
			AppWindowsManager.MainWindow.SwitchModeHook += scan;
			try { menu.Items[1].PerformClick(); }
			finally { AppWindowsManager.MainWindow.SwitchModeHook -= scan; menu.Close(); }
			Assert.Equal(2, menu.Items.Count);
			Assert.Equal(192, ((SatelliteTunerProvider)scanned).SatPosition);
		}

		// The terrestrial device's page shows its transponder-table selector; the table picked there is
		// the one its scan tunes.
		[Fact]
		public void The_terrestrial_page_offers_the_tables_and_OK_gives_the_chosen_one_to_the_devices_scan()
		{
			string table = Table("DVB_T", "mycity", "My City");
			List<DeviceInfoWrapper> devs = DeviceInfoWrapper.GetDeviceList(DeviceInfoWrapper.EGetParams.GetAll, false);
			EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.StartDevices(devs.Where(d => d.Enabled || d.Name == StandInEngine.DeviceName).Select(d => d.m_DllNameID).ToList());
			TvSourcesManager._m = new TvSourcesManager();
			BaseDlgPanel page = OpenPage(ELeftSideMode.DVBTunerProperties, new DlgPanelInitParams { DeviceID = StandInEngine.DeviceID.m_ID });
			var tables = page.List.OfType<UIC.UIElementModels.ComboBox.BaseModel>().Single();
			Assert.True(tables.IsVisible());
			int selected;
			Assert.Contains("My City", tables.GetItemsList(out selected));
			tables.OnChanged("My City");
			page.DoSelfOK(false);
			Provider prov = ((DvbTunerProviderType)TvSourcesManager._m.GetTunerForDevice(StandInEngine.DeviceID.m_ID)).GetSingleTunerProvider();
			Assert.Equal(table, prov.GetTransponderListID().Url);
		}
	}
}
