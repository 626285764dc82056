using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ChList;
using ElmeVex.Actions;
using NoPCLImp;
using Providers;
using UIC.Actions;
using UIC.Actions.MenuHotKeysActions;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.MenuModels;
using UIC.MenuModels.TopMenus;
using UIC.UIElementModels;
using Xunit;

namespace ElmeVex.Tests
{
	/// <summary>
	/// Editing and finding in the channel list of the main window, as its Edit menu and keys do it,
	/// on a list opened from an M3U file in a temp data folder.
	/// </summary>
	public class ChannelEditingTests : IDisposable
	{
		static readonly FieldInfo DataPath = typeof(Tools.MyFolders).GetField("_DataPath", BindingFlags.NonPublic | BindingFlags.Static);
		readonly object m_OldDataPath = DataPath.GetValue(null);
		readonly ProvidersManager m_OldSources = ProvidersManager._m;
		readonly TvSourcesManager m_OldTvSources = TvSourcesManager._m;
		readonly ChannelList m_OldList = ChannelList._m;
		readonly ActionsManager m_OldActions = ActionsManager._m;
		readonly string m_Dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		readonly ChannelTree m_Tree;
		readonly Selection m_View = new Selection();

		const string M3U = "#EXTM3U\n#EXTINF:-1,World News\nhttp://example.invalid/one.m3u8\n#EXTINF:-1,Sport Live\nhttp://example.invalid/two.m3u8\n" +
			"#EXTINF:-1,news 24\nhttp://example.invalid/three.m3u8\n";

		// The program's start with the desktop action list, then File > Open of a playlist.
		public ChannelEditingTests()
		{
			NoPLCImpementation.Init(null);
			new UIC.LifeCycle.AppLoading().PrePrePreInit_InitFileSystem();
			Directory.CreateDirectory(Path.Combine(m_Dir, "Channels"));
			DataPath.SetValue(null, new PclFolderImp(m_Dir));
			if (AppWindowsManager._m == null) AppWindowsManager._m = new AppWindowsManager();
			if (AppWindowsManager.MainWindow == null) AppWindowsManager.MainWindow = new AppWindow(MultiAppWindow.EWCID.Main);
			UIC.Options.LoadSettingsIfFirstTime(false);
			ActionsManager._m = new DesktopActionsManager();
			ActionsManager._m.Init();
			ProvidersManager._m = new ProvidersManager(new PclFolderImp(m_Dir), null);
			ProvidersManager._m.Load();
			TvSourcesManager._m = new TvSourcesManager();
			new ChannelList(ChannelList.GetDefaultChannelsPath()).Load(null, false, null);
			string file = Path.Combine(m_Dir, "mylist.m3u");
			File.WriteAllText(file, M3U);
			Assert.True(ProvidersManager._m.SetIptvUrlOrNewIptvProvider(null, file));
			m_Tree = ChannelList._m.GetTreesList().Single(t => t.GetTreeCaption() == "mylist");
			ChannelList._m.SelectList(m_Tree, false);
			ChannelList._m.m_UiChannelTree = m_View;
		}

		public void Dispose()
		{
			foreach (Form f in Application.OpenForms.Cast<Form>().ToArray()) f.Close();
			DataPath.SetValue(null, m_OldDataPath);
			ProvidersManager._m = m_OldSources;
			TvSourcesManager._m = m_OldTvSources;
			ChannelList._m = m_OldList;
			ActionsManager._m = m_OldActions;
			Directory.Delete(m_Dir, true);
		}

		Node Channel(string name)
		{
			return m_Tree.Enums_GetAllChannelsNodes().Single(n => n.Text == name);
		}

		// Edit > Delete removes the channel as the UIC delete item does; Ctrl+Z brings it back.
		[Fact]
		public void After_a_delete_the_Edit_menu_offers_Undo_and_Undelete_and_Undo_restores_the_channel()
		{
			Node ch = Channel("Sport Live");
			m_Tree.DeleteSelectedOrList(new List<Node> { ch }, ChannelTree.EDeleteChannelsMode.NoSync);
			m_Tree.Save(null);
			Assert.DoesNotContain(m_Tree.Enums_GetAllChannelsNodes(), n => n.Text == "Sport Live");
			Assert.Contains(m_Tree.GetDeletedChannels(), c => c.m_Caption == "Sport Live");

			Node node = Channel("news 24");
			ChList.Tree.EGroupType[] groups;
			EListCaps caps = m_Tree.Info_GetCaps(node, false, out groups);
			UicMenuItemList menu = new UicEditTopMenu().Create(AppWindowsManager.MainWindow, caps, groups, m_Tree, false, node);
			UicMenuItem undo = menu.Single(i => i.Hotkey == Shortcuts.Undo);
			Assert.True(undo.bEnabled);
			Assert.Contains(menu, i => i.Hotkey == Shortcuts.Rename);
			Assert.Contains(menu, i => i.Hotkey == Shortcuts.FindNext);

			m_Tree.m_History.Undo();
			Assert.Contains(m_Tree.Enums_GetAllChannelsNodes(), n => n.Text == "Sport Live");
		}

