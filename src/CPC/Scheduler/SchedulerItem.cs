/*
 * Describes one task and moves it through its life. Each TryExecute call checks the current time,
 * performs at most one step through ICommandPerformance and reports whether the task changed.
 * Complete then either finishes a one-off task or moves a repeating one forward. GetIntervals and
 * IsRecordIntersection let callers find overlapping recordings. SaveToLine and LoadFromLine map a
 * task to a 13-field tab-separated line. Stage and recording handle are not saved, so a loaded
 * task starts at NotYetStarted.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BaseEngine;
using BaseTypes;

namespace CPC.Scheduler
{
    /// <summary>
    /// One task: a recording, a reminder or a command at a time, once or repeated.
    /// </summary>
    public class SchedulerItem
    {
        /// <summary>
        /// Identifies the task for deletion and for matching edited copies.
        /// </summary>
        public int m_ID;
        public string m_Name = "";
        public string m_FileName = "";
        public ChannelID m_ChannelID;
        public DateTime m_UtcStartTime;
        public TimeSpan m_Duration;
        public EType m_Type = EType.Record;
        public EStage m_Stage = EStage.NotYetStarted;
        public EPeriod m_Period = EPeriod.Once;
        public ESchedulerCommand m_FinishCommand = ESchedulerCommand.None;
        public ESchedulerSetChannelMode m_SetChannelType = ESchedulerSetChannelMode.Normal;
        public bool m_bDisabled;
        public int m_TunersCount = 1;
        public string m_MsSchedulerID;
        /// <summary>
        /// Set by the start-record step and passed to StopRecord. Complete clears it only for
        /// repeating tasks.
        /// </summary>
        public RecordProcessID m_RecordCursorID2;

        public SchedulerItem()
        {
        }
        public SchedulerItem(EType type, DateTime utcStart)
        {
            m_Type = type;
            m_UtcStartTime = utcStart;
        }

        /// <summary>
        /// For example, a start of 20:00 with a duration of 1:30 gives 21:30.
        /// </summary>
        public DateTime UtcEndTime { get { return m_UtcStartTime + m_Duration; } }

        public string TextLogID
        {
            get { return string.Format("#{0} {1} {2} {3:u} {4}", m_ID, m_Type, m_Name, m_UtcStartTime, m_Duration); }
        }

        public SchedulerItem Clone()
        {
            // This is a shallow copy, so reference fields such as m_RecordCursorID2 point to the
            // same objects as the original.
            return (SchedulerItem)MemberwiseClone();
        }

        public void GetIntervals(List<STimeInterval> list, DateTime utcStart, DateTime utcEnd)
        {
            // Reminders and commands occupy only their start instant, and only recordings span
            // their duration. An interval touching a window edge still counts.
            DateTime end = m_Type == EType.Record ? UtcEndTime : m_UtcStartTime;
            if (end < utcStart || m_UtcStartTime > utcEnd)
                return;
            var i = new STimeInterval();
            i.m_ChannelID = m_ChannelID;
            i.m_UtcStart = m_UtcStartTime;
            i.m_UtcEnd = end;
            i.m_Type = m_Type;
            i.m_ItemID = m_ID;
            list.Add(i);
        }

        public bool IsRecordIntersection(List<STimeInterval> list)
        {
            if (m_Type != EType.Record || m_bDisabled)
                return false;
            // The comparisons are strict, so back-to-back recordings do not intersect. For
            // 20:00–21:00 against 21:00–22:00, 21:00 > 21:00 is false.
            foreach (var i in list)
                if (m_UtcStartTime < i.m_UtcEnd && UtcEndTime > i.m_UtcStart)
                    return true;
            return false;
        }

        /// <summary>Once: done. Repeated: moves to the next day/week and waits again.</summary>
        void Complete(DateTime utcNow)
        {
            if (m_Period == EPeriod.Once)
            {
                m_Stage = EStage.Completed;
                return;
            }
            TimeSpan step = m_Period == EPeriod.EveryDay ? TimeSpan.FromDays(1) : TimeSpan.FromDays(7);
            // The loop always steps at least once and continues until the end time passes now. For
            // a daily 20:00–21:00 task with now at 21:30 the next day, one step ends at 21:00,
            // which is still ≤ now, so a second step is taken. Any period other than Once and
            // EveryDay steps a week.
            do
                m_UtcStartTime += step;
            while (UtcEndTime <= utcNow);
            m_Stage = EStage.NotYetStarted;
            m_RecordCursorID2 = null;
        }

        /// <summary>
        /// Runs the step due at utcNow. Items that were due before utcMin are skipped unless bForce.
        /// Returns true when the item changed (the list is to be saved).
        /// </summary>
        public bool TryExecute(bool bServiceMode, ICommandPerformance cp, DateTime utcNow, DateTime utcMin, bool bForce, out bool bListUpdated)
        {
            bListUpdated = false;
            // Completed tasks, a missing performer, and disabled tasks without bForce do nothing
            // and report no change.
            if (cp == null || m_Stage == EStage.Completed || (m_bDisabled && !bForce))
                return false;
            // A missed task is retired without running. For recordings this uses the end time, for
            // other types the start time. It is completed, or rescheduled if it repeats.
            if (m_Stage == EStage.NotYetStarted && !bForce && (m_Type == EType.Record ? UtcEndTime : m_UtcStartTime) < utcMin)
            {
                Complete(utcNow);
                bListUpdated = true;
                return true;
            }
            switch (m_Type)
            {
                case EType.Reminder:
                    // Reminders fire TIME_FOR_BEFORE_FOR_REMINDER ahead of the start.
                    if (!bForce && utcNow < m_UtcStartTime - SchedulerProcessor.TIME_FOR_BEFORE_FOR_REMINDER)
                        return false;
                    var rp = new SReminderParams();
                    rp.m_ChannelID = m_ChannelID;
                    rp.m_pChannel = ChList.ChannelList._m.FindChannel(m_ChannelID);
                    rp.m_Text = m_Name;
                    rp.m_UtcStartTime = m_UtcStartTime;
                    cp.ICommandPerformance_Reminder(rp);
                    break;
                case EType.Command:
                    if (!bForce && utcNow < m_UtcStartTime)
                        return false;
                    cp.ICommandPerformance_Command(m_FinishCommand);
                    break;
                default:
                    if (m_Stage == EStage.NotYetStarted)
                    {
                        // The channel is switched TIME_FOR_SET_CHANNEL before the start. This step
                        // returns, so recording begins on a later call.
                        if (!bForce && utcNow < m_UtcStartTime - SchedulerProcessor.TIME_FOR_SET_CHANNEL)
                            return false;
                        cp.ICommandPerformance_EngineControl(true);
                        if (!cp.ICommandPerformance_SetChannel(this))
                        {
                            cp.ICommandPerformance_OnError(m_ID, EErrors.SetChannelError);
                            // The break leads to Complete, so a failed switch or failed start ends
                            // or reschedules the task instead of retrying.
                            break;
                        }
                        m_Stage = EStage.ChannelChanged;
                        bListUpdated = true;
                        return true;
                    }
                    if (m_Stage == EStage.ChannelChanged)
                    {
                        if (!bForce && utcNow < m_UtcStartTime)
                            return false;
                        m_RecordCursorID2 = cp.ICommandPerformance_StartRecord(this);
                        if (m_RecordCursorID2 == null)
                        {
                            cp.ICommandPerformance_OnError(m_ID, EErrors.StartRecordError);
                            break;
                        }
                        m_Stage = EStage.Recording;
                        bListUpdated = true;
                        return true;
                    }
                    if (m_Stage == EStage.Recording)
                    {
                        if (!bForce && utcNow < UtcEndTime)
                            return false;
                        // SchedulerProcessor.AfterStopRecord finishes the item when the engine reports the stop.
                        m_Stage = EStage.RecordStopping;
                        cp.ICommandPerformance_StopRecord(m_RecordCursorID2);
                        // The finish command runs right after the stop request, not after the
                        // engine confirms the stop.
                        if (m_FinishCommand != ESchedulerCommand.None)
                            cp.ICommandPerformance_Command(m_FinishCommand);
                        bListUpdated = true;
                        return true;
                    }
                    // A RecordStopping task waits here until AfterStopRecord finishes it.
                    return false;
            }
            // Reminders and commands complete after firing once.
            Complete(utcNow);
            bListUpdated = true;
            return true;
        }

        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        /// <summary>One line, tab separated.</summary>
        internal string SaveToLine()
        {
            // The field order must match the indexes in LoadFromLine. Times are stored as ticks
            // and numbers in invariant culture, so the file reads the same under any locale.
            return string.Join("\t", new string[] {
                m_ID.ToString(Inv), ((int)m_Type).ToString(Inv), ((int)m_Period).ToString(Inv),
                m_UtcStartTime.Ticks.ToString(Inv), m_Duration.Ticks.ToString(Inv), m_ChannelID.GetAsString(),
                ((int)m_FinishCommand).ToString(Inv), ((int)m_SetChannelType).ToString(Inv), m_bDisabled ? "1" : "0",
                m_TunersCount.ToString(Inv), m_MsSchedulerID ?? "", Esc(m_Name), Esc(m_FileName) });
        }

        internal static SchedulerItem LoadFromLine(string line)
        {
            var p = line.Split('\t');
            // Lines with fewer than 13 fields are rejected, and extra fields are ignored. A
            // malformed number makes Parse throw, which the list loader catches.
            if (p.Length < 13)
                return null;
            var it = new SchedulerItem();
            it.m_ID = int.Parse(p[0], Inv);
            it.m_Type = (EType)int.Parse(p[1], Inv);
            it.m_Period = (EPeriod)int.Parse(p[2], Inv);
            // Ticks carry no kind, so the time is marked UTC explicitly.
            it.m_UtcStartTime = new DateTime(long.Parse(p[3], Inv), DateTimeKind.Utc);
            it.m_Duration = new TimeSpan(long.Parse(p[4], Inv));
            if (!it.m_ChannelID.PutFromString(p[5]))
                return null;
            it.m_FinishCommand = (ESchedulerCommand)int.Parse(p[6], Inv);
            it.m_SetChannelType = (ESchedulerSetChannelMode)int.Parse(p[7], Inv);
            it.m_bDisabled = p[8] == "1";
            it.m_TunersCount = int.Parse(p[9], Inv);
            // An empty field maps back to null, mirroring the ?? "" in SaveToLine.
            it.m_MsSchedulerID = p[10] == "" ? null : p[10];
            it.m_Name = Unesc(p[11]);
            it.m_FileName = Unesc(p[12]);
            return it;
        }

        static string Esc(string s)
        {
            // Backslashes are escaped first so the escapes added afterwards are not doubled. For
            // example, a\tb becomes a\\tb. Carriage returns are dropped, not escaped.
            return (s ?? "").Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "");
        }
        static string Unesc(string s)
        {
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    c = s[++i];
                    // Unknown escapes keep the following character, so \\ yields \. A lone
                    // trailing backslash is kept as is.
                    c = c == 't' ? '\t' : c == 'n' ? '\n' : c;
                }
                sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
