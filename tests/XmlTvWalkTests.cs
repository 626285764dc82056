using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BaseTypes;
using ChList;
using ElmeVex.Actions;
using ElmeVex.UiEpg;
using EPG;
using EPG.Data;
using ExchangeHub;
using NoPCLImp;
using Providers;
using UIC.Actions;
using UIC.Actions.MenuHotKeysActions;
using UIC.AppWindows;
using Xunit;

namespace ElmeVexTests
{
	/// <summary>
	/// XMLTV import with channel relations and time shifts, and Update EPG base with a playlist's
	/// guide link, on a list opened from an M3U file (File > Open).
	/// </summary>
	public class XmlTvWalkTests : IDisposable
	{
		static readonly FieldInfo DataPath = typeof(Tools.MyFolders).GetField("_DataPath", BindingFlags.NonPublic | BindingFlags.Static);
		readonly object m_OldDataPath = DataPath.GetValue(null);
		readonly ProvidersManager m_OldSources = ProvidersManager._m;
		readonly ChannelList m_OldList = ChannelList._m;
		readonly ActionsManager m_OldActions = ActionsManager._m;
		readonly string m_Dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		readonly string m_M3u;
		readonly DateTime m_Hour = DateTime.UtcNow.Date.AddHours(DateTime.UtcNow.Hour);

		public XmlTvWalkTests()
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
			new ChannelList(ChannelList.GetDefaultChannelsPath()).Load(null, false, null);
			m_M3u = Path.Combine(m_Dir, "walkxml.m3u");
			File.WriteAllText(m_M3u, "#EXTM3U\n#EXTINF:-1 tvg-id=\"wa\",Walk A\nhttp://example.invalid/a.m3u8\n#EXTINF:-1,Walk B\nhttp://example.invalid/b.m3u8\n");
			Assert.True(ProvidersManager._m.SetIptvUrlOrNewIptvProvider(null, m_M3u));
		}

		public void Dispose()
		{
			DataPath.SetValue(null, m_OldDataPath);
			ProvidersManager._m = m_OldSources;
			ChannelList._m = m_OldList;
			ActionsManager._m = m_OldActions;
			EpgInstance.MainStorage.ResetBase();
			try { Directory.Delete(m_Dir, true); } catch (IOException) { }
		}

		Channel Ch(string name)
		{
			return ChannelList._m.m_Storage.GetAll().Single(c => c.m_Caption == name);
		}

		/// <summary>An XMLTV file of a channel with one hour-long programme from the current hour (and other channels).</summary>
		string Guide(string file, string id, string name, string title, string others = "")
		{
			string path = Path.Combine(m_Dir, file);
			File.WriteAllText(path, "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<tv>\n <channel id=\"" + id + "\"><display-name>" + name + "</display-name></channel>\n" + others +
				" <programme start=\"" + m_Hour.ToString("yyyyMMddHHmmss") + " +0000\" stop=\"" + m_Hour.AddHours(1).ToString("yyyyMMddHHmmss") +
				" +0000\" channel=\"" + id + "\"><title>" + title + "</title></programme>\n</tv>\n");
			return path;
		}

