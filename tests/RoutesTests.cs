using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BaseEngine;
using BaseTypes;
using CPC.Engines;
using ElmeVex;
using ElmeVex.CD.UICWrapper;
using ElmeVex.Tests;
using NoPCLImp;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.LeftSide;
using UIC.RightSide;
using Xunit;

namespace ElmeVexTests
{
	/// <summary>
	/// Requests of the UIC panels as the desktop's dialogs manager answers them (MainForm hooks it
	/// to the main app window), and the UIC record action's refusal by the licence check.
	/// </summary>
	public class RoutesTests
	{
		static AppWindow MainWindow()
		{
			NoPLCImpementation.Init(null);
			if (AppWindowsManager._m == null) AppWindowsManager._m = new AppWindowsManager();
			if (AppWindowsManager.MainWindow == null) AppWindowsManager.MainWindow = new AppWindow(MultiAppWindow.EWCID.Main);
			return AppWindowsManager.MainWindow;
		}

		// Service > Scheduler, its Guide item (SchedulerCommandsDlgPanel.GuideClick): the guide beside
		// the channel list is the desktop's guide window
		[Fact]
		public void The_scheduler_panels_Guide_item_opens_the_guide_window()
		{
			// the guide tests' start: a channel list with its guide
			using (new EpgTests())
			{
				AppWindow w = MainWindow();
				w.SwitchModeHook += UicDialogsManager._m.SwitchModeHookProc;
				try
				{
					UIC.Actions.Items.SwitchToGuide.ShowGuide(false);
					Assert.True(NotModalForms.Epg.IsVisible());
					Assert.Single(Application.OpenForms.OfType<EpgForm>());
				}
				finally
				{
					w.SwitchModeHook -= UicDialogsManager._m.SwitchModeHookProc;
					NotModalForms.Epg.Hide();
				}
			}
		}

		// Service > Start recording (the UIC StartRecord action) on a playing channel: the licence check
		// refuses with its own message, and no record error box follows it
		[Fact]
		public void A_record_refused_by_the_licence_check_shows_only_the_licence_message()
		{
			string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(dir);
			CoreStart.Start(dir);
			string src = Path.Combine(dir, "rec.ts");
			File.WriteAllBytes(src, new byte[188 * 20]);
			ChannelID id = new ChannelID();
			id.m_DevID = new DeviceID(0, 9);
			id.m_SID = 611;
			Channel ch = new Channel(id);
			ch.m_Caption = "Route rec";
			ch.m_Url = new Uri(src).AbsoluteUri;
			Assert.True(Main.SetCurrentChannel(new SetChannelParams(ch, false)).IsGood);
			GraphDescriptionList list = Main.Engines.Current.Engine_GetGraphDescriptionList();
			Main.AddNewGraphsIfNeedAndSelectCurrent(list.m_List, list.m_CurrentGraph);

			AppWindow w = MainWindow();
			int boxes = 0;
			AppWindow.SwitchModeHookHandler hook = (ref ELeftSideMode l, ref ERightSideMode r, DlgPanelInitParams p) => { if (l == ELeftSideMode.MessageBox) boxes++; return true; };
			w.SwitchModeHook += hook;
			try
			{
				new UIC.Actions.Items.StartRecord().Execute(new UIC.Actions.BaseAction.ExecuteParam(""));
				Application.DoEvents();
				Assert.Equal(1, boxes);
				Assert.False(RecordProcessID.IsAnyRecording());
			}
			finally
			{
				w.SwitchModeHook -= hook;
				Main.SetCurrentChannel(SetChannelParams.ParamsForStopAll());
			}
		}
	}
}
