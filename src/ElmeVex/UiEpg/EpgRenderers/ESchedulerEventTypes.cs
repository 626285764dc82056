/*
 * Scheduler event kinds: a recording, a command, or a reminder.
 */
namespace ElmeVex.UiEpg.EpgRenderers;

public enum ESchedulerEventTypes
{
    Record,
    Command,
    Reminder
}
