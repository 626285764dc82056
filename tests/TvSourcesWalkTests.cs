using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BaseEngine.DeviceInfo;
using BaseTypes;
using CPC.Engines.ProgEngine;
using NoPCLImp;
using Providers;
using Providers.Devices;
using Tools;
using UIC.DialogPanels.TVSourcesDlgPanel;
using Xunit;
using WF = System.Windows.Forms;

namespace ElmeVexTests
{
	/// <summary>
	/// Settings > TV Sources with network sources: a source added there, turned off there, its url
	/// changed there; the dialog state and comparer as the TV Sources page runs them on OK.
	/// </summary>
	public class TvSourcesWalkTests : IDisposable
	{
		static readonly FieldInfo DataPath = typeof(MyFolders).GetField("_DataPath", BindingFlags.NonPublic | BindingFlags.Static);
		readonly object m_OldDataPath = DataPath.GetValue(null);
		readonly TvSourcesManager m_OldTvSources = TvSourcesManager._m;
		readonly ProvidersManager m_OldSources = ProvidersManager._m;
		readonly TvSourcesDialogState m_OldState = TvSourcesDialogState._m;
		readonly ChList.ChannelList m_OldList = ChList.ChannelList._m;
		readonly EnginePlatformApiCPCImp m_Engine = EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi;
		readonly List<DevDllNameID> m_Running;
		readonly string m_Dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

		public TvSourcesWalkTests()
		{
			Directory.CreateDirectory(m_Dir);
			ElmeVex.Tests.CoreStart.Start(m_Dir);
			m_Running = DeviceInfoWrapper.GetDeviceList(DeviceInfoWrapper.EGetParams.GetAll, false).Where(d => d.Enabled).Select(d => d.m_DllNameID).ToList();
			m_Engine.StartDevices(new List<DevDllNameID>());
			DataPath.SetValue(null, new PclFolderImp(m_Dir));
			ProvidersManager._m = new ProvidersManager(new PclFolderImp(m_Dir), null);
			ProvidersManager._m.Load();
			TvSourcesManager._m = new TvSourcesManager();
			TvSourcesDialogState._m = new TvSourcesDialogState();
			new ChList.ChannelList(ChList.ChannelList.GetDefaultChannelsPath()).Load(null, false, null);
		}

		public void Dispose()
		{
			m_Engine.StartDevices(m_Running);
			TvSourcesDialogState._m = m_OldState;
			ChList.ChannelList._m = m_OldList;
			TvSourcesManager._m = m_OldTvSources;
			ProvidersManager._m = m_OldSources;
			DataPath.SetValue(null, m_OldDataPath);
			Directory.Delete(m_Dir, true);
		}

		/// <summary>The TV Sources page's questions: records the update tasks it hands on.</summary>
		class Dialogs : IDiseqTreeComparerDialogs
		{
			public readonly List<ExchangeHub.Task> Tasks = new List<ExchangeHub.Task>();
			public bool IDiseqTreeComparerDialogs_RemoveChannelsConfirmation(string msg) { return true; }
			public void IDiseqTreeComparerDialogs_TvSourcesSomeSourcesAddOrUpdate2(string msg, List<Provider> list) { }
			public void IDiseqTreeComparerDialogs_ShowDownloadingProgressForm(List<ExchangeHub.Task> list) { Tasks.AddRange(list); }
		}

		/// <summary>The channel panel: counts its redraws.</summary>
		class View : ChList.IUIChannelTree
		{
			public int Redrawn;
			public void BeginUpdate() { }
			public void EndUpdate() { }
			public void TotalRecreate() { Redrawn++; }
			public void RefreshDataInNodes(ChList.Node node) { }
			public void SelectNode(ChList.Node node) { }
			public ChList.Node GetSelectedNode() { return null; }
			public List<ChList.Node> GetSelectedNodes(ChList.Node currentNode = null) { return new List<ChList.Node>(); }
			public void UpdateStyle() { }
			public void OnChangeCaption(string caption, ChList.ChannelTree tree) { }
			public ChList.ChannelTree GetSourceTree() { return null; }
		}

