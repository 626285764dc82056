/*
 * Converts between pixel positions on a timeshift track bar and times, and turns keys and pointer
 * events into timeshift moves. Each mapping reads a snapshot from the owner window's
 * TimeShiftTimeWindow through GetTimes. Pointer-picked times go back through UpdateCurrentTime
 * while pressing or dragging, and through TryMoveToNewTime on release. The view is asked to
 * repaint only when the cursor pixel changes. The constructor registers the view with that window,
 * and OnDestroy2 releases the window's view link, the view and the key repeat helper.
 */
using System;
using UIC.AppWindows;
using UIC.OSD.Timeshift;

namespace UIC.OSD
{
    public class TimeShiftTrackBarModel
    {
		/// <summary>
		/// Inset in pixels at each end of the bar: the usable width is Width minus twice this, and
		/// every position is offset by it.
		/// </summary>
		public float _HorPadding;
		public float _VertPadding;
		private ITimeShiftTrackBarView _View;
		private bool _bChannelInfoMode;
		/// <summary>
		/// Cache for GetToolTipText: the last tooltip time and its text, reused while the pointer
		/// stays within one second of that time.
		/// </summary>
		private DateTime _LastToolTipTime = DateTime.MinValue;
		private string _LastToolTipString = "";
		public TimeShiftTrackBarModel(ITimeShiftTrackBarView v, AppWindow w, bool bChannelInfoMode)
		{
			_bChannelInfoMode = bChannelInfoMode;
			_View = v;
			KeyRepeatsHelper = new KeyRepeatsHelper(this);
			OwnerAppWindow = w;
			w.OSD.TimeShiftTimeWindow.InitView(v);
		}

		public UIC.OSD.Timeshift.KeyRepeatsHelper KeyRepeatsHelper;
		public bool bEnabled = false;
		public void UpdateTime()
		{
			OwnerAppWindow.OSD.TimeShiftTimeWindow.OnTimer();
		}

		public AppWindow OwnerAppWindow;

		public void MyKeyPressEventProc(object sender,  UIC.Helpers.UICKeyEventArgs args, ref bool handled)
		{
			// DpadUp and DpadDown are not listed, so this handler never passes them on. The
			// horizontal arrows, Back and the media keys are forwarded only in tracking mode, and
			// Enter is always forwarded.
			switch (args.UpdatedKey)
			{
				case Actions.MyKeycode.DpadLeft:
				case Actions.MyKeycode.DpadRight:
				case Actions.MyKeycode.Back:
				case Actions.MyKeycode.Medianext:
				case Actions.MyKeycode.Mediaprevious:
				case Actions.MyKeycode.Mediarewind:
				case Actions.MyKeycode.Mediafastforward:
					if (OwnerAppWindow.OSD.TimeShiftTimeWindow.IsTrackingMode)
					{
						if (OsdOnKeypressU(args, _bChannelInfoMode))
						{
							handled = true;
						}
					}
					break;
				case Actions.MyKeycode.Enter:
					if (OsdOnKeypressU(args, _bChannelInfoMode))
					{
						handled = true;
					}
					break;
			}
		}

		public void OnDestroy2()
		{
			OwnerAppWindow.OSD.TimeShiftTimeWindow.OnDestroyView();
			if (_View != null) _View.OnDestroy();
			KeyRepeatsHelper.OnDestroy();
		}

