using System.Threading;

namespace NoPCL
{
	/// <summary>
	/// Handle of a periodic timer made by INoPCL.Timer_Create. Ticks run on the synchronization
	/// context of the creating thread when it has one (the UI thread), else on the pool.
	/// </summary>
	public class Timer
	{
		internal System.Threading.Timer _Timer;
		internal SimpleEventHandler _Proc;
		internal SynchronizationContext _Context;
		internal int _IntervalMS;
		internal int _DelayMS;
		internal volatile bool _Stopped;

		internal void OnTick(object state)
		{
			if (_Stopped)
				return;
			if (_Context != null)
				_Context.Post(delegate { if (!_Stopped) _Proc(); }, null);
			else
				_Proc();
		}
	}
}
