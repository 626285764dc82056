/*
 * Builds a separate program state in a temporary data folder, opens a one-entry M3U playlist and
 * the guide window from the Service menu, and switches the window to the grid at its widest zoom.
 * It then imports an XMLTV file of four hour-long programmes the way the import button does after
 * its file dialog. It checks that the grid's x position for the current time lies in its event
 * area and that a click there selects the programme running now. The constructor replaces
 * process-wide statics that the field initializers saved, and Dispose closes all open forms before
 * putting those statics back.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ChList;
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
	/// The guide window's grid after an XMLTV import made in the open window, on a list opened from
	/// an M3U file whose entry names its guide channel by tvg-id.
	/// </summary>
	public class GuideGridTests : IDisposable
	{
		static readonly FieldInfo DataPath = typeof(Tools.MyFolders).GetField("_DataPath", BindingFlags.NonPublic | BindingFlags.Static);
		static readonly BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
		/// <summary>
		/// Instance field initializers run before the constructor body, so these hold the values
		/// from before this test replaced them.
		/// </summary>
		readonly object m_OldDataPath = DataPath.GetValue(null);
		readonly ProvidersManager m_OldSources = ProvidersManager._m;
		readonly ChannelList m_OldList = ChannelList._m;
		readonly ActionsManager m_OldActions = ActionsManager._m;
		readonly IOSDManager m_OldOsd = UIApi.m_pOsdManager;
		/// <summary>
		/// xUnit makes a new instance for each test, so each test gets its own random folder.
		/// </summary>
		readonly string m_Dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		/// <summary>
		/// This is the current UTC hour with minutes dropped. At 14:37 it is 14:00, and the
		/// programmes at i = -1..2 then cover 13:00–17:00.
		/// </summary>
		readonly DateTime m_Hour = DateTime.UtcNow.Date.AddHours(DateTime.UtcNow.Hour);

		public GuideGridTests()
		{
			NoPLCImpementation.Init(null);
			new UIC.LifeCycle.AppLoading().PrePrePreInit_InitFileSystem();
			Directory.CreateDirectory(Path.Combine(m_Dir, "Channels"));
			// This is set after the file-system init, so it overwrites anything that init stored
			// and the managers made below use the temporary folder.
			DataPath.SetValue(null, new PclFolderImp(m_Dir));
			// These are created only when missing, so a window left by an earlier test in the
			// process is reused, and Dispose does not restore them.
			if (AppWindowsManager._m == null) AppWindowsManager._m = new AppWindowsManager();
			if (AppWindowsManager.MainWindow == null) AppWindowsManager.MainWindow = new AppWindow(MultiAppWindow.EWCID.Main);
			UIC.Options.LoadSettingsIfFirstTime(false);
			UIApi.m_pOsdManager = COSDManager.manager;
			ActionsManager._m = new DesktopActionsManager();
			ActionsManager._m.Init();
			ProvidersManager._m = new ProvidersManager(new PclFolderImp(m_Dir), null);
			ProvidersManager._m.Load();
			// The new instance is not kept, because the code below reaches the list through
			// ChannelList._m.
			new ChannelList(ChannelList.GetDefaultChannelsPath()).Load(null, false, null);
			string m3u = Path.Combine(m_Dir, "gridlist.m3u");
			// The tvg-id "grid.one" is the same id the XMLTV channel and programmes use.
			File.WriteAllText(m3u, "#EXTM3U\n#EXTINF:-1 tvg-id=\"grid.one\",Grid One\nhttp://example.invalid/grid.m3u8\n");
			Assert.True(ProvidersManager._m.SetIptvUrlOrNewIptvProvider(null, m3u));
			// Single throws unless exactly one tree has the caption "gridlist", the M3U file's
			// name without its extension.
			ChannelList._m.SelectList(ChannelList._m.GetTreesList().Single(t => t.GetTreeCaption() == "gridlist"), false);
		}

		public void Dispose()
		{
			// ToArray takes a copy, because closing forms changes Application.OpenForms during the
			// loop.
			foreach (Form f in Application.OpenForms.Cast<Form>().ToArray()) f.Close();
			DataPath.SetValue(null, m_OldDataPath);
			ProvidersManager._m = m_OldSources;
			ChannelList._m = m_OldList;
			ActionsManager._m = m_OldActions;
			UIApi.m_pOsdManager = m_OldOsd;
			Directory.Delete(m_Dir, true);
		}

		// Service > Guide, Grid, Import... of hour-long programmes from an hour ago: at the window's
		// widest zoom (its default) the grid shows the time now, and a click there selects what runs now.
		[Fact]
		public void After_an_import_in_the_guide_window_the_grid_shows_the_programme_running_now()
		{
			// This finds the Service menu item whose text equals the Guide action's caption and
			// raises it, which opens the one EpgForm looked up next.
			ServiceMenu.Create(AppWindowsManager.MainWindow).Single(i => i.Text == ActionsManager._m.FindByID(EAction.Guide).GetCaption()).RaiseAction(0);
			EpgForm f = Application.OpenForms.OfType<EpgForm>().Single();
			((RadioButton)typeof(EpgForm).GetField("GridViewButton", Private).GetValue(f)).PerformClick();
			((ToolStripMenuItem)typeof(EpgForm).GetField("zoomItem5", Private).GetValue(f)).PerformClick();

			string xml = Path.Combine(m_Dir, "grid.xml");
			string s = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<tv>\n <channel id=\"grid.one\"><display-name>Grid One</display-name></channel>\n";
			// With i from -1 to 2 this writes four programmes. Each starts at m_Hour+i and ends an
			// hour later.
			for (int i = -1; i < 3; i++)
				s += " <programme start=\"" + m_Hour.AddHours(i).ToString("yyyyMMddHHmmss") + " +0000\" stop=\"" + m_Hour.AddHours(i + 1).ToString("yyyyMMddHHmmss") +
					" +0000\" channel=\"grid.one\"><title>Grid show " + i + "</title></programme>\n";
			File.WriteAllText(xml, s + "</tv>\n");
			// The import button's steps after its file dialog.
			string error = "";
			ImportEpgChannelsList read = Import.ReadEpgFile(new PclFileImp(xml), null, xml, null, ref error, ImportEpgChannelsList.RequestAllData());
			bool needForm;
			EpgInstance.MainStorage.ImportList(ChannelList._m.m_EpgChannelsRelations.UpdateChannelIDinEpgList(read, xml, out needForm));
			// This handles pending window messages so the open window reacts to the import before
			// the grid is read.
			Application.DoEvents();

			var render = (GridEpgRender)typeof(EpgForm).GetField("EpgRender", Private).GetValue(f);
			GridEpgRenderPanel grid = render.GridPanel;
			Assert.Equal("Grid One", grid.GetEpgChannelList().Single().OrigenalChannel.m_Caption);
			// TimeToX is private and maps a UTC time to a pixel column of the grid.
			int xNow = (int)typeof(GridEpgRenderPanel).GetMethod("TimeToX", Private).Invoke(grid, new object[] { DateTime.UtcNow });
			// The column for now must lie right of the channel names and inside the panel, which
			// only holds if the default zoom and scroll show the current time.
			Assert.InRange(xNow, grid.ChNamesWidth, grid.ClientSize.Width - 1);
			// OnMouseDown is called directly. y = TimeScaleHeight + 2 lies just below the time
			// scale, in the row of the only channel.
			typeof(GridEpgRenderPanel).GetMethod("OnMouseDown", Private).Invoke(grid,
				new object[] { new MouseEventArgs(MouseButtons.Left, 1, xNow, grid.TimeScaleHeight + 2, 0) });
			// "Grid show 0" is the programme from m_Hour to m_Hour+1, the one containing now.
			Assert.Equal("Grid show 0", grid.GetCurrentEpgEvent().GetDefaultCaption());
		}
	}
}