		// The guide window's import (EpgForm.importButton_Click): a file channel no list channel
		// matches opens the relations dialog, which offers it; picked with a shift, OK relates it
		// and the re-import brings its programme to the channel, shifted.
		[Fact]
		public void The_relations_dialog_of_an_import_offers_the_unmatched_file_channel_and_relates_it_with_its_shift()
		{
			string file = Guide("beeguide.xml", "bee", "Bee Channel", "Bee cartoons");
			string error = "";
			ImportEpgChannelsList read = Import.ReadEpgFile(new PclFileImp(file), null, file, null, ref error, ImportEpgChannelsList.RequestAllData());
			bool needForm;
			EpgInstance.MainStorage.ImportList(ChannelList._m.m_EpgChannelsRelations.UpdateChannelIDinEpgList(read, file, out needForm));
			Assert.True(needForm);
			Channel b = Ch("Walk B");
			Assert.Null(EpgInstance.MainStorage.Find(b.m_ID));

			using (var form = new XmlTvChannelsRelationsForm(ChannelList._m.m_EpgChannelsRelations, new DeviceID()))
			{
				form.Show();
				DataGridView grid = form.Controls.OfType<DataGridView>().Single();
				DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == "Walk B");
				string offered = ((DataGridViewComboBoxColumn)grid.Columns[1]).Items.Cast<string>().Single(s => s.StartsWith("Bee Channel"));
				row.Cells[1].Value = offered;
				row.Cells[2].Value = 30;
				((Button)form.AcceptButton).PerformClick();
				Assert.True(form.IsUpdated);
			}
			EpgInstance.MainStorage.ImportList(ChannelList._m.m_EpgChannelsRelations.UpdateChannelIDinEpgList(read, file, out needForm));
			EpgEvent ev = EpgInstance.MainStorage.Find(b.m_ID).Events.Single();
			Assert.Equal("Bee cartoons", ev.GetDefaultCaption());
			Assert.Equal(m_Hour.AddMinutes(30), ev.UtcTime);
		}

		// A link and a shift set in the relations dialog (guide window: Time offset) are in the
		// channel base the next start reads.
		[Fact]
		public void A_link_and_shift_set_in_the_relations_dialog_are_kept_for_the_next_start()
		{
			string file = Guide("otherguide.xml", "x9", "Other name", "Other show");
			string error = "";
			ImportEpgChannelsList read = Import.ReadEpgFile(new PclFileImp(file), null, file, null, ref error, ImportEpgChannelsList.RequestAllData());
			bool needForm;
			ChannelList._m.m_EpgChannelsRelations.UpdateChannelIDinEpgList(read, file, out needForm);
			ChannelID id = Ch("Walk B").m_ID;
			using (var form = new XmlTvChannelsRelationsForm(ChannelList._m.m_EpgChannelsRelations, new DeviceID()))
			{
				form.Show();
				DataGridView grid = form.Controls.OfType<DataGridView>().Single();
				DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == "Walk B");
				row.Cells[1].Value = ((DataGridViewComboBoxColumn)grid.Columns[1]).Items.Cast<string>().Single(s => s.StartsWith("Other name"));
				row.Cells[2].Value = -60;
				((Button)form.AcceptButton).PerformClick();
			}

			new ChannelList(ChannelList.GetDefaultChannelsPath()).Load(null, false, null);
			Channel next = ChannelList._m.m_Storage.GetAll().Single(c => c.m_ID.Equals(id));
			Assert.Equal(TimeSpan.FromMinutes(-60), next.m_EpgShift);
			Assert.NotNull(next.m_EpgAlias);
			Assert.True(next.m_EpgAlias.IsSameWithoutFileID(new EpgAlias(EpgAliasFileID.FromFileName(file), "Other name", "x9")));
		}

		// TV Sources: a guide link typed in the playlist's settings is downloaded by Service >
		// Update EPG base (Ctrl+Alt+G) for the channel whose guide id it names; its other channels
		// are then offered for linking (channel properties: Select guide source).
		[Fact]
		public void Update_EPG_base_downloads_the_guide_link_of_a_playlist_and_offers_its_other_channels()
		{
			string file = Guide("listguide.xml", "wa", "Walk A", "Playlist guide show", " <channel id=\"zz\"><display-name>Zed</display-name></channel>\n");
			var prov = ProvidersManager._m.GetProviders().OfType<CustomListProvider>().Single(p => p.GetChannelListM3uUrl() == m_M3u);
			ChannelList._m.SelectList(ChannelList._m.GetTreesList().Single(t => t.GetTreeCaption() == "walkxml"), false);
			TaskManager._m.Start(null);
			prov.m_XmlTvLinks.Add(new ElmeVex.ExchangeHub.XmlTvSource { Url = file });
			Assert.True(ActionsManager._m.FindMenuHotkeyAction(Shortcuts.UpdateAndScanEpg).Execute());
			Assert.Contains(EpgInstance.MainStorage.Find(Ch("Walk A").m_ID).Events, e => e.GetDefaultCaption() == "Playlist guide show");
			EpgInstance.g_Relations.RefreshShortNames(Ch("Walk B").m_ID.m_DevID);
			Assert.Contains(EpgInstance.g_Relations.GetEpgAliases(), a => a.StartsWith("Zed / zz"));
		}
	}
}
