/*
 * Checks that the number-entry OSD counts its three-second wait in UTC. The test writes a
 * two-channel base and list into a fresh temp folder, starts the core on it and loads the list,
 * then sets TZ to a zone more than nine hours behind UTC; ClearCachedData makes TimeZoneInfo
 * reread the zone. Pressing "1" leaves the entry open, since channels 1 and 12 both fit, and the
 * form must ask to close at UtcNow plus 4 s, tuning channel 1. Dispose hides the OSD, restores TZ
 * and the swapped singletons and deletes the folder.
 */
using System;
using System.IO;
using ChList;
using CPC.Engines;
using ElmeVex;
using NoPCLImp;
using Xunit;

namespace ElmeVexTests
{
	/// <summary>The main timer's OSD poll passes UTC: the number entry counts its 3 s in UTC whatever the local zone.</summary>
	public class OsdClockTests : IDisposable
	{
		readonly string m_OldTz = Environment.GetEnvironmentVariable("TZ");
		readonly ChannelList m_OldList = ChannelList._m;
		readonly CPC.Engines.Storage.ChannelsHistory m_OldHistory = CPC.Engines.Storage.ChannelsHistory._m;
		readonly string m_Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

		public void Dispose()
		{
			COSDManager.manager.osdChannelList.Hide();
			Environment.SetEnvironmentVariable("TZ", m_OldTz);
			TimeZoneInfo.ClearCachedData();
			ChannelList._m = m_OldList;
			CPC.Engines.Storage.ChannelsHistory._m = m_OldHistory;
			Directory.Delete(m_Dir, true);
		}

		[Fact]
		public void West_of_UTC_the_number_entry_waits_3_seconds_after_a_digit_before_it_tunes()
		{
			string one = "00000009.0000000000000001.1B59", twelve = "00000009.0000000000000001.1B5A";
			File.WriteAllLines(Path.Combine(m_Dir, "channelbase.txt"), new[] { "id=" + one + "\tname=One\turl=file:///one.ts\tnum=1", "id=" + twelve + "\tname=Twelve\turl=file:///twelve.ts\tnum=12" });
			File.WriteAllLines(Path.Combine(m_Dir, "lists.txt"), new[] { "all.txt" });
			File.WriteAllLines(Path.Combine(m_Dir, "all.txt"), new[] { "#caption=All", "#all=1", "|" + one, "|" + twelve });
			ElmeVex.Tests.CoreStart.Start(m_Dir, false);
			new ChannelList(new PclFolderImp(m_Dir)).Load(null, false, null);
			CPC.Engines.Storage.ChannelsHistory._m = new CPC.Engines.Storage.ChannelsHistory();
			Environment.SetEnvironmentVariable("TZ", "Pacific/Honolulu");
			TimeZoneInfo.ClearCachedData();
			// Unless the local offset is over nine hours, a wait checked against local time
			// instead of UTC would pass too, and the test could not tell the two apart.
			Assert.True(DateTime.UtcNow - DateTime.Now > TimeSpan.FromHours(9));

			// "1" fits 1 and 12: the poll leaves it; 3 s later the first that fits plays
			COSDManager.manager.Actions_ShowGlobalNumberMode(COSDManager.EKeys.One);
			COSDManager.manager.HideExpiredWindows();
			Assert.True(COSDManager.manager.osdChannelList.IsVisible);
			Assert.True(((BaseOsdForm)COSDManager.manager.osdChannelList.Form).IsRequestClose(DateTime.UtcNow.AddSeconds(4), TimeSpan.FromHours(1)));
			Assert.Equal(one, CurrentChannelStore.UI_GetCurrent_Channel().m_ID.GetAsString());
		}
	}
}
