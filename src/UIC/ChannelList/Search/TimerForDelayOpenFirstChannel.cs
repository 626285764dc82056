/*
 * Records when a key was last pressed and holds a platform timer from NoPCL. The elapsed handler
 * keeps waiting while fewer than DelayForAutomaticOpenFirstChannelInSearchListMS have passed since
 * that press, and otherwise stops. Stop, which Dispose also uses, destroys the timer through the
 * platform API.
 */
using System;
using NoPCL;

namespace UIC.ChannelList.Search
{
	/// <summary>
	/// Для открытия первого в списке канала.
	/// </summary>
	class TimerForDelayOpenFirstChannel : IDisposable
	{
		public const bool bDisableOpenFirstChannelByTimer = true;
		Timer _MyTimer;
		DateTime _LastPressTime;
		SearchTextPanelController _SearchTextPanelController;
		public TimerForDelayOpenFirstChannel(SearchTextPanelController c)
		{
			_SearchTextPanelController = c;
		}
		public void Stop()
		{
			if (_MyTimer != null)
			{
				NoPCL.API.Owner.Timer_Destroy(_MyTimer);
				_MyTimer = null;
			}
		}
		public void Dispose()
		{
			Stop();
		}
		public void Start()
		{
		}

		public void OnAnyKey()
		{
			_LastPressTime = DateTime.UtcNow;
		}

		void _MyTimer_Elapsed()
		{
			if ((DateTime.UtcNow - _LastPressTime).TotalMilliseconds <
					Options.DelayForAutomaticOpenFirstChannelInSearchListMS)
				//Прошло очень мало времени, надо еще подождать
				return;
			Stop();
		}
	}
}
