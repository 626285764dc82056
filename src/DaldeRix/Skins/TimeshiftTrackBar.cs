/*
 * Track bar for a time-shift buffer. The engine calls SetTimeshiftParametersUtc with the buffer
 * span, view time, record point and fill level. The view is stored as the bar's value, a fraction
 * of the span, and ViewTimeUtc maps that fraction back to a time. PaintStrip draws the program
 * marks (from AddProgram or AddProgramUtc), the fill band and the record line over the strip.
 * Hovering shows the program at the pointer in a tooltip and, when handled, a preview picture from
 * TimeshiftIconRequest.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DaldeRix.Skins
{
	public class TimeShiftIconRequestEventArgs : EventArgs
	{
		public TimeShiftIconRequestEventArgs(DateTime utcTime)
		{
			UtcTime = utcTime;
		}

		public DateTime UtcTime { get; private set; }
		/// <summary>Set by the handler: the picture for that moment, or null.</summary>
		public Bitmap Bitmap { get; set; }
	}

	public delegate void TimeShiftIconRequestEventHandler(object sender, TimeShiftIconRequestEventArgs e);

	/// <summary>
	/// The time-shift track bar: the value is the viewed moment between the buffer's begin and end;
	/// it also draws the buffer fill, the record position and program marks.
	/// </summary>
	public class TimeshiftTrackBar : SkinTrackBar
	{
		DateTime _begin, _end, _record;
		double _bufferLevel;
		/// <summary>
		/// Starting at MinValue makes the first engine update count as well past the enabling
		/// delay.
		/// </summary>
		DateTime _userMoveUtc = DateTime.MinValue;
		List<KeyValuePair<DateTime, string>> _programs = new List<KeyValuePair<DateTime, string>>();
		ToolTip _tip = new ToolTip();
		Bitmap _icon;
		Point _iconPos;

		public TimeshiftTrackBar()
		{
			// A maximum of 1 lets the value hold the view position as a fraction of the buffer
			// span.
			Maximum = 1;
			ValueStep = 0;
		}

		public event TimeShiftIconRequestEventHandler TimeshiftIconRequest;

		[DefaultValue(0D)]
		public double BufferLevel
		{
			get { return _bufferLevel; }
			set { _bufferLevel = value; Invalidate(); }
		}

		public Color BufferBorderColor { get; set; }
		public Color BufferBackgroundColor { get; set; }
		public Color StripBackgroundColor { get; set; }
		public Color RecordColor { get; set; }
		/// <summary>Program marks run the whole height instead of short ticks.</summary>
		public bool ProgramsExtendedMarking { get; set; }
		/// <summary>Milliseconds after a user move during which the engine's view time is not shown.</summary>
		public int EnablingDelay { get; set; }

		/// <summary>The moment the thumb stands at.</summary>
		public DateTime ViewTimeUtc
		{
			// E.g. begin 10:00, end 10:30 and a fraction of 0.5 give 10:15; an empty or inverted
			// span gives begin.
			get { return _end > _begin ? _begin + TimeSpan.FromTicks((long)((_end - _begin).Ticks * Fraction)) : _begin; }
		}

		public void SetTimeshiftParametersUtc(DateTime beginUtc, DateTime endUtc, DateTime viewUtc, DateTime recordUtc, double bufferLevel)
		{
			SetTimeshiftParametersUtc(beginUtc, endUtc, viewUtc, recordUtc, bufferLevel, false);
		}

		public void SetTimeshiftParametersUtc(DateTime beginUtc, DateTime endUtc, DateTime viewUtc, DateTime recordUtc, double bufferLevel, bool isFile)
		{
			_begin = beginUtc;
			_end = endUtc;
			// A file has no record point; MinValue is never after begin, so PaintStrip draws no
			// record line.
			_record = isFile ? DateTime.MinValue : recordUtc;
			_bufferLevel = bufferLevel;
			// The thumb is left alone while the mouse is captured or within EnablingDelay ms of
			// the last release, so engine updates do not pull it away from the user; span, record
			// point and level still update. E.g. begin 10:00, end 11:00 and view 10:45 give a
			// value of 0.75.
			if ((DateTime.UtcNow - _userMoveUtc).TotalMilliseconds >= EnablingDelay && !Capture)
				SetValue(endUtc > beginUtc ? (double)(viewUtc - beginUtc).Ticks / (endUtc - beginUtc).Ticks : 0, true, true);
			Invalidate();
		}

		public void ClearPrograms()
		{
			_programs.Clear();
			Invalidate();
		}

		public void AddProgram(DateTime localTime, string text)
		{
			// Local times are stored as UTC to match the span.
			_programs.Add(new KeyValuePair<DateTime, string>(localTime.ToUniversalTime(), text));
			Invalidate();
		}

		public void AddProgramUtc(DateTime utcTime, string caption, string text)
		{
			_programs.Add(new KeyValuePair<DateTime, string>(utcTime, string.IsNullOrEmpty(text) ? caption : caption + "\n" + text));
			Invalidate();
		}

		int X(DateTime t)
		{
			Rectangle rc = StripRect;
			// Linear map from time to pixel, truncated. E.g. with the strip at x 10 and width 200,
			// a time a quarter into the span gives 60.
			return _end > _begin ? rc.X + (int)(rc.Width * ((double)(t - _begin).Ticks / (_end - _begin).Ticks)) : rc.X;
		}

		DateTime TimeAt(int x)
		{
			Rectangle rc = StripRect;
			// The ratio is clamped, so a pointer left or right of the strip maps to begin or end.
			double k = Math.Max(0, Math.Min(1, (double)(x - rc.X) / rc.Width));
			return _end > _begin ? _begin + TimeSpan.FromTicks((long)((_end - _begin).Ticks * k)) : _begin;
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			_userMoveUtc = DateTime.UtcNow;
			base.OnMouseUp(e);
		}

		protected override void OnMouseHover(EventArgs e)
		{
			base.OnMouseHover(e);
			Point p = PointToClient(MousePosition);
			DateTime t = TimeAt(p.X);
			string text = null;
			// The last entry in insertion order that starts at or before t wins, which is the
			// running program when programs are added in time order; null clears the tooltip.
			foreach (KeyValuePair<DateTime, string> pr in _programs)
				if (pr.Key <= t)
					text = pr.Value;
			_tip.SetToolTip(this, text);
			if (TimeshiftIconRequest != null) {
				TimeShiftIconRequestEventArgs a = new TimeShiftIconRequestEventArgs(t);
				TimeshiftIconRequest(this, a);
				// A handler that leaves Bitmap null removes any earlier picture.
				_icon = a.Bitmap;
				_iconPos = p;
				Invalidate();
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			_icon = null;
			Invalidate();
		}

		protected override void PaintStrip(Graphics g, Rectangle rc, SkinRegion strip)
		{
			if (!StripBackgroundColor.IsEmpty)
				using (Brush b = new SolidBrush(StripBackgroundColor))
					g.FillRectangle(b, rc);
			base.PaintStrip(g, rc, strip);
			// The fill band covers the middle third of the strip height, with its width scaled by
			// the clamped level. E.g. height 30, width 200 and level 0.4 give an 80 by 10 band
			// starting 10 pixels down.
			Rectangle buf = new Rectangle(rc.X, rc.Y + rc.Height / 3, (int)(rc.Width * Math.Max(0, Math.Min(1, _bufferLevel))), rc.Height / 3);
			if (!BufferBackgroundColor.IsEmpty)
				using (Brush b = new SolidBrush(BufferBackgroundColor))
					g.FillRectangle(b, buf);
			if (!BufferBorderColor.IsEmpty)
				using (Pen p = new Pen(BufferBorderColor))
					g.DrawRectangle(p, buf);
			// The record line is drawn only inside the span, two pixels wide, in red when no
			// colour is set.
			if (_record > _begin && _record <= _end)
				using (Pen p = new Pen(RecordColor.IsEmpty ? Color.Red : RecordColor, 2))
					g.DrawLine(p, X(_record), rc.Y, X(_record), rc.Bottom);
			using (Pen p = new Pen(ForeColor)) {
				foreach (KeyValuePair<DateTime, string> pr in _programs) {
					if (pr.Key < _begin || pr.Key > _end)
						continue;
					int x = X(pr.Key);
					// Marks outside the span are skipped. Inside it, each mark is a four-pixel
					// tick at the bottom, or a full-height line with extended marking.
					g.DrawLine(p, x, ProgramsExtendedMarking ? rc.Y : rc.Bottom - 4, x, rc.Bottom);
				}
			}
			if (_icon != null)
				g.DrawImage(_icon, Math.Max(0, Math.Min(Width - _icon.Width, _iconPos.X - _icon.Width / 2)), 0);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				_tip.Dispose();
			base.Dispose(disposing);
		}
	}
}
