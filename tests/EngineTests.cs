using System;
using System.IO;
using System.Threading;
using BaseEngine;
using BaseTypes;
using ChList;
using CPC.Engines;
using CPC.Engines.Settings;
using NoPCLImp;
using ProvidersEngine;
using Tools;
using Xunit;

namespace ElmeVex.Tests
{
	/// <summary>
	/// The core's playback path (Main, the engine and its graphs) on the engine stand-in: a
	/// channel whose source is a small local file.
	/// </summary>
	public class EngineTests
	{
		static string _Dir;

		/// <summary> The program's start: owner, settings, TV sources, engine. </summary>
		static void StartCore()
		{
			NoPLCImpementation.Init(null);
			_Dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(_Dir);
			if (Main.Engines.Current != null)
			{
				// the channel history reads the current list (another test may have put its own back)
				if (ChannelList._m == null) new ChannelList(new PclFolderImp(_Dir));
				return;
			}
			new UIC.CpcOwnerInUIC(true);
			NetIniFile ini = new NetIniFile(new PclFileImp(Path.Combine(_Dir, MyFolders.OsDependedIniFileName)));
			CpcEnginesOptions.LoadSettingsIfFirstTime(ini);
			EnginesSettings.Load2(ini, new NetIniFile(new PclFileImp(Path.Combine(_Dir, "ProgTV.ini"))), "");
			InitParameters p = new InitParameters();
			p.ApplicationDataPath = p.LogsPath = new PclFolderImp(_Dir);
			p.ChannelList = new ChannelList(new PclFolderImp(_Dir));
			ProvidersEngineInterface.Init(p, null);
			Main.Start3();
		}

		/// <summary> Plays a channel whose source is a new file of the given size. </summary>
		static Channel Play(string caption, int size, out string source)
		{
			StartCore();
			source = Path.Combine(_Dir, "source.ts");
			byte[] data = new byte[size];
			new Random(size).NextBytes(data);
			File.WriteAllBytes(source, data);
			ChannelID id = new ChannelID();
			id.m_DevID = new DeviceID(0, 9);
			id.m_SID = (ushort)(size % 1000 + 1);
			Channel ch = new Channel(id);
			ch.m_Caption = caption;
			ch.m_Url = new Uri(source).AbsoluteUri;
			GraphID g = Main.SetCurrentChannel(new SetChannelParams(ch, false));
			Assert.True(g.IsGood);
			// What the video window list does when the engine reports its graphs.
			GraphDescriptionList list = Main.Engines.Current.Engine_GetGraphDescriptionList();
			Main.AddNewGraphsIfNeedAndSelectCurrent(list.m_List, list.m_CurrentGraph);
			return ch;
		}

		[Fact]
		public void A_channel_set_through_the_core_plays_on_the_current_graph()
		{
			string source;
			Channel ch = Play("Engine One", 188 * 10, out source);

			Graph graph = Main.GetCurrentGraph();
			Assert.NotNull(graph);
			Assert.Same(ch, graph.GetCurrentChannel());
			Assert.Same(ch, CurrentChannelStore.UI_GetCurrent_Channel());
			Assert.True(Main.IsAnyPlayback());
			Assert.Equal(ENetworkConnectionStatus.Playing, Main.CurrentGraph_GetGraphPlaybackInfo().Signal.m_NetworkStatus);
		}

		[Fact]
		public void A_record_started_and_stopped_leaves_the_file_the_record_options_name()
		{
			string source;
			Play("Engine Two", 188 * 300, out source);
			// The record options: the folder and the name pattern.
			string folder = Path.Combine(_Dir, "records");
			EnginesSettings.Record.m_Folder = folder;
			EnginesSettings.Record.Save();
			CpcEnginesOptions.RecordFormat = "%channel%_rec";

			Graph graph = Main.GetCurrentGraph();
			string fname = "";
			ERecordResult res;
			RecordProcessID id = CPC.Engines.Record.DoRecord(false, graph, ref fname, TimeSpan.Zero, CPC.Scheduler.ESchedulerCommand.None, CpcEnginesOptions.RecordFormat, out res, false);
			Assert.NotNull(id);
			Assert.Equal(ERecordResult.OK, res);
			Assert.Equal(Path.Combine(folder, "Engine Two_rec.ts"), fname);
			Assert.Same(id, graph.m_ManualRecordProcessID);

			long size = new FileInfo(source).Length;
			for (int i = 0; i < 50 && (id.GetStatus() == null || id.GetStatus().m_FileSize < size); i++)
				Thread.Sleep(100);
			Assert.True(id.Stop());
			for (int i = 0; i < 50 && graph.GetRecordPossibility().m_bIsRecodingNow; i++)
				Thread.Sleep(100);
			Assert.False(graph.GetRecordPossibility().m_bIsRecodingNow);
			Assert.Equal(File.ReadAllBytes(source), File.ReadAllBytes(fname));
		}
	}
}
