/*
 * Helper routines for the EPG screens: opening the scheduler dialog to add or edit a recording or
 * reminder for an event, building the full description text, and formatting time offsets. For a
 * recording or reminder the existing scheduler entry is reused when the interval set already holds
 * one; otherwise a new item is prefilled and the dialog is opened as new. The offset list spans
 * EpgShiftRadiusHours on either side of zero, in whole hours.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UIC.OptionsElements;
using CPC.Scheduler;
using BaseTypes;
using CPC.TV;
using UIC.PopupDialogs;
using UIC.PlatformDepended.API;
using UIC.AppWindows;

namespace UIC.Epg
{
    public class EpgFunctions
    {
        public const int EpgShiftRadiusHours = 23;





        public static void AddRecordTask(SchedulerTimeIntervals eventList, EPG.Data.EpgChannel ch, EPG.Data.EpgEvent ev, AppWindow w)
        {
            // The dialog receives the existing task when FindRecordTask finds one and IsRecordTask
            // confirms it; otherwise it is replaced below.
            DialogParams e = new DialogParams(w);
            e.SchedulerItem = eventList.FindRecordTask(ev);

            if (eventList.IsRecordTask(ev))
            {
                e.isNew = false;
            }
            else
            {
                // Example: an event at 20:00 lasting 60 minutes, with an addition of 5 minutes,
                // gives a recording from 19:55 for 70 minutes, padded at both ends.
                TimeSpan ts = SchedulerOptions.AdditionTime;
                e.SchedulerItem = new SchedulerItem();
                e.SchedulerItem.m_UtcStartTime = ev.UtcTimeAsDT - ts;
                e.SchedulerItem.m_ChannelID = ch.OrigenalChannel.m_ID;
                e.SchedulerItem.m_Duration = ev.DurationAsTS + ts + ts;
                e.SchedulerItem.m_Type = EType.REC;
                e.isNew = true;

            }

            PlatformDialogs.PopupBaseUIElemetsDlg(EUIElementsDialogID.SchedulerTask, e);
        }

        public static void AddReminder(SchedulerTimeIntervals eventList, EPG.Data.EpgChannel ch, EPG.Data.EpgEvent ev, LanguageID lngID, AppWindow w)
        {
            DialogParams e = new DialogParams(w);
            SchedulerItem r = eventList.FindReminderTask(ev);

            if (r != null)
            {
                e.SchedulerItem = r;
                e.isNew = false;
            }
            else
            {
                e.isNew = true;
                // A new reminder starts exactly at the event start, with no padding, and its name
                // joins caption and description.
                e.SchedulerItem = new SchedulerItem(EType.REMINDER, ev.UtcTimeAsDT);
                e.SchedulerItem.m_Duration = ev.DurationAsTS;
                e.SchedulerItem.m_ChannelID = ch.OrigenalChannel.m_ID;
                EPG.Data.EpgEventText text = ev.GetDefaultEpgText(lngID);
                e.SchedulerItem.m_Name = text.Caption + " " + text.Description;
            }

            PlatformDialogs.PopupBaseUIElemetsDlg(EUIElementsDialogID.ReminderPropertiesTask, e);
        }


        /// <summary>
        /// Unlike the list description, the text is not trimmed, and any additional description
        /// follows on a new line after the age mark.
        /// </summary>
        public static String GetEventFullDesriptionForList(EPG.Data.EpgEvent ev, EPG.Data.EpgEventText text)
        {
            string ret = text.Description;

            if (ev.ParentControl > 0)
            {
                ret += String.Format(" ({0}+)", ev.ParentControl);
            }

            if (!string.IsNullOrEmpty(text.AdditionDescription))
                ret = ret + "\r\n" + text.AdditionDescription;


            return ret;
        }

        /// <summary>
        /// Zero gives "0"; a positive span gets a "+" sign, for example 2 hours becomes "+2:00",
        /// and a negative span relies on the sign of Hours, so minus 3 hours becomes "-3:00".
        /// </summary>
        public static String TimeOffsetToString(TimeSpan ts)
        {
            if (ts == TimeSpan.Zero)
            {
                return "0";
            }
            else
            {
                if (ts.TotalSeconds < 0) return String.Format("{0}:{1:d2}", ts.Hours, ts.Minutes);
                else return "+" + String.Format("{0}:{1:d2}", ts.Hours, ts.Minutes);
            }
        }

        /// <summary>
        /// Same as TimeOffsetToString, except that zero is shown as "0:00".
        /// </summary>
        public static String TimeOffsetToString2(TimeSpan ts)
        {
            if (ts == TimeSpan.Zero)
            {
                return "0:00";
            }
            else
            {
                if (ts.TotalSeconds < 0) return String.Format("{0}:{1:d2}", ts.Hours, ts.Minutes);
                else return "+" + String.Format("{0}:{1:d2}", ts.Hours, ts.Minutes);
            }
        }

        /// <summary>
        /// Fills the caller's string list in step with the returned spans: with a radius of 23 that
        /// is 47 entries, from minus 23 hours to plus 23 hours, and the same index links a label to
        /// its span.
        /// </summary>
        public static List<TimeSpan> GenTimeSpanList(List<string> list)
        {
            List<TimeSpan> l = new List<TimeSpan>();
            TimeSpan one_hour = TimeSpan.FromHours(1);
            TimeSpan min_span = -TimeSpan.FromHours((double)EpgShiftRadiusHours);
            TimeSpan max_span = TimeSpan.FromHours((double)EpgShiftRadiusHours);
            for (TimeSpan ts = min_span; ts <= max_span; ts += one_hour)
            {
                l.Add(ts);
                list.Add(TimeOffsetToString2(ts));
            }
            return l;
        }
    }

}
