using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ChList;
using ExchangeHub;
using NoPCLImp;
using Providers;
using Xunit;

namespace ElmeVexTests
{
	/// <summary>
	/// The guide links of a playlist source (File > Open of an M3U, TV Sources guide url): kept in
	/// providers.ini for the next start, and taken from the playlist's url-tvg header.
	/// </summary>
	public class PlaylistGuideLinksTests : IDisposable
	{
		static readonly FieldInfo DataPath = typeof(Tools.MyFolders).GetField("_DataPath", BindingFlags.NonPublic | BindingFlags.Static);
		readonly object m_OldDataPath = DataPath.GetValue(null);
		readonly ProvidersManager m_OldSources = ProvidersManager._m;
		readonly ChannelList m_OldList = ChannelList._m;
		readonly string m_Dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

		public PlaylistGuideLinksTests()
		{
			NoPLCImpementation.Init(null);
			new UIC.LifeCycle.AppLoading().PrePrePreInit_InitFileSystem();
			Directory.CreateDirectory(Path.Combine(m_Dir, "Channels"));
			DataPath.SetValue(null, new PclFolderImp(m_Dir));
			UIC.Options.LoadSettingsIfFirstTime(false);
			ProvidersManager._m = new ProvidersManager(new PclFolderImp(m_Dir), null);
			ProvidersManager._m.Load();
			new ChannelList(ChannelList.GetDefaultChannelsPath()).Load(null, false, null);
		}

		public void Dispose()
		{
			DataPath.SetValue(null, m_OldDataPath);
			ProvidersManager._m = m_OldSources;
			ChannelList._m = m_OldList;
			try { Directory.Delete(m_Dir, true); } catch (IOException) { }
		}

		/// <summary>File > Open of a playlist whose header names the given guide links; its source.</summary>
		CustomListProvider Open(string header)
		{
			string m3u = Path.Combine(m_Dir, "guides.m3u");
			File.WriteAllText(m3u, "#EXTM3U" + header + "\n#EXTINF:-1 tvg-id=\"ga\",Guide A\nhttp://example.invalid/a.m3u8\n");
			Assert.True(ProvidersManager._m.SetIptvUrlOrNewIptvProvider(null, m3u));
			return ProvidersManager._m.GetProviders().OfType<CustomListProvider>().Single(p => p.GetChannelListM3uUrl() == m3u);
		}

		/// <summary>The urls Service > Update EPG base downloads.</summary>
		static List<string> EpgUrls()
		{
			var l = new List<Task>();
			TaskManager._m.GetAllEpgTasks(l, false, Task.EForceMode.Default);
			return l.Select(t => t.m_Url).ToList();
		}

		// A guide url typed on the playlist's page in TV Sources is still the source's guide link
		// after the next start, so Update EPG base downloads it then.
		[Fact]
		public void A_guide_link_typed_for_a_playlist_is_downloaded_after_the_next_start()
		{
			string guide = Path.Combine(m_Dir, "typed.xml");
			var prov = Open("");
			prov.m_XmlTvLinks.Add(new ElmeVex.ExchangeHub.XmlTvSource { Url = guide, Alias = "Typed" });
			ProvidersManager._m.Save();

			ProvidersManager._m = new ProvidersManager(new PclFolderImp(m_Dir), null);
			ProvidersManager._m.Load();
			Assert.Contains(guide, EpgUrls());
			Assert.Equal("Typed", ProvidersManager._m.GetProviders().OfType<CustomListProvider>().First(p => p.GetDeviceID().All == prov.GetDeviceID().All).m_XmlTvLinks.Single().Alias);
		}

		// The url-tvg links of the playlist's header become its guide links when it is opened.
		[Fact]
		public void The_url_tvg_links_of_an_opened_playlist_are_downloaded_by_Update_EPG_base()
		{
			string a = Path.Combine(m_Dir, "a.xml"), b = Path.Combine(m_Dir, "b.xml.gz");
			Open(" url-tvg=\"" + a + "," + b + "\"");
			var urls = EpgUrls();
			Assert.Contains(a, urls);
			Assert.Contains(b, urls);
		}

		// Re-read with a changed header, the playlist's own link is replaced; a typed one stays.
		[Fact]
		public void A_changed_url_tvg_replaces_the_playlist_link_but_not_a_typed_one()
		{
			string typed = Path.Combine(m_Dir, "typed.xml");
			var prov = Open(" url-tvg=\"" + Path.Combine(m_Dir, "old.xml") + "\"");
			prov.m_XmlTvLinks.Insert(0, new ElmeVex.ExchangeHub.XmlTvSource { Url = typed });
			string now = Path.Combine(m_Dir, "new.xml");
			Open(" url-tvg=\"" + now + "\"");
			Assert.Equal(new[] { typed, now }, prov.m_XmlTvLinks.Select(x => x.Url));
		}
	}
}
