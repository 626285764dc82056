/*
 * Saves the whole EPG main storage as a service task on the task thread. Execute always reports
 * OK, and OnFinish raises OnFinishEvent whatever the result.
 */
using System.Collections.Generic;

namespace ExchangeHub
{
    /// <summary>Saves the guide base on the task thread.</summary>
    public class AsyncEpgBaseSaving : Task
    {
        public delegate void FinishEventHandler();
        public event FinishEventHandler OnFinishEvent;

        public AsyncEpgBaseSaving()
            : base(EForceMode.None)
        {
            m_bIsServiceTask = true;
        }

        protected internal override EResult Execute()
        {
            EPG.EpgInstance.MainStorage.SaveAll("AsyncEpgBaseSaving");
            return EResult.OK;
        }

        public override void OnFinish(EResult result, List<Task> newTasks)
        {
            if (OnFinishEvent != null)
                OnFinishEvent();
        }
    }
}
