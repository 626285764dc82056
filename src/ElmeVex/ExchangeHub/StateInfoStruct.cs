/*
 * Tracks the progress of the current download task in one StateInfo object that StateInfoStore
 * guards with an AutoResetEvent used as a lock. OnNewTask resets the object for each task, the
 * download progress handler and AfterDownload update it, and Clear empties it. GetStateInfo and
 * GetStateText read it back, and GetStateInfo takes the percentage from the task itself for
 * CustomByProviderTask.
 */
using System;
using ExchangeHub;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Net;
using CPC;

namespace ElmeVex.ExchangeHub
{
    /// <summary>
    /// Plain data holder with no locking of its own; StateInfoStore does all the guarding.
    /// </summary>
    public class StateInfo
    {
        // properties
        public bool bDownloading;
        public int  Progress100;
        public int  TasksCount;
        public string CurrentUrl;
        public string CurrentCaption;
        public long Size;
        public long DownloadedSize;
        public DateTime m_UtcStartTime;
        /// <summary>
        /// OnNewTask replaces this with the caller's own list rather than copying it.
        /// </summary>
        public List<string> m_Stack = new List<string>();
    }
    
    class StateInfoStore
    {
        private StateInfo m_StateInfo = new StateInfo();
        /// <summary>
        /// Created signalled, so the first WaitOne succeeds. Each WaitOne takes the lock because
        /// the event resets automatically, and Set releases it. Every path that takes it must call
        /// Set, or later callers block.
        /// </summary>
        private AutoResetEvent m_evStateLock = new AutoResetEvent(true);

        internal void OnNewTask(List<string> stack, Task t)
        {
            // WaitOne with no timeout returns true, so the body runs once the lock is free.
            if (m_evStateLock.WaitOne())
            {
                m_StateInfo.TasksCount = stack.Count;
                m_StateInfo.Progress100 = 0;
                m_StateInfo.Size = 0;
                m_StateInfo.DownloadedSize = 0;
                m_Task = t;
                m_StateInfo.CurrentUrl = (t != null) ? t.m_Url : "";
                m_StateInfo.CurrentCaption = (t != null) ? t.GetUICaption() : "";
                m_StateInfo.bDownloading = (t != null) ? t.IsDownloading() : false;
                m_StateInfo.m_UtcStartTime = DateTime.UtcNow;
                m_StateInfo.m_Stack = stack;

                m_evStateLock.Set();
            }
        }
        /// <summary>
        /// Writes the count without taking the lock.
        /// </summary>
        internal void UpdateTaskCount(int count)
        {
            m_StateInfo.TasksCount = count;
        }
        
        internal void Clear()
        {
            if (m_evStateLock.WaitOne())
            {
                m_StateInfo.Progress100 = 10;
                m_StateInfo.CurrentCaption = "";
                m_StateInfo.TasksCount = 0;
                m_Task = null;
                m_evStateLock.Set();
            }
        }

        internal void AfterDownload()
        {
            if (m_evStateLock.WaitOne())
            {
                m_StateInfo.Progress100 = 100;
                m_StateInfo.CurrentCaption = Loc.GetString("EPG_Import_Importing_file");
                m_evStateLock.Set();
            }
        }

        /// <summary>
        /// Copies the total size, bytes received and percentage from a WebClient-style progress
        /// event.
        /// </summary>
        internal void UploadProgressChangedProc(Object sender, DownloadProgressChangedEventArgs e)
        {
            if (m_evStateLock.WaitOne())
            {
                m_StateInfo.Size = e.TotalBytesToReceive;
                m_StateInfo.DownloadedSize = e.BytesReceived;
                m_StateInfo.Progress100 = e.ProgressPercentage;
                m_evStateLock.Set();
            }
        }
        private Task m_Task;
        /// <summary>
        /// Returns the store's own StateInfo instance, not a copy, so its fields can change after
        /// the lock is released.
        /// </summary>
        public StateInfo GetStateInfo()
        {
            if (m_evStateLock.WaitOne())
            {
                if (m_Task is CustomByProviderTask)
                {
                    m_StateInfo.Progress100 = (m_Task as CustomByProviderTask).GetProgress100();
                }
                m_evStateLock.Set();
            }
            return m_StateInfo;
        }

        /// <summary>
        /// Returns null when no tasks are counted. Otherwise, with caption "Guide", 3 tasks and 45
        /// percent, it returns "Guide" then a newline and "[1/3] 45%".
        /// </summary>
        public string GetStateText()
        {
            StateInfo i = GetStateInfo();
            if (i == null) return null;

            if (i.TasksCount == 0) return null;

            string txt = string.Format("{0}\n[1/{1}] {2}%",
                i.CurrentCaption, i.TasksCount, i.Progress100);
            return txt;
        }

    }
}