		public bool OsdOnKeypressU(UIC.Helpers.UICKeyEventArgs args, bool fromChannelInfo)
		{
			// A handled key returns true on both press and release, so the release is consumed
			// too, but the action runs only when bIsDown is set.
			switch (args.UpdatedKey)
			{
				case Actions.MyKeycode.DpadLeft:
					if (args.bIsDown) Actions.ActionsManager._m.Execute(Actions.EAction.TimeShiftLeft);
					return true;
				case Actions.MyKeycode.DpadRight:
					if (args.bIsDown) Actions.ActionsManager._m.Execute(Actions.EAction.TimeShiftRight);
					return true;
				case Actions.MyKeycode.DpadDown:
					if (!fromChannelInfo)
					{
						if (args.bIsDown) Actions.ActionsManager._m.FindByID(Actions.EAction.TimeShiftLeft).Execute(new Actions.BaseAction.ExecuteParam("1"));
						return true;
					}
					break;
				case Actions.MyKeycode.DpadUp:
					if (!fromChannelInfo)
					{
						if (args.bIsDown) Actions.ActionsManager._m.FindByID(Actions.EAction.TimeShiftRight).Execute(new Actions.BaseAction.ExecuteParam("1"));
						return true;
					}
					break;
				case Actions.MyKeycode.Back:
					if (OwnerAppWindow.OSD.TimeShiftTimeWindow.IsTrackingMode)
					{
						if (args.bIsDown)
						{
							OwnerAppWindow.OSD.TimeShiftTimeWindow.IsTrackingMode = false;
							_View.InvalidateFromModel();
						}
						return true;
					}
					break;
				case Actions.MyKeycode.Enter:
					// In remote mode Enter sends the picked time to the engine; otherwise, when
					// not called from channel info, it toggles pause.
					if (OwnerAppWindow.OSD.TimeShiftTimeWindow.IsRemoteMode)
					{
						if (args.bIsDown) OwnerAppWindow.OSD.TimeShiftTimeWindow.ApplyCurrentTimeToEngine();
						return true;
					}
					else if (!fromChannelInfo)
					{
						if (args.bIsDown) Actions.ActionsManager._m.Execute(Actions.EAction.TogglePause);
						return true;
					}
					break;
			}
			return false;
		}
		/// <summary>
		/// Buffer spans shorter than half a second map to position 0 instead of dividing by a tiny
		/// span.
		/// </summary>
		static long _HalfSecondsTick = TimeSpan.FromMilliseconds(500).Ticks;
		/// <summary>
		/// Returns -1 for times at or before the window start, or for times that land outside the
		/// padded bar. The span is stretched by the buffer fill. Example: Width 500, padding 10,
		/// span 60 s and BufferLevel 0.5 give d = 120 s, and a time 30 s in maps to 10 + 30*480/120
		/// = 130.
		/// </summary>
		public float TimeToIntMarker(DateTime t, double Width)
		{
			float r = -1;
			var tws = OwnerAppWindow.OSD.TimeShiftTimeWindow.GetTimes();
			if (t <= tws.UtcBeginTime) return -1;
			double w = (float)(Width - _HorPadding * 2);
			if (w <= 0) return -1;
			double d = tws.UtcEndTime.Ticks - tws.UtcBeginTime.Ticks;
			if (tws.BufferLevel > 0.0001f && tws.BufferLevel < 0.999f)
			{
				d = (float)(d / tws.BufferLevel);
			}
			if (d < _HalfSecondsTick) return 0;
			r = (float)(_HorPadding + (t - tws.UtcBeginTime).Ticks * w / d);
			if (r < _HorPadding) return -1;
			if (r > Width - _HorPadding) return -1;
			return r;
		}

		/// <summary>
		/// Uses the same mapping as TimeToIntMarker, but clamps off-bar times to the padded edges
		/// instead of returning -1, so the cursor is always placed on the bar.
		/// </summary>
		public double TimeToIntCursor(DateTime t, double Width)
		{
			float r = 0;
			var tws = OwnerAppWindow.OSD.TimeShiftTimeWindow.GetTimes();
			if (t <= tws.UtcBeginTime) return _HorPadding;
			double w = (float)(Width - _HorPadding * 2);
			if (w <= 0) return _HorPadding;
			double d = tws.UtcEndTime.Ticks - tws.UtcBeginTime.Ticks;
			if (tws.BufferLevel > 0.0001f && tws.BufferLevel < 0.999f)
			{
				d = (float)(d / tws.BufferLevel);
			}
			if (d < _HalfSecondsTick) return 0d;
			r = (float)(_HorPadding + (t - tws.UtcBeginTime).Ticks * w / d);
			if (r < _HorPadding) return _HorPadding;
			if (r > Width - _HorPadding) return  Width - _HorPadding;
			return r;
		}
		/// <summary>
		/// Inverts the mapping by scaling the pixel offset over begin to the stretched end.
		/// Example: padding 10, Width 500, span 60 s and BufferLevel 0.5 turn left 250 into 240 of
		/// 480, which gives begin + 60 s.
		/// </summary>
		public DateTime IntToTime(float left, float Width)
		{
			var tws = OwnerAppWindow.OSD.TimeShiftTimeWindow.GetTimes();
			left -= _HorPadding;
			if (left <= 0) return tws.UtcBeginTime;
			var w = (int) (Width - _HorPadding * 2);
			if (left >= w) return tws.UtcEndTime;
			if (w <= 0) return tws.UtcBeginTime;
			var end = tws.BufferLevel < 0.001f ? tws.UtcEndTime : (tws.BufferLevel < 0.99f ? tws.UtcBeginTime + TimeSpan.FromTicks((long)((tws.UtcEndTime.Ticks - tws.UtcBeginTime.Ticks) / tws.BufferLevel)) : tws.UtcEndTime);
			return tws.UtcBeginTime + TimeSpan.FromTicks((long)((end - tws.UtcBeginTime).Ticks  * left / w));
		}
		public string GetToolTipText(double v, double Width)
		{
			try
			{
				var t = IntToTime((float)v, (float)Width);
				if (t == DateTime.MinValue)
					return "";
				if (Math.Abs((t - _LastToolTipTime).TotalSeconds) <= 1)
					return _LastToolTipString;
				var r1 = "";
				var ch = EPG.EpgInstance.MainStorage.CurrentEpgChannel;
				if (ch != null)
				{
					lock (ch.Events.csEvents)
					{
						var ifge = ch.unsafeFindFirstGoodEvent(t);
						if (ifge >= 0)
						{
							var evt = ch.Events.Events[ifge];
							var name = evt == null ? "" : evt.GetDefaultCaption(EPG.EpgInstance.MainStorage.MainBaseDefaultLanguage);
							bool tp = false;
							r1 = OSD.ChannelInfo.ChannelInfoFunctions.GetEpgText(t, evt == null ? DateTime.MinValue : evt.UtcTimeAsDT, name, ref tp);
						}
					}
				}
				// Without EPG text the tooltip shows local time: a duration format in VOD
				// playback, otherwise a clock time plus the short date when that time is not
				// today.
				if (string.IsNullOrEmpty(r1))
				{
					var ts = t.ToLocalTime();
					if (CPC.Engines.CurrentChannelStore.IsVodPlaybackMode)
					{
						r1 = Tools.TimeFormat.Duration2String3(ts.TimeOfDay);
					}
					else
					{
						r1 = Tools.TimeFormat.LongTimeStringLocal(ts.TimeOfDay);
						if (ts.Date != DateTime.Now.Date)
						{
							r1 += ", " + ts.Date.ToShortDateString();
						}
					}
				}
				_LastToolTipTime = t;
				_LastToolTipString = r1;
				return r1;
			}
			catch { return ""; }
		}