		string Playlist(string name, string channel)
		{
			string f = Path.Combine(m_Dir, name + ".m3u");
			File.WriteAllText(f, "#EXTM3U\n#EXTINF:-1," + channel + "\nhttp://127.0.0.1:9/" + name + ".ts\n");
			return new Uri(f).AbsoluteUri;
		}

		// A click on the unchecked IPTV row of the list: a new source of that kind, set up silently.
		static Provider AddIptvSource(string url)
		{
			DeviceInfoWrapper kind = TvSourcesDialogState._m.Devices.Single(d => d.IsNetProvider && d.m_ID.m_ID.All == NetProviders.g_Iptv.m_BaseDeviceID.m_ID.All);
			var ra = new ProvidersManager.MyProviderResultAction(null, null);
			ProvidersManager.ShowDialogForAddNewProvider(null, kind, url, ra, true);
			return ra._Provider;
		}

		// An IPTV source added in TV Sources is a row of the list and its dialog's Disable button has
		// its device; turned off there, it is gone at the next start.
		[Fact]
		public void An_IPTV_source_added_in_TV_Sources_can_be_turned_off_there_and_stays_off_at_the_next_start()
		{
			TvSourcesDialogState state = TvSourcesDialogState._m;
			state.Init();
			Provider added = AddIptvSource(Playlist("a", "Walk A"));
			DeviceID id = added.GetDeviceID();
			Assert.True(added.ScanOrUpdate(null, new List<ExchangeHub.Task>(), true));
			Assert.Contains(ChList.ChannelList._m.GetAll(), c => c.m_ID.m_DevID.All == id.All);
			ProvidersManager._m.Save();

			// TV Sources opened again
			state = TvSourcesDialogState._m = new TvSourcesDialogState();
			state.Init();
			Assert.Contains(state.Devices, d => d.m_ID.m_ID.All == id.All && d.Enabled);

			// what the source's properties dialog hands to its "Disable of a source" button
			DeviceInfoWrapper dev = added.GetProviderType().DeviceInfo;
			Assert.NotNull(dev);
			dev.Enabled = false;
			state.DisableDevice(dev.m_ID.m_ID);
			var view = new View();
			ChList.ChannelList._m.m_UiChannelTree = view;
			state.Apply(new Dialogs(), new List<Provider>());
			// TV Sources OK: its channels are gone, also from the channel panel
			Assert.DoesNotContain(ChList.ChannelList._m.GetAll(), c => c.m_ID.m_DevID.All == id.All);
			Assert.True(view.Redrawn > 0);

			var next = new ProvidersManager(new PclFolderImp(m_Dir), null);
			next.Load();
			Assert.DoesNotContain(next.GetProviderTypes(), t => t.GetDeviceID().All == id.All);
			Assert.DoesNotContain(EnabledNetDevicesList.ReadNetDeviceList(), d => d.m_ID.All == id.All);
		}

		// In TV Sources the stand-in device turned on and a playlist source turned off, then Cancel:
		// the device is off again and the source is back, also among the sources in memory.
		[Fact]
		public void Cancel_in_TV_Sources_brings_back_the_sources_as_they_were()
		{
			TvSourcesDialogState._m.Init();
			DeviceID id = AddIptvSource(Playlist("a", "Walk A")).GetDeviceID();
			ProvidersManager._m.Save();
			TvSourcesDialogState state = TvSourcesDialogState._m = new TvSourcesDialogState();
			state.Init();
			bool refresh;
			state.Devices.Single(d => d.Name == StandInEngine.DeviceName).Enabled = true;
			state.SyncDevicesWithEngine(true, out refresh);
			state.DisableDevice(id);
			state.Restore();
			Assert.DoesNotContain(DeviceInfoWrapper.GetDeviceList(DeviceInfoWrapper.EGetParams.ONLY_ENABLED, false), d => d.Name == StandInEngine.DeviceName);
			Assert.Empty(TvSourcesManager._m.GetProvidersForDeviceOptions());
			Assert.Equal("a", ProvidersManager._m.StrictFindProviderForDeviceID(id).GetCaption());
		}

