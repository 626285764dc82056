using System;
using System.Collections.Generic;
using BaseTypes;

namespace ExchangeHub
{
    /// <summary>
    /// For channels whose provider gives the current programme only on demand: remembers which
    /// channels were asked for, so each is asked at most once a few minutes.
    /// </summary>
    public class EpgInfoDymancDownloader
    {
        public static EpgInfoDymancDownloader _m = new EpgInfoDymancDownloader();

        readonly Dictionary<string, DateTime> _Asked = new Dictionary<string, DateTime>();
        static readonly TimeSpan g_Repeat = TimeSpan.FromMinutes(5);

        /// <summary>True while an answer for the channel is still awaited.</summary>
        public bool Request(Channel ch)
        {
            if (ch == null)
                return false;
            string key = ch.m_ID.GetAsString();
            var now = DateTime.UtcNow;
            lock (_Asked)
            {
                DateTime t;
                if (_Asked.TryGetValue(key, out t) && now - t < g_Repeat)
                    return EPG.EpgInstance.MainStorage.FindGlobal(ch.m_ID) == null;
                _Asked[key] = now;
            }
            return EPG.EpgInstance.MainStorage.FindGlobal(ch.m_ID) == null;
        }
    }
}
