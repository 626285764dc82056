/*
 * Sleep timer that shows an exit confirmation once no user event has been recorded for m_MinDelay
 * while the timer is active, unless a recording is in progress. DoSleepEventAfterMsg then runs the
 * action whose alias is held in m_Command. Activity follows the mode (never, always, or only
 * within a daily time window) unless overridden through Active. Settings live in the SleepTimer
 * section of the config INI file, with times stored as whole seconds. OnTimer measures idle time
 * from m_LastEvent, which AnyEvent and the confirmation step reset.
 */
using System;
using System.Windows.Forms;
using ElmeVex.Actions;
using IniFiles;
using ElmeVex;
 

namespace ElmeVex
{
	public class SleepTimerClass
	{
		static string INI_KEY_NAME = "SleepTimer";

		public enum EMode
		{
			Disabled = 0,
			Enabled = 1,
			InInterval = 2,
		}
		EMode _Mode;
		public EMode m_Mode
		{
			get { return _Mode; }
			set
			{
			  // Changing the mode drops any override set through Active, so the next read follows
			  // the new mode.
			  m_bActive = null;
				_Mode = value;
			}
		}
		
    public string m_Command; // строка из файла CActionList

		public string CommandCaption
		{
			get
			{
				CAction action = CActionList._m.FindByAlias(m_Command);
				if (action == null) return "[Exit]";
				return action.GetCaption();
			}
		}

    public TimeSpan m_MinDelay;  //через сколько ни одного события смотрим
    public TimeSpan m_BeginInterval;
    public TimeSpan m_EndInterval;

    int m_DelayBeforeDoOperationInSeconds; //задержка перед выполнением
		
		bool? m_bActive;
		public bool Active
		{
			get
			{
			  if (m_bActive != null) return m_bActive.Value;
			  switch (m_Mode)
			  {
			    case EMode.Disabled: return false;
			    case EMode.Enabled: return true;
			    case EMode.InInterval: return IsNowGoodTimer(DateTime.Now);
			    default: return false;
			  }
			}
			set
			{
				m_bActive = value;
			}
		}

    private DateTime m_LastEvent = DateTime.Now; // DateTime.Now последнее событие

    public SleepTimerClass()
		{
			SetDefault();
		}

    public void Load()
    {
			CIniFile ini = new CIniFile(CMyOptions.GetConfigName());
			
      SetDefault();//? прежние дефолты остаются при отсуствии ini-файла или конкретного ключа
			m_Mode = (EMode)ini.ReadInt(INI_KEY_NAME, "Mode", (int)m_Mode);
			m_Command = ini.ReadString(INI_KEY_NAME, "Command", m_Command);

			// Durations are read as whole seconds, with the current defaults as fallbacks; for
			// example, the default begin of 23:00 is 82800 seconds.
			m_MinDelay = TimeSpan.FromSeconds(ini.ReadInt(INI_KEY_NAME, "MinDelay", (int)m_MinDelay.TotalSeconds));
      m_BeginInterval = TimeSpan.FromSeconds(ini.ReadInt(INI_KEY_NAME, "BeginInterval", (int)m_BeginInterval.TotalSeconds));
      m_EndInterval = TimeSpan.FromSeconds(ini.ReadInt(INI_KEY_NAME, "EndInterval", (int)m_EndInterval.TotalSeconds));

      m_DelayBeforeDoOperationInSeconds = ini.ReadInt(INI_KEY_NAME, "DelayBeforeDoOperationInSeconds", m_DelayBeforeDoOperationInSeconds);
    }
		
    public void Save()
    {
			CIniFile ini = new CIniFile(CMyOptions.GetConfigName());

			ini.WriteInt(INI_KEY_NAME, "Mode", (int)m_Mode);
			ini.WriteString(INI_KEY_NAME, "Command", m_Command);
			
			ini.WriteInt(INI_KEY_NAME, "MinDelay", (int)m_MinDelay.TotalSeconds);
      ini.WriteInt(INI_KEY_NAME, "BeginInterval", (int)m_BeginInterval.TotalSeconds);
      ini.WriteInt(INI_KEY_NAME, "EndInterval", (int)m_EndInterval.TotalSeconds);
      
      ini.WriteInt(INI_KEY_NAME, "DelayBeforeDoOperationInSeconds", m_DelayBeforeDoOperationInSeconds);
		}

    public void SetDefault()
    {
      m_Mode = EMode.Disabled;
      m_Command = "PowerOff";
      m_MinDelay = TimeSpan.FromMinutes(30);
      m_BeginInterval = new TimeSpan(23, 0, 0);
      m_EndInterval = new TimeSpan(6, 0, 0);
      m_DelayBeforeDoOperationInSeconds = 10;
    }

    public int GetDelayBeforeDoOperationInSeconds()
    {
      return 10;
    }

		private void DoSleepEventMsg()
		{
			m_LastEvent = DateTime.Now; //иначе следующее событие наступит сразу после закрытия
			bool bSkip;
			UIApi.m_pOsdManager.Actions_ExitConfirmation(true, null, out bSkip);
		}

    public void DoSleepEventAfterMsg()
    {
      //последняя команда
      CAction action = CActionList._m.FindByAlias(m_Command);

      if (action == null) return;
      UILog.Log("Execute action (sleep timer):" + action.GetSaveName());
      action.Execute();
    }

    public void AnyEvent(out bool skipEvent)
    {
      m_LastEvent = DateTime.Now;
      UIApi.m_pOsdManager.Actions_ExitConfirmation(false, null, out skipEvent);
    }

    public void OnTimer()
    {
    	DateTime now = DateTime.Now;
        if (Active)
        {
            // Idle time counts from the last event: with the 30-minute default and a last event at
            // 22:00, the prompt comes on the first call at or after 22:30.
            if (((now - m_LastEvent) >= m_MinDelay))
            {
                // An active recording postpones the prompt without resetting m_LastEvent, so it is
                // retried on each later call.
                if (MinoBex.Record.API.IsAnyRecording()) return;
                DoSleepEventMsg(); //!! пока что хардкода
            }
        }
        else
        {
            // While inactive the idle clock is held at now, so enabling the timer starts a fresh
            // full delay.
            m_LastEvent = now;
        }
    }

    /// <summary>
    /// Checks whether time lies within the daily window; when Begin is not less than End the window
    /// crosses midnight. With 23:00 to 06:00, 23:30 falls in 23:00..24:00 and 02:00 in
    /// 00:00..06:00, so both give true. 14:00 is checked against 00:00..06:00 and gives false.
    /// </summary>
    private bool IsNowGoodTimer(DateTime time)
	{
		 DateTime begin, end;
		 if (m_BeginInterval < m_EndInterval)
		 {
			  begin = time.Date + m_BeginInterval;
			  end = time.Date + m_EndInterval;
		 }
		 else
		 {
	   if (time > time.Date + m_BeginInterval)
		 {
		  begin = time.Date + m_BeginInterval;
		  end = time.Date + TimeSpan.FromDays(1);
		 }
		 else //все еще вчерашний
		 {
		  begin = time.Date;
		  end = time.Date + m_EndInterval;
		 }
		 }
		 // Both ends of the window are inclusive.
		 if (time < begin || time > end) return false;
		 return true;
	}
  }
}
