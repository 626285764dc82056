using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BaseTypes;
using ChList;
using CPC.Scheduler;
using ElmeVex;
using ElmeVex.CD.UICWrapper;
using ElmeVex.Tests;
using ElmeVex.UiEpg.EpgRenderers;
using UIC.AppWindows;
using UIC.LeftSide;
using UIC.UIElementModels;
using Xunit;

namespace ElmeVexTests
{
	/// <summary>
	/// The reminder panel as the desktop shows it (a dialog holding the UIC panel), opened from the
	/// guide window's Add > Reminder and from the scheduler window's Set a reminder.
	/// </summary>
	public class ReminderPanelTests
	{
		static readonly BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

		public ReminderPanelTests()
		{
			// the WinForms views of the UIC panels, as Program.Main sets them
			if (UIElementModelsViewCreator.Factory == null)
				UIElementModelsViewCreator.Factory = (IUIElementsFactory)Activator.CreateInstance(typeof(MainForm).Assembly.GetType("ElmeVex.CD.UICWrapper.UIElements.WinFormsUIElementsFactory", true), true);
		}

		static IEnumerable<Control> Controls(Control c)
		{
			return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(Controls(x)));
		}

		/// <summary>
		/// Runs body with the UIC panels shown as the desktop shows them (MainFormCore's hook); the
		/// reminder panel, when up, is handed to act once; any other dialog after that is closed.
		/// </summary>
		static void WithReminderPanel(Action<UicDialogWrapperForm> act, Action body)
		{
			AppWindow w = AppWindowsManager.CurrentWindow;
			AppWindow.SwitchModeHookHandler hook = UicDialogsManager._m.SwitchModeHookProc;
			bool done = false;
			EventHandler idle = delegate
			{
				UicDialogWrapperForm top = Application.OpenForms.OfType<UicDialogWrapperForm>()
					.LastOrDefault(f => f.Visible && f.GetLeftSizeMode() != ELeftSideMode.SchedulerCommandsMenu);
				if (top == null) return;
				if (done || top.GetLeftSizeMode() != ELeftSideMode.ReminderPropertiesTask) { top.Close(); return; }
				done = true;
				act(top);
			};
			w.SwitchModeHook += hook;
			Application.Idle += idle;
			try { body(); }
			finally
			{
				Application.Idle -= idle;
				w.SwitchModeHook -= hook;
			}
		}

		static void OK(Form panel)
		{
			((Button)typeof(UicDialogWrapperForm).GetField("_OK", Private).GetValue(panel)).PerformClick();
		}

		// Service > Guide in its grid view, on the event "Sport tonight".
		static EpgForm GuideOnSportTonight(out BaseEpgRender render)
		{
			UIC.MenuModels.TopMenus.ServiceMenu.Create(AppWindowsManager.MainWindow)
				.Single(i => i.Text == UIC.Actions.ActionsManager._m.FindByID(UIC.Actions.EAction.Guide).GetCaption()).RaiseAction(0);
			EpgForm f = Application.OpenForms.OfType<EpgForm>().Single();
			((RadioButton)typeof(EpgForm).GetField("GridViewButton", Private).GetValue(f)).PerformClick();
			render = (BaseEpgRender)typeof(EpgForm).GetField("EpgRender", Private).GetValue(f);
			Assert.True(render.FindText("Sport tonight", true, false));
			return f;
		}

		// Service > Guide, an event selected, Add > Reminder: the panel's Date field shows the event's
		// date (not a time) and its Time field the start; OK stores the reminder at the event's start.
		[Fact]
		public void The_guides_Add_Reminder_shows_the_events_date_and_time_and_OK_stores_the_reminder()
		{
			var guide = new EpgTests();
			CPCScheduler._m.Done(); // starts again on the guide's data folder
			try
			{
				BaseEpgRender render;
				EpgForm f = GuideOnSportTonight(out render);
				ChannelID id = render.GetCurrentEpgChannel().OrigenalChannel.m_ID;
				DateTime start = render.GetCurrentEpgEvent().UtcTimeAsDT;

				string[] fields = null;
				WithReminderPanel(panel =>
				{
					fields = Controls(panel).OfType<DateTimePicker>().OrderBy(p => p.PointToScreen(System.Drawing.Point.Empty).Y).Select(p => p.Text).ToArray();
					OK(panel);
				}, () => ((ToolStripMenuItem)typeof(EpgForm).GetField("reminderToolStripMenuItem", Private).GetValue(f)).PerformClick());

				DateTime local = start.ToLocalTime();
				Assert.Equal(new[] { local.ToShortDateString(), local.ToLongTimeString() }, fields);
				SchedulerItem task = CPCScheduler._m.GetList().Single(i => i.m_Type == EType.Reminder);
				Assert.Equal(0, task.m_ChannelID.CompareIDes(id));
				Assert.Equal(start, task.m_UtcStartTime);
			}
			finally
			{
				CPCScheduler._m.Done();
				guide.Dispose();
			}
		}

