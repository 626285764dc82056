/*
 * Keeps the timeshift position the user is picking apart from the engine's playback position and
 * decides when to send it to HybridTimeShift. In Normal state, OnTimer and
 * AfterTimeShiftStateChanged copy the engine's begin, end, view time and buffer fill. In Touch or
 * RemoteControl state OnTimer skips that copy, so the pick stays put. Key moves arm the delay
 * timer that later calls ApplyCurrentTimeToEngine, and touch release goes through
 * TryMoveToNewTime; both pass the next generation number to the engine. InitView must run before
 * refreshes take effect, and OnDestroyView undoes it.
 */
using CPC.Engines;
using System;
using System.Linq;
using UIC.AppWindows;
using static UIC.PlatformDepended.API;

namespace UIC.OSD.Timeshift
{
	public class TimeShiftTimeWindow : IDelayActionTimerOwner
	{
		/// <summary>
		/// Three seconds: IsTimeshiftPresent needs a span over twice this, and TryMoveToNewTime
		/// ignores targets closer than this to channel time.
		/// </summary>
		public static TimeSpan MinStep = TimeSpan.FromSeconds(3);
		private DateTime _UtcBeginTime, _UtcEndTime, _UtcCurrentTime, _UtcLastViewTime;
		private float _BufferLevel;

		private enum EState
		{
			Normal,
			Touch,
			RemoteControl
		}
		private EState _State;

		/// <summary>
		/// Setting true has no effect; only false resets the state to Normal.
		/// </summary>
		public bool IsTrackingMode
		{
			get { return _State != EState.Normal; }
			set { if (!value) _State = EState.Normal; }
		}
		public bool IsRemoteMode { get { return _State == EState.RemoteControl; } }
		public bool IsTouch
		{
			get { return _State == EState.Touch; }
			set { _State = value ? EState.Touch : EState.Normal; }
		}

		public bool IsTimeshiftPresent
		{
			get { return _BufferLevel > 0.001f && _UtcEndTime - _UtcBeginTime > MinStep + MinStep; }
		}


		/// <summary>
		/// Filled under _csTime, so the mapping code sees begin, end, current time and fill taken
		/// together.
		/// </summary>
		public class TimesSpanshot
		{
			public DateTime UtcBeginTime, UtcEndTime, UtcCurrentTime;
			public float BufferLevel;
		}

		public delegate void OnChangedCurrentEpgEventByTimeshiftMovingHandler(DateTime utcTime, EPG.Data.EpgEvent ev);
		public event OnChangedCurrentEpgEventByTimeshiftMovingHandler OnChangedCurrentEpgEventByTimeshiftMoving = null;


		AppWindow OwnerAppWindow;

		/// <summary>
		/// Guards the time fields in TakeCurrentTimeShiftValues, GetTimes and the step clamping;
		/// view and delay timer fields use lock(this) instead.
		/// </summary>
		public object _csTime = 1;
		public bool bInited
		{
			get => _View != null;
		}

		private ITimeShiftTrackBarView _View = null;
		private DelayActionTimer _DelayActionTimer = null;

		public event OSDManager.ClockViewSetCustomTimeHandler ClockViewSetCustomTime = null;

		public TimeShiftTimeWindow(AppWindow wnd)
		{
			OwnerAppWindow = wnd;
		}

		/// <summary>
		/// The view is stored first, so bInited is true. The current pick then aligns with the
		/// engine's view time before the state-change subscription starts.
		/// </summary>
		internal void InitView(ITimeShiftTrackBarView view)
		{
			_View = view;
			TakeCurrentTimeShiftValues();
			UpdateCurrentTime(_UtcLastViewTime);
			_DelayActionTimer = new DelayActionTimer(this);
			lock (HybridTimeShift._m)
			{
				HybridTimeShift._m.AfterTimeShiftStateChanged += AfterTimeShiftStateChanged;
			}
		}

		/// <summary>
		/// -1 means no generation has been adopted yet: the next state notification is taken as the
		/// current generation. OnSetChannel resets it to -1.
		/// </summary>
		private int _TimeShiftGeneration = -1;

		/// <summary>
		/// Unsubscribes, then under lock(this) disposes the delay timer, returns to Normal and
		/// clears the view, which makes bInited false.
		/// </summary>
		internal void OnDestroyView()
		{
			lock (HybridTimeShift._m)
			{
				HybridTimeShift._m.AfterTimeShiftStateChanged -= AfterTimeShiftStateChanged;
			}
			lock (this)
			{
				if (_DelayActionTimer != null) _DelayActionTimer.Dispose();
				_DelayActionTimer = null;
				_State = EState.Normal;
				_View = null;
			}
		}

