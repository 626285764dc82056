/*
 * Holds a flat copy of one EPG event: one line of text, its UTC start and its duration.
 * DateTime.MinValue and TimeSpan.MinValue mean no time. Set(EpgEvent) reads the event while
 * holding a lock on the main EPG storage. Set(String) and Reset clear the times, and the string
 * getters format the start in local time.
 */
using System;
using EPG.Data;
using BaseTypes;

namespace ElmeVex
{
    class CSimpleEpgEvent
    {
        public String m_Text = "";
        public DateTime m_UtcStart = DateTime.MinValue;
        public TimeSpan m_Duration = TimeSpan.MinValue;

        public CSimpleEpgEvent()
        {
        }

        public bool IsEmpty()
        {
            return m_Text.Length == 0;
        }

        public void Set(EpgEvent ev)
        {
            lock (EPG.EpgInstance.MainStorage)
            {
                m_Text = GetEpgLine(ev);
                // A null event leaves empty text and the no-time markers, so IsEmpty then returns
                // true.
                m_UtcStart = (ev == null) ? DateTime.MinValue : ev.UtcTime;
                m_Duration = (ev == null) ? TimeSpan.MinValue : ev.Duration;

            }
        }

        public void Set(String s)
        {
            m_Text = s;
            m_UtcStart = DateTime.MinValue;
            m_Duration = TimeSpan.MinValue;
        }

        public void Reset()
        {
            m_Text = "";
            m_UtcStart = DateTime.MinValue;
            m_Duration = TimeSpan.MinValue;
        }

        public string GetTimeAsString()
        {
            if (m_UtcStart == DateTime.MinValue) return "";
            DateTime t = m_UtcStart.ToLocalTime();
            // d2 pads to two digits, so 7:05 local time prints as 07:05.
            return String.Format("{0:d2}:{1:d2}", t.Hour, t.Minute);
        }

        public String TextWithTime()
        {
            // Text set through Set(String) has no start time, so this returns an empty string for
            // it.
            if (m_UtcStart == DateTime.MinValue) return "";
            DateTime t = m_UtcStart.ToLocalTime();
            return String.Format("{0:d2}:{1:d2} {2}", t.Hour, t.Minute, m_Text);
        }

        public String GetEpgLine( EpgEvent args )
        {
            String s = "";
            if (args != null)
            {
                EpgEventText text = args.GetDefaultEpgText(EPG.EpgInstance.MainStorage.MainBaseDefaultLanguage);
                s = text.Caption;
                if (text.Description.Length > 0)
                {
                    s = s + " " + text.Description;
                }
                // Only CRLF pairs become spaces; e.g. caption "News" with description "A\r\nB"
                // gives "News A B".
                s = s.Replace("\r\n", " ");
            }
            return s;
        }
    }
}
