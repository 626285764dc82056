/*
 * Keeps the static, persisted list of scheduled items and drives their execution. Start must run
 * first: it stores the data folder, mode flags and the command-performance object, loads the list,
 * and brings external scheduler jobs in line with the chosen mode. After that, OnTimer and
 * ExecuteItem let items try to run within a time window, drop items that reach Completed, and
 * save. Adds, edits and deletes keep the external jobs in step through the command-performance
 * object, save the list and, when something changed, raise OnUpdateSchedulerList. Query helpers
 * derive time intervals, overlapping recordings and free tuners from the same list.
 */
using System;
using System.Collections.Generic;

using BaseEngine;
using BaseTypes;
using Tools;

using NoPCL;

namespace CPC.Scheduler
{
    public class SchedulerProcessor
    {
#region MultiPlatform

        internal static PclFolder _DataPath;

#endregion

        /// <summary>
        /// Length of the span after an item's start in which FindRecordIntersection collects that
        /// item's intervals: 180 seconds.
        /// </summary>
        internal static TimeSpan EXECUTE_WINDOW_TIME = TimeSpan.FromSeconds(180);
        internal static TimeSpan EXECUTE_WINDOW_TIME_DOUBLE = TimeSpan.FromSeconds(180 * 2);
        internal static TimeSpan TIME_FOR_START_ENGINE = TimeSpan.FromSeconds(27);
        internal static TimeSpan TIME_FOR_SET_CHANNEL = TimeSpan.FromSeconds(10);
        internal static TimeSpan TIME_FOR_STOP_RECORD = TimeSpan.FromSeconds(1);
        internal static TimeSpan TIME_FOR_START_RECORD = TimeSpan.FromSeconds(10);

        /// <summary>
        /// OnTimer and ExecuteItem pass now minus this 5 minutes to TryExecute as the lower time
        /// bound: at 12:00:00 UTC the bound is 11:55:00.
        /// </summary>
        internal static TimeSpan EXEC_WINDOW_DURATION = TimeSpan.FromSeconds(60 * 5);
        internal static TimeSpan TIME_FOR_BEFORE_FOR_REMINDER = TimeSpan.FromSeconds(30);

        /// <summary>
        /// True only when Start received Service_Server mode; passed to every TryExecute call.
        /// </summary>
        private static bool m_bServiceMode = false;
        /// <summary>
        /// Shared by all static methods; no locking is done here.
        /// </summary>
        private static SchedulerItemList m_List = new SchedulerItemList();

        /// <summary>
        /// Null until Start runs. OnTimer and UpdateSchedulerListForMode return early while it is
        /// null, but the other methods call it directly.
        /// </summary>
        private static ICommandPerformance m_pCommandPerformance = null;
        public static Tools.Log g_Log = null;
        /// <summary>
        /// Changes which items FindRecordIntersection treats as possible conflicts.
        /// </summary>
        private static bool m_PipMode = false;

        private static void RaiseOnListChangedEvent2()
        {
            if (OnUpdateSchedulerList != null)
            {
                OnUpdateSchedulerList(null, null);
            }
        }

        public static void InitLog(PclFolder folder, bool enabled)
        {
            // Must run before any method that writes to g_Log directly; only Log checks g_Log for
            // null.
            g_Log = new Tools.Log(folder, "Scheduler.log", enabled);
        }

        public static bool Start(SCreateInstanceParams2 p)
        {
            _DataPath = p.m_DataPath;
            m_PipMode = p.m_PipMode;
            m_bServiceMode = (p.m_Mode == ESchedulerMode.Service_Server);
            m_pCommandPerformance = p.m_pCommandPerformance;

            // Loading comes before the mode sync so that saved items get their external jobs
            // reconciled.
            m_List.Load();
            UpdateSchedulerListForMode(p.m_Mode);
            return true;
        }

        public static void Stop()
        {
            m_List.Clear();
        }

