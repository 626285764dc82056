using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Windows.Forms;
using BaseEngine;
using BaseTypes;
using ChList;
using CPC.Engines;
using CPC.Engines.ProgEngine;
using CPC.Engines.Settings;
using CPC.Engines.Storage;
using ElmeVex.Actions;
using ElmeVex.CD.UICWrapper;
using IniFiles;
using NoPCLImp;
using ProvidersEngine;
using Tools;
using UIC.Actions;
using UIC.Actions.MenuHotKeysActions;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.LeftSide;
using UIC.RightSide;
using UIC.UIElementModels;
using Xunit;

namespace ElmeVex.Tests
{
	/// <summary>
	/// The options dialog (Alt+O), key bindings from Options→Controls, parental control, the licence
	/// check of pro functions and the main window's skin from the settings ini.
	/// </summary>
	public class OptionsAndControlsTests : IDisposable
	{
		static readonly Assembly App = typeof(MainForm).Assembly;
		static readonly FieldInfo DataPath = typeof(MyFolders).GetField("_DataPath", BindingFlags.NonPublic | BindingFlags.Static);
		static readonly string DataDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		readonly object m_OldDataPath = DataPath.GetValue(null);
		readonly UIC.PlatformDepended.IDisplayPlatformApi m_OldDisplay = UIC.PlatformDepended.API.DisplayPlatformApi;
		readonly IUIApi m_OldUi = UIApi._m;
		readonly ChannelList m_OldList = ChannelList._m;

		/// <summary>Requests the UIC makes for a dialog, taken instead of showing it.</summary>
		readonly List<KeyValuePair<ELeftSideMode, DlgPanelInitParams>> m_Asked = new List<KeyValuePair<ELeftSideMode, DlgPanelInitParams>>();

		static OptionsAndControlsTests()
		{
			Directory.CreateDirectory(DataDir);
			NoPLCImpementation.Init(null);
			new UIC.LifeCycle.AppLoading().PrePrePreInit_InitFileSystem();
			if (AppWindowsManager._m == null) AppWindowsManager._m = new AppWindowsManager();
			if (AppWindowsManager.MainWindow == null) AppWindowsManager.MainWindow = new AppWindow(MultiAppWindow.EWCID.Main);
			// the action list on its data folder, no OSD dialog open (as ActionListTests sets it)
			RuntimeHelpers.RunClassConstructor(typeof(ActionListTests).TypeHandle);
		}

		// The program's data folder is a temp folder; the UIC settings are read first, as at start.
		public OptionsAndControlsTests()
		{
			DataPath.SetValue(null, new PclFolderImp(DataDir));
			UIC.Options.BeforeReload();
			UIC.Options.LoadSettingsIfFirstTime(true);
			UIC.PlatformDepended.API.DisplayPlatformApi = (UIC.PlatformDepended.IDisplayPlatformApi)Activator.CreateInstance(App.GetType("ElmeVex.CD.UICWrapper.WinFormsDisplayPlatformApi", true), true);
			if (UIElementModelsViewCreator.Factory == null)
				UIElementModelsViewCreator.Factory = (IUIElementsFactory)Activator.CreateInstance(App.GetType("ElmeVex.CD.UICWrapper.UIElements.WinFormsUIElementsFactory", true), true);
			AppWindowsManager.DefaultDialogWindow.SwitchModeHook += TakeDialog;
		}

		public void Dispose()
		{
			AppWindowsManager.DefaultDialogWindow.SwitchModeHook -= TakeDialog;
			UIC.PlatformDepended.API.DisplayPlatformApi = m_OldDisplay;
			UIApi._m = m_OldUi;
			ChannelList._m = m_OldList;
			DataPath.SetValue(null, m_OldDataPath);
		}

		bool TakeDialog(ref ELeftSideMode mode, ref ERightSideMode vmode, DlgPanelInitParams imps)
		{
			m_Asked.Add(new KeyValuePair<ELeftSideMode, DlgPanelInitParams>(mode, imps));
			return true;
		}