		// A playlist source turned off in TV Sources, a new source added (its dialog's OK), then Cancel:
		// the source is back with its url (the new one took no id whose settings are kept).
		[Fact]
		public void A_playlist_source_turned_off_keeps_its_url_through_another_dialogs_OK_and_Cancel()
		{
			TvSourcesDialogState._m.Init();
			DeviceID id = AddIptvSource(Playlist("a", "Walk A")).GetDeviceID();
			ProvidersManager._m.Save();
			TvSourcesDialogState state = TvSourcesDialogState._m = new TvSourcesDialogState();
			state.Init();
			state.DisableDevice(id);
			Assert.NotEqual(id.All, AddIptvSource(Playlist("b", "Walk B")).GetDeviceID().All);
			state.Restore();
			Assert.Equal(Playlist("a", "Walk A"), ((CustomListProvider)ProvidersManager._m.StrictFindProviderForDeviceID(id)).GetChannelListM3uUrl());
		}

		// A media server found by the network search is registered as a source of its own: the next
		// start loads it again.
		[Fact]
		public void A_media_server_found_by_the_network_search_is_a_source_at_the_next_start()
		{
			bool created;
			ProviderType t = VOD.VodSources.VodSources.VodDLNA.DlnaProviderCreator.PrepareServerProvider("http://127.0.0.1:1/desc.xml", null, "Server", out created);
			Assert.True(created && VOD.VodSources.VodSources.VodDLNA.DlnaProviderCreator.AddServerProvider(t));
			ProvidersManager._m.Save();
			var next = new ProvidersManager(new PclFolderImp(m_Dir), null);
			next.Load();
			Assert.Contains(next.GetProviderTypes(), x => x.GetDeviceID().All == t.GetDeviceID().All);
		}

		// The url of a playlist source changed in its dialog and closed with OK: TV Sources OK hands
		// the source on for an update of its list from the new url.
		[Fact]
		public void A_changed_playlist_url_is_updated_when_TV_Sources_is_closed_with_OK()
		{
			TvSourcesDialogState._m.Init();
			var added = (CustomListProvider)AddIptvSource(Playlist("a", "Walk A"));
			ProvidersManager._m.Save();
			TvSourcesDialogState._m = new TvSourcesDialogState();
			TvSourcesDialogState._m.Init();

			// a plain path, as File→Open file gives one
			string url = new Uri(Playlist("b", "Walk B")).LocalPath;
			added.SetUrl(url);
			var dialogs = new Dialogs();
			TvSourcesDialogState._m.Apply(dialogs, new List<Provider>());

			Assert.Equal(url, dialogs.Tasks.Single().m_Url);
		}

		// In the playlist source's dialog: another url and Update (read at once), then the url TV
		// Sources opened with again and OK: TV Sources OK reads the list from that url again.
		[Fact]
		public void A_playlist_url_set_back_after_an_Update_is_read_again_at_TV_Sources_OK()
		{
			TvSourcesDialogState._m.Init();
			var added = (CustomListProvider)AddIptvSource(Playlist("a", "Walk A"));
			ProvidersManager._m.Save();
			TvSourcesDialogState._m = new TvSourcesDialogState();
			TvSourcesDialogState._m.Init();
			string first = added.GetChannelListM3uUrl();

			var place = new WF.Panel();
			UIC.DialogPanels.BaseDlgPanel panel = OpenPage(UIC.LeftSide.ELeftSideMode.IPTV_Properties, added, place);
			WF.ComboBox url = Controls(place).OfType<WF.ComboBox>().Single(c => c.Text == first);
			// a list of the same file name elsewhere: the source's caption, made from it, stays the same
			Directory.CreateDirectory(Path.Combine(m_Dir, "b"));
			string other = Path.Combine(m_Dir, "b", "a.m3u");
			File.WriteAllText(other, "#EXTM3U\n#EXTINF:-1,Walk B\nhttp://127.0.0.1:9/b.ts\n");
			url.Text = new Uri(other).AbsoluteUri;
			panel.DoCustomButton();
			Assert.Contains(ChList.ChannelList._m.GetAll(), c => c.m_Caption == "Walk B");
			url.Text = first;
			panel.DoSelfOK(false);
			panel.BeforeDestroy();

			var dialogs = new Dialogs();
			TvSourcesDialogState._m.Apply(dialogs, new List<Provider>());
			Assert.Equal(first, dialogs.Tasks.Single().m_Url);
		}

