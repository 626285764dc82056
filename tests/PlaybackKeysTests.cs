/*
 * Tests that send keys through CActionList's key filter to the playback actions and check the
 * result. The constructor starts the core in a temp folder shared by every instance. It then swaps
 * in a fresh channel list, channel history, a window-less UI proxy and a desktop actions manager.
 * Dispose stops the current channel and puts the saved singletons back. Each test plays a local
 * zero-filled .ts file as the current channel, then checks pause state, timeshift times or the
 * mute option.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using BaseEngine;
using BaseTypes;
using ChList;
using CPC.Engines;
using ElmeVex;
using ElmeVex.Actions;
using ElmeVex.Tests;
using NoPCLImp;
using UIC.Actions;
using UIC.AppWindows;
using Xunit;

namespace ElmeVexTests
{
	/// <summary>
	/// Playback keys of the main window: the key filter (CActionList) hands keys no desktop binding
	/// takes to the UIC action list, whose playback actions bind Space and the media keys.
	/// </summary>
	public class PlaybackKeysTests : IDisposable
	{
		/// <summary>
		/// Set by the first instance and reused by every later one; the folder is not deleted here.
		/// </summary>
		static string _Dir;
		/// <summary>
		/// These read the singletons before the constructor replaces them, so Dispose can restore
		/// them.
		/// </summary>
		readonly IUIApi m_OldUi = UIApi._m;
		readonly ActionsManager m_OldActions = ActionsManager._m;
		readonly ChannelList m_OldList = ChannelList._m;
		readonly CPC.Engines.Storage.ChannelsHistory m_OldHistory = CPC.Engines.Storage.ChannelsHistory._m;

		/// <summary>The UI API without a main window to refresh: every call answers its default.</summary>
		class NoWindowUi : RealProxy
		{
			public NoWindowUi() : base(typeof(IUIApi)) { }
			public override IMessage Invoke(IMessage msg)
			{
				var call = (IMethodCallMessage)msg;
				Type t = ((MethodInfo)call.MethodBase).ReturnType;
				// A value-type return gets its default instance (false, 0) because a null return
				// value can't be unboxed; void and reference returns get null.
				return new ReturnMessage(t.IsValueType && t != typeof(void) ? Activator.CreateInstance(t) : null, null, 0, call.LogicalCallContext, call);
			}
		}

		// The program's start as ScreensTests makes it: core, the desktop's action lists.
		public PlaybackKeysTests()
		{
			NoPLCImpementation.Init(null);
			// the main window's app window (MainForm sets it)
			if (AppWindowsManager._m == null) AppWindowsManager._m = new AppWindowsManager();
			if (AppWindowsManager.MainWindow == null) AppWindowsManager.MainWindow = new AppWindow(MultiAppWindow.EWCID.Main);
			// Forces ActionListTests' static constructor to run now, before CoreStart, instead of
			// on that type's first use.
			RuntimeHelpers.RunClassConstructor(typeof(ActionListTests).TypeHandle);
			if (_Dir == null)
			{
				_Dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
				Directory.CreateDirectory(_Dir);
			}
			CoreStart.Start(_Dir);
			new ChannelList(new PclFolderImp(_Dir));
			CPC.Engines.Storage.ChannelsHistory._m = new CPC.Engines.Storage.ChannelsHistory();
			UIApi._m = (IUIApi)new NoWindowUi().GetTransparentProxy();
			ActionsManager._m = new DesktopActionsManager();
			ActionsManager._m.Init();
		}

		public void Dispose()
		{
			// Stops playback first, while the test's channel list and UI proxy are still
			// installed, and only then restores the old singletons.
			Main.SetCurrentChannel(SetChannelParams.ParamsForStopCurrent());
			UIApi._m = m_OldUi;
			ActionsManager._m = m_OldActions;
			ChannelList._m = m_OldList;
			CPC.Engines.Storage.ChannelsHistory._m = m_OldHistory;
		}

		[Fact]
		public void Space_toggles_Pause_and_the_Back_key_steps_back_in_the_timeshift()
		{
			string file = Path.Combine(_Dir, "keys.ts");
			// 100 zero-filled packets of 188 bytes, the MPEG transport stream packet size.
			File.WriteAllBytes(file, new byte[188 * 100]);
			ChannelID id = new ChannelID();
			id.m_DevID = new DeviceID(0, 9);
			id.m_SID = 81;
			Channel ch = new Channel(id);
			ch.m_Caption = "Keys";
			ch.m_Url = new Uri(file).AbsoluteUri;
			Assert.True(Main.SetCurrentChannel(new SetChannelParams(ch, false)).IsGood);
			GraphDescriptionList list = Main.Engines.Current.Engine_GetGraphDescriptionList();
			// Registers the engine's graphs and selects the current one, so GetCurrentGraph below
			// returns the playing graph.
			Main.AddNewGraphsIfNeedAndSelectCurrent(list.m_List, list.m_CurrentGraph);
			Graph g = Main.GetCurrentGraph();
			HybridTimeShift._m.Init();

			bool handled;
			CActionList._m.SendKey(Keys.Space, out handled);
			Assert.True(handled);
			Assert.True(g.IsPaused());
			// After the pause, the view time lies past the timeshift's begin, so the step back
			// below has room to move.
			Assert.True(HybridTimeShift._m.UtcViewTime > HybridTimeShift._m.UtcBeginTime);

			// the Back key (UIC media step-back) runs the desktop's Prev: the file began under a step ago
			CActionList._m.SendKey(Keys.BrowserBack, out handled);
			Assert.True(handled);
			Assert.Equal(HybridTimeShift._m.UtcBeginTime, HybridTimeShift._m.UtcViewTime);

			CActionList._m.SendKey(Keys.Space, out handled);
			Assert.False(g.IsPaused());
		}

		[Fact]
		public void A_key_cleared_from_Mute_in_Bind_keys_no_longer_mutes_through_the_UIC_list()
		{
			string file = Path.Combine(_Dir, "mute.ts");
			File.WriteAllBytes(file, new byte[188 * 100]);
			Channel ch = new Channel(new ChannelID { m_DevID = new DeviceID(0, 9), m_SID = 82 }) { m_Caption = "Mute", m_Url = new Uri(file).AbsoluteUri };
			Assert.True(Main.SetCurrentChannel(new SetChannelParams(ch, false)).IsGood);
			CAction mute = CActionList._m.FindByAlias("Mute");
			Keys old = mute.m_Key;
			// CActionList._m is shared across tests, so the finally puts the old key back even if
			// an assertion fails.
			mute.m_Key = Keys.None;
			try
			{
				// Starts unmuted, so any mute that M still triggered would show up as true.
				CPC.Engines.Settings.CpcEnginesOptions.Mute = false;
				bool handled;
				CActionList._m.SendKey(Keys.M, out handled);
				Assert.False(handled);
				Assert.False(CPC.Engines.Settings.CpcEnginesOptions.Mute);
			}
			finally { mute.m_Key = old; }
		}
	}
}
