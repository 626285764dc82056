/*
 * Keeps a time-ordered list of scheduled commands and saves it to Scheduler.ini in the module
 * folder. Each SchedulerEvent holds an action alias, a parameter string and a time. TryExecute
 * runs every event whose time falls within the last five minutes and removes it from the list.
 * When anything ran, it rewrites the file and raises OnListChanged. Events more than five minutes
 * in the past are not run here and stay in the list.
 */
using System;
using System.Collections;
using System.IO;
using ElmeVex.Actions;
using IniFiles;
using MeldaTraEngine;

namespace ElmeVex
{
	class SchedulerEvent
	{
		public SchedulerEvent(DateTime tm, string cmd, string param)
		{
			m_Time=tm;m_Command=cmd;m_Param=param;
		}
		public SchedulerEvent()
		{
			m_Time=System.DateTime.Now;m_Command="";m_Param="";
		}
		/// <summary>
		/// Looks up the action by alias in CActionList.list. Returns false when no action has that
		/// alias, otherwise whatever the action's Execute returns.
		/// </summary>
		public bool Execute()
		{
			CAction a=CActionList.list.FindByAlias(m_Command);
			if(a==null)return false;
			return a.Execute(m_Param);
		}
		public string m_Command;
		public string m_Param;
		public DateTime m_Time;
        /// <summary>
        /// Reads section "Event_&lt;index&gt;". Returns false when Command is empty or missing, or
        /// when any read or DateTime.Parse throws, so the caller drops that entry.
        /// </summary>
        public bool Load(CIniFile ini, int index)
        {
            string key = "Event_" + index.ToString();
            try
            {
                m_Command = ini.ReadString(key, "Command", "");
                if (m_Command.Length == 0) return false;
                m_Param = ini.ReadString(key, "Param", "");
                m_Time = DateTime.Parse(ini.ReadString(key, "Time", ""));
            }
            catch
            {
                return false;
            }
            return true;
        }
        public bool Save(CIniFile ini, int index)
        {
            string key = "Event_" + index.ToString();
            ini.WriteString(key, "Command", m_Command);
            ini.WriteString(key, "Param", m_Param);
            // Written with DateTime.ToString() and read back with DateTime.Parse, both in the
            // current culture, so fractional seconds are lost on a round trip.
            ini.WriteString(key, "Time", m_Time.ToString());
            return true;
        }
	}




	/// <summary>
	/// Used through the shared instance sch, and passed to ArrayList.Sort as its own comparer to
	/// order events by time.
	/// </summary>
	class SchedulerClass : IComparer
	{
		private System.Collections.ArrayList m_Events=new System.Collections.ArrayList();
		public static SchedulerClass sch=new SchedulerClass();
		/// <summary>
		/// Raised only by TryExecute, and only after it has removed at least one event.
		/// </summary>
		public Engine.CSimpleEvent OnListChanged;
		private string GetConfigName()
		{
			return COptionsClass.GetMyPath()+"Modules\\Scheduler.ini";
		}

		public ArrayList GetList()
		{
			return this.m_Events;
		}

		public void Clear()
		{
			m_Events.Clear();
		}

		/// <summary>
		/// A missing file leaves the list empty. Sections that fail to load are skipped, so list
		/// positions may not match the file's Event_N numbers until the next Save renumbers them
		/// from 0.
		/// </summary>
		public void Load()
		{
			m_Events.Clear();
			if(File.Exists(GetConfigName())==false)
				return;
			CIniFile ini=new CIniFile(GetConfigName());
			int count=ini.ReadInt("Global", "Count", 0);
			for(int i=0;i<count;i++)
			{
				SchedulerEvent ev=new SchedulerEvent();
				if(ev.Load(ini, i))
					m_Events.Add(ev);
			}
			Sort();
		}
		public void Save()
		{
			// Deleting first means a previously longer list leaves no stale Event_N sections
			// behind.
			File.Delete(GetConfigName());
			CIniFile ini=new CIniFile(GetConfigName());
			ini.WriteInt("Global", "Count", m_Events.Count);
			for(int i=0;i<m_Events.Count;i++)
				((SchedulerEvent)m_Events[i]).Save(ini, i);
		}
		public void TryExecute()
		{
			bool execd=false;
			System.DateTime now=System.DateTime.Now;
			// For example, at 12:00 the window is 11:55 to 12:00 inclusive.
			System.DateTime before=System.DateTime.Now.Subtract(new System.TimeSpan(0, 5, 0));//5 min delay
			for(int i=0;i<m_Events.Count;i++)
			{
				SchedulerEvent ev=(SchedulerEvent)m_Events[i];
				if(ev.m_Time>=before && ev.m_Time<=now)
				{
					ev.Execute();
					// Decrementing i makes the loop check the element that shifted into slot i.
					m_Events.RemoveAt(i--);
					execd=true;
				}
			}
			if(execd)
			{
				Save();
				if(this.OnListChanged!=null)
					OnListChanged();
			}

		}

		public int Compare( object x, object y )
		{
			// Throws InvalidCastException if the list holds anything other than SchedulerEvent.
			return((SchedulerEvent)x).m_Time.CompareTo(((SchedulerEvent)y).m_Time);
		}

		public void Sort()
		{
			this.m_Events.Sort(this);
		}
		

    }
}
