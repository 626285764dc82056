using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BaseEngine;
using BaseTypes;
using ChList;
using CPC.Engines;
using ElmeVex;
using ElmeVex.Actions;
using ElmeVex.UiEpg.EpgRenderers;
using EPG;
using EPG.Data;
using NoPCLImp;
using Providers;
using UIC.Actions;
using UIC.AppWindows;
using UIC.MenuModels.TopMenus;
using Xunit;

namespace ElmeVexTests
{
	/// <summary>
	/// The guide walked from the program's start: Service→Guide while a channel of an opened
	/// playlist plays, and the event menu of the guide window's views.
	/// </summary>
	public class GuideWalkTests : IDisposable
	{
		static readonly FieldInfo DataPath = typeof(Tools.MyFolders).GetField("_DataPath", BindingFlags.NonPublic | BindingFlags.Static);
		readonly object m_OldDataPath = DataPath.GetValue(null);
		readonly ProvidersManager m_OldSources = ProvidersManager._m;
		readonly ChannelList m_OldList = ChannelList._m;
		readonly ActionsManager m_OldActions = ActionsManager._m;
		readonly IOSDManager m_OldOsd = UIApi.m_pOsdManager;
		readonly CPC.Engines.Storage.ChannelsHistory m_OldHistory = CPC.Engines.Storage.ChannelsHistory._m;
		readonly string m_Dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		readonly ChannelTree m_Tree;

