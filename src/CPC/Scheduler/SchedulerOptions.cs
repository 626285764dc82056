/*
 * Holds one shared five-minute span, read without creating an instance.
 */
using System;

namespace CPC.Scheduler
{ 
    public class SchedulerOptions
    {
        public SchedulerOptions()
        {
        }

        /// <summary>
        /// Arguments are hours, minutes, seconds; field isn't readonly, so assignments affect every
        /// reader.
        /// </summary>
        public static TimeSpan SchedulerAdditionTime = new TimeSpan(0, 5, 0);
    }
}
