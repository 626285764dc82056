/*
 * Keeps the scheduler's in-memory list of recording events, which mirrors the global event
 * database and is sorted newest start first, and runs what happens when a recording begins and
 * ends. EventBeginProcess maps a scheduler id to its channel, opens that channel if no graph holds
 * it yet and, after an active or background switch, marks the channel to be closed after
 * recording. CloseChannel later looks the channel up by that same id, tears down the graph of a
 * marked channel and runs the post-record command. Both methods share m_SchedulerIdMap and
 * m_CloseAfterRecordList, so a begin call for an id must come before its close call.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Collections;

namespace ElmeVex
{
	public partial class CSchedulerClass : IComparer<CEvent>
	{
        /// <summary>
        /// Single shared instance of the scheduler.
        /// </summary>
        static internal CSchedulerClass m_Scheduler = new CSchedulerClass();
        public static int m_TunerCount = 1;

        public List<CEvent> m_Events = new List<CEvent>();
        public TimeSpan m_AutoUpdateStep = new TimeSpan(12, 0, 0);
        public DateTime m_LastUpdateTimeStart = DateTime.MinValue;
        public Dictionary<int, CChannelRec> m_SchedulerIdMap = new Dictionary<int, CChannelRec>();
        public List<CChannelRec> m_CloseAfterRecordList = new List<CChannelRec>();

		/// <summary>
		/// Orders events by descending Start: with x at 10:00 and y at 09:00 this returns -1, so
		/// sorting puts x first.
		/// </summary>
		public int Compare(CEvent x, CEvent y)
		{
			if (x.Start > y.Start)
				return -1;
			else if (x.Start < y.Start)
				return 1;
			else
				return 0;
		}
        /// <summary>
        /// Loads and sorts from the database only while the list is empty, so an empty database is
        /// queried again on every call; callers get the shared list itself, not a copy.
        /// </summary>
        public List<CEvent> GetEventList2()
        {
            if(m_Events.Count == 0)
            {
                m_Events = CEventDatabase.GetEventList();
                SortData();
            }
            return m_Events; 
        }

        private void ClearEvents()
        {
            m_Events.Clear();
        }

        private void CEventDatabase_EvenEventDatabase(CEventDatabase.EFunction evFunc)
        {
            if (evFunc == CEventDatabase.EFunction.ClearEventDatabase)
            {
                System.Windows.Forms.MessageBox.Show(Strings.GetString("ClearDB"), Strings.GetString("Warning"),
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
            }
        }
        private void SortData()
        {
            m_Events.Sort( this ); 
        }
        /// <summary>
        /// Always returns true; the item is wrapped in a one-element list because DelEventList
        /// takes a list.
        /// </summary>
        public bool Remove(CEvent item)
        {
            m_Events.Remove(item); 
            List<CEvent> list = new List<CEvent>();
            list.Add(item);
            CEventDatabase.DelEventList(list);
            // seznamy neperedelavam na tabulky protoze valam globalni db s eventama, pokud je nekdo pozmenil,
            // musi to vyvolat event v db
            NotifyEventDatabaseChanged();
            return true;
        }

        public void Clear()
        {
            // The database delete must run before the local clear, since it is given m_Events
            // itself and would otherwise receive an empty list.
            CEventDatabase.DelEventList(m_Events);
            m_Events.Clear();
            NotifyEventDatabaseChanged();
            return;
        }

		public List<CEventDatabase.CInterval> GetIntervals(List<CChannelRec> IdList,DateTime start,DateTime end)
		{
			return CEventDatabase.GetNextIntervalList(IdList, start, end);
		}
        /// <summary>
        /// Id 0 means the event has no channel mapping, so no channel lookup happens; only the
        /// close-after-record path drops the id from m_SchedulerIdMap.
        /// </summary>
        private bool CloseChannel(int id, CEvent.EPostRecord eClose, string strPar)
        {
            CProgDvbGraph oldGraph = CMainForm.g_pMainForm.m_pInterfaceApi.ActionList_GetCurrentGraph();
            
            // Stays a fresh graph unless a close-after-record match replaces it with the current
            // graph.
            CProgDvbGraph newGraph = new CProgDvbGraph();
            switch (eClose)
            {
                case CEvent.EPostRecord.epr_CloseChannel:
                    if (id != 0 && m_SchedulerIdMap.ContainsKey(id))
                    {
                        CChannelRec cr = m_SchedulerIdMap[id];
                        CMainForm.g_pMainForm.m_pInterfaceApi.ActionList_IsPressentGraphForChannel(cr, true);
                    }
                    break;
                case CEvent.EPostRecord.epr_CloseAfterRecord:
                    if (id != 0 && m_SchedulerIdMap.ContainsKey(id))
                    {
                        CChannelRec cr = m_SchedulerIdMap[id];
                        if (CMainForm.g_pMainForm.m_pInterfaceApi.ActionList_IsPressentGraphForChannel(cr, true))
                        {
                            for (int i = 0; i < m_CloseAfterRecordList.Count; i++)
                            {
                                if (m_CloseAfterRecordList[i].CompareTo(cr) == 0)
                                {// cha, kanal prirazeny k tomuto ID, nastavim ukonceni po zaveru
                                    newGraph = CMainForm.g_pMainForm.m_pInterfaceApi.ActionList_GetCurrentGraph();
                                    m_CloseAfterRecordList.RemoveAt(i);
                                    break;
                                }
                            }
                        }
                        m_SchedulerIdMap.Remove(id);
                    }
                    break;
            }
            // provedu prikaz
            CCommandAction cmd = CMainForm.g_pMainForm.CommandActionFromEnum(CMainForm.g_pMainForm.EnumFromCommandAction(eClose, CEnum.ECommandAction.Unknown));
            bool bSuccess = false;
            if (cmd != null)
            {
                bSuccess = cmd.Execute(strPar);
            }

            // Delete runs only when newGraph no longer equals a freshly constructed graph, that is
            // after a close-after-record match.
            if (!newGraph.Equals(new CProgDvbGraph()))
            {
                newGraph.Delete();
            }

            // The graph that was current on entry is left after the command, whichever path ran.
            oldGraph.LeaveGraph();
            return bSuccess;
        }

        private bool EventBeginProcess(int id, CEvent.ERecordBegin eBegin, CChannelRec cr, CTunerManager.CTunerNet net)
        {
            // Any earlier mapping for the id is removed first because Dictionary.Add throws on a
            // duplicate key.
            if (id != 0)
            {
                if (m_SchedulerIdMap.ContainsKey(id))
                {
                    m_SchedulerIdMap.Remove(id);
                }
                m_SchedulerIdMap.Add(id, cr);
            }
            bool bSussess = false;
            bool bIsPresentGraphForChannel = CMainForm.g_pMainForm.m_pInterfaceApi.ActionList_IsPressentGraphForChannel(cr, true);
            // When a graph already holds the channel no switch command runs and the method returns
            // false.
            if (!bIsPresentGraphForChannel)
            {
                // Stays Unknown for begin modes other than active or background.
                CEnum.ECommandAction eActionStart=CEnum.ECommandAction.Unknown;
                switch (eBegin)
                {
                    case CEvent.ERecordBegin.erb_Active:
                        eActionStart = CEnum.ECommandAction.SwitchChannelActive;
                        break;
                    case CEvent.ERecordBegin.erb_BackGround:
                        eActionStart = CEnum.ECommandAction.SwitchChannelBackGround;
                        break;
                }
                CCommandAction cmd = CMainForm.g_pMainForm.CommandActionFromEnum(CMainForm.g_pMainForm.EnumFromCommandAction(CEvent.EPostRecord.epr_StartRecord, eActionStart));
                if (cmd != null)
                {
                    bSussess = cmd.Execute(cr.GetRegNameString());
                    if (bSussess)
                    {
                        // Only channels opened by an active or background switch are queued for
                        // closing after recording.
                        if (eBegin == CEvent.ERecordBegin.erb_Active || eBegin == CEvent.ERecordBegin.erb_BackGround)
                        {
                            m_CloseAfterRecordList.Add(cr);
                        }
                    }
                }
            }
            // Runs whether or not a graph was present, and its result does not change the return
            // value.
            if (eBegin == CEvent.ERecordBegin.erb_WOLactive)
            {
                CCommandAction cmd = CMainForm.g_pMainForm.CommandActionFromEnum("External");
                if (cmd != null)
                {
                    cmd.Execute("ExternalWOLactive");
                }

            }
            return bSussess;
        }

        /// <summary>
        /// Replaces each of nine characters with '_': "a:b?.ts" becomes "a_b_.ts".
        /// </summary>
        public static string FilterFileName(string inName)
		{
			string outName=inName;
			char[] aInvalid=new char[]{'"','*','/',':','<','>','?','\\','|'}; 
			for (int i = 0; i < aInvalid.Length; i++) 
			{				
				outName= outName.Replace( aInvalid[i],'_');
			}
			return outName;
		}

        static private CTunerManager.CTunerNet GetTunerForChannel( CChannelRec cr)
        {
            CEventSchedule es=null;
            // Uses FindOrCreateNew mode; the schedule returned through es is discarded.
            return CMainForm.g_pMainForm.m_TunerManager.FindObjectForChannel(cr, Diseq.EObjectFindMode.FindOrCreateNew, ref es);
        }
    }
}
