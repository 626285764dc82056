/*
 * Keeps one StateInfo that task-running code updates from other threads and that callers read
 * through GetStateInfo and GetStateText. An AutoResetEvent serves as a lock: each guarded method
 * waits on it, changes fields, then sets it again, so guarded blocks never overlap. Progress
 * arrives from download callbacks, from IProgressDisplay increments, or by polling a
 * CustomByProviderTask. TimeOfLastFinishOrMax is MaxValue while work remains, the UTC finish time
 * afterwards, and MinValue after a reset.
 */
namespace ExchangeHub
{
    using static CPC.Loc;
    using EPG.Data;
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using Tools;

    internal class StateInfoStore : IProgressDisplay
    {
        private StateInfo m_StateInfo = new StateInfo();
        /// <summary>
        /// Created signaled so the first WaitOne passes; each WaitOne must be paired with Set, or
        /// later callers block.
        /// </summary>
        private AutoResetEvent m_evStateLock = new AutoResetEvent(true);
        private Task m_Task;

        #region Call on different thread (state)

        internal void OnNewTask(List<string> stack, Task t)
        {
            if (m_evStateLock.WaitOne()) {
                m_StateInfo.TasksCount = stack.Count;
                m_StateInfo.Progress100 = 0;

                m_StateInfo.Size = 0;
                m_StateInfo.DownloadedSize = 0;

                // bDownloading -сброс при скачивании
                m_Task = t;
                // Service tasks leave the finish time unchanged, so they never make
                // bAnyProcessesPresent true.
                if ((t != null) && (!t.m_bIsServiceTask)) {
                    m_StateInfo.TimeOfLastFinishOrMax = DateTime.MaxValue;
                }
                m_StateInfo.CurrentCaption = t != null ? t.GetUICaption() : "";
                m_StateInfo.bDownloading = t != null ? t.IsDownloading() : false;
                // The URL is shown only when a caption exists, and login and password are stripped
                // from it.
                m_StateInfo.SafeCurrentUrl = (t != null) && (m_StateInfo.CurrentCaption != "") ? MyUrl.GetUrlWithoutLoginAndPassword(t.m_Url) : "";
                m_StateInfo.m_UtcStartTime = DateTime.UtcNow;

                // The caller's list is stored by reference.
                m_StateInfo.m_Stack = stack;

                m_evStateLock.Set();
            }
        }

        internal void UpdateTaskCount(int count)
        {
            // Writes without taking the lock.
            m_StateInfo.TasksCount = count;
        }

        internal void Clear()
        {
            if (m_evStateLock.WaitOne()) {
                m_StateInfo.Progress100 = 0;

                m_StateInfo.CurrentCaption = "";
                m_StateInfo.SafeCurrentUrl = "";
                m_StateInfo.TasksCount = 0;
                m_Task = null;

                m_evStateLock.Set();
            }
        }

        internal void AfterDownload()
        {
            if (m_evStateLock.WaitOne()) {
                m_StateInfo.Progress100 = 0;
                m_StateInfo.CurrentCaption = CPC.Loc.g.GetString("EPG_Import_Importing_file");
                m_evStateLock.Set();
            }
        }

        internal void AfterOnFinish(int tasksInStack, bool isServiceTask)
        {
            if (m_evStateLock.WaitOne()) {
                if (!isServiceTask) {
                    // Example: a finish with 2 tasks still stacked keeps MaxValue, while a finish
                    // with 0 stamps UtcNow.
                    m_StateInfo.TimeOfLastFinishOrMax = (tasksInStack > 0) ? DateTime.MaxValue : DateTime.UtcNow;
                }

                m_evStateLock.Set();
            }
        }

        internal void UploadProgressChangedProc(int progressPercentage, object userState, long TotalBytesToReceive, long ReceivedBytes)
        {
            if (m_evStateLock.WaitOne()) {
                // Negative totals are clamped to 0, and percentages above 100 are clamped to 100.
                m_StateInfo.Size = Math.Max(0, TotalBytesToReceive);
                m_StateInfo.DownloadedSize = ReceivedBytes;

                m_StateInfo.Progress100 = Math.Min(100, progressPercentage);
                m_evStateLock.Set();
            }
        }
        #endregion

        public DateTime TimeOfLastFinishOrMax => m_StateInfo.TimeOfLastFinishOrMax;

        public void ResetTimeOfLastFinish()
        {
            if (m_evStateLock.WaitOne()) {
                m_StateInfo.TimeOfLastFinishOrMax = DateTime.MinValue;
                m_evStateLock.Set();
            }
        }

        public StateInfo GetStateInfo()
        {
            if (m_evStateLock.WaitOne()) {
                CustomByProviderTask task = (m_Task as CustomByProviderTask);
                if (task != null) {
                    // For a CustomByProviderTask, the task's own percentage overwrites the stored
                    // value on every read.
                    m_StateInfo.Progress100 = task.GetProgress100();
                }

                m_evStateLock.Set();
            }

            // Returns the shared object itself, so its fields can change under the caller once the
            // lock is released.
            return m_StateInfo;
        }

        public string GetStateText()
        {
            StateInfo si = GetStateInfo();
            if (si == null) {
                return null;
            }

            if (si.TasksCount == 0) {
                return null;
            }

            // Example: caption "Loading", 3 tasks and 40% give "Loading\n[1/3] 40%".
            return string.Format("{0}\n[1/{1}] {2}%", si.CurrentCaption, si.TasksCount, si.Progress100);
        }

        #region IProgressDisplay

        private int IProgressDisplay_Max = 100;
        private int IProgressDisplay_Count = 0;

        public void IProgressDisplay_Init(int max)
        {
            IProgressDisplay_Max = max;
            IProgressDisplay_Count = 0;
        }

        public void IProgressDisplay_Inc()
        {
            // The count is capped at Max; after Init(4), three calls give Progress100 = 3*100/4 =
            // 75.
            IProgressDisplay_Count++;
            if (IProgressDisplay_Count > IProgressDisplay_Max) {
                IProgressDisplay_Count = IProgressDisplay_Max;
            }

            if (m_evStateLock.WaitOne()) {
                m_StateInfo.Progress100 = IProgressDisplay_Count * 100 / IProgressDisplay_Max;

                m_evStateLock.Set();
            }
        }

        #endregion
    }
}