		// the action list's setup (its OSD) before the fields above keep what they put back
		static GuideWalkTests()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(ElmeVex.Tests.ActionListTests).TypeHandle);
		}

		// File→Open of a playlist of two files, the guide of its first channel from an XMLTV file
		// (as Update EPG base reads a guide link), the desktop action list.
		public GuideWalkTests()
		{
			Directory.CreateDirectory(Path.Combine(m_Dir, "Channels"));
			DataPath.SetValue(null, new PclFolderImp(m_Dir));
			CPC.Engines.Storage.ChannelsHistory._m = new CPC.Engines.Storage.ChannelsHistory();
			// the core's folder stays for the run (the first test to start the core gives it)
			string core = Path.Combine(Path.GetTempPath(), "GuideWalkCore");
			Directory.CreateDirectory(core);
			ElmeVex.Tests.CoreStart.Start(core, false);
			if (AppWindowsManager._m == null) AppWindowsManager._m = new AppWindowsManager();
			if (AppWindowsManager.MainWindow == null) AppWindowsManager.MainWindow = new AppWindow(MultiAppWindow.EWCID.Main);
			UIApi.m_pOsdManager = COSDManager.manager;
			ActionsManager._m = new DesktopActionsManager();
			ActionsManager._m.Init();
			ProvidersManager._m = new ProvidersManager(new PclFolderImp(m_Dir), null);
			ProvidersManager._m.Load();
			new ChannelList(ChannelList.GetDefaultChannelsPath()).Load(null, false, null);
			string one = Path.Combine(m_Dir, "one.ts"), two = Path.Combine(m_Dir, "two.ts");
			File.WriteAllBytes(one, new byte[188 * 50]);
			File.WriteAllBytes(two, new byte[188 * 50]);
			string m3u = Path.Combine(m_Dir, "walkguide.m3u");
			File.WriteAllText(m3u, "#EXTM3U\n#EXTINF:-1 tvg-chno=\"1\",Walk One\n" + one + "\n#EXTINF:-1 tvg-chno=\"2\",Walk Two\n" + two + "\n");
			Assert.True(ProvidersManager._m.SetIptvUrlOrNewIptvProvider(null, m3u));
			m_Tree = ChannelList._m.GetTreesList().Single(t => t.GetTreeCaption() == "walkguide");
			ChannelList._m.SelectList(m_Tree, false);

			DateTime hour = DateTime.UtcNow.Date.AddHours(DateTime.UtcNow.Hour);
			string xml = Path.Combine(m_Dir, "walkguide.xml");
			File.WriteAllText(xml, "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<tv>\n <channel id=\"w1\"><display-name>Walk One</display-name></channel>\n" +
				" <programme start=\"" + hour.ToString("yyyyMMddHHmmss") + " +0000\" stop=\"" + hour.AddHours(1).ToString("yyyyMMddHHmmss") +
				" +0000\" channel=\"w1\"><title>Walk news</title></programme>\n</tv>\n");
			string error = "";
			ImportEpgChannelsList read = Import.ReadEpgFile(new PclFileImp(xml), null, xml, null, ref error, ImportEpgChannelsList.RequestAllData());
			bool needForm;
			EpgInstance.MainStorage.ImportList(ChannelList._m.m_EpgChannelsRelations.UpdateChannelIDinEpgList(read, xml, out needForm));
		}

		public void Dispose()
		{
			foreach (Form f in Application.OpenForms.Cast<Form>().ToArray()) f.Close();
			Main.SetCurrentChannel(SetChannelParams.ParamsForStopCurrent());
			// the scheduler the guide started on this data folder
			CPC.Scheduler.CPCScheduler._m.Done();
			DataPath.SetValue(null, m_OldDataPath);
			ProvidersManager._m = m_OldSources;
			ChannelList._m = m_OldList;
			ActionsManager._m = m_OldActions;
			UIApi.m_pOsdManager = m_OldOsd;
			CPC.Engines.Storage.ChannelsHistory._m = m_OldHistory;
			try { Directory.Delete(m_Dir, true); } catch (IOException) { }
		}

		Channel Channel(int i)
		{
			return m_Tree.Enums_GetAllChannelsNodes()[i].Channel;
		}

		// The Adult action while a channel of the playlist plays: that channel gets its adult mark.
		[Fact]
		public void The_adult_action_marks_the_playing_channel()
		{
			Channel ch = Channel(0);
			Main.SetCurrentChannel(new SetChannelParams(ch, false));
			GraphDescriptionList graphs = Main.Engines.Current.Engine_GetGraphDescriptionList();
			Main.AddNewGraphsIfNeedAndSelectCurrent(graphs.m_List, graphs.m_CurrentGraph);
			new UIC.Actions.Items.ToggleAdultFlag().Execute(new UIC.Actions.BaseAction.ExecuteParam(""));
			Assert.True(ch.IsFlag(EChFlags.AdultChannel));
		}

		// A double-click on a channel of the playlist plays it; the Service menu then still offers the
		// guide (only RTSP channels have none), and the item opens the guide window.
		[Fact]
		public void Service_menu_offers_the_guide_while_a_playlist_channel_plays()
		{
			Channel ch = Channel(0);
			Assert.Equal(ETunerTypes.IPTV, ch.m_TunerType);
			Main.SetCurrentChannel(new SetChannelParams(ch, false));
			GraphDescriptionList graphs = Main.Engines.Current.Engine_GetGraphDescriptionList();
			Main.AddNewGraphsIfNeedAndSelectCurrent(graphs.m_List, graphs.m_CurrentGraph);
			Assert.Same(ch, CurrentChannelStore.UI_GetCurrent_Channel());

			var menu = ServiceMenu.Create(AppWindowsManager.MainWindow);
			menu.Single(i => i.Text == ActionsManager._m.FindByID(EAction.Guide).GetCaption()).RaiseAction(0);
			Assert.Single(Application.OpenForms.OfType<EpgForm>());
		}

		// Playing a channel makes its running programme the guide's current event, which the status
		// bar's guide line shows.
		[Fact]
		public void Playing_a_channel_makes_its_running_programme_the_current_guide_event()
		{
			Main.SetCurrentChannel(new SetChannelParams(Channel(1), false));
			Main.SetCurrentChannel(new SetChannelParams(Channel(0), false));
			Assert.Equal(0, EpgInstance.MainStorage.CurrentChannelID2.CompareIDes(Channel(0).m_ID));
			bool rtl = false;
			Assert.Contains("Walk news", EpgInstance.MainStorage.CurrentEpgEvent.GetTimeAndLongString(ref rtl));
		}

		// A right-click on an event of the grid or the list shows the window's event menu; its
		// Reminder item opens the reminder panel for that event.
		[Fact]
		public void The_guide_views_show_the_event_menu_whose_reminder_item_opens_the_reminder_panel()
		{
			var raised = new List<UIC.DialogPanels.DlgPanelInitParams>();
			AppWindow.SwitchModeHookHandler hook = (ref UIC.LeftSide.ELeftSideMode l, ref UIC.RightSide.ERightSideMode r, UIC.DialogPanels.DlgPanelInitParams p) =>
			{
				if (l == UIC.LeftSide.ELeftSideMode.ReminderPropertiesTask) raised.Add(p);
				return true;
			};
			string view0 = EPG.UIForms.CommonFunctions.Ini.ReadString("EPGRender", "Render", "");
			AppWindowsManager.MainWindow.SwitchModeHook += hook;
			try
			{
				using (EpgForm f = new EpgForm())
				{
					f.Show();
					var menu = (ContextMenuStrip)typeof(EpgForm).GetField("EventContextMenu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
					var reminder = (ToolStripMenuItem)typeof(EpgForm).GetField("ReminderToolStripMenuItem7", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
					foreach (string view in new[] { "GridViewButton", "ListViewButton" })
					{
						((RadioButton)typeof(EpgForm).GetField(view, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f)).PerformClick();
						var render = (BaseEpgRender)typeof(EpgForm).GetField("EpgRender", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
						Control events = render is GridEpgRender ? ((GridEpgRender)render).GridPanel : (Control)render;
						Assert.Same(menu, events.ContextMenuStrip);
						Assert.True(render.FindText("walk news", true, false));
						reminder.PerformClick();
					}
					f.Close();
				}
			}
			finally
			{
				AppWindowsManager.MainWindow.SwitchModeHook -= hook;
				EPG.UIForms.CommonFunctions.Ini.WriteString("EPGRender", "Render", view0);
			}
			Assert.Equal(2, raised.Count);
			Assert.All(raised, p => Assert.Equal(0, p.SchedulerItem.m_ChannelID.CompareIDes(Channel(0).m_ID)));
			Assert.All(raised, p => Assert.Equal(CPC.Scheduler.EType.Reminder, p.SchedulerItem.m_Type));
		}

		// The guide window's Now while a channel plays: the grid, scrolled hours away, comes back to
		// the running programme (half an hour before its start) and selects it on the playing channel.
		[Fact]
		public void Now_in_the_guide_window_brings_the_grid_to_the_programme_running_now()
		{
			Main.SetCurrentChannel(new SetChannelParams(Channel(0), false));
			string view0 = EPG.UIForms.CommonFunctions.Ini.ReadString("EPGRender", "Render", "");
			try
			{
				using (EpgForm f = new EpgForm())
				{
					f.Show();
					((RadioButton)typeof(EpgForm).GetField("GridViewButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f)).PerformClick();
					GridEpgRenderPanel grid = ((GridEpgRender)typeof(EpgForm).GetField("EpgRender", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f)).GridPanel;
					// as Shift+wheel leaves it: six hours on
					FieldInfo start = typeof(GridEpgRenderPanel).GetField("m_UtcStart", BindingFlags.NonPublic | BindingFlags.Instance);
					start.SetValue(grid, DateTime.UtcNow.AddHours(6));
					((Button)typeof(EpgForm).GetField("NowButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f)).PerformClick();
					Assert.InRange((DateTime)start.GetValue(grid), DateTime.UtcNow.AddHours(-1.5), DateTime.UtcNow);
					Assert.Equal("Walk news", grid.GetCurrentEpgEvent().GetDefaultCaption());
					f.Close();
				}
			}
			finally
			{
				EPG.UIForms.CommonFunctions.Ini.WriteString("EPGRender", "Render", view0);
			}
		}
	}
}
