/*
 * Provides the row models for an EPG event list and the list that builds them from a channel's
 * events. CreateList reads the channel's events, or an archive timeline as a fallback, under the
 * events lock. Unless grouping is turned off, it inserts fake day-header events wherever the local
 * date changes and wraps each event through a replaceable factory. Each item resolves its language
 * text once and formats its caption and description from it. FindItemByTime maps a UTC time to an
 * index, and UpdateRecordInterval refreshes the scheduler intervals and makes every item raise
 * RightMarkColor.
 */
using EPG.Data;
using System;
using System.Collections.Generic;
using UIC.RightSide.Scheduler;
using UIC.UIElementModels.List;

namespace UIC.RightSide.UicEpg
{
	public class EpgEventItemModel : ListItemBaseModel
	{
		public EpgEvent _Event;
		protected  BaseTypes.EpgEventText _EventText;
		public EpgListModel _ListModel;
		public EpgChannel EpgChannel;

		/// <summary>
		/// These static settings are shared by every item; DescrVisible reads g_bNeedDescription.
		/// </summary>
		public static bool g_bNeedDescription = true;
		public static int g_MaxDescriptionLines = 2;

		public override string GetTextForWidth()
		{
			return Caption;
		}

		public virtual void UpdateRightMarkColor()
		{
			OnPropertyChanged("RightMarkColor");
		}

		public string Caption
		{
			get
			{
				// In search filter mode the list can mix channels and days, so the caption also
				// includes the date.
				if (_ListModel.IsSearchInFilterMode)
					return GetEventCaptionForMultiChannelList(_Event, _EventText);
				else
					return GetEventCaptionForList(_Event, _EventText);
			}
		}

		public static string GetEventCaptionForList(EpgEvent ev, BaseTypes.EpgEventText text)
		{
			// Day headers show only their header text, with no time or duration.
			if (ev.IsFakeEventForDayHeader)
			{
				return text.Caption;
			}
			else if (ev.IsGeneratedForArchive)
				return "            " + Tools.TimeFormat.ShortTimeStringUtc(ev.UtcTimeAsDT);

			string time = Tools.TimeFormat.ShortTimeStringUtcFixedSize(ev.UtcTimeAsDT);

			TimeSpan tsdur = ev.DurationAsTS;
			// Hours and minutes are zero-padded, so a 1 h 35 min event gives "<time>  (01:35)
			// Caption". TimeSpan.Hours ranges from 0 to 23, so a 25 h event shows "(01:00)".
			string timeDur = string.Format("{0}  ({1:d2}:{2:d2})", time, tsdur.Hours, tsdur.Minutes);
			return timeDur + "  " + text.Caption;
		}
		public static string GetEventCaptionForMultiChannelList(EpgEvent ev, BaseTypes.EpgEventText text)
		{
			if (ev.IsFakeEventForDayHeader)
				return text.Caption;

			DateTime t = ev.UtcTimeAsDT;
			// The date is the local short date in the current culture, followed by the fixed-size
			// UTC-based time string.
			string time = DateForEpg(t) + " " + Tools.TimeFormat.ShortTimeStringUtcFixedSize(t);

			TimeSpan tsdur = ev.DurationAsTS;
			string timeDur = string.Format("{0}  ({1:d2}:{2:d2})", time, tsdur.Hours, tsdur.Minutes);
			return timeDur + "  " + text.Caption;
		}

		public static string DateForEpg(DateTime t)
		{
			// ToLocalTime treats a Local-kind value as already local and an Unspecified one as
			// UTC.
			t = t.ToLocalTime();
			return t.ToShortDateString();
		}

		public override bool IsGroupHeaderOrFakeItem()
		{
			return _Event.IsFakeEventForDayHeader;
		}

		public EpgEvent Event
		{
			get => _Event;
		}

		public string Description
		{
			get
			{
				return GetEventDescriptionForList(_Event, _EventText);
			}
		}

		public static string GetEventDescriptionForList(EpgEvent ev, BaseTypes.EpgEventText text)
		{
			string s = text.Description.Trim();
			// A positive rating is appended to the trimmed description, so 16 gives " (16+)"; zero
			// or below adds nothing.
			if (ev.ParentControl > 0)
			{
				s += string.Format(" ({0}+)", ev.ParentControl);
			}
			return s;
		}

		public class EpgEventItemModelParams
		{
			public ListStateAndBackground Owner;
			public EpgListModel ListModel;
			public BaseTypes.LanguageID LanguageID;
			public IListItemBaseModelClickReceiver ClickReceiver;
			public EpgChannel EpgChannel;

			public EpgEventItemModelParams(ListStateAndBackground own, EpgListModel listModel, BaseTypes.LanguageID lng, IListItemBaseModelClickReceiver clickReceiver)
			{
				Owner = own;
				ListModel = listModel;
				LanguageID = lng;
				ClickReceiver = clickReceiver;
			}
		}

		public EpgEventItemModel(EpgEventItemModelParams p, EpgEvent ev) : base(p.Owner, p.ClickReceiver)
		{
			_ListModel = p.ListModel;
			// The params constructor does not set EpgChannel; CreateList assigns it before any
			// item is built.
			EpgChannel = p.EpgChannel;
			_Event = ev;
			// The language text is picked once here, and Caption and Description reuse it on every
			// read.
			_EventText = ev.GetDefaultEpgText(p.LanguageID);
		}

		/// <summary>
		/// The description shows only when it is non-empty, the global switch is on and the item is
		/// not a day header.
		/// </summary>
		public bool DescrVisible => !string.IsNullOrEmpty(Description) && g_bNeedDescription && !_Event.IsFakeEventForDayHeader;

