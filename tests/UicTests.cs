using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text;
using System.Windows.Forms;
using BaseTypes;
using ChList;
using CPC.Engines;
using IniFiles;
using NoPCLImp;
using UIC.Actions;
using UIC.AppWindows;
using UIC.ChannelList.CpcOwner;
using UIC.DialogPanels;
using UIC.LeftSide;
using UIC.UIElementModels;
using Xunit;

namespace ElmeVex.Tests
{
	/// <summary>
	/// The UIC layer: actions found by key and remote code and their saved bindings, an options page
	/// on the settings ini, the channel list search by number.
	/// </summary>
	public class UicTests : IDisposable
	{
		static readonly FieldInfo DataPath = typeof(Tools.MyFolders).GetField("_DataPath", BindingFlags.NonPublic | BindingFlags.Static);
		static readonly string DataDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		readonly object m_OldDataPath = DataPath.GetValue(null);
		// The settings ini files are opened once, in the data folder of the moment: the test's are its own.
		static readonly FieldInfo[] IniFields = { typeof(UIC.Options).GetField("_CommonIni", BindingFlags.NonPublic | BindingFlags.Static), typeof(UIC.Options).GetField("_OsIni", BindingFlags.NonPublic | BindingFlags.Static) };
		readonly object[] m_OldIni = Array.ConvertAll(IniFields, f => f.GetValue(null));

		static UicTests()
		{
			Directory.CreateDirectory(DataDir);
			NoPLCImpementation.Init(null);
			new UIC.LifeCycle.AppLoading().PrePrePreInit_InitFileSystem();
			if (AppWindowsManager._m == null) AppWindowsManager._m = new AppWindowsManager();
			if (AppWindowsManager.MainWindow == null) AppWindowsManager.MainWindow = new AppWindow(MultiAppWindow.EWCID.Main);
		}

		// The program's data folder (ini, key bindings, lists) is a temp folder; settings are read
		// first, as the UIC start does.
		public UicTests()
		{
			DataPath.SetValue(null, new PclFolderImp(DataDir));
			foreach (FieldInfo f in IniFields) f.SetValue(null, null);
			UIC.Options.LoadSettingsIfFirstTime(false);
		}

		public void Dispose()
		{
			DataPath.SetValue(null, m_OldDataPath);
			for (int i = 0; i < IniFields.Length; i++) IniFields[i].SetValue(null, m_OldIni[i]);
		}

		[Fact]
		public void Key_and_remote_code_run_the_bound_action_and_a_learned_binding_is_saved_and_loaded()
		{
			ActionsManager am = ActionsManager._m;
			am.Init();
			BaseAction down = am.FindByAlias(ECommandStrings.VolumeDown);
			Assert.Same(down, am.FindActionByKeycode(MyKeycode.Minus));
			Assert.Same(down, am.FindActionByKeycode(MyKeycode.VolumeDown));

			// A key-up of a bound key is taken without running the action; the key-down runs it.
			Audio._m.ProgDVBSetVolume(50, false);
			Assert.True(am.TryExecuteByKeycode(MyKeycode.Minus, false, true));
			Assert.Equal(50, Audio._m.VolumeRaw);
			Assert.True(am.TryExecuteByKeycode(MyKeycode.Minus, true, true));
			Assert.Equal(45, Audio._m.VolumeRaw);
			Assert.False(am.TryExecuteByKeycode(MyKeycode.F24, true, true));
			// A remote-control code from the engine runs the action with that RC key, in any case.
			StaticEngineEvents.OnRemoteControl("vol+");
			Assert.Equal(50, Audio._m.VolumeRaw);

			// The key page learns F7 and the red button for it; OK binds them, Save writes them.
			BindKeyItemModel row = new BindKeyItemModel(null, null, down, null);
			row.OnClear();
			row.OnLearnKey(MyKeycode.F7);
			row.OnLearnRcKey(RcKeys.F1_Red);
			row.OnOK();
			am.Save();
			Assert.Same(down, am.FindActionByKeycode(MyKeycode.F7));
			Assert.Null(am.FindActionByKeycode(MyKeycode.Minus));
			Assert.True(File.Exists(Path.Combine(DataDir, "ActionsKeys.bin")));

			// The next start loads the learned keys.
			ActionsManager next = new ActionsManager();
			next.Init();
			BaseAction loaded = next.FindByAlias(ECommandStrings.VolumeDown);
			Assert.Equal(MyKeycode.F7, loaded.BindUserKey);
			Assert.Equal(MyKeycode.Unknown, loaded.BindKey_OS);
			Assert.Equal(RcKeys.F1_Red, loaded.RcKey);
			StaticEngineEvents.OnRemoteControl(RcKeys.F1_Red);
			Assert.Equal(45, Audio._m.VolumeRaw);
		}

