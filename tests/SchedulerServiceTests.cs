using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using BaseTypes;
using ChList;
using CPC.Scheduler;
using NoPCLImp;
using Xunit;

namespace ElmeVex.Tests
{
	/// <summary>
	/// The scheduler service started as its own program, with no display: it runs the tasks the
	/// program's scheduler saved in the data folder.
	/// </summary>
	public class SchedulerServiceTests
	{
		static bool Has(string file, string text)
		{
			try { return File.Exists(file) && File.ReadAllText(file).Contains(text); } catch (IOException) { return false; }
		}

		// Recording asks the program's licence limit check; with no licence registered (the
		// registration stand-in refuses every key) the record is refused and logged.
		[Fact]
		public void Saved_tasks_run_at_their_time_an_unlicensed_record_and_a_missing_channel_are_logged_and_skipped()
		{
			// Mono takes LocalApplicationData from XDG_DATA_HOME: the service's data folder is dir/ElmeVex.
			string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			string data = Path.Combine(dir, "ElmeVex");
			Directory.CreateDirectory(Path.Combine(data, "Channels"));
			string src = Path.Combine(dir, "source.ts"), rec = Path.Combine(dir, "record.ts");
			File.WriteAllBytes(src, new byte[1000]);

			// One channel, playing the local file.
			ChannelID id = new ChannelID();
			id.m_DevID = new DeviceID(0, 1);
			id.m_SID = 1;
			Channel ch = new Channel(id);
			ch.m_Caption = "Test";
			ch.m_Url = src;
			ChannelList list = new ChannelList(new PclFolderImp(Path.Combine(data, "Channels")));
			list.Save(ch);
			list.Save();

			// Two tasks saved by the program's scheduler: one on the channel, one on a channel not in the list.
			SchedulerProcessor.InitLog(null, false);
			SCreateInstanceParams2 p = new SCreateInstanceParams2();
			p.m_DataPath = new PclFolderImp(data);
			p.m_Mode = ESchedulerMode.Service_Client;
			p.m_pCommandPerformance = CPCScheduler._m;
			SchedulerProcessor.Start(p);
			SchedulerItem task = new SchedulerItem(EType.Record, DateTime.UtcNow.AddSeconds(2));
			task.m_Duration = TimeSpan.FromSeconds(8);
			task.m_ChannelID = id;
			task.m_Name = "Test";
			task.m_FileName = rec;
			SchedulerProcessor.AddItem(task);
			task.m_ChannelID.m_SID = 2;
			task.m_FileName = Path.Combine(dir, "missing.ts");
			SchedulerProcessor.AddItem(task);
			SchedulerProcessor.Stop();

			// Next to the tests when all build into one folder, else in the service's own bin.
			string here = Path.GetDirectoryName(typeof(SchedulerServiceTests).Assembly.Location);
			string exe = Path.Combine(here, "NetSchedulerService.exe");
			if (!File.Exists(exe))
				exe = Path.Combine(here, "..", "..", "NetSchedulerService", "bin", "NetSchedulerService.exe");
			ProcessStartInfo si = new ProcessStartInfo("mono", "\"" + Path.GetFullPath(exe) + "\" --console");
			si.UseShellExecute = false;
			si.RedirectStandardInput = true;
			si.EnvironmentVariables["XDG_DATA_HOME"] = dir;
			si.EnvironmentVariables.Remove("DISPLAY");
			string log = Path.Combine(data, "Logs", "NetSchedulerService.log"), slog = Path.Combine(data, "Logs", "Scheduler.log");
			using (Process svc = Process.Start(si))
			{
				DateTime until = DateTime.UtcNow.AddSeconds(60);
				while (DateTime.UtcNow < until && !(Has(slog, "Remove item #1") && Has(slog, "Remove item #2")))
					Thread.Sleep(300);
				svc.StandardInput.WriteLine();
				if (!svc.WaitForExit(20000))
					svc.Kill();
			}

			Assert.False(File.Exists(rec));
			Assert.False(File.Exists(Path.Combine(dir, "missing.ts")));
			string text = File.ReadAllText(log);
			// Refused cleanly: the limit message reaches the log (no window), the reason is the limit.
			Assert.Contains("ErrorMessageBox: ", text);
			Assert.Contains("Error: task #1 record not started GRAPH_RECORD_LIMIT_NOTIFICATION_CLIPS_SAVE", text);
			Assert.Contains("Error: task #1 StartRecordError", text);
			Assert.Contains("Error: task #2 SetChannelError", text);
			SchedulerProcessor.Start(p);
			Assert.Empty(SchedulerProcessor.GetList());
			SchedulerProcessor.Stop();
			Directory.Delete(dir, true);
		}
	}
}