		public TimesSpanshot GetTimes()
		{
			var r = new TimesSpanshot();
			lock (_csTime)
			{
				r.UtcCurrentTime = _UtcLastViewTime;
				r.UtcEndTime = _UtcEndTime;
				r.UtcBeginTime = _UtcBeginTime;
				r.UtcCurrentTime = _UtcCurrentTime;
				r.BufferLevel = _BufferLevel;
			}
			return r;
		}

		public void OnSetChannel()
		{
			_State = EState.Normal;
			_TimeShiftGeneration = -1;
			SafeInvalidateFromModel();
		}

		private void SafeInvalidateFromModel()
		{
			lock (this)
			{
				if (_View != null) _View.InvalidateFromModel();
			}
		}

		public void OnTimer()
		{
			// Skipped while tracking, so an engine refresh never overwrites the user's pick.
			if (IsTrackingMode || _View == null) return;
			TakeCurrentTimeShiftValues();
			if (UpdateCurrentTime(_UtcLastViewTime))
			{
				SafeInvalidateFromModel();
			}
		}

		/// <summary>
		/// Acts only in Normal state and for the adopted generation. It queues OnTimer to the UI
		/// thread and requests a repaint when begin, end or view time differ from the stored
		/// values, or on the first notification.
		/// </summary>
		private void AfterTimeShiftStateChanged(int generation)
		{
			if (_View == null) return;
			bool isNew = _TimeShiftGeneration == -1;
			if (isNew) _TimeShiftGeneration = generation;
			{
				if (_State == EState.Normal && _TimeShiftGeneration == generation)
				{
					var hTimeShift = CPC.Engines.HybridTimeShift._m;
					var bNeedInvalidate = ((_UtcBeginTime != hTimeShift.UtcBeginTime || _UtcEndTime != hTimeShift.UtcEndTime || _UtcLastViewTime != hTimeShift.UtcViewTime) || isNew);

					CPC.PlatformDepended.Sync.UIRunAsync(() =>
					{
						OnTimer();
					});

					if (bNeedInvalidate) InvalidateFromModel();
				}
			}
		}

		private void TakeCurrentTimeShiftValues()
		{
			lock (_csTime)
			{
				var hTimeShift = CPC.Engines.HybridTimeShift._m;

				_UtcBeginTime = hTimeShift.UtcBeginTime;
				_UtcEndTime = hTimeShift.UtcEndTime;
				// BufferUsedInPercent is a percentage and is stored as a 0 to 1 fraction.
				_BufferLevel = hTimeShift.BufferUsedInPercent / 100.0f;
				_UtcLastViewTime = hTimeShift.UtcViewTime;
			}
		}

		private EPG.Data.EpgEvent FindEpgEvent(DateTime time)
		{
			var ech = EPG.EpgInstance.MainStorage.CurrentEpgChannel;
			if (ech == null) return null;
			return ech.Events.FindEventForTime(time);
		}