		// A page of TV Sources (the list, or a source's dialog: a click on its row) in a panel of its own.
		static UIC.DialogPanels.BaseDlgPanel OpenPage(UIC.LeftSide.ELeftSideMode page, Provider p, WF.Panel place)
		{
			Assembly app = typeof(ElmeVex.MainForm).Assembly;
			if (UIC.AppWindows.AppWindowsManager._m == null) UIC.AppWindows.AppWindowsManager._m = new UIC.AppWindows.AppWindowsManager();
			if (UIC.AppWindows.AppWindowsManager.MainWindow == null) UIC.AppWindows.AppWindowsManager.MainWindow = new UIC.AppWindows.AppWindow(UIC.AppWindows.MultiAppWindow.EWCID.Main);
			if (UIC.UIElementModels.UIElementModelsViewCreator.Factory == null)
				UIC.UIElementModels.UIElementModelsViewCreator.Factory = (UIC.UIElementModels.IUIElementsFactory)Activator.CreateInstance(app.GetType("ElmeVex.CD.UICWrapper.UIElements.WinFormsUIElementsFactory", true), true);
			var root = (UIC.UIElementModels.IGroup)Activator.CreateInstance(app.GetType("ElmeVex.CD.UICWrapper.UIElements.WFRootGroup", true),
				BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { place }, null);
			var imps = new UIC.DialogPanels.DlgPanelInitParams(p, new ProvidersEngine.DialogResultActionWithResult());
			return UIC.DialogPanels.DlgPanelsFactory.Create(new UIC.DialogPanels.DlgPanelsFactory.CreateParams(page, imps, null,
				new UIC.UIElementModels.UIElementModelsViewCreator(root, null, null), UIC.AppWindows.AppWindowsManager.MainWindow, false, 0), imps);
		}

		// In the playlist source's dialog its caption follows the url (the list's file name) while the
		// user has typed none: also when the dialog is opened again after an OK.
		[Fact]
		public void A_playlist_sources_caption_follows_its_url_also_after_its_dialog_was_closed_with_OK()
		{
			TvSourcesDialogState._m.Init();
			var added = (CustomListProvider)AddIptvSource(Playlist("a", "Walk A"));
			foreach (string name in new[] { "b", "c" })
			{
				var place = new WF.Panel();
				UIC.DialogPanels.BaseDlgPanel panel = OpenPage(UIC.LeftSide.ELeftSideMode.IPTV_Properties, added, place);
				Controls(place).OfType<WF.ComboBox>().Single(c => c.Text == added.GetChannelListM3uUrl()).Text = Playlist(name, "Walk " + name);
				panel.DoSelfOK(false);
				panel.BeforeDestroy();
			}
			Assert.Equal("c", added.GetCaption());
		}

		// Two playlist sources are told apart in the TV Sources list: each row shows its source's
		// caption (the list's file name), not the kind's "IPTV".
		[Fact]
		public void Each_playlist_row_of_the_TV_Sources_list_shows_its_sources_caption()
		{
			TvSourcesDialogState._m.Init();
			AddIptvSource(Playlist("a", "Walk A"));
			AddIptvSource(Playlist("b", "Walk B"));
			var place = new WF.Panel();
			OpenPage(UIC.LeftSide.ELeftSideMode.TvSources2, null, place);
			List<string> rows = Controls(place).Select(c => c.Text).ToList();
			Assert.Contains("a", rows);
			Assert.Contains("b", rows);
		}

