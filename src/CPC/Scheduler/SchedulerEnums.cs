/*
 * Defines the enums for task kinds, stages, repeat periods, errors, modes and finish commands. The
 * integer values of EType, EPeriod, ESchedulerCommand and ESchedulerSetChannelMode are written to
 * the task file, so changing them alters how saved tasks load.
 */
namespace CPC.Scheduler
{
    /// <summary>What to do when a scheduled recording ends.</summary>
    public enum ESchedulerCommand { None = 0, Stop = 1, Exit = 2, PowerOffSleep = 3, ActionOnly = 4 }
    public enum ESchedulerSetChannelMode { Normal = 0, ModeOfBackgroundRecording = 1 }
    public enum ESchedulerMode { Simple = 0, MsScheduler = 1, Service_Client = 2, Service_Server = 3, TV_Standby = 4 }
    public enum EType { Command = 1, Record = 2, Reminder = 3 }
    /// <summary>
    /// A recording task moves through these stages in this order inside TryExecute. Reminders and
    /// commands go straight from NotYetStarted to Completed.
    /// </summary>
    public enum EStage { NotYetStarted = 0, ChannelChanged = 2, Recording = 3, RecordStopping = 4, Completed = 5 }
    public enum EPeriod { Once = 0, EveryDay = 1, EveryWeek = 2 }
    public enum EErrors { None = 0, MsScheduler = -3, SetChannelError = -100, StartRecordError = -101, StopRecordError = -102 }
}