		/// <summary>A UIC page or dialog panel on the program's WinForms views.</summary>
		static BaseDlgPanel OpenPanel(ELeftSideMode mode, DlgPanelInitParams imps)
		{
			IGroup root = (IGroup)Activator.CreateInstance(App.GetType("ElmeVex.CD.UICWrapper.UIElements.WFRootGroup", true),
				BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { new Panel() }, null);
			var creator = new UIElementModelsViewCreator(root, null, null);
			return DlgPanelsFactory.Create(new DlgPanelsFactory.CreateParams(mode, imps, null, creator, AppWindowsManager.MainWindow, false, 0), imps);
		}

		/// <summary>The panel of the options dialog's first page (user interface).</summary>
		static BaseDlgPanel FirstPage(ProgDVBOptionsForm f)
		{
			object page = ((System.Collections.IList)typeof(ProgDVBOptionsForm).GetField("_Pages", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f))[0];
			return (BaseDlgPanel)page.GetType().GetProperty("ModelContext").GetValue(page);
		}

		static UIC.UIElementModels.CheckBox.BaseModel HiContrast(ProgDVBOptionsForm f)
		{
			return FirstPage(f).List.OfType<UIC.UIElementModels.CheckBox.BaseModel>().Single(m => m.GetType().Name == "HiContrastFocusOptions");
		}

		[Fact]
		public void AltO_opens_the_options_dialog_whose_changed_setting_is_saved_and_read_back()
		{
			// Alt+O, as the main window converts it, is the desktop options dialog in the program's action list.
			var am = new DesktopActionsManager();
			am.Init();
			var altO = (MyKeycode)App.GetType("ElmeVex.bc.KeyConvertor", true).GetMethod("ToCPC").Invoke(null, new object[] { Keys.Alt | Keys.O });
			Assert.Equal("OptionsMenuHotKeyAction", am.FindMenuHotkeyAction(altO).GetType().Name);

			bool before = UIC.Options.bHiContrastFocus;
			using (var f = new ProgDVBOptionsForm(CPC.PlatformDepended.EOptionsPages.Opt_Default))
			{
				f.Show();
				HiContrast(f).SetValue(!before);
				((Button)f.AcceptButton).PerformClick();
				Assert.Equal(DialogResult.OK, f.DialogResult);
			}
			// The next start reads it from the settings file, and the dialog shows it.
			UIC.Options.BeforeReload();
			Assert.Equal(!before, UIC.Options.CommonIni.ReadBool(UIC.Options.UiKey, "HiContrastFocus", before));
			UIC.Options.LoadSettingsIfFirstTime(true);
			Assert.Equal(!before, UIC.Options.bHiContrastFocus);
			using (var f = new ProgDVBOptionsForm(CPC.PlatformDepended.EOptionsPages.Opt_Default))
				Assert.Equal(!before, HiContrast(f).GetValueFromUI());
		}

		[Fact]
		public void The_options_dialogs_Modules_page_lists_the_plugin_files()
		{
			string dir = ScreensTests.PutPlugins();
			try {
				using (var f = new ProgDVBOptionsForm(CPC.PlatformDepended.EOptionsPages.Opt_Default))
				{
					var list = (ListBox)typeof(ProgDVBOptionsForm).GetField("_List", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f);
					list.SelectedIndex = list.Items.IndexOf(CPC.Loc.g.GetString("Modules"));
					object page = ((System.Collections.IList)typeof(ProgDVBOptionsForm).GetField("_Pages", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f))[list.SelectedIndex];
					var ctx = (BaseDlgPanel)page.GetType().GetProperty("ModelContext").GetValue(page);
					Assert.Equal(new[] { "a.dll", "b.dll" }, ctx.List.Where(m => m.GetType().Name == "ModuleCheckBox")
						.Select(m => ((ModuleInfo)m.GetType().GetField("Info").GetValue(m)).Name));
				}
			} finally {
				Directory.Delete(dir, true);
			}
		}

