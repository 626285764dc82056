/*
 * Caches scheduler time intervals, both records and reminders, for a set of channels. It answers
 * whether an EPG event lies inside one of them, and which intervals overlap a visible pixel
 * window. UpdateRecordInterval rebuilds the cache and places each interval in pixels from a start
 * time. UpdateRecordIntervals appends to the cache and leaves pixel positions unset. The Find
 * methods match against the cache, then fetch the full item from the scheduler's list by item ID.
 */
using System;
using System.Collections.Generic;
using BaseTypes;
using EPG.Data;
using UIC.RightSide.UicEpg;

namespace UIC.RightSide.Scheduler
{
	public class SchedulerTimeIntervals
	{
		class Item
		{			
			internal CPC.Scheduler.STimeInterval Interval;		
			/// <summary>
			/// A value of -1 means "not positioned". Such an item has RightPix -1, so GetBounds
			/// never returns it for a left border of 0 or more.
			/// </summary>
			internal int LeftPix = -1;
			internal int RightPix = -1;

			internal Item(CPC.Scheduler.STimeInterval i) { Interval = i; }
		}

		List<Item> Items = new List<Item>();

		public void UpdateRecordInterval(System.DateTime min, float ScaleMulPix, List<EpgGridChannel> nodes)
		{
			Items.Clear();

			List<ChannelID> chIDEs = new List<ChannelID>();
			foreach (var v in nodes)
			{
				if (v.Node.Type == ChList.Node.EType.Channel)
					chIDEs.Add(((Channel0)v.Node.Channel).m_ID);
			}

			// Intervals are requested over the whole date range, so every scheduled interval on
			// these channels is cached, not only the visible ones.
			List<CPC.Scheduler.STimeInterval> list = CPC.Scheduler.CPCScheduler._m.GetIntervals(chIDEs, DateTime.MinValue, DateTime.MaxValue);
			if (list != null)
				foreach (var v in list)
				{
					Item i = new Item(v);
					// With min at MinValue, no time origin is known, so the pixels stay at -1.
					if (min != DateTime.MinValue)
					{
						// For example, a start 90 s after min with ScaleMulPix 0.5 gives LeftPix
						// 45.
						i.LeftPix = (int)(((v.m_UtcStart - min).TotalSeconds) * ScaleMulPix);
						i.RightPix = (int)(((v.m_UtcEnd - min).TotalSeconds) * ScaleMulPix);
					}
					Items.Add(i);
				}
		}

		/// <summary>
		/// This method does not clear the cache, so the intervals are added to any already held,
		/// with pixels left at -1.
		/// </summary>
		public void UpdateRecordIntervals(List<ChannelID> list)
		{
			List<CPC.Scheduler.STimeInterval> tmList = CPC.Scheduler.CPCScheduler._m.GetIntervals(list, DateTime.MinValue, DateTime.MaxValue);
			if (tmList != null)
				foreach (var v in tmList)
				{
					Item i = new Item(v);
					Items.Add(i);
				}
		}

		public CPC.Scheduler.SchedulerItem FindRecordTask(EpgEvent ev)
		{
			foreach (Item i in this.Items)
			{
				// The event must lie wholly inside a record interval. Only then is the scheduler
				// list searched for the interval's item ID.
				if (i.Interval.m_UtcStart <= ev.UtcTimeAsDT && i.Interval.m_UtcEnd >= ev.UtcEndTimeAsDT && i.Interval.m_Type == CPC.Scheduler.EType.Record)
				{
					foreach (CPC.Scheduler.SchedulerItem item in CPC.Scheduler.CPCScheduler._m.GetList())
					{
						if (item.m_ID == i.Interval.m_ItemID)
							return item;
					}
				}
			}
			return null;
		}

		public CPC.Scheduler.SchedulerItem FindReminderTask(EpgEvent ev)
		{
			foreach (var item in CPC.Scheduler.CPCScheduler._m.GetList())
			{
				// Only reminders whose ID appears among the cached intervals are considered.
				if (item.m_Type == CPC.Scheduler.EType.Reminder && this.Items.Exists(i => i.Interval.m_ItemID == item.m_ID))
				{
					// Reminders on the cached channels are matched by start time within 5 seconds.
					if (Math.Abs((item.m_UtcStartTime - ev.UtcTimeAsDT).TotalSeconds) < 5)
						return item;
				}
			}
			return null;
		}

		public bool IsRecordTask(EpgEvent ev)
		{
			foreach (Item i in this.Items)
			{
				if (i.Interval.m_UtcStart <= ev.UtcTimeAsDT && i.Interval.m_UtcEnd >= ev.UtcEndTimeAsDT && i.Interval.m_Type == CPC.Scheduler.EType.Record)
				{
					return true;
				}
			}
			return false;
		}

		public bool IsReminderTask(EpgEvent ev)
		{
			foreach (Item i in this.Items)
			{
				if (i.Interval.m_UtcStart <= ev.UtcTimeAsDT && i.Interval.m_UtcEnd >= ev.UtcEndTimeAsDT && i.Interval.m_Type == CPC.Scheduler.EType.Reminder)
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

		public List<ColorIntervel> GetBounds(int leftBorderPix, int rightBorderPix)
		{
			// When nothing overlaps, the result is null, not an empty list.
			List<ColorIntervel> list = null;
			foreach (Item i in this.Items)
			{
				// The overlap test is strict. An interval from 100 to 200 is excluded from a
				// window from 200 to 400.
				if (i.RightPix > leftBorderPix && i.LeftPix < rightBorderPix)
				{
					if (list == null)
						list = new List<ColorIntervel>();

					ColorIntervel iv = new ColorIntervel();
					iv.LeftPix = i.LeftPix;
					iv.RightPix = i.RightPix;
					iv.IsRecord = i.Interval.m_Type == CPC.Scheduler.EType.Record;

					list.Add(iv);
				}
			}
			return list;
		}
	}
}