		/// <summary>
		/// Changes of 0.5 s or less are ignored and return false. In tracking mode a pick outside
		/// the window recentres it with the same width: begin 0 and end 60 s with a pick at 70 s
		/// give begin 40 s and end 100 s. The clock gets MinValue in Normal state.
		/// </summary>
		internal bool UpdateCurrentTime(DateTime time)
		{
			var oldTime = _UtcCurrentTime;
			if (Math.Abs((time - oldTime).TotalSeconds) > 0.5)
			{
				_UtcCurrentTime = time;
				if (IsTrackingMode)
				{
					if (_UtcCurrentTime < _UtcBeginTime)
					{
						var sp2 = _UtcEndTime - _UtcBeginTime;
						_UtcBeginTime = _UtcCurrentTime - TimeSpan.FromTicks(sp2.Ticks / 2);
						_UtcEndTime = _UtcBeginTime + sp2;
					}
					if (_UtcCurrentTime > _UtcEndTime)
					{
						var sp2 = _UtcEndTime - _UtcBeginTime;
						_UtcBeginTime = _UtcCurrentTime - TimeSpan.FromTicks(sp2.Ticks / 2);
						_UtcEndTime = _UtcBeginTime + sp2;
					}
				}

				if (ClockViewSetCustomTime != null) ClockViewSetCustomTime(_State == EState.Normal ? DateTime.MinValue : time, HybridTimeShift._m.IsFileTimeShiftMode);
				else OwnerAppWindow.OSD.DoClockViewSetCustomTime(_State == EState.Normal ? DateTime.MinValue : time, HybridTimeShift._m.IsFileTimeShiftMode);

				//update current epg
				var ev = FindEpgEvent(time);
				if (OnChangedCurrentEpgEventByTimeshiftMoving != null)
				{
					CPC.PlatformDepended.Sync.UIRunAsync(() =>
					{
						try
						{
							// The handler is rechecked inside the queued callback because it may
							// be removed before the callback runs; handler exceptions are
							// swallowed.
							if (OnChangedCurrentEpgEventByTimeshiftMoving != null)
							{
								OnChangedCurrentEpgEventByTimeshiftMoving(IsTrackingMode ? _UtcCurrentTime : DateTime.MinValue, ev);
							}
						}
						catch { }
					});
				}
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Queues the repaint to the UI thread, where SafeInvalidateFromModel repaints under
		/// lock(this).
		/// </summary>
		private void InvalidateFromModel()
		{
			if (_View != null)
			{
				CPC.PlatformDepended.Sync.UIRunAsync(() =>
				{
					SafeInvalidateFromModel();
				});
			}
		}

		/// <summary>
		/// Opens the timeshift OSD when there is no view. A MinValue pick means no position yet, so
		/// it returns false. The step back is clamped to ProviderBufferStartOrBegin, and only an
		/// accepted move arms the two-second delay timer and returns true.
		/// </summary>
		public bool DoLeft(bool largeStep = false)
		{
			if (_View == null)
			{
				OwnerAppWindow.OSD.ShowTimeshift(true);
			}
			if (_UtcCurrentTime != DateTime.MinValue)
			{
				_State = EState.RemoteControl;
				DateTime newTime;
				lock (_csTime)
				{
					newTime = _UtcCurrentTime - (largeStep ? HybridTimeShift.m_TimeshiftLargeStep : HybridTimeShift.m_TimeshiftStep);
					var begtime = HybridTimeShift._m.ProviderBufferStartOrBegin;
					if (newTime < begtime)
						newTime = begtime;
				}
				if (UpdateCurrentTime(newTime))
				{
					if (_DelayActionTimer != null) _DelayActionTimer.OnKey();
					InvalidateFromModel();
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Mirrors DoLeft but clamps to the window end.
		/// </summary>
		public bool DoRight(bool largeStep = false)
		{
			if (_View == null)
			{
				OwnerAppWindow.OSD.ShowTimeshift(true);
			}
			if (_UtcCurrentTime != DateTime.MinValue)
			{
				_State = EState.RemoteControl;
				DateTime newTime;
				lock (_csTime)
				{
					_State = EState.RemoteControl;
					newTime = _UtcCurrentTime + (largeStep ? HybridTimeShift.m_TimeshiftLargeStep : HybridTimeShift.m_TimeshiftStep);
					var endtime = _UtcEndTime;
					if (newTime > endtime)
						newTime = endtime;
				}
				if (UpdateCurrentTime(newTime))
				{
					if (_DelayActionTimer != null) _DelayActionTimer.OnKey();
					InvalidateFromModel();
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Jumps to the start of the EPG event containing the pick, or to the previous event's
		/// start when the pick is already exactly at a start. With no match it uses the window
		/// begin, and the result is clamped to the provider buffer start. It returns true whenever
		/// the target differs, even if UpdateCurrentTime rejected it.
		/// </summary>
		public bool DoStart()
		{
			if (_View == null)
			{
				OwnerAppWindow.OSD.ShowTimeshift(true);
			}
			if (_UtcCurrentTime != DateTime.MinValue)
			{
				_State = EState.RemoteControl;
				var newTime = _UtcBeginTime;
				var ch = EPG.EpgInstance.MainStorage.CurrentEpgChannel;
				if (ch != null)
				{
					lock (ch.Events.csEvents)
					{
						var i = ch.Events.unsafeFindEventForTime(_UtcCurrentTime);
						if (i >= 0)
						{
							if (_UtcCurrentTime == ch.Events.Events[i].UtcTimeAsDT && i > 0)
							{
								newTime = ch.Events.Events[i - 1].UtcTimeAsDT;
							}
							else
							{
								newTime = ch.Events.Events[i].UtcTimeAsDT;
							}
						}
					}
				}
				DateTime begtime = HybridTimeShift._m.ProviderBufferStartOrBegin;
				if (newTime < begtime)
					newTime = begtime;
				if (newTime != _UtcCurrentTime)
				{
					if (UpdateCurrentTime(newTime))
					{
						if (_DelayActionTimer != null) _DelayActionTimer.OnKey();
						InvalidateFromModel();
					}
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Jumps to the next EPG event's start, otherwise to the window end, capped at the current
		/// UTC time.
		/// </summary>
		public bool DoEnd()
		{
			if (_View == null)
			{
				OwnerAppWindow.OSD.ShowTimeshift(true);
			}
			if (_UtcCurrentTime != DateTime.MinValue)
			{
				_State = EState.RemoteControl;
				var newTime = _UtcEndTime;
				var ch = EPG.EpgInstance.MainStorage.CurrentEpgChannel;
				if (ch != null)
				{
					lock (ch.Events.csEvents)
					{
						var i = ch.Events.unsafeFindEventForTime(_UtcCurrentTime);
						if (i >= 0 && i + 1 < ch.Events.Events.Count)
						{
							newTime = ch.Events.Events[i + 1].UtcTimeAsDT;
							if (DateTime.UtcNow < newTime) newTime = DateTime.UtcNow;
						}
					}
				}
				var timeNow = DateTime.UtcNow;
				if (newTime > timeNow)
					newTime = timeNow;
				if (newTime != _UtcCurrentTime)
				{
					if (UpdateCurrentTime(newTime))
					{
						if (_DelayActionTimer != null) _DelayActionTimer.OnKey();
						InvalidateFromModel();
					}
					return true;
				}
			}
			return false;

		}

		private bool IsRecording
		{
			get
			{
				return CPC.Engines.Main.GetCurrentGraph()?.IsAnyRecordingInGraph() != null;
			}
		}
		/// <summary>
		/// A non-negative value moves the pick by that fraction of the stretched span. Example:
		/// span 60 s and BufferLevel 0.5 give 120 s, so 0.25 adds 30 s, clamped to begin and end. A
		/// negative value applies the pick when isOK is set and otherwise plays the error sound.
		/// </summary>
		public void OnTimeshiftTouchPosition(bool isOK, double valueOrMinus)
		{
			if (valueOrMinus >= 0)
			{
				if (_UtcCurrentTime != DateTime.MinValue && !IsRecording)
				{
					if (_DelayActionTimer != null) _DelayActionTimer.Stop();
					_State = EState.Touch;
					var utcEndTime = _UtcEndTime;
					var utcBeginTime = _UtcBeginTime;
					if (utcEndTime > utcBeginTime)
					{
						var delta = utcEndTime - utcBeginTime;
						if (_BufferLevel > 0.05 && _BufferLevel < 0.90)
							delta = TimeSpan.FromSeconds(delta.TotalSeconds / _BufferLevel);
						var newTime = _UtcCurrentTime + TimeSpan.FromSeconds(delta.TotalSeconds * valueOrMinus);
						if (newTime > utcEndTime)
							newTime = utcEndTime;
						if (newTime < utcBeginTime)
							newTime = utcBeginTime;
						if (UpdateCurrentTime(newTime))
						{
							SafeInvalidateFromModel();
						}
					}
				}
			}
			else if (isOK)
			{
				ApplyCurrentTimeToEngine();
			}
			else
			{
				PlatformDepended.API.UiSounds.PlayError();
			}
		}

		/// <summary>
		/// Returns to Normal first, so refreshes resume. A pick within 5 s of channel time is not
		/// sent. On success the generation counter increments, so only notifications for the new
		/// position are followed.
		/// </summary>
		public void ApplyCurrentTimeToEngine()
		{
			if (_State != EState.Normal)
			{
				_State = EState.Normal;
				if (_UtcCurrentTime != DateTime.MinValue)
				{
					var newTime = _UtcCurrentTime;
					if (Math.Abs((newTime - CrossPlatformCpp.ChannelTime.UtcNow()).TotalSeconds) > 5)
					{
						CPC.PlatformDepended.Sync.UIRunAsync(() =>
						{
							if (CPC.Engines.HybridTimeShift._m.NavChangePosition(newTime, _TimeShiftGeneration + 1))
							{
								_TimeShiftGeneration++;
							}
						});
					}
				}
			}
		}

		internal void TryMoveToNewTime(DateTime utcNewTime)
		{
			lock (this)
			{
				// Without a delay timer the view is gone or not yet initialised, so no move is
				// made.
				if (_DelayActionTimer != null) _DelayActionTimer.Stop(); else return;
			}
			if (Math.Abs((utcNewTime - CrossPlatformCpp.ChannelTime.UtcNow()).Ticks) >= MinStep.Ticks)
			{
				CPC.PlatformDepended.Sync.UIRunAsync(() =>
				{
					if (CPC.Engines.HybridTimeShift._m.NavChangePosition(utcNewTime, _TimeShiftGeneration + 1))
					{
						_TimeShiftGeneration++;
					}
				});
			}
		}

		internal void StopDelayTimer()
		{
			lock (this)
			{
				if (_DelayActionTimer != null) _DelayActionTimer.Stop();
			}
		}
	}
}
