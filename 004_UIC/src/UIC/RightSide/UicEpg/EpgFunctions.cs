/*
 * Gathers the EPG helpers. These open the record and reminder dialogs, build description and
 * time-offset strings, cache the per-row event layout for the EPG grid, and run text searches.
 * EpgGridChannel copies one channel's events and places them in dp units. The searchers take an
 * owner that supplies the window, the current channel and the time. EpgListSearcher_Finder jumps
 * to the next matching event. EpgListSearcher_Mask replaces the list with every matching event,
 * grouped by channel.
 */
using BaseTypes;
using CPC;
using CPC.Customization;
using CPC.DataReceiver;
using CPC.Localization;
using CPC.PlatformDepended;
using CPC.Scheduler;
using EPG;
using EPG.Data;
using NTvDeviceIOCPC;
using System;
using System.Collections.Generic;
using UIC.AppWindows;
using UIC.OptionsElements;
using UIC.OptionsPages;
using UIC.PlatformDepended.Common;
using UIC.RightSide.Scheduler;
using Tools;
using UIC.DialogPanels;
using UIC.DialogPanels.Scheduler;

namespace UIC.RightSide.UicEpg
{
    public class EpgFunctions
    {
		/// <summary>
		/// Opens the record-task dialog. If the event lies inside a cached record interval, the
		/// existing item is shown with BoolParam false. Otherwise a new record is created, padded
		/// by AdditionTime on both sides. For example, a 20:00 event of 60 min with 5 min of
		/// padding starts at 19:55 and lasts 70 min.
		/// </summary>
		public static void AddRecordTask(SchedulerTimeIntervals eventList, EpgChannel ch, EpgEvent ev, AppWindow w)
		{
			DlgPanelInitParams prms = new DlgPanelInitParams();
			// The found item is kept only when IsRecordTask confirms the interval; the else branch
			// replaces it.
			prms.SchedulerItem = eventList.FindRecordTask(ev);

			if (eventList.IsRecordTask(ev))
			{
				prms.BoolParam = false;
			}
			else
			{
				TimeSpan additionTime = SchedulerOptions.AdditionTime;
				prms.SchedulerItem = new SchedulerItem();
				prms.SchedulerItem.m_UtcStartTime = ev.UtcTimeAsDT - additionTime;
				prms.SchedulerItem.m_ChannelID = ((BaseTypes.Channel0)ch.OrigenalChannel).m_ID;
				prms.SchedulerItem.m_Duration = ev.DurationAsTS + additionTime + additionTime;
				prms.SchedulerItem.m_Type = EType.Record;
				prms.BoolParam = true;
			}

			w.RaisePopupDlgPanel(UIC.LeftSide.ELeftSideMode.SchedulerTask, prms);
		}

		/// <summary>
		/// Opens the reminder dialog. An existing reminder matched by start time is edited with
		/// BoolParam false. Otherwise a new reminder is built with the event's exact start and
		/// duration, with no padding, named by caption, a space and description.
		/// </summary>
		public static void AddReminder(SchedulerTimeIntervals eventList, EpgChannel ch, EpgEvent ev, LanguageID lngID, AppWindow w)
		{
			DlgPanelInitParams prms = new DlgPanelInitParams();

			SchedulerItem find = eventList.FindReminderTask(ev);
			if (find != null)
			{
				prms.SchedulerItem = find;
				prms.BoolParam = false;
			}
			else
			{
				prms.BoolParam = true;
				prms.SchedulerItem = new SchedulerItem(EType.Reminder, ev.UtcTimeAsDT);
				prms.SchedulerItem.m_Duration = ev.DurationAsTS;
				prms.SchedulerItem.m_ChannelID = ((BaseTypes.Channel0)ch.OrigenalChannel).m_ID;

				EpgEventText evText = ev.GetDefaultEpgText(lngID);
				prms.SchedulerItem.m_Name = evText.Caption + " " + evText.Description;
			}


			w.RaisePopupDlgPanel(UIC.LeftSide.ELeftSideMode.ReminderPropertiesTask, prms);
		}        

