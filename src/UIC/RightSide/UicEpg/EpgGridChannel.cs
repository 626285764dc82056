/*
 * One row of the EPG grid: a channel-tree node, its caption, an optional EPG channel and a
 * snapshot of its events wrapped with a grid caption and horizontal dip coordinates. The
 * constructor copies the events under the event list's csEvents lock. SetupCoordsAndCaption must
 * run before the coordinates are read, and it clears bEventsNotInited. UpdateLanguage refreshes
 * only the captions. LookEventForTime searches the live event list, not the snapshot, under the
 * same lock.
 */
using System;
using System.Collections.Generic;
using EPG.Data;
using ChList;

namespace UIC.RightSide.UicEpg
{
	public class EpgGridChannel
	{
		public Node Node;
		public string NodeCaption;
		public EpgChannel EpgChannel;

		public bool IsFolder
		{
			get
			{
				return Node.Type == Node.EType.Folder || Node.Type == Node.EType.SpecialFolder;
			}
		}

		public bool bEventsNotInited = true;
		public List<EpgEventTags> _Events = new List<EpgEventTags>();
		public Object LogoCache = null;
		public bool IsLogoCacheInited = false;

		public EpgGridChannel(Node n, EpgChannel epgCh, int row)
		{
			Node = n;
			EpgChannel = epgCh;

			if (EpgChannel == null && Node.Type == Node.EType.AV && EpgChannel.IsGoodForArchiveTimeLine(n.Channel))
			{
				//если это канал, обязательно надо создать EpgChannel, иначе не будет работать архивная телепередача
				EpgChannel = new EpgChannel(n.Channel, null);
			}

			if (EpgChannel != null)
			{
				EpgEventList evsWrapper = EpgChannel.GetEventsOrArchiveTimeline();
				lock (evsWrapper.csEvents)
				{
					foreach (EpgEvent ev in evsWrapper.Events)
					{
						_Events.Add(new EpgEventTags(ev));
					}
				}
			}

			// AV rows with a positive number get a "12. Name" style caption; all other rows use
			// the node text as is.
			if (Node.Type == Node.EType.AV)
			{
				if (Node.Channel.m_ChannelNumber > 0)
					NodeCaption = Node.Channel.m_ChannelNumber.ToString() + ". " + Node.Text;
				else
					NodeCaption = Node.Text;
			}
			else
			{
				NodeCaption = Node.Text;
			}

			if (CPC.Customization.GlobalCPC.bScreenShortModeHideCaptions)
			{
				// EpgChannel may have been created above, or be null for a node without a guide.
				NodeCaption = ScreenShotSamples.GetChannelName(row, EpgChannel?.OrigenalChannel);
			}
		}

		public class EpgEventTags
		{
			public EpgEvent _Event;
			public string Caption;
			public float LeftDp;
			public float RightDp;

			/// <summary>
			/// Start plus half the duration, with integer division: start 1000 and duration 61 give
			/// 1030.
			/// </summary>
			public int MiddleTimeSec
			{
				get
				{
					return _Event.UtcTimeSec + _Event.DurationSec / 2;
				}
			}

			public EpgEventTags(EpgEvent ev)
			{
				_Event = ev;
			}
		}

		/// <summary>
		/// Returns 0 for an index past the end of the snapshot.
		/// </summary>
		public int MiddleUtcTimeSec(int index)
		{
			return index < _Events.Count ? _Events[index].MiddleTimeSec : 0;
		}

