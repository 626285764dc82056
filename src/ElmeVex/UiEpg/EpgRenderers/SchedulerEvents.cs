/*
 * Static helpers that connect renderers to the scheduler and to channel switching: an archive test
 * for an event, conversion of scheduler intervals into renderer intervals, and tuning to a
 * channel.
 */
using System;
using System.Collections.Generic;
using BaseTypes;
using CPC.Engines;
using CPC.Scheduler;

namespace ElmeVex.UiEpg.EpgRenderers
{
	public class SchedulerEvents
	{
		public static bool IsInArchive(Channel ch, EPG.Data.EpgEvent ev)
		{
			DateTime begin = DateTime.MinValue;
			DateTime end = DateTime.MinValue;
			if (HybridTimeShift.GetArchiveBounds(ch, ref begin, ref end))
			{
				// Both bounds are exclusive; for example, with an archive from 10:00 to 12:00, an
				// event ending at 12:00 gives false. If no bounds are available, the result is
				// also false.
				return ev.UtcEndTimeAsDT > begin && ev.UtcEndTimeAsDT < end;
			}

			return false;
		}

		public static List<SchedulerTimeInterval> GetSchedulerIntervals(List<ChannelID> listID, DateTime begin, DateTime end)
		{
			List<SchedulerTimeInterval> list = new List<SchedulerTimeInterval>();

			List<STimeInterval> l = CPC.Scheduler.SchedulerProcessor.GetIntervals(listID, begin , end);
			
			// A null result from the scheduler yields an empty list, not null.
			if (l != null)
			{
				foreach (STimeInterval item in l)
				{
					SchedulerTimeInterval t = default(SchedulerTimeInterval);

					t.ChannelID = item.m_ChannelID;
					t.UtcStart = item.m_UtcStart;
					t.UtcEnd = item.m_UtcEnd;

					// Command is the fallback, so any type other than Record or Reminder becomes
					// Command.
					t.Type = ESchedulerEventTypes.Command;
					switch (item.m_Type)
					{
						case EType.Command:
							break;
						case EType.Record:
							t.Type = ESchedulerEventTypes.Record;
							break;
						case EType.Reminder:
							t.Type = ESchedulerEventTypes.Reminder;
							break;
					}

					list.Add(t);
				}
			}

			return list;
		}

		public static bool IEpgRenderBackAPI_SetCurrentChannel(ChannelID id, DateTime utcTimeOrMin)
		{
			SetChannelParams p = SetChannelParams.ParamsForChannelID(id, false);
			p.utcTime = utcTimeOrMin;
			BaseEngine.GraphID error = Main.SetCurrentChannel(p);
			// Success means the returned graph ID is valid.
			return !error.IsInvalid;
		}
	}
}
