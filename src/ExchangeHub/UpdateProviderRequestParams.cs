/*
 * One update request: the list that collects the tasks, the force mode, the interval mode and
 * which parts are wanted, with channel lists and guide both wanted at first.
 */
using System.Collections.Generic;

namespace ExchangeHub
{
    /// <summary>What an update request asks for; the tasks to run are collected in Result.</summary>
    public class UpdateProviderRequestParams
    {
        /// <summary>
        /// Default, Normal and ActualIntervals share the value 0 and compare equal.
        /// </summary>
        public enum EIntervalMode { Default = 0, Normal = 0, ActualIntervals = 0, CheckAlways = 1, InConcrueDays = 2 }

        public List<Task> Result;
        public Task.EForceMode ForceMode;
        public EIntervalMode IntervalMode = EIntervalMode.Default;
        public bool bNeedChannelList = true;
        public bool bNeedEpg = true;

        public UpdateProviderRequestParams(List<Task> result, Task.EForceMode mode)
        {
            // A null list is replaced by a new one, so callers read Result to get the tasks.
            Result = result ?? new List<Task>();
            ForceMode = mode;
        }
        public UpdateProviderRequestParams(Task.EForceMode mode)
            : this(new List<Task>(), mode)
        {
        }
    }
}
