/*
 * Covers four areas: the main window's panels in design mode, the version text that Help > About
 * shows, command-line parsing and execution through the action list, and the single-start mutex.
 * Tests that swap static instances (AppVersion's assembly field, UIApi._m, ChannelList._m) save
 * them first and restore them in finally blocks, so later tests see the originals. The
 * command-line test puts a RealProxy in place of the UI API, so calls from the actions are
 * recorded instead of reaching a window.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using BaseTypes;
using ChList;
using CommonWin32;
using CPC.Engines.ProgEngine;
using CPC.Engines.Settings;
using ElmeVex.Actions;
using NoPCLImp;
using Xunit;

namespace ElmeVex.Tests
{
	/// <summary>The program's main window, as the skin editor builds it (design mode, no engine), and its command line.</summary>
	public class StartTests
	{
		[Fact]
		public void DesignModeMainFormHasItsPanels()
		{
			NoPCLImp.NoPLCImpementation.Init(null);
			using (var f = new MainForm(true)) {
				// Find searches all nested children, so a panel counts wherever it sits in the
				// control tree.
				foreach (string name in new[] { "MainMenu", "ToolBar", "m_LeftPanel", "ChannelsTabControl", "m_VideoTabControl", "NavigationPanel", "StatusBarPanel" })
					Assert.NotEmpty(f.Controls.Find(name, true));
			}
		}

		/// <summary>Records the calls the actions make on the main window's API.</summary>
		class UiRecorder : RealProxy
		{
			/// <summary>
			/// Every call made through the proxy, in call order.
			/// </summary>
			public readonly List<IMethodCallMessage> Calls = new List<IMethodCallMessage>();
			public UiRecorder() : base(typeof(IUIApi)) { }
			public override IMessage Invoke(IMessage msg)
			{
				var call = (IMethodCallMessage)msg;
				Calls.Add(call);
				// Gives back a null return value and no out arguments, so each recorded UI method
				// does nothing.
				return new ReturnMessage(null, null, 0, call.LogicalCallContext, call);
			}
			/// <summary>
			/// Takes the latest call with that name; Last throws if the method was never called.
			/// </summary>
			public object[] Args(string method) { return Calls.Last(c => c.MethodName == method).Args; }
		}

		[Fact]
		public void Help_About_shows_the_version_of_the_release_the_exe_builds()
		{
			// Program.Main hands the exe to AppVersion, whose text About shows (011_part: 5.0.927)
			var exe = typeof(UIC.Helpers.AppVersion).GetField("m_MainAssembly", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
			// Both the private field and the current text are saved, so the finally block can put
			// each back.
			object oldExe = exe.GetValue(null);
			string old = UIC.Helpers.AppVersion.Get();
			try {
				UIC.Helpers.AppVersion.Init(typeof(MainForm).Assembly);
				UIC.Helpers.AppVersion.Init("");
				Assert.Equal("5.00.927", UIC.Helpers.AppVersion.Get());
			} finally {
				exe.SetValue(null, oldExe);
				UIC.Helpers.AppVersion.Init(old);
			}
		}

		[Fact]
		public void The_command_line_runs_Mute_CH_and_restores_the_window_for_a_file()
		{
			// the action list as ActionListTests sets it up (temp data folder, no OSD dialog open)
			RuntimeHelpers.RunClassConstructor(typeof(ActionListTests).TypeHandle);
			// Settings are loaded only when no earlier test has loaded them, backed by a temp ini
			// file.
			if (CpcEnginesOptions.Ini == null)
				CpcEnginesOptions.LoadSettingsIfFirstTime(new Tools.NetIniFile(new PclFileImp(Path.GetTempFileName())));
			IEnginePlatformApi.g_EnginePlatformApi = EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper;
			var rec = new UiRecorder();
			IUIApi oldUi = UIApi._m;
			ChannelList oldList = ChannelList._m;
			// From here on, every UI call made by the actions lands in rec.Calls.
			UIApi._m = (IUIApi)rec.GetTransparentProxy();
			// Constructing the list replaces ChannelList._m, which the finally block restores.
			new ChannelList(new PclFolderImp(Path.GetTempPath()));
			try {
				var pairs = CommandLineSender.ParseCommandLine("\"ElmeVex.exe\" /Mute:on /CH@{id}");
				Assert.Equal(new[] { "Mute", "CH@{id}" }, pairs.Select(p => p.Key));
				// A switch followed by another keeps its trailing space, as in "on ". A switch
				// with no colon gets an empty value.
				Assert.Equal(new[] { "on ", "" }, pairs.Select(p => p.Value));
				Assert.Equal("Mute", CActionList._m.FindByAlias("mute").GetSaveName());

				CpcEnginesOptions.Mute = false;
				// A bare /Mute turns mute on; the next line's /Mute:off turns it off again.
				CActionList._m.ExecuteCommandLine("\"ElmeVex.exe\" /Mute", true);
				Assert.True(CpcEnginesOptions.Mute);
				CActionList._m.ExecuteCommandLine("\"ElmeVex.exe\" /Mute:off", true);
				Assert.False(CpcEnginesOptions.Mute);

				var id = new ChannelID();
				id.m_SID = 0x1234;
				CActionList._m.ExecuteCommandLine("\"ElmeVex.exe\" /CH@" + id.GetAsString(), true);
				var p0 = (UIApi.CSetChannelParams)rec.Args("ActionList_SetChannel")[0];
				Assert.Equal(0x1234, p0.m_ChannelID.m_SID);

				// a file name only (no '/' switch): no action, the window is brought back
				Assert.Empty(CommandLineSender.ParseCommandLine("\"ElmeVex.exe\" movie.ts"));
				// Only calls made after this count are checked, and Single requires exactly one.
				int calls = rec.Calls.Count;
				CActionList._m.ExecuteCommandLine("\"ElmeVex.exe\" movie.ts", true);
				Assert.Equal("ActionList_RestoreFromMinizidIfNeed", rec.Calls.Skip(calls).Single().MethodName);
			} finally {
				UIApi._m = oldUi;
				ChannelList._m = oldList;
			}
		}

		[Fact]
		public void A_second_start_finds_the_first_ones_mutex()
		{
			// The first call creates the mutex. A second call in the same process finds it and
			// returns false. OnExit then releases it for later runs.
			Assert.True(CommandLineSender.TryOnStartApp());
			Assert.False(CommandLineSender.TryOnStartApp());
			CommandLineSender.OnExit();
		}
	}
}
