using System;
using System.Collections.Generic;

namespace ExchangeHub
{
    /// <summary>
    /// One job of the task manager (a download, an import, a save). Execute runs on the manager's
    /// worker thread; OnFinish is called after it, and may add follow-up tasks.
    /// </summary>
    public abstract class Task
    {
        [Flags]
        public enum EForceMode
        {
            None = 0, Default = 0, Normal = 0, Auto = 0, NoForce = 0, ForceNo = 0,
            ForceNow = 1, ForceStart = 2, ForceRezult = 4, ShowError = 8, ShowDialog = 16, Report = 32,
            TryOffline = 64, AlsoIfNoInternet = 128, UpdateChannelLists = 256, UpdateEpg = 512,
            UpdateModulesAndOtt = 1024, Original_ForceSyncAvailable = 2048, OnlyOneProvider2 = 4096,
            NotOneStart = 8192, ForceStartAndUpdateEvenIfIsUpdating = 16384,
            FakeImmediatelyQuickUpdateProvidersAndSort = 32768, SoftEnabled = 65536, AlwaysStart = 131072,
            NormalForceTasks = ForceStart,
            DoIt = ForceNow | ForceStart,
            All = UpdateChannelLists | UpdateEpg | UpdateModulesAndOtt,
        }

        public enum EResult { OK, Error, Canceled, NoInternet }

        public string m_Url = "";
        /// <summary>Tasks with the same id are not queued twice.</summary>
        public string m_UniqClassID;
        public EForceMode m_ForceMode;
        protected volatile bool m_bCancel;

        protected Task(EForceMode mode)
        {
            m_ForceMode = mode;
            m_UniqClassID = GetType().FullName;
        }

        /// <summary>Service tasks (saving, indexing) do not count as an update in progress.</summary>
        public bool m_bIsServiceTask;

        public virtual bool IsDownloading() { return false; }
        public virtual bool IsEpgTask() { return false; }

        public virtual string GetUICaption()
        {
            return string.IsNullOrEmpty(m_Url) ? GetType().Name : m_Url;
        }

        public void Cancel() { m_bCancel = true; }

        /// <summary>The work itself, on the worker thread.</summary>
        protected internal abstract EResult Execute();

        public virtual void OnFinish(EResult result, List<Task> newTasks)
        {
        }

        /// <summary>Raised on the worker thread after OnFinish.</summary>
        public event NoPCL.SimpleEventHandler OnFinishEvent;
        internal void RaiseOnFinishEvent() { var e = OnFinishEvent; if (e != null) e(); }
    }
}
