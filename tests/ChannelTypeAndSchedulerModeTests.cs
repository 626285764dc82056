using System;
using System.IO;
using System.Linq;
using System.Reflection;
using BaseTypes;
using ChList;
using NoPCLImp;
using Providers;
using Xunit;

namespace ElmeVexTests
{
	/// <summary>
	/// A channel's TV/radio type and folder as set in its Properties, kept in the channel base over a restart.
	/// </summary>
	public class ChannelTypeAndSchedulerModeTests : IDisposable
	{
		static readonly FieldInfo DataPath = typeof(Tools.MyFolders).GetField("_DataPath", BindingFlags.NonPublic | BindingFlags.Static);
		readonly object m_OldDataPath = DataPath.GetValue(null);
		readonly ProvidersManager m_OldSources = ProvidersManager._m;
		readonly ChannelList m_OldList = ChannelList._m;
		readonly string m_Dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

		public ChannelTypeAndSchedulerModeTests()
		{
			NoPLCImpementation.Init(null);
			Directory.CreateDirectory(Path.Combine(m_Dir, "Channels"));
			DataPath.SetValue(null, new PclFolderImp(m_Dir));
			ProvidersManager._m = new ProvidersManager(new PclFolderImp(m_Dir), null);
			ProvidersManager._m.Load();
			new ChannelList(ChannelList.GetDefaultChannelsPath()).Load(null, false, null);
		}

		public void Dispose()
		{
			DataPath.SetValue(null, m_OldDataPath);
			ProvidersManager._m = m_OldSources;
			ChannelList._m = m_OldList;
			Directory.Delete(m_Dir, true);
		}

		[Fact]
		public void An_m3u_channel_made_TV_in_its_properties_is_still_TV_after_a_restart()
		{
			string file = Path.Combine(m_Dir, "my.m3u");
			File.WriteAllText(file, "#EXTM3U\n#EXTINF:-1,Alpha One\nhttp://example.invalid/a.m3u8\n");
			Assert.True(ProvidersManager._m.SetIptvUrlOrNewIptvProvider(null, file));
			Channel ch = ChannelList._m.GetAll().Single();
			Assert.Equal(EChannelType.Radio, ch.ChannelType);

			// What the Properties' Radio box and OK do: the type, then the quick save of the channel.
			ch.ChannelType = EChannelType.Tv;
			ChannelList._m.TrySaveSingleChannelFromBase(ch, ChList.Storage.ChannelsStorage.EQickSaveFields.Undefined);

			ChannelList again = new ChannelList(ChannelList.GetDefaultChannelsPath());
			again.Load(null, false, null);
			Assert.Equal(EChannelType.Tv, again.FindChannel(ch.m_ID).ChannelType);
		}

		[Fact]
		public void A_folder_typed_in_a_channels_properties_is_still_there_after_a_restart()
		{
			string file = Path.Combine(m_Dir, "my.m3u");
			File.WriteAllText(file, "#EXTM3U\n#EXTINF:-1,Alpha One\nhttp://example.invalid/a.m3u8\n");
			Assert.True(ProvidersManager._m.SetIptvUrlOrNewIptvProvider(null, file));
			Channel ch = ChannelList._m.GetAll().Single();

			// What the Properties' Folder field and OK do: the folder, then the quick save of the channel.
			ch.m_FolderName = "Sports";
			ChannelList._m.TrySaveSingleChannelFromBase(ch, ChList.Storage.ChannelsStorage.EQickSaveFields.Undefined);

			ChannelList again = new ChannelList(ChannelList.GetDefaultChannelsPath());
			again.Load(null, false, null);
			Assert.Equal("Sports", again.FindChannel(ch.m_ID).m_FolderName);
		}

		// TV Sources' Update reads the playlist again: its channel keeps the user's adult mark and favourites.
		[Fact]
		public void A_playlist_read_again_keeps_the_adult_mark_and_favourites_of_its_channel()
		{
			string file = Path.Combine(m_Dir, "my.m3u");
			File.WriteAllText(file, "#EXTM3U\n#EXTINF:-1,Alpha One\nhttp://example.invalid/a.m3u8\n");
			Assert.True(ProvidersManager._m.SetIptvUrlOrNewIptvProvider(null, file));
			Channel ch = ChannelList._m.GetAll().Single();
			ch.SetFlag(EChFlags.AdultChannel, true);
			ch.SetFavorites(0, true);
			ch.SetFavorites(2, true);

			Assert.True(ProvidersManager._m.FindProviderForDeviceID(ch.m_ID.m_DevID).ScanOrUpdate(null, new System.Collections.Generic.List<ExchangeHub.Task>(), false));
			Channel read = ChannelList._m.FindChannel(ch.m_ID);
			Assert.True(read.IsFlag(EChFlags.AdultChannel));
			Assert.Equal(ch.Favorites, read.Favorites);
		}

		// The playlist opened again after a restart: its channel keeps the folder, Radio box (video PID), language streams and teletext PID of the channel base.
		[Fact]
		public void A_playlist_read_again_after_a_restart_keeps_the_folder_type_and_streams_of_its_channel()
		{
			string file = Path.Combine(m_Dir, "my.m3u"), bas = Path.Combine(m_Dir, "Channels", "channelbase.txt");
			File.WriteAllText(file, "#EXTM3U\n#EXTINF:-1,Alpha One\nhttp://example.invalid/a.m3u8\n");
			Assert.True(ProvidersManager._m.SetIptvUrlOrNewIptvProvider(null, file));
			File.WriteAllText(bas, File.ReadAllText(bas).TrimEnd() + "\tfolder=Sports\tvpid=256\tlng=Audio:101:eng\ttpid=300\n");
			new ChannelList(ChannelList.GetDefaultChannelsPath()).Load(null, false, null);

			Assert.True(ProvidersManager._m.SetIptvUrlOrNewIptvProvider(null, file));
			Channel read = ChannelList._m.GetAll().Single();
			Assert.Equal("Sports", read.m_FolderName);
			Assert.Equal(EChannelType.Tv, read.ChannelType);
			Assert.Equal(101, read.m_LngStreams[0].m_Pid);
			Assert.Equal(300, read.GetTeletextPid());
		}
	}
}