		/// <summary>The main window's API with no dialog parent (dialogs open without an owner).</summary>
		class NoParentUi : RealProxy
		{
			public NoParentUi() : base(typeof(IUIApi)) { }
			public override IMessage Invoke(IMessage msg)
			{
				var call = (IMethodCallMessage)msg;
				return new ReturnMessage(null, null, 0, call.LogicalCallContext, call);
			}
		}

		[Fact]
		public void A_key_set_in_Options_Controls_runs_its_action()
		{
			if (CpcEnginesOptions.Ini == null)
				CpcEnginesOptions.LoadSettingsIfFirstTime(new NetIniFile(new PclFileImp(Path.GetTempFileName())));
			IEnginePlatformApi.g_EnginePlatformApi = EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper;
			UIApi._m = (IUIApi)new NoParentUi().GetTransparentProxy();
			// the action list opens Controls.ini once, in the data folder of the moment: this test's
			typeof(CAction).GetField("m_IniFile", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
			CActionList._m.Load();
			CAction mute = CActionList._m.FindByAlias("Mute");
			Keys oldKey = mute.m_Key, oldMod = mute.m_KbModifier;

			// The key editor the Controls page's "bind keys" opens: Mute's row, "Set key", F7 through
			// the program's key filter, OK.
			bool filtered = false;
			int ticks = 0;
			var t = new Timer { Interval = 100 };
			t.Tick += delegate
			{
				Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.GetType().Name == "ControlsForm");
				if (f == null)
				{
					// another window opened instead: close it, so the test fails rather than waits
					if (++ticks > 30) foreach (Form o in Application.OpenForms.Cast<Form>().Where(x => x.Modal).ToList()) o.Close();
					return;
				}
				t.Stop();
				ListView list = f.Controls.OfType<ListView>().Single();
				list.Items[CActionList._m.m_Actions.IndexOf(mute)].Selected = true;
				f.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single(b => b.Text == PLoc.P.GetString("Set key")).PerformClick();
				var key = Message.Create(list.Handle, 0x0100, (IntPtr)(int)Keys.F7, IntPtr.Zero);
				filtered = ((IMessageFilter)CActionList._m).PreFilterMessage(ref key);
				((Button)f.AcceptButton).PerformClick();
			};
			t.Start();
			try
			{
				Assert.Equal(DialogResult.OK, UicDialogsManager._m.ShowDialog(ELeftSideMode.Options_Controls_Bind, ERightSideMode.NoneNone, new DlgPanelInitParams()));
				Assert.True(filtered);
				Assert.Equal((int)Keys.F7, ActionListTests_ControlsIni().ReadInt("Mute", "KeyboardKeyCmd", 0));

				CpcEnginesOptions.Mute = false;
				bool handled;
				CActionList._m.SendKey(Keys.F7, out handled);
				Assert.True(handled);
				Assert.True(CpcEnginesOptions.Mute);
			}
			finally
			{
				t.Dispose();
				mute.m_Key = oldKey;
				mute.m_KbModifier = oldMod;
				CActionList._m.Save();
			}
		}

		static CIniFile ActionListTests_ControlsIni()
		{
			return new CIniFile(PEMain.st.InitParameters.ApplicationDataPath.OpenFileInfo("Controls.ini").GetLongFileName());
		}

		/// <summary>The engine on its stand-in and a channel base with one adult channel playing a local file.</summary>
		static Channel AdultChannel()
		{
			CoreStart.Start(DataDir);
			string source = Path.Combine(DataDir, "adult.ts");
			File.WriteAllBytes(source, new byte[188 * 4]);
			ChannelID id = new ChannelID();
			id.m_DevID = new DeviceID(0, 9);
			id.m_SID = 777;
			Channel ch = new Channel(id) { m_Caption = "Late", m_Url = new Uri(source).AbsoluteUri };
			ch.m_Flags |= EChFlags.AdultChannel;
			new ChannelList(new PclFolderImp(DataDir)).Import(new ImportChannelsParams(new List<Channel> { ch }));
			return ch;
		}

