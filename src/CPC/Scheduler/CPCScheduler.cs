/*
 * Wraps the static SchedulerProcessor. It starts the processor lazily, with the data folder,
 * Simple mode and this object as the command performer, and then polls it every five seconds from
 * a timer thread. Every public list operation calls StartIfNeed first, so any of them can start
 * the processor. Start, timer ticks and Done are serialized by locking this instance. Pause only
 * skips ticks, while Done disposes the timer and stops the processor. The processor calls back
 * into the ICommandPerformance members, which turn task steps into channel switches, recordings,
 * reminders and application commands.
 */
using System;
using System.Collections.Generic;
using BaseEngine;
using BaseTypes;
using CPC.Engines;

namespace CPC.Scheduler
{
    /// <summary>
    /// The program's scheduler: runs SchedulerProcessor on a timer and carries out its tasks
    /// through the engine and the owner application.
    /// </summary>
    public class CPCScheduler : ICommandPerformance
    {
        /// <summary>
        /// Created once when the type loads. Nothing starts until the first call that goes through
        /// StartIfNeed.
        /// </summary>
        public static CPCScheduler _m = new CPCScheduler();

        System.Threading.Timer _Timer;
        bool _bStarted;
        /// <summary>
        /// Read before the lock in OnTimer, so a paused tick returns without waiting for a running
        /// tick or a start.
        /// </summary>
        bool _bPaused;

        void StartIfNeed()
        {
            lock (this)
            {
                if (_bStarted)
                    return;
                _bStarted = true;
                // The log is set up only when g_Log is still null, so an existing log is kept.
                if (SchedulerProcessor.g_Log == null)
                    SchedulerProcessor.InitLog(Tools.MyFolders.GetLogsPath(), Tools.Log.bEnabledLogs);
                var p = new SCreateInstanceParams2();
                p.m_DataPath = Tools.MyFolders.GetDataPath();
                p.m_Mode = ESchedulerMode.Simple;
                p.m_pCommandPerformance = this;
                SchedulerProcessor.Start(p);
                // The first tick comes five seconds after start and later ticks every five
                // seconds, on a thread-pool thread.
                _Timer = new System.Threading.Timer(OnTimer, null, TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(5));
            }
        }

        void OnTimer(object state)
        {
            if (_bPaused)
                return;
            // This shares the lock with StartIfNeed and Done, so a tick never runs while the
            // processor is starting or stopping.
            lock (this)
            {
                try
                {
                    SchedulerProcessor.OnTimer();
                }
                catch (Exception e)
                {
                    // a fault of one tick goes to the scheduler's log (a timer thread must not end the program)
                    SchedulerProcessor.g_Log.WriteLine("Error: " + e);
                }
            }
        }

        public void Pause() { _bPaused = true; }
        /// <summary>
        /// The processor is started if needed before the pause flag is cleared, so the next tick
        /// has something to run.
        /// </summary>
        public void Resume() { StartIfNeed(); _bPaused = false; }

        /// <summary>
        /// Done can be called more than once. Stop runs only when the processor was started. Any
        /// later list call starts everything again through StartIfNeed.
        /// </summary>
        public void Done()
        {
            lock (this)
            {
                if (_Timer != null)
                    _Timer.Dispose();
                _Timer = null;
                if (_bStarted)
                    SchedulerProcessor.Stop();
                _bStarted = false;
            }
        }

