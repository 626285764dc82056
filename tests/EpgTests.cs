using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BaseTypes;
using ChList;
using CPC.Scheduler;
using ElmeVex.Actions;
using ElmeVex.UiEpg.EpgRenderers;
using EPG;
using EPG.Data;
using ExchangeHub;
using NoPCLImp;
using Providers;
using UIC.Actions;
using UIC.Actions.MenuHotKeysActions;
using UIC.AppWindows;
using UIC.MenuModels.TopMenus;
using Xunit;

namespace ElmeVex.Tests
{
	/// <summary>
	/// The programme guide of the main window: the guide window and its search, the OSD guide,
	/// reminders, and Update EPG base; on a list opened from an M3U file whose guide comes from an
	/// XMLTV file imported as the guide window's import does it.
	/// </summary>
	public class EpgTests : IDisposable
	{
		static readonly FieldInfo DataPath = typeof(Tools.MyFolders).GetField("_DataPath", BindingFlags.NonPublic | BindingFlags.Static);
		readonly object m_OldDataPath = DataPath.GetValue(null);
		readonly ProvidersManager m_OldSources = ProvidersManager._m;
		readonly ChannelList m_OldList = ChannelList._m;
		readonly ActionsManager m_OldActions = ActionsManager._m;
		readonly IOSDManager m_OldOsd = UIApi.m_pOsdManager;
		readonly string m_Dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		readonly ChannelTree m_Tree;
		readonly DateTime m_Hour = DateTime.UtcNow.Date.AddHours(DateTime.UtcNow.Hour);

		const string M3U = "#EXTM3U\n#EXTINF:-1,Guide One\nhttp://example.invalid/one.m3u8\n#EXTINF:-1,Guide Two\nhttp://example.invalid/two.m3u8\n";

		// The program's start with the desktop action list and OSD manager, File > Open of a playlist,
		// and the guide window's import of an XMLTV file for its channels.
		public EpgTests()
		{
			NoPLCImpementation.Init(null);
			new UIC.LifeCycle.AppLoading().PrePrePreInit_InitFileSystem();
			Directory.CreateDirectory(Path.Combine(m_Dir, "Channels"));
			DataPath.SetValue(null, new PclFolderImp(m_Dir));
			if (AppWindowsManager._m == null) AppWindowsManager._m = new AppWindowsManager();
			if (AppWindowsManager.MainWindow == null) AppWindowsManager.MainWindow = new AppWindow(MultiAppWindow.EWCID.Main);
			UIC.Options.LoadSettingsIfFirstTime(false);
			UIApi.m_pOsdManager = COSDManager.manager;
			ActionsManager._m = new DesktopActionsManager();
			ActionsManager._m.Init();
			ProvidersManager._m = new ProvidersManager(new PclFolderImp(m_Dir), null);
			ProvidersManager._m.Load();
			new ChannelList(ChannelList.GetDefaultChannelsPath()).Load(null, false, null);
			string m3u = Path.Combine(m_Dir, "guidelist.m3u");
			File.WriteAllText(m3u, M3U);
			Assert.True(ProvidersManager._m.SetIptvUrlOrNewIptvProvider(null, m3u));
			m_Tree = ChannelList._m.GetTreesList().Single(t => t.GetTreeCaption() == "guidelist");
			ChannelList._m.SelectList(m_Tree, false);

			string xml = Path.Combine(m_Dir, "guide.xml");
			File.WriteAllText(xml, Guide("one", "Guide One", "Morning news", "Film: The long road", "Late film") +
				Guide("two", "Guide Two", "Cartoons", "Sport tonight", "Film club"));
			string error = "";
			ImportEpgChannelsList read = Import.ReadEpgFile(new PclFileImp(xml), null, xml, null, ref error, ImportEpgChannelsList.RequestAllData());
			bool needForm;
			EpgInstance.MainStorage.ImportList(ChannelList._m.m_EpgChannelsRelations.UpdateChannelIDinEpgList(read, xml, out needForm));
		}

