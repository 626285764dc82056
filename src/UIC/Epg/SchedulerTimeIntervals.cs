/*
 * Keeps scheduler intervals for a set of channels and answers whether an EPG event falls under a
 * recording or reminder, and which scheduler task it belongs to. UpdateRecordIntervals appends
 * intervals covering the full date range, and no shown code removes them, so repeated calls
 * accumulate. Record checks require an interval to contain the whole event. FindReminderTask
 * instead matches task start times. GetBounds reports items whose pixel span overlaps a given
 * range.
 */
using System;
using System.Collections.Generic;
using BaseTypes;
using CPC.Scheduler;
using EPG.Data;

namespace UIC.Epg
{
    public class SchedulerTimeIntervals
    {
        class Item
        {
            internal STimeInterval Interval;
            /// <summary>
            /// Pixel edges read by GetBounds; both start at -1.
            /// </summary>
            internal int LeftPix = -1;
            internal int RightPix = -1;

            internal Item(STimeInterval i)
            {
                Interval = i;
            }
        }

        /// <summary>
        /// One GetBounds result: the pixel span, with IsRecord false for every interval type other
        /// than Record.
        /// </summary>
        public class ColorIntervel
        {
            public int LeftPix;
            public int RightPix;
            public Boolean IsRecord;
        }

        List<Item> Items = new List<Item>();

        /// <summary>
        /// A null result from the scheduler adds nothing; existing items are kept, not replaced.
        /// </summary>
        public void UpdateRecordIntervals(List<ChannelID> list) 
        {
            var list2 = CPCScheduler._m.GetIntervals(list, DateTime.MinValue, DateTime.MaxValue);

            if (list2 != null)
                foreach (var i in list2)
                {
                    var ii = new Item(i);
                    Items.Add(ii);
                }
        }

        public SchedulerItem FindRecordTask(EpgEvent ev) 
        {
            foreach (var i in Items)
            {
                // The interval must contain the event: an interval from 20:00 to 22:00 covers an
                // event from 20:30 to 21:30 but not one from 21:30 to 22:30.
                if (i.Interval.m_UtcStart <= ev.UtcTimeAsDT && i.Interval.m_UtcEnd >= ev.UtcEndTimeAsDT &&
                    i.Interval.m_Type == EType.Record)
                {
                    // If no task has the interval's ID, the search moves on to the next covering
                    // interval.
                    foreach (var task in CPCScheduler._m.GetList())
                    {
                        if (task.m_ID == i.Interval.m_ItemID)
                            return task;
                    }
                }

            }

            return null;
        }

        /// <summary>
        /// Reminders on the kept channels are matched by start time, within 5 seconds of the event
        /// start.
        /// </summary>
        public SchedulerItem FindReminderTask(EpgEvent ev) 
        {
            // Example: a reminder task starting at 20:00:03 matches an event at 20:00:00, but one
            // at 20:00:05 does not; the task's ID must also appear among the kept intervals.
            foreach (var task in CPCScheduler._m.GetList())
            {
                if (task.m_Type == EType.Reminder && Items.Exists(i => i.Interval.m_ItemID == task.m_ID))
                {
                    if (Math.Abs((task.m_UtcStartTime - ev.UtcTimeAsDT).TotalSeconds) < 5)
                    {
                        return task;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Same containment test as FindRecordTask, without looking up the task.
        /// </summary>
        public Boolean IsRecordTask(EpgEvent ev) 
        {
            foreach (var i in Items)
	        {
                if (i.Interval.m_UtcStart <= ev.UtcTimeAsDT && i.Interval.m_UtcEnd >= ev.UtcEndTimeAsDT && 
                    i.Interval.m_Type == EType.Record)
                        return true;
	        }
            return false;
        }

        /// <summary>
        /// Uses interval containment, unlike FindReminderTask, which matches by start time.
        /// </summary>
        public Boolean IsReminderTask(EpgEvent ev) 
        {
            foreach (var i in Items)
            {
                if (i.Interval.m_UtcStart <= ev.UtcTimeAsDT && i.Interval.m_UtcEnd >= ev.UtcEndTimeAsDT &&
                    i.Interval.m_Type == EType.Reminder)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The overlap test is strict: an item spanning 100 to 200 is excluded for borders 200 to
        /// 300. Returns null rather than an empty list when nothing overlaps.
        /// </summary>
        public List<ColorIntervel> GetBounds(int leftBorderPix, int rightBorderPix)
        {
            List<ColorIntervel> list = null;

            foreach (var i in Items)
            {
                if (i.RightPix > leftBorderPix && i.LeftPix < rightBorderPix)
                {
                    if (list == null)
                        list = new List<ColorIntervel>();

                    var iv = new ColorIntervel();

                    iv.LeftPix = i.LeftPix;
                    iv.RightPix = i.RightPix;
                    iv.IsRecord = i.Interval.m_Type == EType.Record;

                    list.Add(iv);
                }
            }


            return list;
        }
    }
}
