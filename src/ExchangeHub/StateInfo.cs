/*
 * A mutable snapshot of task progress, which StateInfoStore fills and hands out.
 */
namespace ExchangeHub
{
    using System;
    using System.Collections.Generic;

    public class StateInfo
    {
        /// <summary>
        /// True while TimeOfLastFinishOrMax holds MaxValue, which marks a running non-service task
        /// or a queue that is not yet empty.
        /// </summary>
        public bool bAnyProcessesPresent => TimeOfLastFinishOrMax == DateTime.MaxValue;
        public bool bDownloading = false;
        public int Progress100 = 0;                               //0xx
        public int TasksCount = 0;                    //1 из n
        public string SafeCurrentUrl;                 // источник сейчас
        public string CurrentCaption;                    // текущее задание  - хорошая подпись (сейчас из Task.Url)

        public long Size;
        public long DownloadedSize;
        public DateTime m_UtcStartTime; // внутренная информация
        public DateTime TimeOfLastFinishOrMax = DateTime.MinValue;//  MaxValue

        public List<string> m_Stack = new List<string>();
    }
}