        public static void Clear()
        {
            for (int i = 0; i < m_List.Count; ++i)
            {
                // Only items that carry an external scheduler ID have a job to delete.
                if (!String.IsNullOrEmpty(m_List[i].m_MsSchedulerID))
                    m_pCommandPerformance.DeleteMsSchedulerJob(m_List[i]);
            }
            m_List.Clear();
            m_List.Save();
            m_pCommandPerformance.ResetAllProgSchedulerItems();

            RaiseOnListChangedEvent2();
        }

        public static void Remove(SchedulerItem item)
        {
            m_List.Remove(item);
            m_List.Save();
            m_pCommandPerformance.DeleteMsSchedulerJob(item);

            RaiseOnListChangedEvent2();
        }

        /// <summary>
        /// In MsScheduler mode each enabled item without a job ID gets a job; in any other mode
        /// each item with a job ID has that job deleted. The list is saved only when a job was
        /// added or deleted.
        /// </summary>
        private static void UpdateSchedulerListForMode(ESchedulerMode mode)
        {
            if (null == m_pCommandPerformance)
                return;
            bool isAnyInstanceChanged = false;
            for (int i = 0; i < m_List.Count; ++i)
            {
                if (mode == ESchedulerMode.MsScheduler && String.IsNullOrEmpty(m_List[i].m_MsSchedulerID) && !m_List[i].m_bDisabled)
                {
                    m_pCommandPerformance.AddMsSchedulerJob(m_List[i]);
                    isAnyInstanceChanged = true;
                }
                if (mode != ESchedulerMode.MsScheduler && !String.IsNullOrEmpty(m_List[i].m_MsSchedulerID))
                {
                    m_pCommandPerformance.DeleteMsSchedulerJob(m_List[i]);
                    isAnyInstanceChanged = true;
                }
            }
            if (isAnyInstanceChanged)
                m_List.Save();
        }

        /// <summary>
        /// Public delegate field, not an event; always raised with null sender and null arguments.
        /// </summary>
        public static EventHandler OnUpdateSchedulerList;


        public static void OnTimer()
        {
            if (null == m_pCommandPerformance)
                return;

            // All scheduling times are compared in UTC.
            DateTime curDateTime = DateTime.UtcNow;
            DateTime minDateTime = curDateTime - EXEC_WINDOW_DURATION;
            bool bNewItemWasChanged = false;
            for (int i = 0; i < m_List.Count; ++i)
            {
                SchedulerItem item = m_List[i];
                bool bListUpdated = false;
                // The false argument marks a timer-driven attempt; ExecuteItem passes true for a
                // manual run.
                if (item.TryExecute(m_bServiceMode, m_pCommandPerformance, curDateTime, minDateTime, false, out bListUpdated))
                {
                    if (m_List.IndexOf(item) >= 0)	//item maybe removed on execution => MsScheduler Mode
                    {
                        // A Completed item has its external job deleted and is removed from the
                        // list, found again by reference.
                        if (item.m_Stage == EStage.Completed)
                        {
                            g_Log.WriteLine("Remove item " + item.TextLogID);
                            m_pCommandPerformance.DeleteMsSchedulerJob(item);
                            m_List.RemoveAt(m_List.IndexOf(item));
                        }
                        m_List.Save();
                    }
                }
                // Change flags from all items are combined, so the notification is raised at most
                // once per tick.
                bNewItemWasChanged = bNewItemWasChanged || bListUpdated;
            }
            if (bNewItemWasChanged && OnUpdateSchedulerList != null)
                OnUpdateSchedulerList(null, null);
        }

        public static List<STimeInterval> GetIntervals(List<ChannelID> channel_id_list, DateTime start_time, DateTime end_time)
        {
            List<STimeInterval> intervals = new List<STimeInterval>();

            for (int i = 0; i < m_List.Count; ++i)
            {
                SchedulerItem item = m_List[i];
                // Only Record and Reminder items add intervals.
                if ((item.m_Type != EType.Record) && (item.m_Type != EType.Reminder))
                    continue;
                foreach (ChannelID ch_id in channel_id_list)
                {
                    if (ch_id.CompareIDes(item.m_ChannelID) != 0)
                        continue;
                    // The break after the first matching channel keeps an item from adding its
                    // intervals twice when channel_id_list repeats a channel.
                    item.GetIntervals(intervals, start_time, end_time);
                    break;
                }
            }
            return intervals;
        }