		[Fact]
		public void A_key_pressed_after_the_learn_key_window_was_closed_is_not_taken_for_the_binding()
		{
			ActionsManager._m.Init();
			BindKeyItemModel row = new BindKeyItemModel(null, null, ActionsManager._m.FindByAlias(ECommandStrings.VolumeDown), null);
			row.OnClear();
			if (UIElementModelsViewCreator.Factory == null)
				UIElementModelsViewCreator.Factory = (IUIElementsFactory)Activator.CreateInstance(typeof(MainForm).Assembly.GetType("ElmeVex.CD.UICWrapper.UIElements.WinFormsUIElementsFactory", true), true);
			// The key window is opened from the key page and closed with no key pressed.
			var f = new ElmeVex.CD.UICWrapper.UicDialogWrapperForm(ELeftSideMode.LearnKey, new DlgPanelInitParams { ObjectParam = row });
			f.Show();
			f.Close();
			// The key goes on to its normal handling instead of being bound.
			Assert.False(ActionsManager.DoGlobalKeyHookEvent(MyKeycode.F7, true));
		}

		/// <summary>Opens an options page as the left side does, on the program's WinForms views.</summary>
		static BaseDlgPanel OpenPage(ELeftSideMode mode)
		{
			Assembly app = typeof(MainForm).Assembly;
			if (UIElementModelsViewCreator.Factory == null)
				UIElementModelsViewCreator.Factory = (IUIElementsFactory)Activator.CreateInstance(app.GetType("ElmeVex.CD.UICWrapper.UIElements.WinFormsUIElementsFactory", true), true);
			IGroup root = (IGroup)Activator.CreateInstance(app.GetType("ElmeVex.CD.UICWrapper.UIElements.WFRootGroup", true),
				BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { new Panel() }, null);
			var creator = new UIElementModelsViewCreator(root, null, null);
			return DlgPanelsFactory.Create(new DlgPanelsFactory.CreateParams(mode, new DlgPanelInitParams(), null, creator, AppWindowsManager.MainWindow, false, 0), null);
		}

		static UIC.UIElementModels.CheckBox.BaseModel CheckBox(BaseDlgPanel page, string name)
		{
			return page.List.OfType<UIC.UIElementModels.CheckBox.BaseModel>().Single(m => m.GetType().Name == name);
		}

		[Fact]
		public void The_controls_page_shows_a_setting_from_the_ini_and_writes_the_change_back()
		{
			string ini = Path.Combine(DataDir, "ProgTV.ini");
			// Advanced mode shows the whole page; cyclic moving is on.
			File.WriteAllText(ini, "[UI]\r\nAdvanced=1\r\n[Controls]\r\nCyclicMoving=1\r\n");
			UIC.Options.BeforeReload();
			UIC.Options.LoadSettingsIfFirstTime(true);

			BaseDlgPanel page = OpenPage(ELeftSideMode.Options_Controls);
			var box = CheckBox(page, "CyclicMoving");
			Assert.True(box.GetValueFromUI());

			box.SetValue(false);
			Assert.NotEqual(EApplyDialogResult.NoChanged, page.ApplyOptions());
			Assert.False(UIC.Options.bCyclicMoving);
			Assert.False(new CIniFile(ini).ReadBool(UIC.Options.ControlKey, "CyclicMoving", true));

			// Read again from the file, a new page shows the new value.
			UIC.Options.BeforeReload();
			UIC.Options.LoadSettingsIfFirstTime(true);
			Assert.False(CheckBox(OpenPage(ELeftSideMode.Options_Controls), "CyclicMoving").GetValueFromUI());
		}

