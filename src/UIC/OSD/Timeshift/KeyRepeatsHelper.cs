/*
 * Repeats timeshift steps while a left or right key is held. A press steps once at once and arms a
 * timer that first fires after 1000 ms, then every 150 ms, each tick stepping on the UI thread in
 * the last pressed direction. Release parks the timer with a huge due time and no period, so the
 * next press reuses it, and OnDestroy disposes it.
 */
using System;
using System.Threading;
using static UIC.PlatformDepended.API;

namespace UIC.OSD.Timeshift
{
	public class KeyRepeatsHelper
	{
		private UIC.OSD.TimeShiftTrackBarModel _TimeShiftTrackBarModel;

		private object _csKeyRepeatsTimer = 1;
		private Timer _KeyRepeatsTimer = null;
		private bool _LastKeyIsNext = false;

		public KeyRepeatsHelper(UIC.OSD.TimeShiftTrackBarModel m)
		{
			_TimeShiftTrackBarModel = m;
		}

		public void RepeatKeyTimer_OnButtonUp(bool isNext)
		{
			lock (_csKeyRepeatsTimer)
			{
				if (_KeyRepeatsTimer != null)
					_KeyRepeatsTimer.Change(UInt32.MaxValue - 1, -1);
			}
		}

		public void RepeatKeyTimer_OnButtonDown(bool isNext)
		{
			if (isNext) UIC.Actions.ActionsManager._m.Execute(UIC.Actions.EAction.TimeShiftRight);
			else UIC.Actions.ActionsManager._m.Execute(UIC.Actions.EAction.TimeShiftLeft);

			lock (_csKeyRepeatsTimer)
			{
				_LastKeyIsNext = isNext;
				if (_KeyRepeatsTimer == null)
					_KeyRepeatsTimer = new Timer(OnKeyRepeatsTimer, this, 1000, 150);
				else
					_KeyRepeatsTimer.Change(1000, 150);
			}
		}

		private void OnKeyRepeatsTimer(object o)
		{
			var tsWnd = _TimeShiftTrackBarModel.OwnerAppWindow.OSD.TimeShiftTimeWindow;
			// bInited is checked on the timer thread and again inside the UI callback, because the
			// view can be cleared between the two.
			if (tsWnd.bInited)
			{
				tsWnd.StopDelayTimer();
				CPC.PlatformDepended.Sync.UIRunAsync(() =>
				{
					if (tsWnd.bInited)
					{
						_TimeShiftTrackBarModel.OwnerAppWindow.AutoHideLeftSide.OnKeyEvent();
						if (_LastKeyIsNext) UIC.Actions.ActionsManager._m.Execute(UIC.Actions.EAction.TimeShiftRight);
						else UIC.Actions.ActionsManager._m.Execute(UIC.Actions.EAction.TimeShiftLeft);
					}
				});
			}
		}

		public void OnDestroy()
		{
			lock (_csKeyRepeatsTimer)
			{
				if (_KeyRepeatsTimer != null) _KeyRepeatsTimer.Dispose();
				_KeyRepeatsTimer = null;
			}
		}
	}
}