		// The quick favourites item (Edit menu, channel menu) carries the current favourites list's
		// name: it is ticked, and a click toggles, by that list, not by any list the channel is in.
		[Fact]
		public void The_quick_favourites_item_is_ticked_and_toggled_by_the_current_favourites_list()
		{
			Node node = Channel("Sport Live");
			node.Channel.SetFavorites(0, true);
			int old = ChListOptions._m.m_CurrentFavoriteBitIndex;
			ChListOptions._m.m_CurrentFavoriteBitIndex = 1;
			try
			{
				m_View.SelectNode(node);
				ChList.Tree.EGroupType[] groups;
				UicMenuItem quick = new UicEditTopMenu().Create(AppWindowsManager.MainWindow, m_Tree.Info_GetCaps(node, false, out groups), groups, m_Tree, false, node)
					.Single(i => i.Text == ChList.Helpers.PredefindedTreeCaptions._m.GetFavoritesCaption(1));
				Assert.False(quick.Checked);
				quick.RaiseAction(0);
				Assert.True(FavoritesTree.IsFavorite(node.Channel, 1));
			}
			finally
			{
				ChListOptions._m.m_CurrentFavoriteBitIndex = old;
			}
		}

		// Properties, OK: a guide link whose guide is not loaded in this run is kept.
		[Fact]
		public void Properties_OK_keeps_a_guide_link_whose_guide_is_not_loaded()
		{
			Node node = Channel("Sport Live");
			node.Channel.m_EpgAlias = BaseTypes.EpgAlias.UnpackFromString("Unloaded Movies");
			Assembly app = typeof(MainForm).Assembly;
			if (UIElementModelsViewCreator.Factory == null)
				UIElementModelsViewCreator.Factory = (IUIElementsFactory)Activator.CreateInstance(app.GetType("ElmeVex.CD.UICWrapper.UIElements.WinFormsUIElementsFactory", true), true);
			if (UIC.PlatformDepended.API.Clipboard == null)
				UIC.PlatformDepended.API.Clipboard = (UIC.PlatformDepended.IClipboard)Activator.CreateInstance(app.GetType("ElmeVex.CD.UICWrapper.WinFormsClipboard", true), true);
			IGroup root = (IGroup)Activator.CreateInstance(app.GetType("ElmeVex.CD.UICWrapper.UIElements.WFRootGroup", true),
				BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { new Panel() }, null);
			var imps = new DlgPanelInitParams { Node = node };
			BaseDlgPanel page = DlgPanelsFactory.Create(new DlgPanelsFactory.CreateParams(UIC.LeftSide.ELeftSideMode.ChannelProperties, imps, null,
				new UIElementModelsViewCreator(root, null, null), AppWindowsManager.MainWindow, false, 0), imps);
			Assert.Equal(BaseDlgPanel.EResult.Normal, page.DoSelfOK(false));
			Assert.Equal("Unloaded Movies", node.Channel.m_EpgAlias?.PackToString());
		}

		// Properties beside the list (not modal): selecting other channels keeps the same window open.
		[Fact]
		public void The_properties_window_stays_open_while_other_channels_are_selected()
		{
			Assembly app = typeof(MainForm).Assembly;
			if (UIElementModelsViewCreator.Factory == null)
				UIElementModelsViewCreator.Factory = (IUIElementsFactory)Activator.CreateInstance(app.GetType("ElmeVex.CD.UICWrapper.UIElements.WinFormsUIElementsFactory", true), true);
			if (UIC.PlatformDepended.API.Clipboard == null)
				UIC.PlatformDepended.API.Clipboard = (UIC.PlatformDepended.IClipboard)Activator.CreateInstance(app.GetType("ElmeVex.CD.UICWrapper.WinFormsClipboard", true), true);
			var props = NotModalFormManager._m.SingleChannelProperties;
			props.ShowChannelProperties(null, Channel("World News"));
			props.OnChangeSelectedChannel(Channel("Sport Live"));
			Form shown = Application.OpenForms.OfType<CD.UICWrapper.UicDialogWrapperForm>().Single();
			props.OnChangeSelectedChannel(Channel("news 24"));
			Assert.Same(shown, Application.OpenForms.OfType<CD.UICWrapper.UicDialogWrapperForm>().Single());
		}