		/// <summary>Options→Parental control: the new password, applied as OK does.</summary>
		static void SetParentalPassword(string pw)
		{
			BaseDlgPanel page = OpenPanel(ELeftSideMode.Options_ParentControl, new DlgPanelInitParams());
			page.List.OfType<PasswordModel>().Last().SetValueFromUI(pw);
			Assert.NotEqual(EApplyDialogResult.Error, page.ApplyOptions());
		}

		/// <summary>Asks for the channel as the program does, with its parental callback; returns the password dialog asked for.</summary>
		DlgPanelInitParams SetProtectedChannel(Channel ch)
		{
			SetParentalPassword("1234");
			Assert.True(ChListOptions.g_ParentControl.IsParentControlRequested());
			ParentControlBC._m.Init(EPG.EpgInstance.MainStorage, UIC.LifeCycle.MainLifeCycle.OnAskParentControlPasswordShowDialog);

			Assert.False(Main.SetCurrentChannel(new SetChannelParams(ch, false)).IsGood);
			Assert.NotSame(ch, CurrentChannelStore.UI_GetCurrent_Channel());
			Assert.Equal(ELeftSideMode.ParentControl, m_Asked.Last().Key);
			return m_Asked.Last().Value;
		}

		void UnlockAgain()
		{
			ChListOptions.g_ParentControl.SetPassword("1234");
			SetParentalPassword("");
			ChListOptions.g_ParentControl.ResetCurrentPassword();
		}

		[Fact]
		public void A_protected_channel_asks_for_the_parental_password_and_plays_after_the_right_one()
		{
			Channel ch = AdultChannel();
			try
			{
				DlgPanelInitParams asked = SetProtectedChannel(ch);
				BaseDlgPanel dlg = OpenPanel(ELeftSideMode.ParentControl, asked);
				dlg.List.OfType<PasswordModel>().Single().SetValueFromUI("1234");
				dlg.DoSelfOK(false);
				Assert.Same(ch, CurrentChannelStore.UI_GetCurrent_Channel());
			}
			finally { UnlockAgain(); }
		}

		[Fact]
		public void A_wrong_parental_password_is_refused_and_the_channel_stays_closed()
		{
			Channel ch = AdultChannel();
			try
			{
				DlgPanelInitParams asked = SetProtectedChannel(ch);
				BaseDlgPanel dlg = OpenPanel(ELeftSideMode.ParentControl, asked);
				dlg.List.OfType<PasswordModel>().Single().SetValueFromUI("4321");
				dlg.DoSelfOK(false);
				Assert.NotSame(ch, CurrentChannelStore.UI_GetCurrent_Channel());
				Assert.True(ChListOptions.g_ParentControl.IsParentControlRequested());

				// Nor may the options page change the password without the old one.
				BaseDlgPanel page = OpenPanel(ELeftSideMode.Options_ParentControl, new DlgPanelInitParams());
				page.List.OfType<PasswordModel>().Last().SetValueFromUI("");
				Assert.Equal(EApplyDialogResult.Error, page.ApplyOptions());
				Assert.True(ChListOptions.g_ParentControl.IsParentControlRequested());
			}
			finally { UnlockAgain(); }
		}

		[Fact]
		public void In_simple_mode_the_parental_control_page_hides_the_age_limit()
		{
			Assert.False(UIC.Options.AdvancedMode);
			BaseDlgPanel page = OpenPanel(ELeftSideMode.Options_ParentControl, new DlgPanelInitParams());
			Assert.False(page.List.OfType<UIC.UIElementModels.ComboBox.BaseModel>().Single(m => m.GetType().Name == "MaxAgeControlWithoutParentControl").IsVisible());
		}

