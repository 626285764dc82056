using System;
using BaseEngine;

namespace Tools
{
	/// <summary>
	/// The last minutes of the current channel's input speed, one value per second, for the
	/// traffic chart and the speed labels.
	/// </summary>
	public static class SpeedArchive
	{
		const int SIZE = 300;

		static readonly int[] _Values = new int[SIZE];
		static int _Count;
		static int _Next;
		static DateTime _LastTime = DateTime.MinValue;

		/// <summary>
		/// Bytes lost by the current channel so far.
		/// </summary>
		public static long LastErrorValue;

		/// <summary>
		/// Raised on the engine's thread after a value was added.
		/// </summary>
		public static event NoPCL.SimpleEventHandler LastValueUpdatedChanged;

		public static void OnSetChannel()
		{
			lock (_Values)
			{
				_Count = 0;
				_Next = 0;
				LastErrorValue = 0;
				_LastTime = DateTime.MinValue;
			}
		}

		/// <summary>
		/// Adds the signal's current speed, at most once a second unless forced.
		/// </summary>
		public static void OnUpdate(SignalInfo si, bool force)
		{
			if (si == null)
				return;
			lock (_Values)
			{
				DateTime now = DateTime.UtcNow;
				if (!force && (now - _LastTime).TotalMilliseconds < 1000)
					return;
				_LastTime = now;
				_Values[_Next] = si.m_TrafficSpeedCurrent;
				_Next = (_Next + 1) % SIZE;
				if (_Count < SIZE)
					_Count++;
				LastErrorValue = si.m_DroppedTraffic;
			}
			NoPCL.SimpleEventHandler ev = LastValueUpdatedChanged;
			if (ev != null)
				ev();
		}

		/// <summary>
		/// Average of the last n values in bytes per second; 0 when there are none.
		/// </summary>
		public static long GetMiddleLastSpeedValue(int n)
		{
			lock (_Values)
			{
				n = Math.Min(n, _Count);
				if (n <= 0)
					return 0;
				long sum = 0;
				for (int i = 1; i <= n; i++)
					sum += _Values[(_Next - i + SIZE) % SIZE];
				return sum / n;
			}
		}

		/// <summary>
		/// The stored values, oldest first; perSecond is the values per second.
		/// </summary>
		public static int[] GetSpeedArchive(out int perSecond)
		{
			perSecond = 1;
			lock (_Values)
			{
				int[] r = new int[_Count];
				for (int i = 0; i < _Count; i++)
					r[i] = _Values[(_Next - _Count + i + SIZE) % SIZE];
				return r;
			}
		}
	}
}