		// Properties opened on one channel and kept open while the next one is picked in the list
		// (the desktop dialog follows the list), as the program does.
		BaseDlgPanel PropertiesFollowingTheList(Node opened, Node picked, List<Node> selected = null)
		{
			Assembly app = typeof(MainForm).Assembly;
			if (UIElementModelsViewCreator.Factory == null)
				UIElementModelsViewCreator.Factory = (IUIElementsFactory)Activator.CreateInstance(app.GetType("ElmeVex.CD.UICWrapper.UIElements.WinFormsUIElementsFactory", true), true);
			if (UIC.PlatformDepended.API.Clipboard == null)
				UIC.PlatformDepended.API.Clipboard = (UIC.PlatformDepended.IClipboard)Activator.CreateInstance(app.GetType("ElmeVex.CD.UICWrapper.WinFormsClipboard", true), true);
			IGroup root = (IGroup)Activator.CreateInstance(app.GetType("ElmeVex.CD.UICWrapper.UIElements.WFRootGroup", true),
				BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { new Panel() }, null);
			var imps = new DlgPanelInitParams { ObjectParam = (object)selected ?? opened };
			BaseDlgPanel page = DlgPanelsFactory.Create(new DlgPanelsFactory.CreateParams(UIC.LeftSide.ELeftSideMode.ChannelProperties, imps, null,
				new UIElementModelsViewCreator(root, null, null), AppWindowsManager.MainWindow, false, 0), imps);
			((UIC.DialogPanels.ChListDlgPanels.ChannelProperies.IOnChangeSelectedChannel)page).OnChangeSelectedChannel(picked, false);
			return page;
		}

		// The properties panel follows the list's selection: opened on a network channel, moved to a DVB one, OK applies.
		[Fact]
		public void Properties_moved_from_a_network_channel_to_a_DVB_channel_apply_on_OK()
		{
			Node node = Channel("Sport Live"), dvb = Channel("World News");
			dvb.Channel.m_TunerType = BaseTypes.ETunerTypes.DVB_T;
			Assert.Equal(BaseDlgPanel.EResult.Normal, PropertiesFollowingTheList(node, dvb).DoSelfOK(false));
		}

		// OK in properties that followed the list to another channel keeps that channel's folder.
		[Fact]
		public void Properties_OK_after_picking_another_channel_keeps_its_folder()
		{
			Node opened = Channel("Sport Live");
			Node picked = Channel("news 24");
			opened.Channel.m_FolderName = "Sport";
			picked.Channel.m_FolderName = "News";
			Assert.Equal(BaseDlgPanel.EResult.Normal, PropertiesFollowingTheList(opened, picked).DoSelfOK(false));
			Assert.Equal("News", picked.Channel.m_FolderName);
		}

		// OK in properties that followed the list to another channel keeps that channel's address.
		[Fact]
		public void Properties_OK_after_picking_another_channel_keeps_its_address()
		{
			Node picked = Channel("news 24");
			Assert.Equal(BaseDlgPanel.EResult.Normal, PropertiesFollowingTheList(Channel("Sport Live"), picked).DoSelfOK(false));
			Assert.Equal("http://example.invalid/three.m3u8", picked.Channel.m_Url);
		}

		// Properties: Apply, then OK with nothing more changed, saves what Apply set.
		[Fact]
		public void Properties_OK_after_Apply_saves_the_applied_folder()
		{
			Node node = Channel("Sport Live");
			BaseDlgPanel page = PropertiesFollowingTheList(node, node);
			((TextBoxModel)page.GetType().GetField("_Folder", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page)).SetUIText("Sport");
			Assert.True(page.DoCustomButton());
			Assert.Equal(BaseDlgPanel.EResult.Normal, page.DoSelfOK(false));
			Assert.Contains("folder=Sport", File.ReadAllText(Path.Combine(m_Dir, "Channels", "channelbase.txt")));
		}