		/// <summary>One XMLTV channel with hour-long programmes from the current hour on.</summary>
		string Guide(string id, string name, params string[] titles)
		{
			string s = (id == "one" ? "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<tv>\n" : "") +
				" <channel id=\"" + id + "\"><display-name>" + name + "</display-name></channel>\n";
			for (int i = 0; i < titles.Length; i++)
				s += " <programme start=\"" + m_Hour.AddHours(i).ToString("yyyyMMddHHmmss") + " +0000\" stop=\"" + m_Hour.AddHours(i + 1).ToString("yyyyMMddHHmmss") +
					" +0000\" channel=\"" + id + "\"><title>" + titles[i] + "</title></programme>\n";
			return s + (id == "two" ? "</tv>\n" : "");
		}

		public void Dispose()
		{
			foreach (Form f in Application.OpenForms.Cast<Form>().ToArray()) f.Close();
			DataPath.SetValue(null, m_OldDataPath);
			ProvidersManager._m = m_OldSources;
			ChannelList._m = m_OldList;
			ActionsManager._m = m_OldActions;
			UIApi.m_pOsdManager = m_OldOsd;
			Directory.Delete(m_Dir, true);
		}

		static EpgForm OpenGuideWindow()
		{
			var menu = ServiceMenu.Create(AppWindowsManager.MainWindow);
			menu.Single(i => i.Text == ActionsManager._m.FindByID(EAction.Guide).GetCaption()).RaiseAction(0);
			return Application.OpenForms.OfType<EpgForm>().Single();
		}

		/// <summary>Clicks the window's Grid or List button (the window keeps the last one in the settings).</summary>
		static BaseEpgRender View(EpgForm f, string button)
		{
			((RadioButton)typeof(EpgForm).GetField(button, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f)).PerformClick();
			return Render(f);
		}

		string[] ListIDs()
		{
			return m_Tree.Enums_GetAllChannelsNodes().Select(n => n.Channel.m_ID.GetAsString()).ToArray();
		}