		static Node Ch(int number, string name)
		{
			return new Node(new Channel { m_ChannelNumber = number, m_Caption = name });
		}

		[Fact]
		public void Typed_digits_list_the_channels_whose_number_starts_with_them()
		{
			var lists = new UiChannelList(new PclFolderImp(Path.Combine(DataDir, "Channels")));
			var tree = new ChannelTree();
			var folder = new NodesCollection();
			foreach (Node n in new[] { Ch(120, "Music"), Ch(5, "Sport"), Ch(12, "News"), Ch(21, "Kids") })
				folder.Add(n);
			tree.Nodes.Add(new Node("Digital", folder));
			lists.AddNewTree(tree, "numbers.txt", false);
			Assert.True(lists.SelectList("numbers.txt"));
			var state = AppWindowsManager.MainWindow.ChannelListState;

			// Digits typed on the remote search by channel number: in number order, first is current.
			bool set;
			state.OnSearchOrNull("12", true, out set);
			Node current;
			var found = state.GetCurrentItems(out current);
			Assert.True(state.IsSearching);
			Assert.Equal(new[] { 12, 120 }, found.Select(n => n.Channel.m_ChannelNumber));
			Assert.Equal("News", current.Text);
			state.OnSearchOrNull("7", true, out set);
			Assert.Empty(state.GetCurrentItems(out current));

			// Clearing the digits gives back the whole list.
			state.OnSearchOrNull("", true, out set);
			Assert.False(state.IsSearching);
			Assert.Equal(4, lists.GetCurrentTree().Enums_GetAllChannelsNodes().Count);
		}

		[Fact]
		public void Picking_another_list_while_searching_and_then_clearing_the_digits_shows_the_picked_list()
		{
			var lists = new UiChannelList(new PclFolderImp(Path.Combine(DataDir, "Channels")));
			var first = new ChannelTree();
			var news = new NodesCollection();
			news.Add(Ch(12, "News"));
			first.Nodes.Add(new Node("Digital", news));
			lists.AddNewTree(first, "first.txt", false);
			var second = new ChannelTree();
			var kids = new NodesCollection();
			kids.Add(Ch(7, "Kids"));
			second.Nodes.Add(new Node("Cable", kids));
			lists.AddNewTree(second, "second.txt", false);
			Assert.True(lists.SelectList("first.txt"));
			var state = AppWindowsManager.MainWindow.ChannelListState;

			// Digits typed on a channel of the first list (searching that list only), then the second
			// list picked, then the digits cleared.
			state.Set2(first.RootNode.Nodes[0].Nodes[0], false, false);
			bool all = UIC.Options.bSearchInAllLists;
			UIC.Options.bSearchInAllLists = false;
			try
			{
				bool set;
				state.OnSearchOrNull("12", true, out set);
				// the channel numbered just so is the exact match that Enter opens
				Assert.Equal("News", state.SearchStrictNode?.Text);
				Assert.True(lists.SelectList("second.txt"));
				state.OnSearchOrNull("", true, out set);
				Assert.Same(second, lists.GetCurrentTree());
			}
			finally
			{
				UIC.Options.bSearchInAllLists = all;
			}
		}