		public void View_OnMove(double v, double Width)
		{
			var tws = OwnerAppWindow.OSD.TimeShiftTimeWindow.GetTimes();
			var pos0 = TimeToIntCursor(tws.UtcCurrentTime, Width);
			var maxPos = TimeToIntCursor(tws.UtcEndTime, Width);
			// Clamping to the cursor position of the end time keeps a drag from picking a time
			// past the buffered end.
			if (v > maxPos) v = maxPos;
			if (OwnerAppWindow.OSD.TimeShiftTimeWindow.UpdateCurrentTime(IntToTime((float)v, (float)Width)))
			{
				tws = OwnerAppWindow.OSD.TimeShiftTimeWindow.GetTimes();
				var posNew = TimeToIntCursor(tws.UtcCurrentTime, Width);
				if (posNew != pos0)
				{
					_View.InvalidateFromModel();
				}
			}
		}

		public void View_OnMouseUp(double x, double Width, double Height)
		{
			if (OwnerAppWindow.OSD.TimeShiftTimeWindow.IsTouch)
			{
				OwnerAppWindow.OSD.TimeShiftTimeWindow.IsTouch = false;
				_View.InvalidateFromModel();
				var radius = Height;
				var w = Width;
				// A release up to half a bar height beyond either end still picks a time: negative
				// x becomes 0, and IntToTime maps past-end positions to the end. A release further
				// away plays the error sound.
				if (x > -Height / 2 && x < Width + radius / 2)
				{
					if (x < 0)
						x = 0;
					if (x > w)
						w--;
					var newPos = IntToTime((float)x, (float)Width);
					OwnerAppWindow.OSD.TimeShiftTimeWindow.TryMoveToNewTime(newPos);
				}
				else
				{
					PlatformDepended.API.UiSounds.PlayError();
				}
			}
		}

		public void View_OnMouseDown(double x, double Width)
		{
			// Stopping the delay timer first keeps a pending key-driven move from firing during
			// the touch. Touch is refused with the error sound when a recording is reported.
			OwnerAppWindow.OSD.TimeShiftTimeWindow.StopDelayTimer();
			var iRC = CPC.Engines.Main.GetCurrentGraph()?.IsAnyRecordingInGraph();
			if (iRC == null)
			{
				OwnerAppWindow.OSD.TimeShiftTimeWindow.IsTouch = true;
				var tws = OwnerAppWindow.OSD.TimeShiftTimeWindow.GetTimes();
				var pos0 = TimeToIntCursor(tws.UtcCurrentTime, Width);
				if (OwnerAppWindow.OSD.TimeShiftTimeWindow.UpdateCurrentTime(IntToTime((float)x, (float)Width)))
				{
					tws = OwnerAppWindow.OSD.TimeShiftTimeWindow.GetTimes();
					var posNew = TimeToIntCursor(tws.UtcCurrentTime, Width);
					if (posNew != pos0)
					{
						_View.InvalidateFromModel();
					}
				}
			}
			else
			{
				PlatformDepended.API.UiSounds.PlayError();
			}
		}
	}
}