		static BaseEpgRender Render(EpgForm f)
		{
			return (BaseEpgRender)typeof(EpgForm).GetField("EpgRender", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
		}

		// Service > Guide opens the guide window on the channels of the current list that have a guide.
		[Fact]
		public void Service_Guide_opens_the_guide_window_with_the_guide_of_the_current_list()
		{
			EpgForm f = OpenGuideWindow();
			BaseEpgRender list = View(f, "ListViewButton");
			Assert.Equal(ERender.EpgCaptionsList, list.GetRenderType());
			Assert.Equal(ListIDs(), list.GetEpgChannelList().Select(c => c.OrigenalChannel.m_ID.GetAsString()));
			BaseEpgRender grid = View(f, "GridViewButton");
			Assert.Equal(ERender.Grid, grid.GetRenderType());
			Assert.Equal(ListIDs(), grid.GetEpgChannelList().Select(c => c.OrigenalChannel.m_ID.GetAsString()));
			Assert.Equal(3, grid.GetEpgChannelList()[1].Events.Count);
		}

		/// <summary>Left edge of the grid's time scale.</summary>
		static DateTime GridStart(BaseEpgRender render)
		{
			return (DateTime)typeof(GridEpgRenderPanel).GetField("m_UtcStart", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(((GridEpgRender)render).GridPanel);
		}

		// Find selects the first event holding the text, Find next the following ones, then reports the end;
		// a found event off the grid's time range brings the grid to half an hour before it.
		[Fact]
		public void Find_in_the_guide_selects_the_matching_events_one_after_another()
		{
			EpgForm f = OpenGuideWindow();
			BaseEpgRender render = View(f, "GridViewButton");
			// the shortest time span (zoom 1, an hour): the later events lie off the grid
			((ToolStripMenuItem)typeof(EpgForm).GetField("zoomItem1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f)).PerformClick();
			Assert.True(render.FindText("FILM", true, false));
			Assert.Equal("Film: The long road", render.GetCurrentEpgEvent().GetDefaultCaption());
			Assert.True(render.FindText("FILM", true, true));
			Assert.Equal("Late film", render.GetCurrentEpgEvent().GetDefaultCaption());
			Assert.Equal(m_Hour.AddHours(1.5), GridStart(render));
			Assert.True(render.FindText("FILM", true, true));
			Assert.Equal("Film club", render.GetCurrentEpgEvent().GetDefaultCaption());
			Assert.Equal(ListIDs()[1], render.GetCurrentEpgChannel().OrigenalChannel.m_ID.GetAsString());
			Assert.False(render.FindText("FILM", true, true));
			Assert.False(render.FindText("FILM", false, false));
		}

		// The guide base is written on exit and read at the next start, without what ended over a day ago.
		[Fact]
		public void The_guide_base_is_read_back_at_the_next_start_without_events_ended_over_a_day_ago()
		{
			Channel one = m_Tree.Enums_GetAllChannelsNodes()[0].Channel;
			var saved = new EpgDataStorage();
			saved.Init(null, null, new PclFolderImp(m_Dir));
			var imported = new EpgChannel(one, null);
			imported.Events.AddRange(EpgInstance.MainStorage.Find(one.m_ID).Events.Select(e => e.Clone()));
			EpgEvent old = imported.Events[0].Clone();
			old.UtcTime = m_Hour.AddDays(-2);
			imported.Events.Insert(0, old);
			saved.ImportList(new List<EpgChannel> { imported });
			Assert.Equal(4, saved.Find(one.m_ID).Events.Count);
			saved.SaveAll("exit");

			var next = new EpgDataStorage();
			next.Init(null, null, new PclFolderImp(m_Dir));
			Assert.Equal(new[] { "Morning news", "Film: The long road", "Late film" }, next.Find(one.m_ID).Events.Select(e => e.GetDefaultCaption()));
		}

		// E (alias EPG) opens the OSD guide as the main window wires it, in the view last used in the guide window.
		[Fact]
		public void The_EPG_key_opens_the_OSD_guide_in_the_view_last_used()
		{
			COSDManager osd = COSDManager.manager;
			string old = EPG.UIForms.CommonFunctions.Ini.ReadString("EPGRender", "Render", "");
			osd.ShowEpgDialog += osd.ShowOsdEpg;
			try
			{
				EPG.UIForms.CommonFunctions.Ini.WriteString("EPGRender", "Render", ((int)ERender.Grid).ToString());
				CActionList._m.FindByAlias("EPG").Execute("");
				Assert.True(osd.osdEPGGrid.IsVisible);
				osd.osdEPGGrid.Hide();

				EPG.UIForms.CommonFunctions.Ini.WriteString("EPGRender", "Render", ((int)ERender.EpgCaptionsList).ToString());
				CActionList._m.FindByAlias("EPG").Execute("");
				Assert.True(osd.osdEPGList.IsVisible);
				Assert.False(osd.osdEPGGrid.IsVisible);
				osd.osdEPGList.Hide();
			}
			finally
			{
				osd.ShowEpgDialog -= osd.ShowOsdEpg;
				EPG.UIForms.CommonFunctions.Ini.WriteString("EPGRender", "Render", old);
			}
		}

		// A guide event read from the stream while the guide window's List view is open keeps the selected event selected.
		[Fact]
		public void The_selected_event_in_the_guide_list_stays_selected_when_an_earlier_event_arrives()
		{
			BaseEpgRender list = View(OpenGuideWindow(), "ListViewButton");
			Assert.True(list.FindText("Late film", true, false));
			EpgChannel one = EpgInstance.MainStorage.Find(list.GetCurrentEpgChannel().OrigenalChannel.m_ID);
			EpgEvent early = one.Events[0].Clone();
			early.UtcTime = m_Hour.AddHours(-1);
			EpgInstance.MainStorage.AddNewEIT(one.OrigenalChannel, early, false);
			Application.DoEvents();
			Assert.Equal("Late film", list.GetCurrentEpgEvent().GetDefaultCaption());
		}

		// The OSD guide list, opened with the EPG key and closed, is no longer told of guide changes.
		[Fact]
		public void The_closed_OSD_guide_list_no_longer_listens_to_the_guide()
		{
			COSDManager osd = COSDManager.manager;
			string old = EPG.UIForms.CommonFunctions.Ini.ReadString("EPGRender", "Render", "");
			osd.ShowEpgDialog += osd.ShowOsdEpg;
			try
			{
				EPG.UIForms.CommonFunctions.Ini.WriteString("EPGRender", "Render", ((int)ERender.EpgCaptionsList).ToString());
				CActionList._m.FindByAlias("EPG").Execute("");
				Assert.True(osd.osdEPGList.IsVisible);
				osd.osdEPGList.Hide();
			}
			finally
			{
				osd.ShowEpgDialog -= osd.ShowOsdEpg;
				EPG.UIForms.CommonFunctions.Ini.WriteString("EPGRender", "Render", old);
			}
			var handlers = (Delegate)typeof(EpgDataStorage).GetField("DataChangedEvent", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(EpgInstance.MainStorage);
			Assert.DoesNotContain(handlers == null ? new Delegate[0] : handlers.GetInvocationList(), d => d.Target is OSDEpgListForm);
		}

		/// <summary>The dialog panels the desktop is asked to raise.</summary>
		class Popups
		{
			public readonly List<KeyValuePair<UIC.LeftSide.ELeftSideMode, object>> Raised = new List<KeyValuePair<UIC.LeftSide.ELeftSideMode, object>>();
			public bool Hook(ref UIC.LeftSide.ELeftSideMode m, ref UIC.RightSide.ERightSideMode v, UIC.DialogPanels.DlgPanelInitParams p)
			{
				lock (Raised) Raised.Add(new KeyValuePair<UIC.LeftSide.ELeftSideMode, object>(m, p.ObjectParam));
				return true;
			}
		}

		// A reminder set on a guide event shows its reminder 30 s before the start, not earlier.
		[Fact]
		public void A_reminder_pops_up_half_a_minute_before_its_event_with_the_channel()
		{
			CPC.CpcApi2.ICpcOwnerApi oldOwner = CPC.CpcApi2.Owner;
			if (oldOwner == null) new CD.ProgDVBCpcOwner();
			EpgChannel ch = EpgInstance.MainStorage.Find(m_Tree.Enums_GetAllChannelsNodes()[1].Channel.m_ID);
			var popups = new Popups();
			AppWindowsManager.MainWindow.SwitchModeHook += popups.Hook;
			SchedulerItem item = new SchedulerItem(EType.Reminder, DateTime.UtcNow.AddSeconds(33));
			item.m_ChannelID = ch.OrigenalChannel.m_ID;
			item.m_Name = "Sport tonight";
			CPCScheduler._m.AddSchedulerItem(item);
			try
			{
				SchedulerProcessor.OnTimer();
				Assert.Empty(popups.Raised);
				System.Threading.Thread.Sleep(3500);
				SchedulerProcessor.OnTimer();
				var shown = popups.Raised.Single(p => p.Key == UIC.LeftSide.ELeftSideMode.DoReminder);
				var rp = (SReminderParams)shown.Value;
				Assert.Equal("Sport tonight", rp.m_Text);
				Assert.Equal(0, rp.m_ChannelID.CompareIDes(ch.OrigenalChannel.m_ID));
			}
			finally
			{
				AppWindowsManager.MainWindow.SwitchModeHook -= popups.Hook;
				CPCScheduler._m.Done();
				CPC.CpcApi2.Init(oldOwner);
			}
		}

		// Service > Update EPG base (Ctrl+Alt+G) with a channel that takes its guide from a link
		// downloads the guide links instead of scanning, and the channel gets the linked guide.
		[Fact]
		public void Update_EPG_base_downloads_the_guide_links_when_a_channel_takes_its_guide_from_one()
		{
			string file = Path.Combine(m_Dir, "linked.xml");
			DateTime t = m_Hour.AddDays(1);
			File.WriteAllText(file, "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<tv>\n <channel id=\"x1\"><display-name>Other</display-name></channel>\n" +
				" <programme start=\"" + t.ToString("yyyyMMddHHmmss") + " +0000\" stop=\"" + t.AddHours(1).ToString("yyyyMMddHHmmss") +
				" +0000\" channel=\"x1\"><title>Linked show</title></programme>\n</tv>\n");
			Channel one = m_Tree.Enums_GetAllChannelsNodes()[0].Channel;
			EpgInstance.g_Relations.Set3(one, new EpgAlias(EpgAliasFileID.FromFileName(file), "", "x1"), EChangesSourceType.Manual, true);
			TaskManager._m.Start(null);
			TaskManager._m.Settings.m_EpgLinks.Add(new ElmeVex.ExchangeHub.XmlTvSource { Url = file });
			try
			{
				Assert.True(ActionsManager._m.FindMenuHotkeyAction(Shortcuts.UpdateAndScanEpg).Execute());
			}
			finally
			{
				TaskManager._m.Settings.m_EpgLinks.Clear();
			}
			Assert.Contains(EpgInstance.MainStorage.Find(one.m_ID).Events, e => e.GetDefaultCaption() == "Linked show");
		}

		// XMLTV times with minutes but neither seconds nor zone keep their hour and minute.
		[Fact]
		public void An_xmltv_time_without_seconds_keeps_its_hour_and_minute()
		{
			string xml = Path.Combine(m_Dir, "minutes.xml");
			File.WriteAllText(xml, "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<tv>\n <channel id=\"m\"><display-name>Minutes</display-name></channel>\n" +
				" <programme start=\"202601021230\" stop=\"202601021345\" channel=\"m\"><title>Noon</title></programme>\n</tv>\n");
			string error = "";
			EpgEvent e = Import.ReadEpgFile(new PclFileImp(xml), null, xml, null, ref error, ImportEpgChannelsList.RequestAllData()).Single().EpgEvents.Single();
			Assert.Equal(new DateTime(2026, 1, 2, 12, 30, 0), e.UtcTime);
			Assert.Equal(TimeSpan.FromMinutes(75), e.Duration);
		}

		// A guide style preset saved under an id that the user's preset file and the main one also have is the one
		// loaded back, and is listed under its caption.
		[Fact]
		public void A_guide_style_preset_saved_under_an_id_of_the_user_file_is_loaded_back()
		{
			File.WriteAllText(Path.Combine(m_Dir, "EpgStyles.txt"), "=grid=Wide=Shipped\nSpaceHeight=7\n");
			File.WriteAllText(Path.Combine(m_Dir, "EpgStyles.User.txt"), "=grid=Wide\nSpaceHeight=5\n");
			RParams.Init(Path.Combine(m_Dir, "EpgStyles.txt"));
			RParams p = RParams.LoadPreset(RParams.EListType.Grid, "Wide", null);
			p.List.Single().Value = 9;
			RParams.SavePreset(p, "Wide", "Mine");
			Assert.Equal(9, RParams.LoadPreset(RParams.EListType.Grid, "Wide", null).List.Single().Value);
			var grid = new System.Collections.Specialized.StringDictionary();
			RParams.EnumPresets(grid, new System.Collections.Specialized.StringDictionary());
			Assert.Equal("Mine", grid["Wide"]);
		}
	}
}