		public override bool IsSame(ListItemBaseModel p)
		{
			return _Event == (p as EpgEventItemModel)._Event;
		}
	}

	public class EpgListItemModelsList : List<EpgEventItemModel>
	{
		public SchedulerTimeIntervals RecordIntervals => _RecordInterval;
		/// <summary>
		/// This starts as an empty set, so RecordIntervals is non-null until it is reassigned.
		/// </summary>
		internal SchedulerTimeIntervals _RecordInterval = new SchedulerTimeIntervals();


		public interface IItemFactory
		{
			EpgEventItemModel CreateItem(EpgEventItemModel.EpgEventItemModelParams p, EpgEvent ev);
		}

		private class DefItemFactory : IItemFactory
		{
			public EpgEventItemModel CreateItem(EpgEventItemModel.EpgEventItemModelParams p, EpgEvent ev)
			{
				return new EpgEventItemModel(p, ev);
			}
		}

		/// <summary>
		/// This is a public field, so callers can swap in a factory that makes subclassed items
		/// before calling CreateList.
		/// </summary>
		public IItemFactory ItemFactory = new DefItemFactory();


		/// <summary>
		/// The method returns the index and sets evResult, or returns -1 with evResult null. In
		/// exact mode an event from 10:00 to 11:00 matches [10:00, 11:00), so a query at 11:00
		/// misses it. Near mode matches that event at 11:00 because it tests sec &lt;= end.
		/// </summary>
		public int FindItemByTime(DateTime utc, out EpgEventItemModel evResult, bool near)
		{
			evResult = null;
			int sec = EpgEvent.DataTime2Seconds(utc);

			// An empty list fails this test and runs the exact scan, which finds nothing and
			// returns -1.
			if (near && Count > 0)
			{
				var f = this[0];
				if (f.Event.UtcTimeAsDT > utc)
				{
					evResult = f;
					return 0;
				}

				f = this[Count - 1];
				// This compares the last item's start time, not its end, so a time inside the last
				// event still falls through to the scan below.
				if (f.Event.UtcTimeAsDT < utc)
				{
					evResult = f;
					return Count - 1;
				}

				int n = 0;
				foreach (var i in this)
				{
					EpgEvent e = i.Event;
					// The scan takes the first item in list order whose end second is at or after
					// the target.
					if (sec <= e.UtcEndTimeSec)
					{
						evResult = i;
						return n;
					}
					++n;
				}
			}
			else
			{
				int n = 0;
				foreach (var i in this)
				{
					EpgEvent e = i.Event;
					if (sec >= e.UtcTimeSec && sec < e.UtcEndTimeSec)
					{
						evResult = i;
						return n;
					}
					++n;
				}
			}
			return -1;
		}

		public void UpdateRecordInterval(EpgChannel ch)
		{
			// A null channel resets the intervals to an empty set; later calls fill them again.
			if (ch == null)
				_RecordInterval = new SchedulerTimeIntervals();
			else
			{
				List<BaseTypes.ChannelID> list = new List<BaseTypes.ChannelID>();
				// Only the original channel's ID is passed for the update.
				list.Add(ch.OrigenalChannel.m_ID);
				if (_RecordInterval != null)
					_RecordInterval.UpdateRecordIntervals(list);

				foreach (var i in this)
				{
					// Each item raises RightMarkColor so bound views re-read the mark after the
					// intervals change.
					i.UpdateRightMarkColor();
				}
			}
		}

		public void CreateList(EpgChannel epgChannel, EpgEventItemModel.EpgEventItemModelParams prms)
		{
			EpgEventList ls = epgChannel?.Events;
			// The archive timeline is used only when Events is null and the timeline is not
			// disabled by customization.
			if (ls == null && !CPC.Customization.CpcEnginesCustomManager.Current.GetDefault_BoolValue(CPC.Customization.ECpcBool.TimelineDisable))
				ls = epgChannel?.GetEventsOrArchiveTimeline();

			prms.EpgChannel = epgChannel;

			// The list is cleared even when no events are found, so it ends up empty in that case.
			Clear();
			if (ls != null)
				lock (ls.csEvents)
				{
					if (ls.Events.Count > 0)
					{
						if (CPC.Customization.Manager.Current.IsUicFlag(CPC.Customization.BaseCustom.EUicFlag.NotGroupEpgList))
						{
							foreach (EpgEvent e in ls.Events)
							{
								Add(ItemFactory.CreateItem(prms, e));
							}
						}
						else
						{
							// The first header uses the first event's local date, formatted as
							// weekday, year, abbreviated month and day.
							DateTime _Last = ls.Events[0].UtcTimeAsDT.ToLocalTime().Date;
							Add(ItemFactory.CreateItem(prms, EpgEvent.CreateFakeEventForDayHeader(_Last.ToString("ddd, yyyy MMM d"))));

							foreach (EpgEvent e in ls.Events)
							{
								DateTime dd = e.UtcTimeAsDT.ToLocalTime().Date;
								// A header is added whenever the local date differs from the
								// previous event's date, so a date that comes back after another
								// date gets a second header.
								if (dd != _Last)
								{
									_Last = dd;
									Add(ItemFactory.CreateItem(prms, EpgEvent.CreateFakeEventForDayHeader(_Last.ToString("ddd, yyyy MMM d"))));
								}

								var item = ItemFactory.CreateItem(prms, e);

								Add(item);
							}
						}
					}
				}
		}

		public void ApplyList(List<EpgEventItemModel> items)
		{
			Clear();
			// Existing item objects are reused as given; nothing is re-created from events.
			AddRange(items);
		}
	}
}
