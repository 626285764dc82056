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
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.LeftSide;
using UIC.RightSide;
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
			CoreStart.Start(_Dir);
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
			// the engine's report of an unsupported channel reaches the graph once
			var h = (Delegate)typeof(CPC.Engines.ProgEngine.EngineBackApi).GetField("_NotSupportedChannel", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi._BackApi);
			Assert.Single(h.GetInvocationList(), d => d.Target == graph);
		}

		[Fact]
		public void A_record_through_the_core_gets_its_file_name_and_is_refused_by_the_licence_check()
		{
			string source;
			Play("Engine Two", 188 * 300, out source);
			// The record options: the folder and the name pattern.
			string folder = Path.Combine(_Dir, "records");
			EnginesSettings.Record.m_Folder = folder;
			EnginesSettings.Record.Save();
			CpcEnginesOptions.RecordFormat = "%channel%_rec";
			// the refusal is told in a message box on the main app window (handled here, not shown)
			if (AppWindowsManager._m == null) AppWindowsManager._m = new AppWindowsManager();
			if (AppWindowsManager.MainWindow == null) AppWindowsManager.MainWindow = new AppWindow(MultiAppWindow.EWCID.Main);
			bool told = false;
			AppWindow.SwitchModeHookHandler hook = (ref ELeftSideMode l, ref ERightSideMode r, DlgPanelInitParams p) => { told |= l == ELeftSideMode.MessageBox; return true; };
			AppWindowsManager.MainWindow.SwitchModeHook += hook;
			try
			{
				string fname = "";
				ERecordResult res;
				RecordProcessID id = CPC.Engines.Record.DoRecord(false, Main.GetCurrentGraph(), ref fname, TimeSpan.Zero, CPC.Scheduler.ESchedulerCommand.None, CpcEnginesOptions.RecordFormat, out res, false);
				Assert.Null(id);
				Assert.Equal(ERecordResult.GRAPH_RECORD_LIMIT_NOTIFICATION_CLIPS_SAVE, res);
				Assert.True(told);
				Assert.Equal(Path.Combine(folder, "Engine Two_rec.ts"), fname);
				Assert.False(File.Exists(fname));
			}
			finally
			{
				AppWindowsManager.MainWindow.SwitchModeHook -= hook;
			}
		}
	}
}