        /// <summary>
        /// Builds the list text from the description, the parental age in parentheses when it is
        /// above zero, and any additional description on a new line. For example, "News", 16 and
        /// "Live" give "News (16+)" then "Live" on the next line.
        /// </summary>
        public static string GetEventFullDesriptionForList(EpgEvent ev, EpgEventText text)
        {
            string outstr = text.Description;
            if (ev.ParentControl > 0)
            {
                outstr += string.Format(" ({0}+)", ev.ParentControl);
            }
            if (!string.IsNullOrEmpty(text.AdditionDescription))
            {
                outstr = outstr + "\r\n" + text.AdditionDescription;
            }
            return outstr;
        }

        /// <summary>
        /// The hex literal equals 23, the same radius that GenTimeSpanList writes as a literal.
        /// </summary>
        public const int EpgShiftRadiusHours = 0x17;

        /// <summary>
        /// Returns offsets from -23 h to +23 h in one-hour steps, 47 entries in all. It appends a
        /// label for each to the list passed in, so the two lists line up index by index. For
        /// example, -1 h gives "-1:00", zero gives "0:00" and +2 h gives "+2:00".
        /// </summary>
        public static List<TimeSpan> GenTimeSpanList(List<string> list)
        {
            List<TimeSpan> list2 = new List<TimeSpan>();
            TimeSpan timeSpan = TimeSpan.FromHours(23);
            for (TimeSpan timeSpan2 = -timeSpan; timeSpan2 <= timeSpan; timeSpan2 += TimeSpan.FromHours(1))
            {
                list2.Add(timeSpan2);
                list.Add(TimeOffsetToString2(timeSpan2));
            }
            return list2;
        }

        public static string TimeOffsetToString(TimeSpan ts)
        {
            if (ts == TimeSpan.Zero)
                return "0";

            // A negative span already formats with its own minus sign through Hours, so only
            // positive spans get an explicit "+".
            if (ts.TotalSeconds < 0)
                return string.Format("{0}:{1:d2}", ts.Hours, ts.Minutes);

            return "+" + string.Format("{0}:{1:d2}", ts.Hours, ts.Minutes);
        }

        /// <summary>
        /// Differs from TimeOffsetToString only in rendering zero as "0:00".
        /// </summary>
        public static string TimeOffsetToString2(TimeSpan ts)
        {
            if (ts == TimeSpan.Zero)
                return "0:00";

            if (ts.TotalSeconds < 0)
                return string.Format("{0}:{1:d2}", ts.Hours, ts.Minutes);

            return "+" + string.Format("{0}:{1:d2}", ts.Hours, ts.Minutes);
        }
    }

    /// <summary>
    /// Контейнер-кеш данных для индикатора в EPG
    /// </summary>
    public class EpgGridChannel
    {
        /// <summary>
        /// Layout data for one event: the grid caption and its left and right edges in dp, filled
        /// in by SetupCoordsAndCaption.
        /// </summary>
        public class EpgEventTags {
            public EpgEvent _Event;
            public string Caption;
            public float LeftDp;
            public float RightDp;
            /// <summary>
            /// The midpoint of the event in UTC seconds. A start of 1000 with a duration of 600
            /// gives 1300.
            /// </summary>
            public int MiddleTimeSec { get { return _Event.UtcTimeSec + _Event.DurationSec / 2; } }

            public EpgEventTags(EpgEvent ev) { _Event = ev; }
        }

        public ChList.Node Node;
        public string NodeCaption;

        public EpgChannel EpgChannel;
		public object LogoCache;
		public bool IsLogoCacheInited;
        /// <summary>
        /// Stays true until SetupCoordsAndCaption has filled in the captions and coordinates.
        /// </summary>
        public bool bEventsNotInited = true;
        /// <summary>
        /// Filled once in the constructor from the channel's events.
        /// </summary>
        public List<EpgEventTags> _Events = new List<EpgEventTags>();

