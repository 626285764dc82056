/*
 * Defines the callback contract through which the scheduler processor carries out task steps, and
 * the start parameters that hand it the implementer and the data folder.
 */
using BaseEngine;

namespace CPC.Scheduler
{
    /// <summary>What the scheduler asks the program to do.</summary>
    public interface ICommandPerformance
    {
        void ResetAllProgSchedulerItems();
        bool AddMsSchedulerJob(SchedulerItem item);
        void DeleteMsSchedulerJob(SchedulerItem item);
        void ICommandPerformance_OnError(int itemID, EErrors err);
        void ICommandPerformance_EngineControl(bool bStart);
        /// <summary>
        /// TryExecute reports a false result as SetChannelError.
        /// </summary>
        bool ICommandPerformance_SetChannel(SchedulerItem item);
        /// <summary>
        /// Must return null when no recording started. TryExecute treats null as StartRecordError.
        /// </summary>
        RecordProcessID ICommandPerformance_StartRecord(SchedulerItem item);
        void ICommandPerformance_StopRecord(RecordProcessID id);
        void ICommandPerformance_Reminder(SReminderParams p);
        void ICommandPerformance_Command(ESchedulerCommand cmd);
    }

    public class SCreateInstanceParams2
    {
        public NoPCL.PclFolder m_DataPath;
        /// <summary>
        /// CPCScheduler never sets this, so it stays false.
        /// </summary>
        public bool m_PipMode;
        public ESchedulerMode m_Mode;
        public ICommandPerformance m_pCommandPerformance;
    }
}