		// if function returns -1, it should not be used
		int unsafeLookEventForTimeHelper(EpgEventList evs, int utcTimeSec)
		{
			// Must be called with csEvents held. With no events it gives -1, and with one event it
			// gives 0. If the first event is still running at the given time it gives 0, and if
			// the last has already started it gives the last index. Otherwise it stops at the
			// first event starting after the time. Since the time is subtracted on both sides, the
			// test compares the two midpoints: previous mid 125 and next mid 250 yield i - 1.
			int iEventsCount = evs.Events.Count;

			if (iEventsCount == 0)
				return -1;
			else if (iEventsCount == 1)
				return 0;

			EpgEvent firstEvent = evs.Events[0];

			if (firstEvent.UtcEndTimeSec > utcTimeSec)
						return 0;

			EpgEvent lastEvent = evs.Events[iEventsCount - 1];
			if (lastEvent.UtcTimeSec <= utcTimeSec)
				return iEventsCount - 1;

			for (int i = 1; i < iEventsCount; i++)
			{
				EpgEvent nextEvent = evs.Events[i];

				if (nextEvent.UtcTimeSec > utcTimeSec)
				{
					int res = (nextEvent.UtcTimeSec + nextEvent.DurationSec / 2) - utcTimeSec > 
                              (evs.Events[i - 1].UtcTimeSec + evs.Events[i - 1].DurationSec / 2) - utcTimeSec ?
                              i - 1 : i;

                    return res;
				}
			}

			return 0;
        }

		/// <summary>
		/// Gives -1 and a null event when the row has no EPG channel or no events.
		/// </summary>
		public int LookEventForTime(int utcTimeSec, out EpgEvent ev)
		{
			if (EpgChannel == null)
			{
				ev = null;
				return -1;
			}

			EpgEventList evsWrapper = EpgChannel.GetEventsOrArchiveTimeline();
			lock (evsWrapper.csEvents)
			{
				int res = unsafeLookEventForTimeHelper(evsWrapper, utcTimeSec);
				ev = (res >= 0) ? evsWrapper.Events[res] : null;
				return res;
			}
		}


		/// <summary>
		/// Falls back from caption to description, then to start time plus duration, e.g. "(01:30)"
		/// for a 90-minute event.
		/// </summary>
		internal string GetEventGridCaption(EpgEvent ev, BaseTypes.LanguageID lng)
		{
			BaseTypes.EpgEventText txt = ev.GetDefaultEpgText(lng);
			string s = txt.Caption;

			if (!string.IsNullOrEmpty(s))
				return s;

			s = txt.Description;

			if (!string.IsNullOrEmpty(s))
				return s;

			return string.Format("{0}  ({1:d2}:{2:d2})", Tools.TimeFormat.ShortTimeStringUtc(ev.UtcTimeAsDT), ev.DurationAsTS.Hours, ev.DurationAsTS.Minutes);
		}

		/// <summary>
		/// LeftDp is (start - MinDateTimeSec) * ScaleMulDip: at scale 0.1, an event 600 s after the
		/// minimum lasting 1800 s spans 60 to 240. An event starting at or before the previous
		/// right edge has its left clipped to that edge, and one ending exactly there collapses to
		/// zero width. PrevRightDp starts at -1, so a first event with LeftDp at or below -1 is
		/// clipped to -1.
		/// </summary>
		public void SetupCoordsAndCaption(float ScaleMulDip, int MinDateTimeSec, BaseTypes.LanguageID _LanguageID)
		{
			bEventsNotInited = false;
			float PrevRightDp = -1.0f;

			for (int i = 0; i < _Events.Count; i++)
			{
				EpgEventTags t = _Events[i];
				t.Caption = GetEventGridCaption(t._Event, _LanguageID);
				t.LeftDp = (t._Event.UtcTimeSec - MinDateTimeSec) * ScaleMulDip;
				t.RightDp = t.LeftDp + t._Event.DurationSec * ScaleMulDip;

				if (t.LeftDp <= PrevRightDp)
				{
					if (PrevRightDp == t.RightDp)
					{
						t.LeftDp = PrevRightDp;
						t.RightDp = PrevRightDp;
					}
					else
					{
                        t.LeftDp = PrevRightDp;
					}
				}

				PrevRightDp = t.RightDp;
			}
		}

		public void UpdateLanguage(BaseTypes.LanguageID _LanguageID)
		{
			foreach (EpgEventTags t in _Events)
			{
				t.Caption = GetEventGridCaption(t._Event, _LanguageID);
			}
		}
	}
}