		// Properties of two analog radio channels with one codepage: the codepage stays editable.
		[Fact]
		public void Properties_of_analog_radio_channels_with_one_codepage_keep_the_codepage_editable()
		{
			var nodes = new List<Node> { Channel("World News"), Channel("Sport Live") };
			foreach (Node n in nodes)
			{
				n.Channel.m_TunerType = BaseTypes.ETunerTypes.AnalogTV;
				n.Channel.m_LngStreams = new[] { new BaseTypes.ChannelLngStream { m_StreamType = BaseTypes.EStreamTypes.Audio } };
				n.Channel.Network = new BaseTypes.Channel.NetworkChannelBlock();
			}
			BaseDlgPanel page = PropertiesFollowingTheList(nodes[0], nodes[0], nodes);
			object flags = page.GetType().GetField("_ChannelPropertiesFlagsHelpers", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page);
			Assert.True((bool)flags.GetType().GetField("_RadioCodepageEnabled", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(flags));
		}

		// Ctrl+F opens the find window; typed text selects the first match, F3 the next ones, then from the top.
		[Fact]
		public void Find_selects_the_first_channel_with_the_text_and_Find_next_the_following_ones_then_from_the_top()
		{
			Assert.True(ActionsManager._m.FindMenuHotkeyAction(Shortcuts.Find).Execute());
			Form find = Application.OpenForms.Cast<Form>().Single(f => f.GetType().Name == "FindChannelForm");
			find.Controls.OfType<TextBox>().Single().Text = "NEWS";
			Node first = m_View.GetSelectedNode();
			Assert.Contains("news", first.Text, StringComparison.OrdinalIgnoreCase);

			BaseMenuHotKeyAction next = ActionsManager._m.FindMenuHotkeyAction(Shortcuts.FindNext);
			Assert.True(next.Execute());
			Node second = m_View.GetSelectedNode();
			Assert.NotSame(first, second);
			Assert.Contains("news", second.Text, StringComparison.OrdinalIgnoreCase);
			Assert.True(next.Execute());
			Assert.Same(first, m_View.GetSelectedNode());

			find.Controls.OfType<TextBox>().Single().Text = "weather";
			Assert.False(next.Execute());
		}

		// The list state behind channel +/- and the list panels, on a channel at the top of a list:
		// its folder is the list's root, so the list's channels are its neighbours.
		[Fact]
		public void A_channel_at_the_top_of_a_list_is_selected_in_the_list_state_among_the_list_channels()
		{
			Node ch = Channel("Sport Live");
			var state = AppWindowsManager.MainWindow.ChannelListState;
			Assert.True(state.Set2(ch, true));
			Assert.Same(ch, state.CurrentNode);
			Node current;
			Assert.Equal(m_Tree.Nodes, state.GetCurrentItems(out current));
			Assert.Same(m_Tree, ch.ParentChannelTree);
			Assert.True(ch.IsTopLevel);
		}

		// Settings > TV Sources lists the network sources; a click on one not in use yet makes its
		// source and opens that source's properties panel (for IPTV: the playlist URL page).
		[Fact]
		public void TV_sources_list_the_network_sources_and_adding_an_IPTV_source_opens_its_properties_page()
		{
			var shown = UIC.DialogPanels.TVSourcesDlgPanel.TvSourcesDevicesSorter.UI_GetSortedListOfDevices(true)
				.Where(UIC.DialogPanels.TVSourcesDlgPanel.TvSourcesSettingsDlgPanel.IsGoodDeviceForList).ToList();
			Providers.Devices.DeviceInfoWrapper iptv = shown.Single(d => d.IsNetProvider && d.m_Meta == Providers.Devices.NetProviders.g_FendeVel);

			PEMain old = PEMain.st;
			Dialogs dialogs = new Dialogs();
			PEMain.st = new PEMain(null, dialogs, null);
			try
			{
				ProvidersManager.ShowDialogForAddNewProvider(null, iptv, "", null);
			}
			finally
			{
				PEMain.st = old;
			}
			Assert.Equal(UIC.LeftSide.ELeftSideMode.IPTV_Properties, dialogs.Shown);
		}

		// Settings > CAM interface (Alt+C) opens the CAM window; the stand-in device has no CI.
		[Fact]
		public void Alt_C_opens_the_CAM_window_and_the_sources_offer_no_CI()
		{
			Assert.True(ActionsManager._m.FindMenuHotkeyAction(Shortcuts.SettingsCAM).Execute());
			Assert.Contains(Application.OpenForms.Cast<Form>(), f => f.GetType().Name == "CIForm");
			Assert.False(ProvidersManager._m.GetAllAvailableFunctions().HasFlag(AvailableFunctions.EFlags.ProvidersEngine_CI));
		}

		/// <summary>The program's dialogs, keeping the panel a source's properties open in.</summary>
		class Dialogs : CPC.PEWrapper.MyUICDialogsInterface
		{
			public UIC.LeftSide.ELeftSideMode Shown;
			protected override bool ShowDialog(UIC.LeftSide.ELeftSideMode mode, UIC.DialogPanels.DlgPanelInitParams p, ProvidersEngine.DialogResultAction result)
			{
				Shown = mode;
				return true;
			}
		}

		/// <summary>The view's selection, as the list control gives it to the edit commands.</summary>
		class Selection : IUIChannelTree
		{
			Node m_Selected;
			public List<Node> GetSelectedNodes(Node currentNode = null) { return m_Selected == null ? new List<Node>() : new List<Node> { m_Selected }; }
			public Node GetSelectedNode() { return m_Selected; }
			public void BeginUpdate() { }
			public void EndUpdate() { }
			public void TotalRecreate() { }
			public void RefreshDataInNodes(Node node) { }
			public void SelectNode(Node node) { m_Selected = node; }
			public void UpdateStyle() { }
			public void OnChangeCaption(string caption, ChannelTree tree) { }
			public ChannelTree GetSourceTree() { return null; }
		}
	}
}