		// Settings > TV Sources, a device turned on, OK: the page's own check has run on OK, so the
		// dialogs manager does not ask again whether to scan (a second question, a second scan).
		[Fact]
		public void After_TV_Sources_OK_the_scan_question_is_not_asked_a_second_time()
		{
			if (UIC.AppWindows.AppWindowsManager._m == null) UIC.AppWindows.AppWindowsManager._m = new UIC.AppWindows.AppWindowsManager();
			if (UIC.AppWindows.AppWindowsManager.MainWindow == null) UIC.AppWindows.AppWindowsManager.MainWindow = new UIC.AppWindows.AppWindow(UIC.AppWindows.MultiAppWindow.EWCID.Main);
			if (UIC.UIElementModels.UIElementModelsViewCreator.Factory == null)
				UIC.UIElementModels.UIElementModelsViewCreator.Factory = (UIC.UIElementModels.IUIElementsFactory)Activator.CreateInstance(typeof(ElmeVex.MainForm).Assembly.GetType("ElmeVex.CD.UICWrapper.UIElements.WinFormsUIElementsFactory", true), true);
			DevDllNameID standIn = DeviceInfoWrapper.GetDeviceList(DeviceInfoWrapper.EGetParams.GetAll, false).Single(d => d.Name == StandInEngine.DeviceName).m_DllNameID;
			var asked = new List<string>();
			bool ok = false;
			var timer = new WF.Timer { Interval = 200 };
			timer.Tick += delegate
			{
				WF.Form dlg = WF.Application.OpenForms.Cast<WF.Form>().LastOrDefault(f => f.Modal);
				if (dlg == null) return;
				if (dlg is ElmeVex.CD.TvSourcesForm)
				{
					if (ok) return;
					ok = true;
					// the stand-in device turned on, then OK
					m_Engine.StartDevices(new List<DevDllNameID> { standIn });
					TvSourcesManager._m.UpdateTreeObjects();
					Controls(dlg).OfType<WF.Button>().First(b => b.DialogResult == WF.DialogResult.OK).PerformClick();
				}
				else
				{
					asked.Add(dlg.GetType().Name + ":" + dlg.Text);
					dlg.Close();
				}
			};
			// the page's question goes to its window (the desktop shows it in the dialog)
			UIC.AppWindows.AppWindow wnd = UIC.AppWindows.AppWindowsManager.CurrentWindow;
			UIC.AppWindows.AppWindow.SwitchModeHookHandler page = delegate (ref UIC.LeftSide.ELeftSideMode m, ref UIC.RightSide.ERightSideMode v, UIC.DialogPanels.DlgPanelInitParams imps)
			{
				if (m != UIC.LeftSide.ELeftSideMode.MessageBox) return false;
				asked.Add(imps.DialogText);
				return true;
			};
			wnd.SwitchModeHook += page;
			ElmeVex.IUIApi oldUi = ElmeVex.UIApi._m;
			ElmeVex.UIApi._m = (ElmeVex.IUIApi)Activator.CreateInstance(typeof(ElmeVex.MainForm).Assembly.GetType("ElmeVex.UIApiImplementation"), new object[] { null });
			try
			{
				timer.Start();
				ElmeVex.CD.TvSources.TVSourcesDialogsManager.ShowDiseqDialog(null, false);
			}
			finally
			{
				timer.Dispose();
				wnd.SwitchModeHook -= page;
				ElmeVex.UIApi._m = oldUi;
			}
			Assert.True(ok);
			Assert.Single(asked);
			Assert.Contains(StandInEngine.DeviceName, asked[0]);
		}