        public bool IsFolder { get { return Node.Type == ChList.Node.EType.Folder || Node.Type == ChList.Node.EType.EpgSelectionFolder; }}

        public EpgGridChannel(ChList.Node n, EpgChannel epgCh, int row)
        {
            Node = n;
            EpgChannel = epgCh;
			// A channel node without EPG data still gets an EpgChannel when it qualifies for an
			// archive timeline, so that row can show events.
			if (EpgChannel == null && Node.Type == ChList.Node.EType.Channel && EpgChannel.IsGoodForArchiveTimeLine(n.Channel))
			{
				EpgChannel = new EpgChannel(n.Channel, null);
			}

			if (EpgChannel != null)
			{
				EpgEventList evs = EpgChannel.GetEventsOrArchiveTimeline();
				// The events are copied under the list's csEvents lock.
				lock (evs.csEvents)
				{
                    foreach (EpgEvent ev in evs.Events)
                    {
                        _Events.Add(new EpgEventTags(ev));
                    }
				}
			}

			if (Node.Type == ChList.Node.EType.Channel)
			{
				// A positive channel number is put in front of the name, so 5 and "News" give "5.
				// News".
				if (((BaseTypes.Channel0)Node.Channel).m_ChannelNumber > 0)
					NodeCaption = ((BaseTypes.Channel0)Node.Channel).m_ChannelNumber.ToString() + ". " + Node.Text;
				else
					NodeCaption = Node.Text;
			}
			else
			{
				NodeCaption = Node.Text;
			}

			// In screenshot mode the caption is replaced by a sample name chosen by row.
			if (GlobalCPC.bScreenShortModeHideCaptions)
				NodeCaption = ScreenShotSamples.GetChannelName(row, EpgChannel != null ? EpgChannel.OrigenalChannel : null);
		}

        public int MiddleUtcTimeSec(int index)
        {
            // An index at or past the end gives 0.
            if (index >= _Events.Count) return 0;
            return _Events[index].MiddleTimeSec;
        }

        /// <summary>
        /// Reads the event list without locking, so the caller must hold csEvents, as
        /// LookEventForTime does. It returns -1 for an empty list. Example with events 0–600,
        /// 600–1200 and 1200–1800 at time 700: the first ends too early and the last starts too
        /// late. The loop stops at index 2 because 1200 &gt; 700. The midpoint distance
        /// 1500-700=800 is not at or below 900-700=200, so index 1 is returned.
        /// </summary>
        private int unsafeLookEventForTimeHelper(EpgEventList evs, int utcTimeSec)
        {
            int iCount = evs.Events.Count;
            if (iCount == 0) return -1;
            if (iCount == 1) return 0;

            // A time before the first event ends maps to the first event.
            if (evs.Events[0].UtcEndTimeSec > utcTimeSec) return 0;
            // A time at or after the last event's start maps to the last event.
            if (evs.Events[iCount - 1].UtcTimeSec <= utcTimeSec) return iCount - 1;

            for (int i = 1; i < iCount; i++)
            {
                var ev1 = evs.Events[i - 1];
                var ev2 = evs.Events[i];
                if (ev2.UtcTimeSec > utcTimeSec)
                {
                    if ((ev2.UtcTimeSec + ev2.DurationSec / 2 - utcTimeSec) <= (ev1.UtcTimeSec + ev1.DurationSec / 2 - utcTimeSec))
                        return i;

                    return i - 1;
                }
            }

            return 0;
        }