		// The guide's Add > Reminder a second time on an event: the channel chosen in the panel's drop-down
		// with the keys (Up) is the reminder's channel after OK.
		[Fact]
		public void A_channel_chosen_with_the_keys_in_the_reminder_panel_is_the_reminders_channel()
		{
			var guide = new EpgTests();
			CPCScheduler._m.Done(); // starts again on the guide's data folder
			try
			{
				BaseEpgRender render;
				EpgForm f = GuideOnSportTonight(out render);
				string chosen = null;
				for (int n = 0; n < 2; n++)
					WithReminderPanel(panel =>
					{
						ComboBox channel = Controls(panel).OfType<ComboBox>().Single();
						typeof(Control).GetMethod("OnPreviewKeyDown", Private).Invoke(channel, new object[] { new PreviewKeyDownEventArgs(Keys.Up) });
						foreach (string on in new[] { "OnKeyDown", "OnKeyUp" })
							typeof(Control).GetMethod(on, Private).Invoke(channel, new object[] { new KeyEventArgs(Keys.Up) });
						chosen = channel.Text;
						OK(panel);
					}, () => ((ToolStripMenuItem)typeof(EpgForm).GetField("reminderToolStripMenuItem", Private).GetValue(f)).PerformClick());

				Assert.NotEqual("Guide Two", chosen);
				Assert.Contains(CPCScheduler._m.GetList(), i => ChannelList._m.FindChannel(i.m_ChannelID).m_Caption == chosen);
			}
			finally
			{
				CPCScheduler._m.Done();
				guide.Dispose();
			}
		}

		// The guide's Add > Reminder on an event while the other guide channel has a reminder at its start:
		// the panel opens a new reminder (no Delete), and OK stores it beside the other one.
		[Fact]
		public void A_reminder_on_another_channel_at_the_same_start_is_not_the_events_reminder()
		{
			var guide = new EpgTests();
			CPCScheduler._m.Done(); // starts again on the guide's data folder
			try
			{
				BaseEpgRender render;
				EpgForm f = GuideOnSportTonight(out render);
				ChannelID id = render.GetCurrentEpgChannel().OrigenalChannel.m_ID;
				ChannelID other = new[] { "Guide One", "Guide Two" }.Select(c => ChannelList._m.FindBy(0, c).m_ID).First(c => c.CompareIDes(id) != 0);
				CPCScheduler._m.AddSchedulerItem(new SchedulerItem(EType.Reminder, render.GetCurrentEpgEvent().UtcTimeAsDT) { m_ChannelID = other });

				bool delete = true;
				WithReminderPanel(panel =>
				{
					delete = ((Button)typeof(UicDialogWrapperForm).GetField("_Custom", Private).GetValue(panel)).Visible;
					OK(panel);
				}, () => ((ToolStripMenuItem)typeof(EpgForm).GetField("reminderToolStripMenuItem", Private).GetValue(f)).PerformClick());

				Assert.False(delete);
				Assert.Equal(2, CPCScheduler._m.GetList().Count(i => i.m_Type == EType.Reminder));
			}
			finally
			{
				CPCScheduler._m.Done();
				guide.Dispose();
			}
		}

