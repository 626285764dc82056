using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using BaseTypes;
using ChList;
using CPC.Engines;
using CPC.Engines.Settings;
using CPC.Scheduler;
using EPG;
using EPG.Data;
using ExchangeHub;
using NoPCLImp;
using ProvidersEngine;
using Tools;
using Xunit;

namespace ElmeVex.Tests
{
	/// <summary>
	/// The core's guide (an XMLTV file imported into the guide data) and its scheduler.
	/// </summary>
	public class CoreTests
	{
		static string NewDir()
		{
			string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(dir);
			return dir;
		}

		static EpgChannel WaitForGuide(ChannelID id)
		{
			EpgChannel found = null;
			for (int i = 0; i < 100 && found == null; i++)
			{
				Thread.Sleep(100);
				found = EpgInstance.MainStorage.Find(id);
			}
			return found;
		}

		[Fact]
		public void An_xmltv_file_fills_the_guide_of_the_channels_it_relates_to_in_utc()
		{
			NoPLCImpementation.Init(null);
			string dir = NewDir();
			string file = Path.Combine(dir, "guide.xml");
			ChannelList list = new ChannelList(new PclFolderImp(dir));

			// The first channel takes the guide of "alpha.tv" through its guide alias (its own name
			// is not in the file); the second is found by name and its guide is shifted by an hour.
			ChannelID id1 = new ChannelID();
			id1.m_DevID = new DeviceID(0, 7);
			id1.m_SID = 31;
			Channel one = new Channel(id1);
			one.m_Caption = "Alpha HD";
			EpgInstance.g_Relations.Set3(one, new EpgAlias(EpgAliasFileID.FromFileName(file), "", "alpha.tv"), EChangesSourceType.Manual, true);
			ChannelID id2 = id1;
			id2.m_SID = 32;
			Channel two = new Channel(id2);
			two.m_Caption = "BETA";
			EpgChannelsRelations.SetShift(two, TimeSpan.FromHours(1), true);
			list.Save(one);
			list.Save(two);

			DateTime day = DateTime.UtcNow.Date.AddDays(1);
			string d = day.ToString("yyyyMMdd");
			File.WriteAllText(file,
				"<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<tv>\n" +
				" <channel id=\"alpha.tv\"><display-name>Another name</display-name></channel>\n" +
				" <channel id=\"b2\"><display-name>Beta</display-name></channel>\n" +
				" <programme start=\"" + d + "080000 +0200\" stop=\"" + d + "093000 +0200\" channel=\"alpha.tv\"><title>Morning</title></programme>\n" +
				" <programme start=\"" + d + "093000 +0200\" channel=\"alpha.tv\"><title>News</title></programme>\n" +
				" <programme start=\"" + d + "110000 +0200\" stop=\"" + d + "120000 +0200\" channel=\"alpha.tv\"><title>Film</title></programme>\n" +
				" <programme start=\"" + d + "070000 EST\" stop=\"" + d + "080000 EST\" channel=\"b2\"><title>Sport</title></programme>\n" +
				"</tv>\n");

			// The guide link goes through the program's update tasks.
			TaskManager._m.Start(null);
			TaskManager._m.Settings.m_EpgLinks.Add(new ElmeVex.ExchangeHub.XmlTvSource { Url = file });
			List<Task> tasks = new List<Task>();
			TaskManager._m.GetAllEpgTasks(tasks, false, Task.EForceMode.ForceNow);
			TaskManager._m.Settings.m_EpgLinks.Clear();
			Assert.True(TaskManager._m.AddTasks(tasks));

			EpgChannel g1 = WaitForGuide(id1), g2 = WaitForGuide(id2);
			Assert.NotNull(g1);
			Assert.NotNull(g2);
			// Zone offsets give UTC; a programme without a stop lasts until the next one.
			Assert.Equal(new[] { "Morning", "News", "Film" }, g1.Events.ConvertAll(e => e.GetDefaultCaption()).ToArray());
			Assert.Equal(day.AddHours(6), g1.Events[0].UtcTime);
			Assert.Equal(day.AddHours(7.5), g1.Events[0].UtcEndTime);
			Assert.Equal(day.AddHours(7.5), g1.Events[1].UtcTime);
			Assert.Equal(day.AddHours(9), g1.Events[1].UtcEndTime);
			Assert.Equal(day.AddHours(10), g1.Events[2].UtcEndTime);
			// EST is 5 hours behind UTC, and the channel's own shift adds one.
			Assert.Single(g2.Events);
			Assert.Equal("Sport", g2.Events[0].GetDefaultCaption());
			Assert.Equal(day.AddHours(13), g2.Events[0].UtcTime);
			Assert.Equal(TimeSpan.FromHours(1), g2.Events[0].Duration);
			Directory.Delete(dir, true);
		}

		[Fact]
		public void A_scheduled_stop_ends_the_playback_at_its_time_and_not_before()
		{
			NoPLCImpementation.Init(null);
			string dir = NewDir();
			CoreStart.Start(dir);
			string src = Path.Combine(dir, "source.ts");
			File.WriteAllBytes(src, new byte[188 * 20]);
			ChannelID id = new ChannelID();
			id.m_DevID = new DeviceID(0, 8);
			id.m_SID = 41;
			Channel ch = new Channel(id);
			ch.m_Caption = "Late show";
			ch.m_Url = new Uri(src).AbsoluteUri;
			Assert.True(Main.SetCurrentChannel(new SetChannelParams(ch, false)).IsGood);

			// tasks saved in the data folder by an earlier run are not this test's
			foreach (SchedulerItem old in CPCScheduler._m.GetList().ToArray())
				CPCScheduler._m.DeleteSchedulerItem(old);
			SchedulerItem item = new SchedulerItem(EType.Command, DateTime.UtcNow.AddSeconds(2));
			item.m_FinishCommand = ESchedulerCommand.Stop;
			item.m_ChannelID = id;
			CPCScheduler._m.AddSchedulerItem(item);
			try
			{
				// The scheduler's tick before the time leaves the task and the playback alone.
				SchedulerProcessor.OnTimer();
				Assert.True(Main.IsAnyPlayback());
				Assert.Contains(CPCScheduler._m.GetList(), i => i.m_ID == item.m_ID);

				Thread.Sleep(2500);
				SchedulerProcessor.OnTimer();
				Assert.False(Main.IsAnyPlayback());
				Assert.Null(CurrentChannelStore.UI_GetCurrent_Channel());
				// A task that runs once is gone once done.
				Assert.DoesNotContain(CPCScheduler._m.GetList(), i => i.m_ID == item.m_ID);
			}
			finally
			{
				CPCScheduler._m.Done();
			}
		}
	}
}