        /// <summary>
        /// The returned index is into the channel's current event list, not into _Events. It is -1,
        /// with ev null, when there is no EPG channel or no events.
        /// </summary>
        public int LookEventForTime(int utcTimeSec, out EpgEvent ev)
        {
            if (EpgChannel == null)
            {
                ev = null;
                return -1;
            }

            var evs = EpgChannel.GetEventsOrArchiveTimeline();
            lock (evs.csEvents)
            {
                int ev_index = unsafeLookEventForTimeHelper(evs, utcTimeSec);
                ev = (ev_index >= 0) ? evs.Events[ev_index] : null;
                return ev_index;
            }
        }

        /// <summary>
        /// Falls back from caption to description, then to start time and duration. For example, a
        /// duration of 1 h 30 min shows as "(01:30)".
        /// </summary>
        internal string GetEventGridCaption(EpgEvent ev, LanguageID lng)
        {
            EpgEventText t = ev.GetDefaultEpgText(lng);
            string txt = t.Caption;
            if (!string.IsNullOrEmpty(txt))
                return txt;
            txt = t.Description;
            if (!string.IsNullOrEmpty(txt))
                return txt;
            return string.Format("{0}  ({1:d2}:{2:d2})", Tools.TimeFormat.ShortTimeStringUtc(ev.UtcTimeAsDT), ev.DurationAsTS.Hours, ev.DurationAsTS.Minutes);
        }

        /// <summary>
        /// Пересчитать координаты event-ов и заполнить их отображаемым текстом
        /// </summary>
        public void SetupCoordsAndCaption(float ScaleMulDip, int MinDateTimeSec, LanguageID _LanguageID)
        {
            // Edges are measured from MinDateTimeSec in dp. For example, MinDateTimeSec 1000, a
            // start of 1600, a duration of 1200 and a scale of 0.01 give 6 to 18. An event that
            // starts at or before the previous right edge has its left edge moved onto that edge.
            // If it also ends exactly there, it collapses to zero width. Because the first border
            // is -1, a first event starting 1 dp or more before the origin is clamped to -1.
            bEventsNotInited = false;
            float borderNewLeft = -1;
            for (int i = 0; i < _Events.Count; i++)
            {
                var ev = _Events[i];
                ev.Caption = GetEventGridCaption(ev._Event, _LanguageID);
                ev.LeftDp = (float)((ev._Event.UtcTimeSec - MinDateTimeSec) * ScaleMulDip);
                ev.RightDp = (float)(ev.LeftDp + ev._Event.DurationSec * ScaleMulDip);
              
                if (ev.LeftDp <= borderNewLeft)
                {
                    if (borderNewLeft == ev.RightDp)
                    {
                        ev.LeftDp = borderNewLeft;
                        ev.RightDp = borderNewLeft;
                    }
                    else
                    {
                        ev.LeftDp = borderNewLeft;
                    }
                }

                borderNewLeft = ev.RightDp;
            }
        }
        /// <summary>
        /// Refreshes only the captions; the coordinates are kept.
        /// </summary>
        public void UpdateLanguage(LanguageID _LanguageID)
        {
            foreach (var ev in _Events)
            {
                ev.Caption = GetEventGridCaption(ev._Event, _LanguageID);
            }
        }
    }

	public class EpgListBaseSearcher
	{
		/// <summary>
		/// Supplied by the screen that owns the list: its window, current channel and time, a way
		/// to jump to a found event, and focus.
		/// </summary>
		public interface IEpgListBaseSearcherOwner
		{
			AppWindow IEpgListBaseSearcherOwner_OwnerAppWindow { get; }
			EpgChannel IEpgListBaseSearcherOwner_CurrentEpgChannel { get; }
			bool GotoUtcTime(ChList.Node current, List<ChList.Node> nodes, ChannelID resultChannelID, DateTime utc);
			DateTime GetCurrentUtcTime();
			void DoRequestFocus();
		}

		protected IEpgListBaseSearcherOwner _Owner;
		/// <summary>
		/// Set by the subclasses while a search is active.
		/// </summary>
		public bool _bSearchMode;