		// Service > Scheduler, Set a reminder with no channel playing: the Channel drop-down lists the
		// channels; the one picked is the reminder's channel after OK.
		[Fact]
		public void The_scheduler_windows_Set_a_reminder_lists_the_channels_and_OK_stores_the_picked_one()
		{
			var guide = new EpgTests();
			CPCScheduler._m.Done(); // starts again on the guide's data folder
			try
			{
				List<string> listed = null;
				WithReminderPanel(panel =>
				{
					ComboBox channel = Controls(panel).OfType<ComboBox>().Single();
					listed = channel.Items.Cast<string>().ToList();
					channel.SelectedIndex = listed.IndexOf("Guide Two");
					typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", Private).Invoke(channel, new object[] { EventArgs.Empty });
					OK(panel);
				}, () =>
				{
					NotModalForms.Scheduler.Show(null);
					Controls(Application.OpenForms.OfType<UicDialogWrapperForm>().Single(x => x.GetLeftSizeMode() == ELeftSideMode.SchedulerCommandsMenu)).OfType<Button>().Single(b => b.Text == CPC.Loc.g.GetString("Set a reminder")).PerformClick();
				});

				Assert.Equal(new[] { "Guide One", "Guide Two" }, listed.Where(c => c.StartsWith("Guide")).ToArray());
				ChannelID two = ChannelList._m.FindBy(0, "Guide Two").m_ID;
				Assert.Equal(0, CPCScheduler._m.GetList().Single(i => i.m_Type == EType.Reminder).m_ChannelID.CompareIDes(two));
			}
			finally
			{
				NotModalForms.Scheduler.Hide();
				CPCScheduler._m.Done();
				guide.Dispose();
			}
		}

		// Service > Scheduler with two reminders: the window's right side lists the tasks by time (time,
		// channel, kind); a click on one opens its reminder panel as an existing task (Delete offered),
		// whose OK changes it; the list follows the scheduler's changes.
		[Fact]
		public void The_scheduler_window_lists_the_tasks_and_a_click_opens_the_tasks_panel()
		{
			var guide = new EpgTests();
			CPCScheduler._m.Done(); // starts again on the guide's data folder
			try
			{
				ChannelID one = ChannelList._m.FindBy(0, "Guide One").m_ID, two = ChannelList._m.FindBy(0, "Guide Two").m_ID;
				DateTime t = DateTime.UtcNow.Date.AddDays(1).AddHours(8);
				CPCScheduler._m.AddSchedulerItem(new SchedulerItem(EType.Reminder, t.AddHours(1)) { m_ChannelID = two });
				CPCScheduler._m.AddSchedulerItem(new SchedulerItem(EType.Reminder, t) { m_ChannelID = one });
				NotModalForms.Scheduler.Show(null);
				Form w = Application.OpenForms.OfType<UicDialogWrapperForm>().Single(x => x.GetLeftSizeMode() == ELeftSideMode.SchedulerCommandsMenu);
				Func<DateTime, string, string> task = (utc, ch) => utc.ToLocalTime().ToString("g") + "   " + ch + "   " + CPC.Loc.g.GetString("Reminder");
				Func<string[]> listed = () => Controls(w).OfType<Button>().Where(b => b.Text.Contains("Guide ")).OrderBy(b => b.PointToScreen(System.Drawing.Point.Empty).Y).Select(b => b.Text).ToArray();
				Assert.Equal(new[] { task(t, "Guide One"), task(t.AddHours(1), "Guide Two") }, listed());

				bool delete = false;
				WithReminderPanel(panel =>
				{
					delete = ((Button)typeof(UicDialogWrapperForm).GetField("_Custom", Private).GetValue(panel)).Visible;
					DateTimePicker time = Controls(panel).OfType<DateTimePicker>().OrderBy(p => p.PointToScreen(System.Drawing.Point.Empty).Y).Last();
					time.Value = time.Value.AddHours(2);
					OK(panel);
				}, () => Controls(w).OfType<Button>().Single(b => b.Text == task(t, "Guide One")).PerformClick());
				Application.DoEvents();
				Assert.True(delete);
				Assert.Equal(new[] { task(t.AddHours(1), "Guide Two"), task(t.AddHours(2), "Guide One") }, listed());

				CPCScheduler._m.DeleteSchedulerItem(CPCScheduler._m.GetList().Single(i => i.m_ChannelID.CompareIDes(two) == 0));
				Application.DoEvents();
				Assert.Equal(new[] { task(t.AddHours(2), "Guide One") }, listed());
			}
			finally
			{
				NotModalForms.Scheduler.Hide();
				CPCScheduler._m.Done();
				guide.Dispose();
			}
		}
	}
}