		[Fact]
		public void A_quick_second_press_of_a_volume_key_undoes_the_first_step()
		{
			ActionsManager am = ActionsManager._m;
			am.Init();
			// the key bound to Volume down (another test of this class binds it anew)
			MyKeycode key = am.FindByAlias(ECommandStrings.VolumeDown).BindUserKey;
			// the program's sounds (the time-shift step of the double press beeps: nothing plays here)
			var sounds = UIC.PlatformDepended.API.UiSounds;
			if (sounds == null) UIC.PlatformDepended.API.UiSounds = (UIC.PlatformDepended.IUiSounds)Activator.CreateInstance(typeof(MainForm).Assembly.GetType("ElmeVex.GuiUiSounds", true), true);
			UIC.Options.bDoubleClickVolumeButtonsToSwitch = true;
			try
			{
				Audio._m.ProgDVBSetVolume(50, false);
				Assert.True(am.TryExecuteByKeycode(key, true, true));
				Assert.Equal(45, Audio._m.VolumeRaw);
				// The second press within 400 ms is the double press: the level goes back.
				Assert.True(am.TryExecuteByKeycode(key, true, true));
				Assert.Equal(50, Audio._m.VolumeRaw);
			}
			finally
			{
				UIC.Options.bDoubleClickVolumeButtonsToSwitch = false;
				UIC.PlatformDepended.API.UiSounds = sounds;
			}
		}

		[Fact]
		public void OK_on_a_first_time_tip_runs_the_callers_follow_up()
		{
			AppWindow w = AppWindowsManager.MainWindow;
			DlgPanelInitParams shown = null;
			AppWindow.SwitchModeHookHandler hook = (ref ELeftSideMode l, ref UIC.RightSide.ERightSideMode r, DlgPanelInitParams p) => { if (l == ELeftSideMode.MessageBox) shown = p; return true; };
			w.SwitchModeHook += hook;
			try
			{
				bool ran = false;
				CPC.UI.TooltipsManager._m.OnEvent(w, CPC.UI.TooltipsManager.EID.AskNumberUsing, delegate { ran = true; });
				Assert.NotNull(shown);
				// The message box runs its OK event when OK is pressed.
				Assert.NotNull(shown.PopupOKEvent);
				shown.PopupOKEvent();
				Assert.True(ran);
			}
			finally
			{
				w.SwitchModeHook -= hook;
			}
		}

		[Fact]
		public void Resizing_the_menu_beside_no_panel_keeps_the_stored_width_of_the_other_menus()
		{
			AppWindow w = AppWindowsManager.MainWindow;
			var widths = new UIC.Managers.MenuWidthCollection();
			widths.Load(UIC.Options.OsIni);
			bool portrait = w.DisplayState.IsPortrait;
			w.DisplayState.IsPortrait = true;
			try
			{
				float radio = widths.GetValue(w, UIC.DisplayState.EMenuWithMode.Radio);
				// the menu resized in landscape beside no panel
				w.DisplayState.IsPortrait = false;
				widths.SetValue(w, UIC.DisplayState.EMenuWithMode.NoExtPanel, 0.2f);
				w.DisplayState.IsPortrait = true;
				Assert.Equal(radio, widths.GetValue(w, UIC.DisplayState.EMenuWithMode.Radio));
				Assert.Equal(1.0f, widths.GetValue(w, UIC.DisplayState.EMenuWithMode.NoExtPanel));
			}
			finally
			{
				w.DisplayState.IsPortrait = portrait;
			}
		}

		/// <summary>The core's host giving only language files: English and Russian, by name with or without .txt.</summary>
		class LanguageFilesOwner : RealProxy
		{
			public LanguageFilesOwner() : base(typeof(CPC.CpcApi.ICpcOwnerApi)) { }
			public override IMessage Invoke(IMessage msg)
			{
				var call = (IMethodCallMessage)msg;
				object r = null;
				if (call.MethodName == "CreateStreamWithLocalizationText")
				{
					string name = ((string)call.Args[0]).Replace(".txt", "");
					string text = name == "English" ? "Both=Both\r\nOnly English=Only English\r\n" : name == "Russian" ? "Both=Оба\r\n" : null;
					r = text == null ? null : new MemoryStream(Encoding.UTF8.GetBytes(text));
				}
				return new ReturnMessage(r, null, 0, call.LogicalCallContext, call);
			}
		}

