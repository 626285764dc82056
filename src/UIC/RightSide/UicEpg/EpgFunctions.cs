/*
 * Static helpers for EPG screens. They open the record-task or reminder popup for an event, filled
 * either with the matching scheduler item or with a new one. They also build list descriptions and
 * make the hour-offset labels for a time-shift choice.
 */
using System;
using System.Collections.Generic;
using UIC.AppWindows;
using UIC.OptionsElements;
using UIC.LeftSide;
using UIC.DialogPanels;
using UIC.RightSide.Scheduler;
using CPC.Scheduler;

namespace UIC.RightSide.UicEpg
{
	public class EpgFunctions
	{
		/// <summary>
		/// If the event lies inside a record interval, the found task is passed with BoolParam
		/// false (FindRecordTask may still return null). Otherwise a new Record item is padded by
		/// AdditionTime on both sides: a 20:00 event lasting 60 min with AdditionTime 5 min gives
		/// start 19:55 and duration 70 min, with BoolParam true.
		/// </summary>
		public static void AddRecordTask(SchedulerTimeIntervals eventList, EPG.Data.EpgChannel ch, EPG.Data.EpgEvent ev, AppWindow w)
		{
			DlgPanelInitParams p = new DlgPanelInitParams();

			p.SchedulerItem = eventList.FindRecordTask(ev);

			if (eventList.IsRecordTask(ev))
			{
				p.BoolParam = false;
			}
			else
			{
				System.TimeSpan ts = UIC.OptionsElements.SchedulerOptions.AdditionTime;

				p.SchedulerItem = new SchedulerItem();
				p.SchedulerItem.m_UtcStartTime = ev.UtcTimeAsDT - ts;
				p.SchedulerItem.m_ChannelID = ch.OrigenalChannel.m_ID;
				p.SchedulerItem.m_Duration = ev.DurationAsTS + ts + ts;
				p.SchedulerItem.m_Type = EType.Record;

				p.BoolParam = true;
			}

			w.RaisePopupDlgPanel(ELeftSideMode.SchedulerTask, p);
		}

		/// <summary>
		/// An existing reminder is matched by start time within 5 seconds. Otherwise a new reminder
		/// takes the event's start and duration, and its name is the caption, a space, then the
		/// description.
		/// </summary>
		public static void AddReminder(SchedulerTimeIntervals eventList, EPG.Data.EpgChannel ch, EPG.Data.EpgEvent ev, BaseTypes.LanguageID lngID, AppWindow w)
		{
			DlgPanelInitParams p = new DlgPanelInitParams();

			SchedulerItem recordTask = eventList.FindReminderTask(ev);

			if (recordTask != null)
			{
				p.SchedulerItem = recordTask;
				p.BoolParam = false;
			}
			else
			{
				p.BoolParam = true;
				p.SchedulerItem = new SchedulerItem(CPC.Scheduler.EType.Reminder, ev.UtcTimeAsDT);
				p.SchedulerItem.m_Duration = ev.DurationAsTS;
				p.SchedulerItem.m_ChannelID = ch.OrigenalChannel.m_ID;
				BaseTypes.EpgEventText text = ev.GetDefaultEpgText(lngID);
				p.SchedulerItem.m_Name = text.Caption + " " + text.Description;
			}

			w.RaisePopupDlgPanel(ELeftSideMode.ReminderPropertiesTask, p);
		}

		public const int EpgShiftRadiusHours = 23;

		/// <summary>
		/// A positive ParentControl adds an age mark, so "News" with 16 becomes "News (16+)". A
		/// non-empty AdditionDescription follows on a new line.
		/// </summary>
		public static string GetEventFullDescriptionForList(EPG.Data.EpgEvent ev, BaseTypes.EpgEventText text)
		{
			string s = text.Description;

			if (ev.ParentControl > 0)
			{
				s += string.Format(" ({0}+)", ev.ParentControl);
			}

			if (!string.IsNullOrEmpty(text.AdditionDescription))
			{
				s = s + "\r\n" + text.AdditionDescription;
			}

			return s;
		}

		/// <summary>
		/// Whole hours format as "+3:00" or "-2:00". Zero gives just "0".
		/// </summary>
		public static string TimeOffsetToString(TimeSpan ts)
		{
			if (ts == TimeSpan.Zero)
				return "0";
			else if (ts.TotalSeconds < 0)
				return string.Format("{0}:{1:d2}", ts.Hours, ts.Minutes);
			else
				return "+" + string.Format("{0}:{1:d2}", ts.Hours, ts.Minutes);
		}

		/// <summary>
		/// Same as TimeOffsetToString, except that zero gives "0:00".
		/// </summary>
		public static string TimeOffsetToString2(TimeSpan ts)
		{
			if (ts == TimeSpan.Zero)
				return "0:00";
			else if (ts.TotalSeconds < 0)
				return string.Format("{0}:{1:d2}", ts.Hours, ts.Minutes);
			else
				return "+" + string.Format("{0}:{1:d2}", ts.Hours, ts.Minutes);
		}

		/// <summary>
		/// Fills the caller's label list in step with the returned spans: 47 entries from -23:00 to
		/// +23:00 in one-hour steps. The indexes match only if the label list starts empty, since
		/// it is appended to.
		/// </summary>
		public static List<TimeSpan> GenTimeSpanList(List<string> list)
		{
			List<TimeSpan> l = new List<TimeSpan>();
			TimeSpan ts = TimeSpan.FromHours(EpgShiftRadiusHours);

			for (TimeSpan t = -ts; t <= ts; t += TimeSpan.FromHours(1))
			{
				l.Add(t);
				list.Add(TimeOffsetToString2(t));
			}

			return l;
		}

	}
}
