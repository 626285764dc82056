/*
 * Collects the report lines of one round of the task manager under a lock and passes them to
 * listeners through events. The worker calls OnStart on the first task of a round, which clears
 * the list, and OnFinish when the queue runs empty, which raises the finish event and then hands a
 * copy of the reports to the report listeners if there are any. Error lines are also forwarded one
 * at a time as they are added. Events are raised on the calling thread, which for OnStart and
 * OnFinish is the worker thread.
 */
using System;
using System.Collections.Generic;
using ExchangeHub.AppUpdate;

namespace ExchangeHub
{
    /// <summary>Collects the reports of an update round and tells listeners about its progress.</summary>
    public class TaskReportManager
    {
        public static TaskReportManager _m = new TaskReportManager();

        public delegate void FinishEventHandler();
        public delegate void ErrorEventHandler(string text);
        public delegate void ReportEventHandler(List<TaskReport> list);
        public delegate void NewVersionEventHandler(string lastVersion, List<string> text);

        public event FinishEventHandler OnFinishEvent;
        public event FinishEventHandler OnAfterUpdateFilesEvent;
        public event ErrorEventHandler OnErrorEvent;
        public event ReportEventHandler OnReportAfterUpdateProcessEvent;
        public event NewVersionEventHandler OnNewVersionEvent;

        readonly List<TaskReport> _List = new List<TaskReport>();

        public bool IsAnyReports { get { lock (_List) return _List.Count > 0; } }

        public List<TaskReport> GetCopyReports()
        {
            // A copy, so listeners can walk it while tasks keep adding lines.
            lock (_List)
                return new List<TaskReport>(_List);
        }

        public void OnStart()
        {
            lock (_List)
                _List.Clear();
        }

        /// <summary>The last two arguments are the task and the url the report is about (may be null).</summary>
        public void AddItem(TaskReport.EType type, string caption, string text, Task task, string url)
        {
            lock (_List)
                _List.Add(new TaskReport(type, caption, text));
            // Raised outside the lock; the task and url arguments are not stored in the report.
            if (type == TaskReport.EType.Error && OnErrorEvent != null)
                OnErrorEvent(text);
        }

        internal void DoAfterUpdateFiles()
        {
            if (OnAfterUpdateFilesEvent != null)
                OnAfterUpdateFilesEvent();
        }

        /// <summary>Called when the queue is empty.</summary>
        internal void OnFinish()
        {
            // Taken before the finish event, so lines added by finish listeners do not reach this
            // report.
            var list = GetCopyReports();
            if (OnFinishEvent != null)
                OnFinishEvent();
            if (list.Count > 0 && OnReportAfterUpdateProcessEvent != null)
                OnReportAfterUpdateProcessEvent(list);
        }

        public void OnReceiveNewVersionData(VersionParams vp)
        {
            // Nothing is raised without a version string; missing comments become an empty list.
            if (vp == null || string.IsNullOrEmpty(vp.LastVersionOnSite))
                return;
            if (OnNewVersionEvent != null)
                OnNewVersionEvent(vp.LastVersionOnSite, vp.Comments ?? new List<string>());
        }
    }
}