		[Fact]
		public void The_password_popup_closes_its_desktop_dialog_after_OK()
		{
			// the adult mark asks as the channel menu does: an AskPassword popup, closed by its panel
			SetParentalPassword("1234");
			try
			{
				bool done = false;
				var imps = new DlgPanelInitParams { PopupOKEvent = () => done = true };
				var f = new UicDialogWrapperForm(ELeftSideMode.AskPassword, imps);
				f.Show();
				object host = typeof(UicDialogWrapperForm).GetField("_Host", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f);
				var dlg = (BaseDlgPanel)host.GetType().GetProperty("ModelContext", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(host);
				dlg.List.OfType<PasswordModel>().Single().SetValueFromUI("1234");
				((Button)typeof(UicDialogWrapperForm).GetField("_OK", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f)).PerformClick();
				Assert.True(done);
				Assert.True(f.IsDisposed);
			}
			finally { UnlockAgain(); }
		}

		// Options > Audio with the program's engine (not VLC): OK keeps the stored "AGC only by first period".
		[Fact]
		public void OK_on_the_audio_page_keeps_the_stored_AGC_first_period()
		{
			var ap = CPC.Engines.AP.AudioProcessorSettings.APSettings;
			bool agc, first, agc2, after; TimeSpan period, period2;
			ap.GetAgcSettings(out agc, out first, out period);
			ap.SetAgcSettings(agc, true, period);
			try
			{
				Assert.NotEqual(EnginesSettings.EEngine.Vlc, EnginesSettings.UsedEngine);
				OpenPanel(ELeftSideMode.Options_AudioParams, new DlgPanelInitParams()).ApplyOptions();
				ap.GetAgcSettings(out agc2, out after, out period2);
				Assert.True(after);
			}
			finally { ap.SetAgcSettings(agc, first, period); }
		}

		// Options > Subtitles in a desktop dialog, which is built before it shows: each colour row is as
		// tall as its caption.
		[Fact]
		public void The_subtitles_dialogs_colour_rows_are_as_tall_as_their_caption()
		{
			using (var f = new UicDialogWrapperForm(ELeftSideMode.Options_Subtitles, null))
			{
				f.Show();
				Func<Control, IEnumerable<Control>> all = null;
				all = c => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(all(x)));
				List<Control> rows = all(f).Where(c => c.Tag != null && c.Tag.GetType().Name == "ColorSelectorMFView").ToList();
				Assert.Equal(2, rows.Count);
				Assert.All(rows, r => Assert.Equal(r.Controls[0].Height, r.Height));
			}
		}

		[Fact]
		public void The_satellite_aliases_page_keeps_the_positions_the_LNB_receives()
		{
			var lnb = new Providers.Satellite.Objects.Lnb(null);
			lnb.SetFirstPosition(new List<int> { 130 }, 192);
			BaseDlgPanel page = OpenPanel(ELeftSideMode.SatPositionsProperties, new DlgPanelInitParams { ObjectParam = lnb });
			SatPositionItemModel row = page.List.OfType<SatPositionItemModel>().FirstOrDefault();
			if (row != null) row.SetValue(7);

			page.ApplyOptions();
			Assert.Equal(new[] { 192, 130 }, lnb.GetLnbPositionsList());
			if (row != null) Assert.Equal(7, lnb.GetAliasForPosition(row._Position));
		}