		public EpgListBaseSearcher(IEpgListBaseSearcherOwner model)
		{
			_Owner = model;
		}

		/// <summary>
		/// Filter searchers replace the list with their matches; the base and the finder do not.
		/// </summary>
		public virtual bool IsFilterMode { get { return false; } }

		public virtual void DoSearch(string text, bool fromBegin)
		{
		}

		public virtual void OnSetChannel(ChList.Node node)
		{
		}
	}

	public class EpgListSearcher_Finder : EpgListBaseSearcher
	{
		public EpgListSearcher_Finder(IEpgListBaseSearcherOwner owner) : base(owner)	{}

		/// <summary>
		/// Empty text is ignored. Unless fromBegin is set, the search starts after the event at the
		/// owner's current time on its current channel. Only channel nodes with global EPG data are
		/// searched. A match that GotoUtcTime cannot show plays the same error sound as no match at
		/// all.
		/// </summary>
		public override void DoSearch(string text, bool fromBegin)
		{
			if (string.IsNullOrEmpty(text))
				return;

			this._bSearchMode = true;

			DateTime lastUtcTimeResult = DateTime.MinValue;
			EpgChannel startChannel = fromBegin ? null : this._Owner.IEpgListBaseSearcherOwner_CurrentEpgChannel;

			if (!fromBegin)
			{
				lastUtcTimeResult = this._Owner.GetCurrentUtcTime();
			}

			ChList.Node currentNodeInList;
			List<ChList.Node> nodelist = this._Owner.IEpgListBaseSearcherOwner_OwnerAppWindow.ChannelListState.GetCurrentItems(out currentNodeInList);

			List<EpgChannel> epgChannels = new List<EpgChannel>();
			foreach (var node in nodelist)
			{
				if (node.Type == ChList.Node.EType.Channel)
				{
					EpgChannel epgCh = EpgInstance.MainStorage.FindGlobal(((Channel0)node.Channel).m_ID);
					if (epgCh != null)
						epgChannels.Add(epgCh);
				}
			}

			ChannelID resultChannelID;
			DateTime resultUtcTime;

			bool find = EpgFindText(text, true,
				true,
				startChannel,
				lastUtcTimeResult,
				out resultChannelID,
				out resultUtcTime, EpgInstance.MainStorage.MainBaseDefaultLanguage,
				epgChannels,
				EpgInstance.MainStorage);


			if (find)
			{
				if (!this._Owner.GotoUtcTime(currentNodeInList, nodelist, resultChannelID, resultUtcTime))
				{
					PlatformDepended.API.UiSounds.PlayError();
				}
				else
				{
					if (!this._bSearchMode)
						_Owner.DoRequestFocus();
				}
			}
			else
				PlatformDepended.API.UiSounds.PlayError();
		}