        /// <summary>
        /// Returns the first listed item whose intervals overlap ev's intervals in the 180-second
        /// span from ev's start, or null. No result is given for ev with more than one tuner or
        /// when ev has no intervals, and ignoreEvId is skipped by reference.
        /// </summary>
        public static SchedulerItem FindRecordIntersection(SchedulerItem ev, SchedulerItem ignoreEvId)
        {
            if (ev.m_TunersCount > 1)
                return null;

            DateTime startTime = ev.m_UtcStartTime;
            DateTime endTime = ev.m_UtcStartTime + EXECUTE_WINDOW_TIME;
            List<STimeInterval> intervalList = new List<STimeInterval>();
            ev.GetIntervals(intervalList, startTime, endTime);
            if (intervalList.Count == 0)
                return null;
            for (int i = 0; i < m_List.Count; ++i)
            {
                bool bChDevCompareResult = true;
                if (m_PipMode)	//pip can't record on one device
                {
                    // In PiP mode the only candidates are items on the same device, where that
                    // device is not a network device, and on a different transponder; outside PiP
                    // every item is checked.
                    bChDevCompareResult = m_List[i].m_ChannelID.m_DevID.Compare(ev.m_ChannelID.m_DevID) == 0;
                    if (bChDevCompareResult)
                    {
                        if (ev.m_ChannelID.m_DevID.IsNetDevice)	//different net devices for scheduling
                            bChDevCompareResult = false;
                        else
                            bChDevCompareResult = ev.m_ChannelID.m_TransponderID != m_List[i].m_ChannelID.m_TransponderID;
                    }
                }
                if (!bChDevCompareResult)
                    continue;
                if ((object)m_List[i] == (object)ignoreEvId)
                    continue;
                if (m_List[i].IsRecordIntersection(intervalList))
                    return m_List[i];
            }
            return null;
        }

        /// <summary>
        /// Given an item, its index is looked up directly. Otherwise the list is scanned for an
        /// item whose record cursor matches curID and whose stage is not Recording.
        /// </summary>
        public static void AfterStopRecord(RecordProcessID curID, SchedulerItem item)
        {
            int ind = -1;
            if (null != item)
            {
                ind = m_List.IndexOf(item);
            }
            else
            {
                for (int i = 0; i < m_List.Count; ++i)
                {
                    if ((null == m_List[i].m_RecordCursorID2) && (m_List[i].m_Stage == EStage.Recording))
                    {
                        //if m_RecordCursorID2 == 0 => Event like OnIVersionRecordProcessWasOk had lost a message (problem processed with dirty hack)
                        //remove from list
                        g_Log.WriteLine("Remove item. m_RecordCursorID2==0 !!!");        //!!!dirty hack
                        // i-- keeps the item that moves into this slot from being skipped.
                        m_List.RemoveAt(i--);
                    }
                    else if (null != m_List[i].m_RecordCursorID2 && m_List[i].m_RecordCursorID2.IsSame(curID) && m_List[i].m_Stage != EStage.Recording)
                    {
                        ind = i;
                        break;
                    }
                }
            }
            if (ind >= 0)
            {
                // One-time items leave the list together with their external job; repeating items
                // stay and are marked Completed.
                if (m_List[ind].m_Period == EPeriod.Once)
                {
                    g_Log.WriteLine("Remove item after stop record " + m_List[ind].TextLogID);
                    m_pCommandPerformance.DeleteMsSchedulerJob(m_List[ind]);
                    m_List.RemoveAt(ind);
                }
                else
                    m_List[ind].m_Stage = EStage.Completed;

                m_List.Save();

                if (OnUpdateSchedulerList != null)
                    OnUpdateSchedulerList(null, null);
            }
            // Runs even when no item matched.
            m_pCommandPerformance.ICommandPerformance_EngineControl(false);
        }