		[Fact]
		public void A_language_chosen_after_English_falls_back_to_English_for_the_keys_it_lacks()
		{
			FieldInfo map = typeof(CPC.Loc).GetField("m_Map", BindingFlags.NonPublic | BindingFlags.Static), defMap = typeof(CPC.Loc).GetField("m_DefaultMap", BindingFlags.NonPublic | BindingFlags.Static);
			var oldMap = new System.Collections.Generic.SortedDictionary<string, string>((System.Collections.Generic.SortedDictionary<string, string>)map.GetValue(null));
			object oldDefMap = defMap.GetValue(null);
			var oldOwner = CPC.CpcApi.Owner;
			var oldGetString = PritaRio.EngineFunctions.GetString;
			string oldLoc = CPC.Engines.Settings.CpcEnginesOptions._Localization, oldSelected = CPC.Loc.CurrentSelectedLocalization, oldRegion = CPC.Loc.g_InitDefaultRegionWithoutSettings;
			CPC.CpcApi.Owner = (CPC.CpcApi.ICpcOwnerApi)new LanguageFilesOwner().GetTransparentProxy();
			try
			{
				// English, then Russian, as the options' language box sets them, and as the start loads the saved one
				CPC.Engines.Settings.CpcEnginesOptions._Localization = "English";
				CPC.Loc.InitWithoutUIC("", CPC.Loc.DEFAULT_LANG);
				CPC.Engines.Settings.CpcEnginesOptions._Localization = "Russian";
				CPC.Loc.InitWithoutUIC("", CPC.Loc.DEFAULT_LANG);
				Assert.Equal("Оба", CPC.Loc.GetString("Both"));
				Assert.Equal("Only English", CPC.Loc.GetString("Only English"));

				CPC.Engines.Settings.CpcEnginesOptions._Localization = "English";
				CPC.Loc.InitWithoutUIC("", CPC.Loc.DEFAULT_LANG);
				CPC.Engines.Settings.CpcEnginesOptions._Localization = "Russian";
				CPC.Loc.Init("");
				Assert.Equal("Оба", CPC.Loc.GetString("Both"));
				Assert.Equal("Only English", CPC.Loc.GetString("Only English"));
				// the saved choice, kept without .txt, still names its language
				Assert.Equal("ru", CPC.Loc.Lng2ID);
			}
			finally
			{
				CPC.CpcApi.Owner = oldOwner;
				PritaRio.EngineFunctions.GetString = oldGetString;
				CPC.Engines.Settings.CpcEnginesOptions._Localization = oldLoc;
				CPC.Loc.CurrentSelectedLocalization = oldSelected;
				CPC.Loc.g_InitDefaultRegionWithoutSettings = oldRegion;
				CPC.Loc.g_IsRTL = false;
				var m = (System.Collections.Generic.SortedDictionary<string, string>)map.GetValue(null);
				m.Clear();
				foreach (var kv in oldMap) m[kv.Key] = kv.Value;
				defMap.SetValue(null, oldDefMap);
			}
		}

		[Fact]
		public void The_default_language_id_of_each_interface_language_is_that_languages_code()
		{
			string oldSelected = CPC.Loc.CurrentSelectedLocalization, selected;
			try
			{
				foreach (var kv in CPC.Loc.GetItems_All(out selected, ""))
				{
					CPC.Loc.CurrentSelectedLocalization = kv.Value;
					Assert.Equal(kv.Key, CPC.Loc.DefaultLanguageID.GetName());
				}
			}
			finally
			{
				CPC.Loc.CurrentSelectedLocalization = oldSelected;
			}
		}
	}
}