		// With both stand-in tuners on, TV Sources is the version with a filter tree; a click on its
		// "Hardware DVB/ATSC tuners" leaves only the tuners in the list.
		[Fact]
		public void The_filter_tree_of_TV_Sources_with_two_tuners_filters_the_list()
		{
			if (UIC.AppWindows.AppWindowsManager._m == null) UIC.AppWindows.AppWindowsManager._m = new UIC.AppWindows.AppWindowsManager();
			if (UIC.AppWindows.AppWindowsManager.MainWindow == null) UIC.AppWindows.AppWindowsManager.MainWindow = new UIC.AppWindows.AppWindow(UIC.AppWindows.MultiAppWindow.EWCID.Main);
			if (UIC.UIElementModels.UIElementModelsViewCreator.Factory == null)
				UIC.UIElementModels.UIElementModelsViewCreator.Factory = (UIC.UIElementModels.IUIElementsFactory)Activator.CreateInstance(typeof(ElmeVex.MainForm).Assembly.GetType("ElmeVex.CD.UICWrapper.UIElements.WinFormsUIElementsFactory", true), true);
			m_Engine.StartDevices(DeviceInfoWrapper.GetDeviceList(DeviceInfoWrapper.EGetParams.GetAll, false).Where(d => d.Name == StandInEngine.DeviceName || d.Name == StandInEngine.SatTunerName).Select(d => d.m_DllNameID).ToList());
			TvSourcesManager._m.UpdateTreeObjects();
			List<string> shown = null;
			var timer = new WF.Timer { Interval = 200 };
			timer.Tick += delegate
			{
				WF.Form dlg = WF.Application.OpenForms.Cast<WF.Form>().LastOrDefault(f => f.Modal);
				if (dlg == null) return;
				timer.Stop();
				WF.TreeView tree = Controls(dlg).OfType<WF.TreeView>().FirstOrDefault();
				if (tree != null)
				{
					tree.SelectedNode = tree.Nodes.Cast<WF.TreeNode>().First(n => n.Text == CPC.Loc.g.GetString("Hardware DVB/ATSC tuners"));
					shown = Controls(dlg).OfType<WF.CheckBox>().Select(c => c.Text).ToList();
				}
				dlg.Close();
			};
			timer.Start();
			try { ElmeVex.CD.TvSources.TVSourcesDialogsManager.ShowDiseqDialog(null, false); }
			finally { timer.Dispose(); }
			Assert.Equal(new[] { StandInEngine.SatTunerName, StandInEngine.DeviceName }, shown);
		}

		// Settings > TV Sources, as it is built before it shows: each source's row is as tall as its
		// check box and description, not the 100 px of an empty panel.
		[Fact]
		public void The_TV_Sources_rows_are_as_tall_as_their_check_box_and_description()
		{
			if (UIC.AppWindows.AppWindowsManager._m == null) UIC.AppWindows.AppWindowsManager._m = new UIC.AppWindows.AppWindowsManager();
			if (UIC.AppWindows.AppWindowsManager.MainWindow == null) UIC.AppWindows.AppWindowsManager.MainWindow = new UIC.AppWindows.AppWindow(UIC.AppWindows.MultiAppWindow.EWCID.Main);
			if (UIC.UIElementModels.UIElementModelsViewCreator.Factory == null)
				UIC.UIElementModels.UIElementModelsViewCreator.Factory = (UIC.UIElementModels.IUIElementsFactory)Activator.CreateInstance(typeof(ElmeVex.MainForm).Assembly.GetType("ElmeVex.CD.UICWrapper.UIElements.WinFormsUIElementsFactory", true), true);
			using (var f = new ElmeVex.CD.TvSourcesForm())
			{
				List<WF.Control> rows = Controls(f).Where(c => c.Tag != null && c.Tag.GetType().Name == "TvSourcesItemWFView").ToList();
				Assert.NotEmpty(rows);
				Assert.All(rows, r => Assert.Equal(r.Controls.OfType<WF.CheckBox>().Single().Height
					+ r.Controls.OfType<WF.Label>().Where(d => d.Text != "").Sum(d => d.Height), r.Height));
			}
		}

