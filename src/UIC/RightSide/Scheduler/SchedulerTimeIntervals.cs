/*
 * Caches the scheduler's record and reminder intervals for a set of channels and checks EPG events
 * against them. UpdateRecordInterval clears the cache, refills it for the AV channels of the grid
 * rows and places each interval in pixels. UpdateRecordIntervals only appends and leaves the
 * pixels unset. The Is and Find queries, EpgFunctions and GetBounds (for painting) all read the
 * same cached Items, and the Find methods also look up the scheduler's current task list.
 */
using System;
using System.Collections.Generic;
using BaseTypes;
using CPC.Scheduler;
using EPG.Data;
using ChList;
using UIC.RightSide.UicEpg;
using static CPC.Loc;

namespace UIC.RightSide.Scheduler
{
	public class SchedulerTimeIntervals
	{
		private List<Item> Items = new List<Item>();

		class Item
		{
            internal STimeInterval Interval;
			/// <summary>
			/// -1 means not placed in pixels; it stays so when UpdateRecordInterval gets
			/// DateTime.MinValue or when UpdateRecordIntervals adds the item.
			/// </summary>
			internal int LeftPix = -1;
			internal int RightPix = -1;

			internal Item(STimeInterval i)
			{
				Interval = i;
			}
		}

		/// <summary>
		/// Pixel x is seconds from min times ScaleMulPix, cut to int: with ScaleMulPix 0.5, an
		/// interval starting 90 s after min gets LeftPix 45. Folder and other non-AV rows add no
		/// channel.
		/// </summary>
		public void UpdateRecordInterval(System.DateTime min, float ScaleMulPix, List<EpgGridChannel> nodes)
		{
			Items.Clear();

			List<ChannelID> list = new List<ChannelID>();

			foreach (EpgGridChannel ch in nodes)
			{
				if (ch.Node.Type == Node.EType.AV)
				{
					list.Add(ch.Node.Channel.m_ID);
				}
			}

			// Asks for every interval over the whole DateTime range; a null result leaves the
			// cache empty.
			List<STimeInterval> intervals = CPCScheduler._m.GetIntervals(list, System.DateTime.MinValue, System.DateTime.MaxValue);

			if (intervals != null)
			{
				foreach (STimeInterval I in intervals)
				{
					Item i = new Item(I);

					if (min != System.DateTime.MinValue)
					{
						i.LeftPix = (int)((I.m_UtcStart - min).TotalSeconds * ScaleMulPix);
						i.RightPix = (int)((I.m_UtcEnd - min).TotalSeconds * ScaleMulPix);
					}

					Items.Add(i);
				}
			}
		}

		/// <summary>
		/// Appends to whatever is already cached, without clearing, and gives the new items no
		/// pixel positions.
		/// </summary>
		public void UpdateRecordIntervals(List<ChannelID> list)
		{
			List<STimeInterval> intervals = CPCScheduler._m.GetIntervals(list, System.DateTime.MinValue, System.DateTime.MaxValue);

			if (intervals != null)
			{
				foreach (STimeInterval I in intervals)
				{
					Item i = new Item(I);

					Items.Add(i);
				}
			}
		}

		/// <summary>
		/// An interval matches only if it fully holds the event (it starts no later and ends no
		/// earlier) and is of type Record. The scheduler task is then found by the interval's item
		/// id; if no task has that id, the search goes on with the next interval, and null means no
		/// match.
		/// </summary>
		public SchedulerItem FindRecordTask(EpgEvent ev)
		{
			foreach (Item i in Items)
			{
				if (i.Interval.m_UtcStart <= ev.UtcTimeAsDT && i.Interval.m_UtcEnd >= ev.UtcEndTimeAsDT && i.Interval.m_Type == EType.Record)
				{
					List<SchedulerItem> tasks = CPCScheduler._m.GetList();

					foreach (SchedulerItem s in tasks)
					{
						if (s.m_ID == i.Interval.m_ItemID)
						{
							return s;
						}
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Unlike the other queries, this walks the scheduler's full task list and does not compare
		/// interval bounds. A reminder counts only if some cached interval carries its id.
		/// </summary>
		public SchedulerItem FindReminderTask(EpgEvent ev)
		{
			List<SchedulerItem> tasks = CPCScheduler._m.GetList();

			foreach (SchedulerItem s in tasks)
			{
				if (s.m_Type == EType.Reminder && Items.Exists(i => i.Interval.m_ItemID == s.m_ID))
				{
					TimeSpan delta = s.m_UtcStartTime - ev.UtcTimeAsDT;

					// A reminder on the kept channels matches by start time, within 5 seconds
					// either way.
					if (Math.Abs(delta.TotalSeconds) < 5)
					{
						return s;
					}
				}
			}

			return null;
		}

		public bool IsRecordTask(EpgEvent ev)
		{
			foreach (Item i in Items)
			{
				if (i.Interval.m_UtcStart <= ev.UtcTimeAsDT && i.Interval.m_UtcEnd >= ev.UtcEndTimeAsDT && i.Interval.m_Type == EType.Record)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Same containment test as IsRecordTask, but for Reminder intervals.
		/// </summary>
		public bool IsReminderTask(EpgEvent ev)
		{
			foreach (Item i in Items)
			{
				if (i.Interval.m_UtcStart <= ev.UtcTimeAsDT && i.Interval.m_UtcEnd >= ev.UtcEndTimeAsDT && i.Interval.m_Type == EType.Reminder)
				{
					return true;
				}
			}

			return false;
		}

        public class ColorIntervel
        {
            public int LeftPix;
            public int RightPix;
            public bool IsRecord;
        }

        /// <summary>
        /// Returns null, not an empty list, when nothing overlaps. Overlap is strict, so an
        /// interval ending exactly at leftBorderPix is left out, and so are unplaced items (-1)
        /// whenever leftBorderPix is -1 or more.
        /// </summary>
        public List<ColorIntervel> GetBounds(int leftBorderPix, int rightBorderPix)
        {

            List<ColorIntervel> list = null;

            foreach (Item i in Items)
            {
                if (i.RightPix > leftBorderPix && i.LeftPix < rightBorderPix)
                {
                    if (list == null)
                        list = new List<ColorIntervel>();

                    ColorIntervel p = new ColorIntervel();
                    p.LeftPix = i.LeftPix;
                    p.RightPix = i.RightPix;
                    p.IsRecord = i.Interval.m_Type == EType.Record;

                    list.Add(p);
                }
            }

            return list;
        }
	}
}
