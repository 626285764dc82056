/*
 * Delays the engine update after key steps: each OnKey restarts one two-second one-shot timer, and
 * when it fires it stops itself and calls the owner's ApplyCurrentTimeToEngine.
 */
using System;
using System.Threading;

namespace UIC.OSD.Timeshift
{
	class DelayActionTimer : IDisposable
	{
		IDelayActionTimerOwner _Owner;
		public DelayActionTimer(IDelayActionTimerOwner owner)
		{
			_Owner = owner;
		}

		Timer _KeyTimer = null;
		object _csKeyTimer = 1;
		internal void OnKey()
		{
			lock (_csKeyTimer)
			{
				if (_KeyTimer == null)
					_KeyTimer = new Timer(TimerProc, this, 2000, 0);
				else
					_KeyTimer.Change(2000, 0);
			}
		}
		internal void Stop()
		{
			lock (_csKeyTimer)
			{
				if (_KeyTimer != null)
				{
					_KeyTimer.Dispose();
					_KeyTimer = null;
				}
			}
		}

		private void TimerProc(object state)
		{
			Stop();
			_Owner.ApplyCurrentTimeToEngine();
		}

		public void Dispose()
		{
			lock (_csKeyTimer)
			{
				if (_KeyTimer != null) _KeyTimer.Dispose();
				_KeyTimer = null;
			}
		}
	}
}
