using System;
using System.Collections.Generic;

namespace EPG.Data
{
    /// <summary>
    /// A channel's events sorted by start time; also their comparer. Lock csEvents around unsafe* calls.
    /// </summary>
    public class EpgEventList : List<EpgEvent>, IComparer<EpgEvent>, IDisposable
    {
        public List<EpgEvent> Events { get { return this; } }
        public object csEvents { get { return this; } }

        public int Compare(EpgEvent x, EpgEvent y)
        {
            return x.UtcTime.CompareTo(y.UtcTime);
        }

        /// <summary>Index of the event running at utcTime, or -1.</summary>
        public int unsafeFindEventForTime(DateTime utcTime)
        {
            int lo = 0, hi = Count - 1;
            while (lo <= hi)
            {
                int m = (lo + hi) / 2;
                var ev = this[m];
                if (utcTime < ev.UtcTime)
                    hi = m - 1;
                else if (utcTime >= ev.UtcEndTime)
                    lo = m + 1;
                else
                    return m;
            }
            return -1;
        }

        public EpgEvent FindEventForTime(DateTime utcTime)
        {
            lock (csEvents)
            {
                int i = unsafeFindEventForTime(utcTime);
                return i < 0 ? null : this[i];
            }
        }

        public void Dispose()
        {
            Clear();
        }
    }
}
