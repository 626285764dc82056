/*
 * Shows a reminder popup with the channel caption, the start time with the reminder text, and a
 * countdown label that a thread-pool timer refreshes. Ten seconds after construction it closes the
 * owner popup and switches to the reminder's channel through DoSelfOK. Each timer tick is posted
 * to the UI thread and checks _bWorking under the _csTimer lock. BeforeDestroy takes the same lock
 * to clear the flag and dispose the timer, so a queued tick that runs after teardown does nothing.
 */
using System;
using System.Threading;
using CPC.Scheduler;
using UIC.DialogPanels;
using static UIC.PlatformDepended.API;
using UIC.UIElementModels;

namespace UIC.RightSide.Scheduler
{
	class DoReminderDlgPanel : BaseDlgPanel
	{
		SReminderParams		m_ReminderParams;

		Timer _Timer;
		DateTime _UtcEndTime;
		LabelModel _TimerText;
		DlgPanelInitParams _Params;
		bool _bWorking = true;
		/// <summary>
		/// Boxed object used as the lock that guards _bWorking and _Timer between the UI-thread
		/// tick and BeforeDestroy.
		/// </summary>
		object _csTimer = 1;


		public DoReminderDlgPanel(ContextParams p, DlgPanelInitParams pip)
			: base(p)
		{
			_Params = pip;
			m_ReminderParams = (SReminderParams)pip.ObjectParam;
			// The deadline is fixed once, ten seconds from construction, and kept in UTC so a
			// local clock or time-zone change does not move it.
			_UtcEndTime = DateTime.UtcNow + TimeSpan.FromSeconds(10);

			string _Text = m_ReminderParams.m_Text.Replace("\r\n", " ");
			string TT = TextWithTime(m_ReminderParams.m_UtcStartTime, _Text);

			new LabelModel(this, Creator.RootGroup, GetChannelCaptionIfPossible(m_ReminderParams.m_ChannelID), true, true, false);
			if (!string.IsNullOrEmpty(TT)) new LabelModel(this, Creator.RootGroup, TT, false, true, false);
			UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
			_TimerText = new LabelModel(this, Creator.RootGroup, "", false, true, false);

			UiSounds.PlayClick();

			if (_Timer == null)
			{
				// First tick after 100 ms, then every 500 ms, so the whole-second countdown text
				// is refreshed twice per second.
				_Timer = new Timer(OnTimer, this, 100, 500);

			}
		}

		public override string GetCaption()
		{
			return CPC.Loc.g.GetString("Reminder");
		}

		void SetTimerText(int seconds)
		{
			string s = CPC.Loc.g.GetString("Reminder_TimerText").Replace("{0}", seconds.ToString());
			_TimerText.SetText(s);
		}

		void OnTimer(object v)
		{
			// This is only a quick early exit; the check that counts is repeated inside the lock
			// once the work runs on the UI thread.
			if (!_bWorking) return;

			CPC.PlatformDepended.Sync.UIRunAsync(
				() =>
				{
					lock (_csTimer)
					{
						if (_bWorking)
						{
							// The cast truncates, so 9.7 seconds left shows 9, and 0.4 seconds
							// gives 0, which ends the countdown.
							int iSec = (int)(_UtcEndTime - DateTime.UtcNow).TotalSeconds;
							if (iSec > 0)
								SetTimerText(iSec);
							else
							{
								// Cleared before closing so that ticks already queued skip their
								// work and the channel switch runs once.
								_bWorking = false;
								if (_Params.PopupDoCloseOwner2 != null) _Params.PopupDoCloseOwner2();
								DoSelfOK(false);
							}
						}
					}
				}
			);
		}


		public static string GetChannelCaptionIfPossible(BaseTypes.ChannelID it_id)
		{
			BaseTypes.Channel ch = ChList.ChannelList._m.FindChannel(it_id);
			if (ch != null)
			{
				return CPC.Loc.g.GetString("Channel") + ": " + ch.m_Caption;
			}
			else return "";
		}

		public string TextWithTime(DateTime UtcStart, string text)
		{
			// MinValue means there is no start time; the empty result makes the constructor skip
			// the text label entirely.
			if (UtcStart == DateTime.MinValue) return "";
			else
			{
				// Long text is cut, so 250 characters become the first 200 plus "...".
				if (text.Length > 200) text = text.Substring(0, 200) + "...";
				return Tools.TimeFormat.ShortTimeStringUtc(UtcStart) + " " + text;
			}
		}
		public override EResult DoSelfOK(bool isHardwareKey)
		{
			// If the channel is no longer in the list, nothing is switched, but the result is
			// still Normal.
			BaseTypes.Channel ch = ChList.ChannelList._m.FindChannel(m_ReminderParams.m_ChannelID);
			if (ch != null)
			{
				CPC.Engines.SetChannelParams scp = new CPC.Engines.SetChannelParams(ch, true);
				CPC.Engines.Main.SetCurrentChannel(scp);
			}
			return EResult.Normal;
		}
		public override void BeforeDestroy()
		{
			try
			{
				lock (_csTimer)
				{
					_bWorking = false;
					if (_Timer != null) _Timer.Dispose();
					_Timer = null;
				}
			}
			catch { }

			base.BeforeDestroy();
		}
		public override string GetOKButtonCaptionOrNull()
		{
			return CPC.Loc.g.GetString("Button_OK");
		}

		static object _cs = 1;

	}
}