		/// <summary>
		/// The search takes the Storage lock. With loop on, it visits iCount+1 channels starting at
		/// the given one, so three channels starting at index 1 are scanned in the order 1, 2, 0,
		/// 1. The start channel is first scanned from the event after the one at utcLastTime. The
		/// final pass rescans it from its first event. Without loop, it scans only to the end of
		/// the list. The first caption or description containing the text wins.
		/// </summary>
		public static bool EpgFindText(string text, bool ignoreCase, bool loop,
			EpgChannel channel,
			DateTime utcLastTime,
			out ChannelID resultID,
			out DateTime resultTime,
			LanguageID lngID, List<EpgChannel> EpgChannelList,
			EpgDataStorage Storage)
		{
			// These defaults are what the caller receives when nothing matches.
			resultID = new ChannelID();
			resultTime = DateTime.MinValue;

			lock (Storage)
			{
				int iStartChannel = 0;
				int iStartEvent = 0;
				if (channel != null)
				{
					// A channel missing from the list makes the search start at the first channel,
					// first event.
					iStartChannel = EpgChannelList.IndexOf(channel);
					if (iStartChannel >= 0)
					{
						iStartEvent = channel.Events.unsafeFindEventForTime(utcLastTime);
						// The search starts after the event at utcLastTime, so the current hit is
						// not found again.
						if (iStartEvent >= 0)
							iStartEvent++;
						else
							iStartEvent = 0;
					}
					else
						iStartChannel = 0;
				}

				StringComparison comp = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;

				int iCount = EpgChannelList.Count;
				if (iCount > 0)
				{
					int iChCount = loop ? iCount + 1 : iCount - iStartChannel;
					for (int iCh = 0; iCh < iChCount; iCh++)
					{
						int index = iCount > 0 ? (iStartChannel + iCh) % iCount : 0 ;//мог юзер удалить канал и перезахватить данные epg

						EpgChannel channel2 = EpgChannelList[index];

						EpgEventList events = channel2.Events;
						lock (events.csEvents)
						{
							int iCount2 = events.Events.Count;
							if (iCh == (iChCount - 1) && loop)
							{
								if (iStartEvent > 0)
									iCount2 += (iStartEvent - 1);
							}
							// Channels with no events are skipped entirely.
							if(channel2 .Events .Events .Count >0)
							for (int i = iStartEvent; i < iCount2; i++)
							{
								int index2 = i % iCount2;

								EpgEventText evText = events.Events[index2].GetDefaultEpgText(lngID);
								if (evText.Caption.IndexOf(text, comp) >= 0 || evText.Description.IndexOf(text, comp) >= 0)
								{
									resultTime = events.Events[index2].UtcTimeAsDT;
									resultID = ((BaseTypes.Channel0)channel2.OrigenalChannel).m_ID;
									return true;
								}
							}
						}

						// Only the first channel visited starts mid-list; every later channel is
						// scanned from its first event.
						iStartEvent = 0;
					}
				}
			}
			return false;
		}
	}

	/// <summary>
	/// Filters the EPG list by text. With at least MIN_CHARS characters, it hides the left side and
	/// lists every matching event from all channels in the current tree, each group under a header
	/// item. The current channel's group comes first. Shorter text leaves search mode once and
	/// restores the channel list and the current channel's events.
	/// </summary>
	class EpgListSearcher_Mask : EpgListBaseSearcher
	{
		const bool bHideChannelListInSearchMode = true;
		const int MIN_CHARS = 3;

		/// <summary>
		/// Built lazily on the first search and dropped by OnSetChannel, so it always matches the
		/// current channel's position.
		/// </summary>
		List<EpgChannel> _EpgChannelsCache;
        Dictionary<EpgChannel, ChList.Node> _NodesMapCache;
		ChannelID _CurrentChannelID;
		EpgListModel _ListMode;

		public override bool IsFilterMode { get { return true; } }

		public EpgListSearcher_Mask(EpgListModel model) : base(model)
		{
			_ListMode = model;
		}

		public override void DoSearch(string text, bool fromBegin)
		{
			if (string.IsNullOrEmpty(text) || text.Length < MIN_CHARS)
			{
				// The restore happens only on the switch out of search mode, so further short
				// input does nothing.
				if (this._bSearchMode)
				{
					this._bSearchMode = false;
					
					CPC.PlatformDepended.Sync.UIRunAsync(() =>
					{
						// The channel list is brought back only when no left-side panel is
						// showing, and the current channel's events are shown again.
						if(_Owner.IEpgListBaseSearcherOwner_OwnerAppWindow .LeftSideManager.LeftSideMode == LeftSide.ELeftSideMode.None)
						_Owner.IEpgListBaseSearcherOwner_OwnerAppWindow.IUIMainApi_SwitchMode( LeftSide.ELeftSideMode.ChannelList_TvRadio, ERightSideMode.EPG_List, new DlgPanelInitParams ());
					_ListMode.SetEventsList(_Owner.IEpgListBaseSearcherOwner_CurrentEpgChannel, false, null);
					});

					
				}

				return;
			}
			
			this._bSearchMode = true;

			// The left side is hidden so the filtered list takes its place.
			if (_Owner.IEpgListBaseSearcherOwner_OwnerAppWindow.LeftSideManager.LeftSideMode != LeftSide.ELeftSideMode.None)
			_Owner.IEpgListBaseSearcherOwner_OwnerAppWindow.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.None, ERightSideMode.EPG_List, new DlgPanelInitParams());

