/*
 * Two tests share a separate setup in a temporary data folder that swaps process-wide managers,
 * and Dispose restores them. The first opens an M3U playlist, opens the guide window in List view
 * from the Service menu, and imports an XMLTV file the way the import button does. It then checks
 * that the list's current channel is the imported one. The second turns off a playlist source's
 * guide import, saves it, and reloads the sources from the same folder as a new start would. It
 * then re-opens the playlist with a url-tvg header and checks that no guide task carries that
 * link.
 */
using System;
using System.Collections.Generic;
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
using ExchangeHub;
using NoPCLImp;
using Providers;
using UIC.Actions;
using UIC.AppWindows;
using UIC.MenuModels.TopMenus;
using Xunit;

namespace ElmeVexTests
{
	/// <summary>
	/// The guide window's List view after guide data arrives while it is open, and a playlist
	/// source's "import guide from playlist" option across a restart.
	/// </summary>
	public class GuideListAndPlaylistTests : IDisposable
	{
		static readonly FieldInfo DataPath = typeof(Tools.MyFolders).GetField("_DataPath", BindingFlags.NonPublic | BindingFlags.Static);
		static readonly BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
		/// <summary>
		/// These are read before the constructor replaces them, because field initializers run
		/// first. Dispose writes them back.
		/// </summary>
		readonly object m_OldDataPath = DataPath.GetValue(null);
		readonly ProvidersManager m_OldSources = ProvidersManager._m;
		readonly ChannelList m_OldList = ChannelList._m;
		readonly ActionsManager m_OldActions = ActionsManager._m;
		readonly IOSDManager m_OldOsd = UIApi.m_pOsdManager;
		readonly string m_Dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

		public GuideListAndPlaylistTests()
		{
			NoPLCImpementation.Init(null);
			new UIC.LifeCycle.AppLoading().PrePrePreInit_InitFileSystem();
			Directory.CreateDirectory(Path.Combine(m_Dir, "Channels"));
			DataPath.SetValue(null, new PclFolderImp(m_Dir));
			// These are kept when already present, so they are shared with other tests and not
			// restored.
			if (AppWindowsManager._m == null) AppWindowsManager._m = new AppWindowsManager();
			if (AppWindowsManager.MainWindow == null) AppWindowsManager.MainWindow = new AppWindow(MultiAppWindow.EWCID.Main);
			UIC.Options.LoadSettingsIfFirstTime(false);
			UIApi.m_pOsdManager = COSDManager.manager;
			ActionsManager._m = new DesktopActionsManager();
			ActionsManager._m.Init();
			ProvidersManager._m = new ProvidersManager(new PclFolderImp(m_Dir), null);
			ProvidersManager._m.Load();
			// The new list is not kept, because later code reaches it through ChannelList._m.
			new ChannelList(ChannelList.GetDefaultChannelsPath()).Load(null, false, null);
		}

		public void Dispose()
		{
			foreach (Form f in Application.OpenForms.Cast<Form>().ToArray()) f.Close();
			DataPath.SetValue(null, m_OldDataPath);
			ProvidersManager._m = m_OldSources;
			ChannelList._m = m_OldList;
			ActionsManager._m = m_OldActions;
			UIApi.m_pOsdManager = m_OldOsd;
			// An IOException from deleting the folder is ignored, so Dispose ends normally once
			// the statics are restored.
			try { Directory.Delete(m_Dir, true); } catch (IOException) { }
		}

		/// <summary>File > Open of a playlist with the given header and one entry; its source.</summary>
		CustomListProvider Open(string header)
		{
			// Every call uses the same path, so a second Open overwrites the playlist and returns
			// the source for that same file.
			string m3u = Path.Combine(m_Dir, "listview.m3u");
			// The header follows "#EXTM3U" directly. For example, " url-tvg=\"x\"" gives the line
			// #EXTM3U url-tvg="x".
			File.WriteAllText(m3u, "#EXTM3U" + header + "\n#EXTINF:-1 tvg-id=\"list.one\",List One\nhttp://example.invalid/list.m3u8\n");
			Assert.True(ProvidersManager._m.SetIptvUrlOrNewIptvProvider(null, m3u));
			// Single throws unless exactly one custom list source has this file as its M3U URL.
			return ProvidersManager._m.GetProviders().OfType<CustomListProvider>().Single(p => p.GetChannelListM3uUrl() == m3u);
		}