        public List<SchedulerItem> GetList() { StartIfNeed(); return SchedulerProcessor.GetList(); }
        public void AddSchedulerItem(SchedulerItem item) { StartIfNeed(); SchedulerProcessor.AddItem(item); }
        public void DeleteSchedulerItem(SchedulerItem item)
        {
            StartIfNeed();
            SchedulerProcessor.DeleteItems(new List<int> { item.m_ID });
        }
        public void SetItemAfterEdit(SchedulerItem item)
        {
            StartIfNeed();
            // If the list holds a different object with the same ID, such as an edited Clone, that
            // entry is replaced by a delete followed by an add. If the edited object is the list's
            // own entry, the processor's edit path is used instead.
            foreach (var it in SchedulerProcessor.GetList())
                if (it.m_ID == item.m_ID && !ReferenceEquals(it, item))
                {
                    SchedulerProcessor.DeleteItems(new List<int> { item.m_ID });
                    SchedulerProcessor.AddItem(item);
                    return;
                }
            SchedulerProcessor.SetItemAfterEdit(item);
        }
        public List<STimeInterval> GetIntervals(List<ChannelID> list, DateTime utcStart, DateTime utcEnd)
        {
            StartIfNeed();
            return SchedulerProcessor.GetIntervals(list, utcStart, utcEnd);
        }

        /// <summary>Engine report about a recording: a stopped one finishes its task.</summary>
        public void OnUpdateRecordStateProc(RecordProcessID id, ERecordUpdateType state, string fname, ESchedulerCommand finishCommand)
        {
            // Only a Finished report matters. It is ignored before the processor has started,
            // because AfterStopRecord would then have no list to act on.
            if (state == ERecordUpdateType.Finished && _bStarted)
                SchedulerProcessor.AfterStopRecord(id, null);
        }

        #region ICommandPerformance
        /// <summary>
        /// In Simple mode no external job scheduler exists. The stubs therefore do nothing, report
        /// success, or only clear the stored job ID.
        /// </summary>
        public void ResetAllProgSchedulerItems() { }
        public bool AddMsSchedulerJob(SchedulerItem item) { return true; }
        public void DeleteMsSchedulerJob(SchedulerItem item) { item.m_MsSchedulerID = null; }
        public void ICommandPerformance_OnError(int itemID, EErrors err)
        {
            SchedulerProcessor.g_Log.WriteLine("Item #" + itemID + " error " + err);
        }
        public void ICommandPerformance_EngineControl(bool bStart) { }

        public bool ICommandPerformance_SetChannel(SchedulerItem item)
        {
            var ch = ChList.ChannelList._m.FindChannel(item.m_ChannelID);
            if (ch == null)
                return false;
            // Returns false when the channel is not in the list, which TryExecute reports as
            // SetChannelError.
            return Main.SetCurrentChannel(new SetChannelParams(ch, false)).IsGood;
        }

        public RecordProcessID ICommandPerformance_StartRecord(SchedulerItem item)
        {
            var graph = Main.GetCurrentGraph();
            if (graph == null)
                return null;
            // fname is a local copy, so any name that Record settles on is not stored back into
            // the item.
            string fname = item.m_FileName;
            ERecordResult rr;
            // No finish command is passed here, because SchedulerItem.TryExecute runs
            // m_FinishCommand itself after requesting the stop.
            return CPC.Actions.ActionsHelperFunctions.Record(true, graph, ref fname, item.UtcEndTime, BaseEngineCP.ESchedulerCommand.None,
                CPC.Engines.Settings.CpcEnginesOptions.RecordFormat, out rr, false);
        }

        public void ICommandPerformance_StopRecord(RecordProcessID id)
        {
            if (id != null)
                id.Stop();
        }

        public void ICommandPerformance_Reminder(SReminderParams p)
        {
            // Without an owner window the reminder is dropped.
            if (CpcApi2.Owner != null)
                CpcApi2.Owner.Dlg_OnReminder(p);
        }

        public void ICommandPerformance_Command(ESchedulerCommand cmd)
        {
            var o = CpcApi2.Owner;
            if (o == null)
                return;
            // Only Stop, Exit and PowerOffSleep are acted on. None and ActionOnly do nothing here.
            switch (cmd)
            {
                case ESchedulerCommand.Stop: Main.SetCurrentChannel(SetChannelParams.ParamsForStopAll()); break;
                case ESchedulerCommand.Exit: o.CloseApp(); break;
                case ESchedulerCommand.PowerOffSleep: o.Sleep(); break;
            }
        }
        #endregion
    }
}