			List<EpgEventItemModel> items = new List<EpgEventItemModel>();
			EpgEventItemModel.EpgEventItemModelParams prms = new EpgEventItemModel.EpgEventItemModelParams(
							_ListMode .ListStateAndBackground,
							_ListMode,
							_ListMode.LanguageID,
							_ListMode);

			// Maps each EPG channel to its tree node for ApplyList. The current channel is
			// inserted at index 0 so its matches are listed first.
			if (_EpgChannelsCache == null)
			{
				_EpgChannelsCache = new List<EpgChannel>();
                _NodesMapCache = new Dictionary < EpgChannel, ChList.Node>();
                foreach (var node in ChList.ChannelList._m.GetCurrentTree().Enums_GetAllChannelsNodes())
                {
                    if (node.Type != ChList.Node.EType.Channel) continue;
					EpgChannel epgCh = EpgInstance.MainStorage.FindGlobal(((Channel0)node.Channel).m_ID);
					if (epgCh != null)
                    {
                        _NodesMapCache[epgCh] = node;

                        // A comparison result of 0 means the IDs are the same channel.
                        if (((Channel0)epgCh.OrigenalChannel).m_ID .CompareIDes  (this._CurrentChannelID)==0)
                            _EpgChannelsCache.Insert (0,epgCh);
                        else
						_EpgChannelsCache.Add(epgCh );
                    }				
				}
			}

			foreach (EpgChannel epCh in this._EpgChannelsCache)
			{
				CreateListForEpgChannel(epCh, prms, items, text);
			}

			_ListMode.ApplyList(items, _NodesMapCache);		
		}

		/// <summary>
		/// Adds a header item named after the channel only before its first match, so a channel
		/// with no matches adds nothing. Matching is case-insensitive ordinal on caption or
		/// description.
		/// </summary>
		void CreateListForEpgChannel(EpgChannel epgChannel, EpgEventItemModel.EpgEventItemModelParams prms, List<EpgEventItemModel> items, string text)
		{
			var itemsFactory = _ListMode.ItemsList.ItemFactory;
			// The same params object is reused for every channel, so EpgChannel is set before any
			// item for this channel is created.
			prms.EpgChannel = epgChannel;

			bool bNew = true;
			var eventList = epgChannel ==  null ? null : epgChannel.Events;
			if (eventList != null)
			{
				lock (eventList.csEvents)
				{
					foreach (var item in eventList.Events)
					{
						EpgEventText evText = item.GetDefaultEpgText(prms.LanguageID);
						if (evText.Caption.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0 || evText.Description.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
						{
							if (bNew)
							{
								bNew = false;
								items.Add(itemsFactory.CreateItem(prms,
								   EpgEvent.CreateFakeEventForDayHeader(((Channel0)epgChannel.OrigenalChannel).m_Caption)));
							}

							items.Add(itemsFactory.CreateItem(prms, item));
						}
					}
				}
			}
		}


		/// <summary>
		/// Dropping the cache forces the next search to rebuild it with the new channel first. A
		/// null or non-channel node gives the default ID.
		/// </summary>
		public override void OnSetChannel(ChList.Node node)
		{
			this._EpgChannelsCache = null;

			if (node != null && node.Type == ChList.Node.EType.Channel)
				_CurrentChannelID = ((BaseTypes.Channel0)node.Channel).m_ID;
			else
				_CurrentChannelID = default(ChannelID);
		}
	}
}
