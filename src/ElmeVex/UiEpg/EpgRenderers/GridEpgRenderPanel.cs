/*
 * Draws a channel by time guide grid. Time runs along x: TimeToX and XToTime map UTC times to
 * pixels, using m_UtcStart as the time at the right edge of the name column and PixelsPerMinute as
 * the scale. Rows start at m_FirstRow and each is RowHeight tall. The selection (m_SelRow and
 * m_SelEvent) is changed only through Select, which scrolls both axes to keep it in view and tells
 * the owner. Scheduler intervals are cached in m_Scheduler and reloaded when the channel list or
 * the scheduler changes. Every read of a channel's event list holds a lock on that EpgChannel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BaseTypes;
using CPC.Engines;
using EPG.Data;

namespace ElmeVex.UiEpg.EpgRenderers
{
	/// <summary>
	/// The guide grid: a time scale on top, channel names on the left and one row of events per
	/// channel. The wheel scrolls the rows (with Shift the time), a click selects an event and a
	/// double click plays it like Return. Times are UTC inside, local on screen.
	/// </summary>
	public class GridEpgRenderPanel : Panel
	{
		#region skin properties
		/// <summary>
		/// When true, each paint draws into the m_Buffer bitmap and copies it to the screen; when
		/// false, it draws straight onto the paint Graphics.
		/// </summary>
		public bool m_bDoubleBufferRenderingMode = true;
		public Color TelecastContentBackColor { get; set; }
		public Color TelecastContentTextColor { get; set; }
		public Font TelecastFont { get; set; } = new Font("Arial", 8F);
		public Color TelecastBackColor { get; set; } = Color.White;
		public Color TelecastForegroundColor { get; set; } = Color.Black;
		public Color TelecastActiveBackColor { get; set; } = Color.LightYellow;
		public Color TelecastActiveForegroundColor { get; set; } = Color.Black;
		public Color TelecastRecordBackColor { get; set; } = Color.MistyRose;
		public Color TelecastRecordForegroundColor { get; set; } = Color.Black;
		public Color TelecastActiveRecordBackColor { get; set; } = Color.LightPink;
		public Color TelecastActiveRecordForegroundColor { get; set; } = Color.Black;
		public Color TelecastReminderBackColor { get; set; } = Color.Honeydew;
		public Color TelecastReminderForegroundColor { get; set; } = Color.Black;
		public Color TelecastActiveReminderBackColor { get; set; } = Color.PaleGreen;
		public Color TelecastActiveReminderForegroundColor { get; set; } = Color.Black;
		public Color TelecastSelectedBackColor { get; set; } = SystemColors.Highlight;
		public Color TelecastSelectedForegroundColor { get; set; } = SystemColors.HighlightText;
		public Color TelecastSelectedRecordBackColor { get; set; } = Color.Firebrick;
		public Color TelecastSelectedRecordForegroundColor { get; set; } = Color.White;
		public Color TelecastSelectedReminderBackColor { get; set; } = Color.SeaGreen;
		public Color TelecastSelectedReminderForegroundColor { get; set; } = Color.White;
		public Color TelecastSpaceColor { get; set; } = Color.OldLace;
		public Color TelecastLineColor { get; set; } = Color.Silver;
		public int TimeScaleHeight { get; set; } = 40;
		/// <summary>Pixels per minute at zoom 100.</summary>
		public int TimeScaleScale2 { get; set; } = 5;
		public Font TimeScaleFont { get; set; } = new Font("Arial", 8F);
		public Font TimeScaleDateFont { get; set; } = new Font("Arial", 8F, FontStyle.Bold);
		public Color TimeScaleBackColor { get; set; } = Color.White;
		public Color TimeScaleForegroundColor { get; set; } = Color.Black;
		public Color TimeScaleLineColor { get; set; } = Color.Silver;
		public Color TimeScaleCurTimeLineColor { get; set; } = Color.Red;
		public int ChNamesWidth { get; set; } = 150;
		public Font ChNamesFont { get; set; } = new Font("Arial", 8F, FontStyle.Bold);
		public Color ChNamesBackColor { get; set; } = Color.WhiteSmoke;
		public Color ChNamesForegroundColor { get; set; } = Color.Black;
		public Color ChNamesCurrentBackColor { get; set; } = Color.Gainsboro;
		public Color ChNamesCurrentForegroundColor { get; set; } = Color.Blue;
		public int ArchiveMarkLineWidth { get; set; } = 2;
		public Color ArchiveMarkLineColor { get; set; } = Color.SteelBlue;
		public long SelectedId { get; set; } = -1;
		#endregion

		BaseEpgRender m_Owner;
		EPGChannelListHelperParams m_Params;
		readonly List<EpgChannel> m_Channels = new List<EpgChannel>();
		LanguageID m_Language = LanguageID.Default();
		/// <summary>
		/// A percentage that divides the time scale, so larger values fit more minutes into the
		/// same width.
		/// </summary>
		int m_Zoom = 100;
		/// <summary>
		/// Index in m_Channels of the top visible row.
		/// </summary>
		int m_FirstRow;
		/// <summary>
		/// UTC time at the left edge of the event area.
		/// </summary>
		DateTime m_UtcStart;
		/// <summary>
		/// -1 means no row is selected.
		/// </summary>
		int m_SelRow = -1;
		EpgEvent m_SelEvent;
		/// <summary>
		/// Covers the listed channels from one day before m_UtcStart to 14 days after it. It is not
		/// reloaded when the view scrolls in time.
		/// </summary>
		List<SchedulerTimeInterval> m_Scheduler = new List<SchedulerTimeInterval>();
		Bitmap m_Buffer;
		/// <summary>
		/// A repaint every minute moves the current time line and updates the highlight of the
		/// event that is running.
		/// </summary>
		readonly Timer m_MinuteTimer = new Timer();

		public GridEpgRenderPanel()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.Selectable, true);
			DoubleBuffered = true;
			// The view opens at the previous half hour less 30 minutes; e.g. 14:47 becomes 14:30,
			// then 14:00.
			m_UtcStart = HalfHour(DateTime.UtcNow) - TimeSpan.FromMinutes(30);
			m_MinuteTimer.Interval = 60000;
			m_MinuteTimer.Tick += (s, e) => Invalidate();
			m_MinuteTimer.Start();
		}

		static DateTime HalfHour(DateTime t)
		{
			// Seconds are dropped and the DateTime kind is kept; e.g. 09:29:59 becomes 09:00.
			return new DateTime(t.Year, t.Month, t.Day, t.Hour, t.Minute < 30 ? 0 : 30, 0, t.Kind);
		}

		/// <summary>
		/// Scale times 100 divided by zoom, with the scale floored at 1; e.g. scale 5 at zoom 100
		/// gives 5 pixels per minute, and at zoom 250 it gives 2.
		/// </summary>
		double PixelsPerMinute { get { return Math.Max(1, TimeScaleScale2) * 100.0 / m_Zoom; } }
		/// <summary>
		/// Room for two lines of the taller of the two fonts, plus 4 pixels.
		/// </summary>
		int RowHeight { get { return Math.Max(TelecastFont.Height, ChNamesFont.Height) * 2 + 4; } }
		/// <summary>
		/// At least 1, so row scrolling still works when the panel is shorter than one row.
		/// </summary>
		int VisibleRows { get { return Math.Max(1, (ClientSize.Height - TimeScaleHeight) / RowHeight); } }
		/// <summary>
		/// The result is truncated; e.g. with a 150-pixel name column at 5 pixels per minute, 90
		/// minutes after m_UtcStart gives x = 600.
		/// </summary>
		int TimeToX(DateTime utc) { return ChNamesWidth + (int)((utc - m_UtcStart).TotalMinutes * PixelsPerMinute); }
		DateTime XToTime(int x) { return m_UtcStart + TimeSpan.FromMinutes((x - ChNamesWidth) / PixelsPerMinute); }
		/// <summary>
		/// The time at the right edge of the panel, which is the visible end of the guide.
		/// </summary>
		DateTime UtcEnd { get { return XToTime(ClientSize.Width); } }

		#region data
		public void Init(BaseEpgRender owner, EPGChannelListHelperParams p)
		{
			m_Owner = owner;
			// The list is built before Goto, because Goto looks the channel up among the rows.
			UpdateChannelList(p);
			Channel cur = CurrentChannelStore.UI_GetCurrent_Channel();
			if (cur != null) Goto(cur.m_ID, DateTime.UtcNow);
		}

		/// <summary>
		/// Rows of the channels that have guide data: every guide channel by name, or the channels
		/// of the list (only those of the current folder when asked).
		/// </summary>
		public void UpdateChannelList(EPGChannelListHelperParams p)
		{
			// The selected EpgChannel is kept before the rebuild and found again by reference; if
			// it is no longer listed, the selection is cleared.
			EpgChannel sel = GetCurrentEpgChannel();
			m_Params = p;
			m_Channels.Clear();
			if (p != null && p.Storage != null)
			{
				// The storage stays locked while the rows are gathered from it.
				lock (p.Storage)
				{
					if (p.ChannelsFilter == EChannelsFilter.AllFromFromMgazine)
					{
						m_Channels.AddRange(p.Storage.GetAllChannels());
						// With the all-channels filter the rows are sorted by channel caption in
						// the current culture; the other filters keep the node order.
						m_Channels.Sort((a, b) => string.Compare(a.OrigenalChannel.m_Caption, b.OrigenalChannel.m_Caption, StringComparison.CurrentCulture));
					}
					else
					{
						foreach (object n in p.Nodes)
						{
							var folder = n as EPGChannelListHelperParams.Folder;
							if (folder != null)
								foreach (Channel c in folder.Channels) AddChannel(c.m_ID);
							else if (n is Channel)
								AddChannel(((Channel)n).m_ID);
						}
					}
				}
			}
			m_SelRow = sel == null ? -1 : m_Channels.IndexOf(sel);
			if (m_SelRow < 0) m_SelEvent = null;
			// Keeps the top row within the new list; an empty list gives 0, because Min returns -1
			// and Max raises it.
			m_FirstRow = Math.Max(0, Math.Min(m_FirstRow, m_Channels.Count - 1));
			LoadScheduler();
			Invalidate();
		}

		void AddChannel(ChannelID id)
		{
			// With the current-folder filter, IDs that are not in that folder are ignored.
			if (m_Params.ChannelsFilter == EChannelsFilter.CurrentFolder &&
				m_Params.ChannelsInCurrentFolder.FindIndex(x => x.CompareIDes(id) == 0) < 0)
				return;
			EpgChannel ec = m_Params.Storage.Find(id);
			// Channels without an EpgChannel in the storage get no row.
			if (ec != null && !m_Channels.Contains(ec)) m_Channels.Add(ec);
		}

		void LoadScheduler()
		{
			var ids = new List<ChannelID>();
			foreach (var c in m_Channels) ids.Add(c.OrigenalChannel.m_ID);
			// No scheduler query is made when there are no rows.
			m_Scheduler = ids.Count == 0 ? new List<SchedulerTimeInterval>() :
				SchedulerEvents.GetSchedulerIntervals(ids, m_UtcStart - TimeSpan.FromDays(1), m_UtcStart + TimeSpan.FromDays(14));
		}

		public List<EpgChannel> GetEpgChannelList() { return m_Channels; }
		public EpgChannel GetCurrentEpgChannel() { return m_SelRow >= 0 && m_SelRow < m_Channels.Count ? m_Channels[m_SelRow] : null; }
		public EpgEvent GetCurrentEpgEvent() { return m_SelEvent; }

		/// <summary>The playing channel may have changed.</summary>
		public void ProcessChannelChange() { Invalidate(); }

		public void OnSchedulerListChanged(object sender, EventArgs e)
		{
			LoadScheduler();
			Invalidate();
		}

		public void RefreshAfterLanguageChanged(LanguageID id)
		{
			m_Language = id;
			Invalidate();
		}

		/// <summary>The zoom is a time span (the guide window's 60..500): 100 is the normal time scale, more shows more time; the left edge keeps its time.</summary>
		public void SetZoom(int percent)
		{
			// The zoom is floored at 10, which caps PixelsPerMinute at ten times the scale.
			m_Zoom = Math.Max(10, percent);
			Invalidate();
		}

		public void DestroyAllGdiResources()
		{
			// A null buffer makes the next paint create a new bitmap of the current size.
			if (m_Buffer != null) m_Buffer.Dispose();
			m_Buffer = null;
		}
		#endregion

		#region selection
		/// <summary>Selects the event running at time (or the next one) on the channel and shows it.</summary>
		public void Goto(ChannelID id, DateTime time)
		{
			// A channel without a row leaves the view unchanged.
			int row = m_Channels.FindIndex(c => c.OrigenalChannel.m_ID.CompareIDes(id) == 0);
			if (row < 0) return;
			Select(row, EventAt(m_Channels[row], time));
			// Without an event, the time axis still moves to the requested time, and the row is
			// selected with no event.
			if (m_SelEvent == null)
			{
				m_UtcStart = HalfHour(time) - TimeSpan.FromMinutes(30);
				Invalidate();
			}
		}

		static EpgEvent EventAt(EpgChannel ec, DateTime time)
		{
			var evs = ec.Events;
			lock (ec)
			{
				// The event running at the time is used; otherwise the first event that starts at
				// or after it; null if there is none.
				int i = evs.unsafeFindEventForTime(time);
				if (i >= 0) return evs[i];
				foreach (var ev in evs)
					if (ev.UtcTime >= time) return ev;
			}
			return null;
		}

		void Select(int row, EpgEvent ev)
		{
			m_SelRow = row;
			m_SelEvent = ev;
			// Scrolls just enough to show the row; e.g. with the top row 0, 10 visible rows and
			// row 12 selected, the top row becomes 3.
			if (row < m_FirstRow) m_FirstRow = row;
			else if (row >= m_FirstRow + VisibleRows) m_FirstRow = row - VisibleRows + 1;
			// An event that starts outside the visible time window puts the left edge 30 minutes
			// before the half hour of its start.
			if (ev != null && (ev.UtcTime < m_UtcStart || ev.UtcTime >= UtcEnd))
				m_UtcStart = HalfHour(ev.UtcTime) - TimeSpan.FromMinutes(30);
			Invalidate();
			if (m_Owner != null) m_Owner.RaiseSelectionChangedEvent(ev);
		}

		/// <summary>Left/Right: previous/next event; Up/Down: the row above/below at the same time.</summary>
		public void OnArrowKey(Keys key)
		{
			if (m_Channels.Count == 0) return;
			// With no selection the top row is used, and the time is now when now is visible, or
			// else the left edge.
			int row = m_SelRow < 0 ? m_FirstRow : m_SelRow;
			DateTime t = m_SelEvent != null ? m_SelEvent.UtcTime : (DateTime.UtcNow > m_UtcStart && DateTime.UtcNow < UtcEnd ? DateTime.UtcNow : m_UtcStart);
			switch (key)
			{
				case Keys.Up:
					// At the first or last row the row stays the same and its event at time t is
					// selected again.
					if (row > 0) row--;
					Select(row, EventAt(m_Channels[row], t));
					break;
				case Keys.Down:
					if (row < m_Channels.Count - 1) row++;
					Select(row, EventAt(m_Channels[row], t));
					break;
				case Keys.Left:
				case Keys.Right:
					var evs = m_Channels[row].Events;
					EpgEvent ev;
					lock (m_Channels[row])
					{
						// A step that leaves the list keeps the current event, so Left on the
						// first event and Right on the last do nothing.
						int i = m_SelEvent == null ? evs.unsafeFindEventForTime(t) : evs.IndexOf(m_SelEvent);
						i += key == Keys.Left ? -1 : 1;
						ev = i >= 0 && i < evs.Count ? evs[i] : m_SelEvent;
					}
					Select(row, ev);
					break;
			}
		}

		/// <summary>
		/// Next event whose caption or description holds the text, after the one running at
		/// utcLastTime on channel (from the start without channel). Its start time is returned, so
		/// Goto selects it and a next call goes on after it.
		/// </summary>
		public bool Find(string text, bool ignoreCase, EpgChannel channel, DateTime utcLastTime, out ChannelID resultID, out DateTime resultTime, LanguageID lngID)
		{
			resultID = new ChannelID();
			resultTime = DateTime.MinValue;
			StringComparison comp = ignoreCase ? StringComparison.InvariantCultureIgnoreCase : StringComparison.InvariantCulture;
			// The search starts at the given channel's row, or at the first row when no channel is
			// given or the channel is not listed.
			int startRow = channel == null ? 0 : Math.Max(0, m_Channels.IndexOf(channel));
			for (int r = startRow; r < m_Channels.Count; r++)
			{
				EpgChannel ec = m_Channels[r];
				var evs = ec.Events;
				lock (ec)
				{
					int start = 0;
					if (r == startRow && channel != null)
					{
						// In the start row the search begins after the event running at
						// utcLastTime; if no event is running then, the whole row is searched.
						// Later rows are searched from their first event.
						int i = evs.unsafeFindEventForTime(utcLastTime);
						start = i >= 0 ? i + 1 : 0;
					}
					for (int i = start; i < evs.Count; i++)
					{
						EpgEventText t = evs[i].GetDefaultEpgText(lngID);
						// A null caption or description counts as empty text.
						if ((t.Caption ?? "").IndexOf(text, comp) >= 0 || (t.Description ?? "").IndexOf(text, comp) >= 0)
						{
							resultID = ec.OrigenalChannel.m_ID;
							resultTime = evs[i].UtcTime;
							return true;
						}
					}
				}
			}
			return false;
		}
		#endregion

		#region mouse
		bool HitTest(Point p, out int row, out EpgEvent ev)
		{
			row = -1;
			ev = null;
			if (p.Y < TimeScaleHeight) return false;
			// The row comes from y; e.g. with a 40-pixel time scale and 30-pixel rows, y = 105
			// gives the top row plus 2.
			row = m_FirstRow + (p.Y - TimeScaleHeight) / RowHeight;
			if (row >= m_Channels.Count) { row = -1; return false; }
			// A click in the name column selects the row with no event.
			if (p.X >= ChNamesWidth) ev = EventAt(m_Channels[row], XToTime(p.X));
			// EventAt can return a later event, so one that starts after the click time is dropped
			// and a click in a gap selects no event.
			if (ev != null && ev.UtcTime > XToTime(p.X)) ev = null;
			return true;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Focus();
			int row;
			EpgEvent ev;
			// Clicks on the time scale or below the last row change nothing.
			if (HitTest(e.Location, out row, out ev)) Select(row, ev);
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			bool close = false;
			// A double click acts like Return, sent to the owner only when a row is selected; the
			// close flag it sets is ignored here.
			if (m_Owner != null && m_SelRow >= 0) m_Owner.SendKey(Keys.Return, ref close);
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			// One notch is 120, and smaller deltas give 0. With Shift each notch moves the time by
			// 30 minutes, and a forward roll shows earlier times. Without Shift it moves three
			// rows, clamped so the last page stays full.
			int steps = e.Delta / 120;
			if ((ModifierKeys & Keys.Shift) != 0)
				m_UtcStart -= TimeSpan.FromMinutes(30 * steps);
			else
				m_FirstRow = Math.Max(0, Math.Min(Math.Max(0, m_Channels.Count - VisibleRows), m_FirstRow - steps * 3));
			Invalidate();
		}

		protected override bool IsInputKey(Keys keyData)
		{
			// The arrow keys are taken as input keys, so they reach OnKeyDown instead of moving
			// focus to another control.
			switch (keyData)
			{
				case Keys.Up: case Keys.Down: case Keys.Left: case Keys.Right: return true;
			}
			return base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down || e.KeyCode == Keys.Left || e.KeyCode == Keys.Right)
			{
				OnArrowKey(e.KeyCode);
				e.Handled = true;
			}
		}

		protected override void OnResize(EventArgs eventargs)
		{
			base.OnResize(eventargs);
			// The buffer is the wrong size after a resize, so it is dropped and built again on the
			// next paint.
			DestroyAllGdiResources();
			Invalidate();
		}
		#endregion

		#region painting
		protected override void OnPaint(PaintEventArgs e)
		{
			if (!m_bDoubleBufferRenderingMode)
			{
				Draw(e.Graphics);
				return;
			}
			Size sz = ClientSize;
			// A zero-size client area, for example when minimized, is not painted.
			if (sz.Width <= 0 || sz.Height <= 0) return;
			if (m_Buffer == null || m_Buffer.Size != sz)
			{
				DestroyAllGdiResources();
				m_Buffer = new Bitmap(sz.Width, sz.Height);
			}
			using (Graphics g = Graphics.FromImage(m_Buffer)) Draw(g);
			// The whole frame is drawn into the buffer and then copied unscaled; the bitmap is
			// reused while its size matches.
			e.Graphics.DrawImageUnscaled(m_Buffer, 0, 0);
		}

		void Draw(Graphics g)
		{
			Rectangle cr = ClientRectangle;
			// Filling the whole area first makes the gaps between events show the space colour.
			using (var b = new SolidBrush(TelecastSpaceColor)) g.FillRectangle(b, cr);
			DrawTimeScale(g);
			Channel cur = CurrentChannelStore.UI_GetCurrent_Channel();
			int rh = RowHeight;
			// Rows are drawn until the list ends or the bottom edge is passed, so the last row may
			// be cut off.
			for (int r = m_FirstRow, y = TimeScaleHeight; r < m_Channels.Count && y < cr.Height; r++, y += rh)
			{
				EpgChannel ec = m_Channels[r];
				// The row of the playing channel gets the current colours in the name column.
				bool isCur = cur != null && cur.m_ID.CompareIDes(ec.OrigenalChannel.m_ID) == 0;
				var nameRect = new Rectangle(0, y, ChNamesWidth, rh);
				using (var b = new SolidBrush(isCur ? ChNamesCurrentBackColor : ChNamesBackColor)) g.FillRectangle(b, nameRect);
				TextRenderer.DrawText(g, ec.OrigenalChannel.m_Caption, ChNamesFont, Rectangle.Inflate(nameRect, -3, 0),
					isCur ? ChNamesCurrentForegroundColor : ChNamesForegroundColor,
					TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.WordBreak);
				DrawRow(g, ec, y, rh);
				using (var p = new Pen(TelecastLineColor)) g.DrawLine(p, 0, y + rh - 1, cr.Width, y + rh - 1);
			}
			// The current time line is drawn only when it falls inside the event area.
			int xNow = TimeToX(DateTime.UtcNow);
			if (xNow >= ChNamesWidth && xNow < cr.Width)
				using (var p = new Pen(TimeScaleCurTimeLineColor)) g.DrawLine(p, xNow, TimeScaleHeight, xNow, cr.Height);
		}

		void DrawTimeScale(Graphics g)
		{
			var rect = new Rectangle(0, 0, ClientSize.Width, TimeScaleHeight);
			using (var b = new SolidBrush(TimeScaleBackColor)) g.FillRectangle(b, rect);
			DateTime localStart = m_UtcStart.ToLocalTime();
			TextRenderer.DrawText(g, localStart.ToShortDateString(), TimeScaleDateFont, new Rectangle(2, 0, ChNamesWidth - 4, TimeScaleHeight),
				TimeScaleForegroundColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
			// Labels go every 30 minutes when half an hour is at least 60 pixels wide, otherwise
			// every hour; e.g. 5 pixels per minute gives 150 pixels, so 30 is used.
			int step = PixelsPerMinute * 30 < 60 ? 60 : 30;
			using (var p = new Pen(TimeScaleLineColor))
			{
				// Ticks start at the half hour at or before the left edge, and any that land in
				// the name column are skipped.
				for (DateTime t = HalfHour(m_UtcStart); t < UtcEnd; t += TimeSpan.FromMinutes(step))
				{
					int x = TimeToX(t);
					if (x < ChNamesWidth) continue;
					g.DrawLine(p, x, TimeScaleHeight / 2, x, TimeScaleHeight);
					TextRenderer.DrawText(g, t.ToLocalTime().ToShortTimeString(), TimeScaleFont, new Point(x + 2, 2), TimeScaleForegroundColor);
				}
				g.DrawLine(p, 0, TimeScaleHeight - 1, rect.Width, TimeScaleHeight - 1);
			}
		}

		void DrawRow(Graphics g, EpgChannel ec, int y, int rh)
		{
			DateTime end = UtcEnd;
			DateTime now = DateTime.UtcNow;
			Region clip = g.Clip;
			// The clip keeps event boxes and text out of the name column and inside the row; the
			// previous clip is restored at the end.
			g.SetClip(new Rectangle(ChNamesWidth, y, ClientSize.Width - ChNamesWidth, rh));
			var evs = ec.Events;
			lock (ec)
			{
				// The loop starts at the event running at the left edge, or at the first event,
				// and stops at the first event that starts after the right edge, so it relies on
				// the list being in start order.
				int i = evs.unsafeFindEventForTime(m_UtcStart);
				if (i < 0) i = 0;
				for (; i < evs.Count && evs[i].UtcTime < end; i++)
				{
					EpgEvent ev = evs[i];
					// An event that ended before the left edge is skipped.
					if (ev.UtcEndTime <= m_UtcStart) continue;
					// A start left of the area is clamped to the name column edge, and every box
					// is at least 1 pixel wide.
					int x1 = Math.Max(ChNamesWidth, TimeToX(ev.UtcTime));
					int x2 = TimeToX(ev.UtcEndTime);
					var r = new Rectangle(x1, y, Math.Max(1, x2 - x1), rh - 1);
					bool active = ev.UtcTime <= now && now < ev.UtcEndTime;
					ESchedulerEventTypes? sch = SchedulerType(ec.OrigenalChannel.m_ID, ev);
					bool rec = sch == ESchedulerEventTypes.Record, rem = sch == ESchedulerEventTypes.Reminder;
					Color back, fore;
					// Selected colours come before active ones, and active before plain; inside
					// each group a recording comes before a reminder.
					if (ev == m_SelEvent)
					{
						back = rec ? TelecastSelectedRecordBackColor : rem ? TelecastSelectedReminderBackColor : TelecastSelectedBackColor;
						fore = rec ? TelecastSelectedRecordForegroundColor : rem ? TelecastSelectedReminderForegroundColor : TelecastSelectedForegroundColor;
					}
					else if (active)
					{
						back = rec ? TelecastActiveRecordBackColor : rem ? TelecastActiveReminderBackColor : TelecastActiveBackColor;
						fore = rec ? TelecastActiveRecordForegroundColor : rem ? TelecastActiveReminderForegroundColor : TelecastActiveForegroundColor;
					}
					else
					{
						back = rec ? TelecastRecordBackColor : rem ? TelecastReminderBackColor : TelecastBackColor;
						fore = rec ? TelecastRecordForegroundColor : rem ? TelecastReminderForegroundColor : TelecastForegroundColor;
					}
					using (var b = new SolidBrush(back)) g.FillRectangle(b, r);
					using (var p = new Pen(TelecastLineColor)) g.DrawRectangle(p, r.X, r.Y, r.Width - 1, r.Height - 1);
					string text = ev.UtcTime.ToLocalTime().ToShortTimeString() + " " + ev.GetDefaultCaption(m_Language);
					TextRenderer.DrawText(g, text, TelecastFont, Rectangle.Inflate(r, -2, -1), fore,
						TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
					// An event found in the archive gets a line along the bottom of its box.
					if (SchedulerEvents.IsInArchive(ec.OrigenalChannel, ev))
						using (var p = new Pen(ArchiveMarkLineColor, ArchiveMarkLineWidth))
							g.DrawLine(p, r.Left, r.Bottom - ArchiveMarkLineWidth, r.Right, r.Bottom - ArchiveMarkLineWidth);
				}
			}
			g.Clip = clip;
		}

		/// <summary>Scheduler entry overlapping the event, if any.</summary>
		ESchedulerEventTypes? SchedulerType(ChannelID id, EpgEvent ev)
		{
			// The first interval on the same channel that overlaps the event wins. The overlap is
			// strict, so an interval that ends exactly at the event's start does not count.
			foreach (var s in m_Scheduler)
				if (s.ChannelID.CompareIDes(id) == 0 && s.UtcStart < ev.UtcEndTime && s.UtcEnd > ev.UtcTime)
					return s.Type;
			return null;
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Disposing the timer stops the minute repaints after the panel is gone.
				m_MinuteTimer.Dispose();
				DestroyAllGdiResources();
			}
			base.Dispose(disposing);
		}
	}
}
