/*
 * Runs queued tasks one at a time on a single background worker thread: Execute, then OnFinish and
 * the finish event, then any follow-up tasks that OnFinish produced are queued. AddTasks is the
 * way into the queue; it skips a task whose class id and url match one already waiting, and wakes
 * the worker through an auto-reset event. The worker tracks rounds of work: the first task after
 * an idle spell starts a report round, and the first empty poll after work clears the UI state and
 * finishes the report. CheckAll and the Get*Tasks methods build task lists from the guide links in
 * UpdateSettings and from the providers.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ExchangeHub.AppUpdate;

namespace ExchangeHub
{
    /// <summary>
    /// Runs download/import tasks one after another on a worker thread; keeps the update settings
    /// and the state shown in the UI.
    /// </summary>
    public class TaskManager
    {
        /// <summary>
        /// Shared instance; tasks reach the settings through it, as XmlTvDownloadTask does when it
        /// stores the last guide update time.
        /// </summary>
        public static TaskManager _m = new TaskManager();

        public Tools.Log m_Log = new Tools.Log(Tools.MyFolders.GetLogsPath(), "Updates.log", Tools.Log.bEnabledLogs);
        public UpdateSettings Settings = new UpdateSettings();
        public NewVersionNotificatorStore NewVersionNotificator = new NewVersionNotificatorStore();

        /// <summary>
        /// Guarded by locking the list itself; AddTasks, StopAllExcludeSave and the worker all take
        /// this lock before touching it.
        /// </summary>
        readonly List<Task> _Queue = new List<Task>();
        readonly StateInfoStore _State = new StateInfoStore();
        /// <summary>
        /// The worker also waits with a one-second timeout, so a signal that arrives while it is
        /// busy delays the next check by at most a second.
        /// </summary>
        readonly AutoResetEvent _evNew = new AutoResetEvent(false);
        Thread _Thread;
        /// <summary>
        /// The running task, null between tasks; readers copy it to a local first so it cannot turn
        /// null between the check and Cancel.
        /// </summary>
        Task _Current;
        /// <summary>
        /// Pausing only stops taking new tasks; a task already in Execute runs on.
        /// </summary>
        volatile bool _bPaused;
        volatile bool _bStop;

        public void Start(TaskManagerStartParams p)
        {
            // Reloaded on every Start, before the thread exists, so the first tasks see the stored
            // interval and last update time.
            Settings.Load();
            // A second Start creates no second thread but still reloads the settings and may queue
            // tasks.
            if (_Thread == null)
            {
                _Thread = new Thread(Worker);
                _Thread.IsBackground = true;
                _Thread.Name = "TaskManager";
                _Thread.Start();
            }
            // ForceStart is not ForceNow, so CheckAll still leaves out the guide when it was
            // updated within the interval.
            if (p != null && p.IsForceStartUpdateAll)
            {
                var l = new List<Task>();
                CheckAll(Task.EForceMode.ForceStart, l, UpdateProviderRequestParams.EIntervalMode.Default);
                AddTasks(l);
            }
        }

        public void Pause() { _bPaused = true; }
        /// <summary>
        /// Setting the event spares the worker its one-second wait.
        /// </summary>
        public void Resume() { _bPaused = false; _evNew.Set(); }

        /// <summary>False when nothing could be queued (manager not running, or every task already queued).</summary>
        public bool AddTasks(List<Task> list)
        {
            // Before Start nothing is queued and false is returned.
            if (_Thread == null || _bStop || list == null)
                return false;
            bool any = false;
            lock (_Queue)
            {
                foreach (var t in list)
                {
                    // Null entries are skipped, and so are repeats within the same list, since the
                    // first copy is already in the queue; the running task is not compared.
                    if (t == null || _Queue.Exists(q => q.m_UniqClassID == t.m_UniqClassID && q.m_Url == t.m_Url))
                        continue;
                    _Queue.Add(t);
                    any = true;
                }
                // The count reaches the UI state even when nothing was added.
                _State.UpdateTaskCount(_Queue.Count);
            }
            if (any)
                _evNew.Set();
            return any;
        }

        /// <summary>Drops the queued tasks and cancels the current one, except tasks that save data.</summary>
        public void StopAllExcludeSave()
        {
            // Saving tasks survive, both waiting and running; the running one only gets its cancel
            // flag set, which Execute has to check.
            lock (_Queue)
                _Queue.RemoveAll(t => !(t is AsyncEpgBaseSaving));
            var c = _Current;
            if (c != null && !(c is AsyncEpgBaseSaving))
                c.Cancel();
        }

        public void CancelCurrentTask()
        {
            var c = _Current;
            if (c != null)
                c.Cancel();
        }

        void Worker()
        {
            bool bWasWork = false;
            while (!_bStop)
            {
                Task t = null;
                List<string> stack = null;
                // While paused t stays null, so the loop takes the idle branch and waits.
                if (!_bPaused)
                    lock (_Queue)
                    {
                        if (_Queue.Count > 0)
                        {
                            t = _Queue[0];
                            _Queue.RemoveAt(0);
                            // Captions of the tasks still waiting behind this one, taken under the
                            // same lock, for the UI.
                            stack = _Queue.ConvertAll(q => q.GetUICaption());
                        }
                    }
                if (t == null)
                {
                    // Runs once per round: after three tasks the first empty poll clears the state
                    // and raises the report; later empty polls do nothing until work resumes. A
                    // pause in the middle of a round also ends it here.
                    if (bWasWork)
                    {
                        bWasWork = false;
                        _State.Clear();
                        TaskReportManager._m.OnFinish();
                    }
                    _evNew.WaitOne(1000);
                    continue;
                }
                // OnStart clears the previous round's reports, only on the first task of a round.
                if (!bWasWork)
                    TaskReportManager._m.OnStart();
                bWasWork = true;
                _Current = t;
                _State.OnNewTask(stack, t);
                Task.EResult r;
                try
                {
                    // An exception turns into Error below, so OnFinish still runs for a crashed
                    // task.
                    r = t.Execute();
                }
                catch (Exception e)
                {
                    r = Task.EResult.Error;
                    if (m_Log != null)
                        m_Log.WriteLine("Task crash " + t.GetUICaption() + ": " + e);
                }
                // If OnFinish throws, the finish event is skipped, but tasks it had already put in
                // this list are still queued.
                var newTasks = new List<Task>();
                try
                {
                    t.OnFinish(r, newTasks);
                    t.RaiseOnFinishEvent();
                }
                catch (Exception e)
                {
                    if (m_Log != null)
                        m_Log.WriteLine("Task OnFinish crash: " + e);
                }
                _Current = null;
                // Follow-up tasks go through the same duplicate check and are queued behind the
                // waiting ones.
                AddTasks(newTasks);
                int left;
                lock (_Queue)
                    left = _Queue.Count;
                // Service tasks are flagged so the state does not count them as an update.
                _State.AfterOnFinish(left, t.m_bIsServiceTask);
            }
        }

        public StateInfo GetState() { return _State.GetStateInfo(); }
        public string GetStateText() { return _State.GetStateText(); }
        public bool bAnyProcessesPresent { get { return _State.GetStateInfo().bAnyProcessesPresent; } }
        public DateTime statusTimeOfLastFinishOrMax { get { return _State.TimeOfLastFinishOrMax; } }
        public void statusResetTimeOfLastFinish() { _State.ResetTimeOfLastFinish(); }

        /// <summary>Guide download tasks for the global guide links.</summary>
        public void GetGlobalGuideLinks(UpdateProviderRequestParams p)
        {
            // One download task per link with a non-empty url, each with the request's force mode;
            // the interval mode is not consulted here.
            foreach (var src in Settings.m_EpgLinks)
                if (!string.IsNullOrEmpty(src.Url))
                    p.Result.Add(new XmlTvDownloadTask(p.ForceMode, src));
        }

        public void GetAllEpgTasks(List<Task> list, bool bOnlyExpired, Task.EForceMode mode)
        {
            var p = new UpdateProviderRequestParams(list, mode);
            p.IntervalMode = bOnlyExpired ? UpdateProviderRequestParams.EIntervalMode.ActualIntervals : UpdateProviderRequestParams.EIntervalMode.CheckAlways;
            GetGlobalGuideLinks(p);
            // and the guide links of the playlists (TV sources)
            if (Providers.ProvidersManager._m != null)
                foreach (var prov in Providers.ProvidersManager._m.GetProviders())
                    if (prov is Providers.CustomListProvider)
                        foreach (var src in ((Providers.CustomListProvider)prov).m_XmlTvLinks)
                            if (!string.IsNullOrEmpty(src.Url))
                                p.Result.Add(new XmlTvDownloadTask(p.ForceMode, src));
        }

        /// <summary>Update tasks of the providers (channel lists) and of the guide links.</summary>
        public void GetAllTasks(UpdateProviderRequestParams p)
        {
            // Each provider appends its own update tasks to the shared Result list.
            if (p.bNeedChannelList && Providers.ProvidersManager._m != null)
                foreach (var prov in Providers.ProvidersManager._m.GetProviders())
                    prov.GetTaskListForProviderUpdate(p.Result);
            if (p.bNeedEpg)
                GetGlobalGuideLinks(p);
        }

        /// <summary>Tasks of everything that is due for an update (all of it with CheckAlways).</summary>
        public void CheckAll(Task.EForceMode mode, List<Task> list, UpdateProviderRequestParams.EIntervalMode interval)
        {
            var p = new UpdateProviderRequestParams(list, mode);
            p.IntervalMode = interval;
            // Example: interval 24 h, guide updated 10 h ago, mode ForceStart, interval Default:
            // 10 h < 24 h, so only provider tasks are built. CheckAlways or ForceNow skip this
            // test, and MinValue as last update makes the guide always due.
            if (interval != UpdateProviderRequestParams.EIntervalMode.CheckAlways && (mode & Task.EForceMode.ForceNow) == 0
                && DateTime.UtcNow - Settings.m_UtcLastGuideUpdate < TimeSpan.FromHours(Settings.m_GuideUpdateIntervalHours))
                p.bNeedEpg = false;
            GetAllTasks(p);
        }

        /// <summary>Update options (guide sources, when to update).</summary>
        public class UpdateSettings
        {
            public List<ElmeVex.ExchangeHub.XmlTvSource> m_EpgLinks = new List<ElmeVex.ExchangeHub.XmlTvSource>();
            public bool bUpdateGuideAndFilesOverWifi;
            public int m_GuideUpdateIntervalHours = 24;
            /// <summary>
            /// MinValue stands for never updated; it is stored in the ini as ticks.
            /// </summary>
            public DateTime m_UtcLastGuideUpdate = DateTime.MinValue;

            const string Section = "Updates";

            internal void Load()
            {
                // Without an ini the values already in memory are kept.
                var ini = CPC.Engines.Settings.CpcEnginesOptions.Ini;
                if (ini == null)
                    return;
                bUpdateGuideAndFilesOverWifi = ini.ReadString(Section, "OnlyWifi", "0") == "1";
                int h;
                // A missing, unparsable or non-positive interval keeps the current value.
                if (int.TryParse(ini.ReadString(Section, "GuideIntervalHours", "24"), out h) && h > 0)
                    m_GuideUpdateIntervalHours = h;
                long t;
                // Zero means never; the range test keeps the DateTime constructor from throwing on
                // out-of-range ticks.
                if (long.TryParse(ini.ReadString(Section, "LastGuideUpdate", "0"), out t) && t > 0 && t <= DateTime.MaxValue.Ticks)
                    m_UtcLastGuideUpdate = new DateTime(t, DateTimeKind.Utc);
                // An unparsable link count leaves n at 0, so the list ends up empty; links with an
                // empty url are dropped, which renumbers the rest on the next save.
                m_EpgLinks.Clear();
                int n;
                int.TryParse(ini.ReadString(Section, "GuideLinks", "0"), out n);
                for (int i = 0; i < n; i++)
                {
                    var s = ElmeVex.ExchangeHub.XmlTvSource.Load(ini, Section, i);
                    if (s.Url != "")
                        m_EpgLinks.Add(s);
                }
            }

            public void SaveSettings()
            {
                var ini = CPC.Engines.Settings.CpcEnginesOptions.Ini;
                if (ini == null)
                    return;
                ini.WriteString(Section, "OnlyWifi", bUpdateGuideAndFilesOverWifi ? "1" : "0");
                ini.WriteString(Section, "GuideIntervalHours", m_GuideUpdateIntervalHours.ToString());
                ini.WriteString(Section, "LastGuideUpdate", m_UtcLastGuideUpdate.Ticks.ToString());
                // The count is written before the entries; Load reads only that many.
                ini.WriteString(Section, "GuideLinks", m_EpgLinks.Count.ToString());
                for (int i = 0; i < m_EpgLinks.Count; i++)
                    m_EpgLinks[i].Save(ini, Section, i);
            }
        }
    }
}