		[Fact]
		public void The_main_window_skin_named_in_the_settings_ini_is_found_in_the_Skins_folder()
		{
			Type options = App.GetType("ElmeVex.Improvers.MainFormSkinOptions", true);
			Func<string, object> call = name => options.GetMethod(name).Invoke(null, null);
			string skins = Path.Combine(CMyOptions.GetMyRootPath(), "Skins");
			string file = Path.Combine(skins, "S12aBlue.xskinz");
			string skinz = Path.Combine(skins, "S12bGreen.skinz");
			string old = CMyOptions.ProgDVB_Ini.ReadString("MainTVWindow", "Skin", "");
			Directory.CreateDirectory(skins);
			File.WriteAllText(file, "");
			File.WriteAllText(skinz, "");
			try
			{
				// A bare name takes the packed skin's extension.
				CMyOptions.ProgDVB_Ini.WriteString("MainTVWindow", "Skin", "S12aBlue");
				call("Init");
				Assert.Equal("XSkin", options.GetProperty("SkinType").GetValue(null).ToString());
				Assert.Equal(Path.GetFullPath(file), Path.GetFullPath((string)call("GetFileNameOfSkin")));
				Assert.Equal("XSkinFileImprover", App.GetType("ElmeVex.Improvers.ImproverBase", true).GetField("_m").GetValue(null).GetType().Name);

				// A .skinz file that the skin list offers is loaded from that file.
				Assert.Contains(skinz, (string[])call("GetSkinsFiles"));
				CMyOptions.ProgDVB_Ini.WriteString("MainTVWindow", "Skin", "S12bGreen.skinz");
				call("Init");
				Assert.Equal(Path.GetFullPath(skinz), Path.GetFullPath((string)call("GetFileNameOfSkin")));

				// "No skin" in any case is the plain window.
				CMyOptions.ProgDVB_Ini.WriteString("MainTVWindow", "Skin", "no SKIN");
				call("Init");
				Assert.Equal("None", options.GetProperty("SkinType").GetValue(null).ToString());
				Assert.Equal("", call("GetFileNameOfSkin"));
			}
			finally
			{
				CMyOptions.ProgDVB_Ini.WriteString("MainTVWindow", "Skin", old);
				call("Init");
				File.Delete(file);
				File.Delete(skinz);
			}
		}

		// The skin box shows an empty choice for a skin file that its list lacks; its "..." button still opens the skin browser,
		// and OK on a skin file that the browser lists but the box cannot read keeps the box's choice.
		[Fact]
		public void The_skin_boxs_button_opens_the_browser_when_the_current_skin_is_not_listed()
		{
			UIApi._m = (IUIApi)new NoParentUi().GetTransparentProxy();
			string bad = Path.Combine(CMyOptions.GetMyRootPath(), "Skins", "Bad.xskin");
			Directory.CreateDirectory(Path.GetDirectoryName(bad));
			File.WriteAllText(bad, "");
			string old = UIC.Options.SkinFileName;
			bool shown = false;
			var t = new Timer { Interval = 100 };
			t.Tick += delegate
			{
				Form f = Application.OpenForms.OfType<SkinBrowserForm>().FirstOrDefault();
				if (f == null) return;
				t.Stop();
				shown = true;
				ListBox list = f.Controls.OfType<ListBox>().Single();
				list.SelectedIndex = list.Items.IndexOf("Bad.xskin");
				((Button)f.AcceptButton).PerformClick();
			};
			try
			{
				UIC.Options.SkinFileName = "Gone.xskin";
				var box = new CD.Options.UICElementsForProgDVB.ProgDVBSkinComboBox(OpenPanel(ELeftSideMode.Options_ParentControl, new DlgPanelInitParams()));
				Assert.Equal("", box.GetValueFromUI());
				t.Start();
				box.OnOptionsButtonClick();
				Assert.True(shown);
				Assert.Equal("", box.GetValueFromUI());
			}
			finally
			{
				t.Dispose();
				UIC.Options.SkinFileName = old;
				File.Delete(bad);
			}
		}

		// Options > Lock orientation: a choice equal to the lock a wide panel (the guide grid) set for the moment is saved.
		[Fact]
		public void A_lock_orientation_chosen_while_a_wide_panel_locks_the_screen_the_same_way_is_saved()
		{
			var old = UIC.Managers.LockOrientation.SettingsMode;
			try
			{
				UIC.Managers.LockOrientation.SetModeAndSAve(CPC.Helpers.ELockOrientation.Portrait);
				UIC.Managers.LockOrientation.SetMode2(CPC.Helpers.ELockOrientation.Landscape);
				UIC.Managers.LockOrientation.SetModeAndSAve(CPC.Helpers.ELockOrientation.Landscape);
				Assert.Equal(CPC.Helpers.ELockOrientation.Landscape, UIC.Managers.LockOrientation.SettingsMode);
				Assert.Equal((int)CPC.Helpers.ELockOrientation.Landscape, UIC.Options.OsIni.ReadInt("Controls", "LockOrientation", -1));
			}
			finally
			{
				UIC.Managers.LockOrientation.SetModeAndSAve(old);
			}
		}
	}
}