        #region CommandPerformance API

        /// <summary>
        /// Returns the list index of the item with this ID, or -1.
        /// </summary>
        private static int FindItem(int id)
        {
            for (int i = 0; i < m_List.Count; ++i)
            {
                if (m_List[i].m_ID == id)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Unknown IDs are ignored. The list is saved and the event raised only if at least one
        /// item was removed, and the result is always true.
        /// </summary>
        public static bool DeleteItems(List<int> ids)
        {
            bool bModified = false;
            foreach (int id in ids)
            {
                int ind = FindItem(id);
                if (ind >= 0)
                {
                    bModified = true;
                    m_pCommandPerformance.DeleteMsSchedulerJob(m_List[ind]);
                    m_List.RemoveAt(ind);
                }
            }
            if (bModified)
            {
                m_List.Save();
                RaiseOnListChangedEvent2();
            }
            return true;
        }

        public static bool AddItem(SchedulerItem item)
        {
            //set ID
            int newID = 1;
            // The new ID is one more than the largest ID in the list, or 1 for an empty list: IDs
            // 1, 4 and 2 give 5.
            for (int i = 0; i < m_List.Count; ++i)
            {
                if (m_List[i].m_ID >= newID)
                    newID = m_List[i].m_ID + 1;
            }
            item.m_ID = newID;

            bool bJobSaveRes = true;
            if (!item.m_bDisabled)
                bJobSaveRes = m_pCommandPerformance.AddMsSchedulerJob(item);
            // A failed job registration is reported, but the item is still added.
            if (!bJobSaveRes)
                m_pCommandPerformance.ICommandPerformance_OnError(item.m_ID, EErrors.MsScheduler);

            g_Log.WriteLine("Add item " + item.TextLogID);
            // The list receives item.Clone() rather than item itself; the caller's object keeps
            // the assigned ID.
            m_List.Add(item.Clone());
            m_List.Save();

            RaiseOnListChangedEvent2();

            return true;
        }

        /// <summary>
        /// The list itself is not changed here. Only item's job is replaced, deleted and then
        /// re-added when enabled, and the list is saved.
        /// </summary>
        public static void SetItemAfterEdit(SchedulerItem item)
        {
            bool bJobSaveRes = true;
            m_pCommandPerformance.DeleteMsSchedulerJob(item);
            if (!item.m_bDisabled)
                bJobSaveRes = m_pCommandPerformance.AddMsSchedulerJob(item);
            if (!bJobSaveRes)
                m_pCommandPerformance.ICommandPerformance_OnError(item.m_ID, EErrors.MsScheduler);

            m_List.Save();
            RaiseOnListChangedEvent2();
        }

        /// <summary>
        /// Snapshot filled by SaveCopy and put back by RestoreCopy; without a prior SaveCopy,
        /// RestoreCopy only raises the change event.
        /// </summary>
        private static List<SchedulerItem> _BackCopy = null;
        public static bool SaveCopy()
        {
            g_Log.WriteLine("Save copy");

            _BackCopy = new List<SchedulerItem>();
            foreach (SchedulerItem item in m_List)
            {
                _BackCopy.Add(item.Clone());
            }
            return true;
        }

        public static void RestoreCopy()
        {
            if (null != _BackCopy)
            {
                // Every external job is reset before the snapshot is loaded, and a job is then
                // re-added for each enabled item.
                m_pCommandPerformance.ResetAllProgSchedulerItems();
                m_List.Clear();

                m_List.AddRange(_BackCopy);
                foreach (SchedulerItem item in m_List)
                {
                    if (!item.m_bDisabled)
                        m_pCommandPerformance.AddMsSchedulerJob(item);
                }
                m_List.Save();
            }

            if (OnUpdateSchedulerList != null)
                OnUpdateSchedulerList(null, null);
        }

        public static bool ExecuteItem(SchedulerItem item)
        {
            DateTime curTime = DateTime.UtcNow;
            g_Log.WriteLine("Execute item " + item.TextLogID);

            DateTime minTime = curTime - EXEC_WINDOW_DURATION;
            bool bListUpdated;
            // Manual run, so true is passed; a Completed item is removed by reference, and the
            // method always returns true.
            if (item.TryExecute(m_bServiceMode, m_pCommandPerformance, curTime, minTime, true, out bListUpdated))
            {
                if (item.m_Stage == EStage.Completed)
                {
                    g_Log.WriteLine("Remove item " + item.TextLogID);
                    m_pCommandPerformance.DeleteMsSchedulerJob(item);
                    m_List.Remove(item);
                }
                m_List.Save();
            }
            if (bListUpdated && OnUpdateSchedulerList != null)
                OnUpdateSchedulerList(null, null);
            return true;
        }

        public static bool TotalResetItems(PclFolder copyPath)
        {
            // Copies the list file into copyPath under its short name before wiping. Copy failures
            // are swallowed, so the reset goes ahead either way.
            PclFile file = copyPath.OpenFileInfo(m_List.FileName.GetShortFileName2());
            try
            {
                m_List.FileName.CopyTo(file);
            }
            catch { };

            foreach (SchedulerItem item in m_List)
            {
                m_pCommandPerformance.DeleteMsSchedulerJob(item);
            }
            m_List.Clear();
            m_pCommandPerformance.ResetAllProgSchedulerItems();
            m_List.Save();
            return true;
        }

        public static int GetFreeTunerCount(int tunerCount)
        {
            // Starts with one busy tuner and adds one for each Record item whose first overlapping
            // item is on a different device, with the result floored at 0: 4 tuners and two such
            // items give 4 - 3 = 1.
            int iBusyTuners = 1;	//1 for current running channel

            foreach (SchedulerItem item in m_List)
            {
                if (item.m_Type != EType.Record)
                    continue;
                SchedulerItem intersection = FindRecordIntersection(item, item);
                if (intersection != null)
                {
                    if (item.m_ChannelID.m_DevID.Compare(intersection.m_ChannelID.m_DevID) != 0)
                        ++iBusyTuners;
                }
            }
            return Math.Max(tunerCount - iBusyTuners, 0);
        }

        public static List<SchedulerItem> GetEventListForChannel(ChannelID chID, DateTime minTime, DateTime maxTime)
        {
            List<SchedulerItem> listResult = new List<SchedulerItem>();
            // Collects this channel's Record and Reminder items that have an interval in the
            // range; IDs repeated across intervals are removed, keeping the order in which they
            // are first seen.
            List<STimeInterval> intervals = GetIntervals(new List<ChannelID>() { chID }, minTime, maxTime);
            if (intervals != null)
            {
                List<int> eventIds = new List<int>();
                foreach (STimeInterval interval in intervals)
                {
                    if (eventIds.IndexOf(interval.m_ItemID) < 0)
                        eventIds.Add(interval.m_ItemID);
                }
                foreach (int id in eventIds)
                {
                    foreach (SchedulerItem item in m_List)
                    {
                        if (item.m_ID == id)
                        {
                            listResult.Add(item);
                            break;
                        }
                    }
                }
            }
            return listResult;
        }

        public static List<SchedulerItem> GetList()
        {
            // A new list holding the same item objects, so reordering it leaves the stored list
            // alone, but edits to items reach it.
            List<SchedulerItem> res = new List<SchedulerItem>();
            res.AddRange(m_List);
            return res;
        }

        public static void Log(string text)
        {
            // The null check lets this run before InitLog.
            if (g_Log != null)
                g_Log.WriteLine(text);
        }

        #endregion CommandPerformance API
    }
}