		// Service > Guide, List, Import... of a guide for a channel that had none: the list shows it at once.
		[Fact]
		public void After_an_import_in_the_guide_window_the_list_shows_the_new_channel()
		{
			Open("");
			// The tree caption "listview" is the playlist file's name without its extension.
			ChannelList._m.SelectList(ChannelList._m.GetTreesList().Single(t => t.GetTreeCaption() == "listview"), false);
			ServiceMenu.Create(AppWindowsManager.MainWindow).Single(i => i.Text == ActionsManager._m.FindByID(EAction.Guide).GetCaption()).RaiseAction(0);
			EpgForm f = Application.OpenForms.OfType<EpgForm>().Single();
			((RadioButton)typeof(EpgForm).GetField("ListViewButton", Private).GetValue(f)).PerformClick();

			string xml = Path.Combine(m_Dir, "list.xml");
			// A programme from the current hour to the next always spans the time of the test.
			DateTime h = DateTime.UtcNow.Date.AddHours(DateTime.UtcNow.Hour);
			File.WriteAllText(xml, "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<tv>\n <channel id=\"list.one\"><display-name>List One</display-name></channel>\n" +
				" <programme start=\"" + h.ToString("yyyyMMddHHmmss") + " +0000\" stop=\"" + h.AddHours(1).ToString("yyyyMMddHHmmss") +
				" +0000\" channel=\"list.one\"><title>List show</title></programme>\n</tv>\n");
			// The import button's steps after its file dialog.
			string error = "";
			ImportEpgChannelsList read = Import.ReadEpgFile(new PclFileImp(xml), null, xml, null, ref error, ImportEpgChannelsList.RequestAllData());
			bool needForm;
			// The relations map the XMLTV channel id "list.one" to the playlist entry with the
			// same tvg-id before the data goes into the main storage.
			EpgInstance.MainStorage.ImportList(ChannelList._m.m_EpgChannelsRelations.UpdateChannelIDinEpgList(read, xml, out needForm));
			// This handles pending window messages so the open List view updates before it is
			// read.
			Application.DoEvents();

			// The cast throws if the List view button left a renderer of any other type.
			var render = (MagazineListEpgRender)typeof(EpgForm).GetField("EpgRender", Private).GetValue(f);
			Assert.Equal("List One", render.GetCurrentEpgChannel().OrigenalChannel.m_Caption);
		}

		// "Import guide from playlist" turned off in TV Sources stays off after the next start, so a
		// url-tvg header then added to the playlist brings no guide link.
		[Fact]
		public void Import_guide_from_playlist_turned_off_stays_off_after_the_next_start()
		{
			// This clears the option on the source that Open returns, and Save writes the sources
			// into m_Dir.
			Open("").m_bImportXmlTVFromM3u = false;
			ProvidersManager._m.Save();

			// A new manager that loads from the same folder stands for the next start. Dispose
			// still restores the manager from before the test, not this one.
			ProvidersManager._m = new ProvidersManager(new PclFolderImp(m_Dir), null);
			ProvidersManager._m.Load();
			// The guide file is never written, because only its path as a task URL matters.
			string guide = Path.Combine(m_Dir, "header.xml");
			// Opening the same playlist path again with a header finds the reloaded source. Its
			// saved option decides whether the header adds a guide link.
			Open(" url-tvg=\"" + guide + "\"");
			var l = new List<Task>();
			// This fills l with every guide task.
			TaskManager._m.GetAllEpgTasks(l, false, Task.EForceMode.Default);
			Assert.DoesNotContain(guide, l.Select(t => t.m_Url));
		}
	}
}