		// A new IPTV multicast search source (no band yet) opens its page; an address typed there
		// and Cancel leave the source as it was.
		[Fact]
		public void The_multicast_search_page_opens_on_a_new_source_and_Cancel_leaves_it_as_it_was()
		{
			var prov = (BlindSearchIPTVProvider)((IptvProviderType)NetProviders.CreateProviderTypeDeviceID(NetProviders.g_BlindSearchIPTV.m_BaseDeviceID)).m_SingleProvider;
			UIC.DialogPanels.BaseDlgPanel page = MulticastSearchPage(prov);
			((UIC.UIElementModels.TextBoxModel)page.GetType().GetField("_MulticastFrom", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page)).SetUIText("239.0.0.9");
			page.OnCancel();
			Assert.Empty(prov.Bands);
		}

		// An OTT source's bitrate picker (here on another source page): OK with the bitrate as it
		// was reports no change.
		[Fact]
		public void The_OTT_bitrate_picker_reports_no_change_at_OK_with_the_bitrate_as_it_was()
		{
			var ss = new Providers.OTTBase.SessionSettings { m_Bitrate = 2 };
			ss.m_Bitrates.Add(new Providers.OTTBase.SessionSettings.Bitrate { Caption = "Low", m_Value = 1 });
			ss.m_Bitrates.Add(new Providers.OTTBase.SessionSettings.Bitrate { Caption = "High", m_Value = 2 });
			var picker = new UIC.UIElementModels.ComboBox.OttBitrate(MulticastSearchPage(
				(BlindSearchIPTVProvider)((IptvProviderType)NetProviders.CreateProviderTypeDeviceID(NetProviders.g_BlindSearchIPTV.m_BaseDeviceID)).m_SingleProvider), ss);
			Assert.Equal(UIC.DialogPanels.EApplyDialogResult.NoChanged, picker.OnOK(ss));
			Assert.Equal(2, ss.m_Bitrate);
		}

		static UIC.DialogPanels.BaseDlgPanel MulticastSearchPage(BlindSearchIPTVProvider prov)
		{
			if (UIC.AppWindows.AppWindowsManager._m == null) UIC.AppWindows.AppWindowsManager._m = new UIC.AppWindows.AppWindowsManager();
			if (UIC.AppWindows.AppWindowsManager.MainWindow == null) UIC.AppWindows.AppWindowsManager.MainWindow = new UIC.AppWindows.AppWindow(UIC.AppWindows.MultiAppWindow.EWCID.Main);
			if (UIC.UIElementModels.UIElementModelsViewCreator.Factory == null)
				UIC.UIElementModels.UIElementModelsViewCreator.Factory = (UIC.UIElementModels.IUIElementsFactory)Activator.CreateInstance(typeof(ElmeVex.MainForm).Assembly.GetType("ElmeVex.CD.UICWrapper.UIElements.WinFormsUIElementsFactory", true), true);
			var root = (UIC.UIElementModels.IGroup)Activator.CreateInstance(typeof(ElmeVex.MainForm).Assembly.GetType("ElmeVex.CD.UICWrapper.UIElements.WFRootGroup", true),
				BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { new WF.Panel() }, null);
			var imps = new UIC.DialogPanels.DlgPanelInitParams { Provider = prov };
			return UIC.DialogPanels.DlgPanelsFactory.Create(new UIC.DialogPanels.DlgPanelsFactory.CreateParams(UIC.LeftSide.ELeftSideMode.BlindSearchParams, imps, null,
				new UIC.UIElementModels.UIElementModelsViewCreator(root, null, null), UIC.AppWindows.AppWindowsManager.MainWindow, false, 0), imps);
		}

		static IEnumerable<WF.Control> Controls(WF.Control c)
		{
			foreach (WF.Control x in c.Controls)
			{
				yield return x;
				foreach (var y in Controls(x)) yield return y;
			}
		}
	}
}
