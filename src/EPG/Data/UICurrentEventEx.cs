/*
 * Turns an event into display strings and progress values for a status line, or holds a plain text
 * in its place. Set and SetStaticString each reset what the other one sets.
 */
using System;
using BaseTypes;

namespace EPG.Data
{
    /// <summary>
    /// An event prepared for display (caption, description, time), or a static status text.
    /// </summary>
    public class UICurrentEventEx
    {
        public EpgEvent Event;
        public string Caption = "";
        public string Description = "";
        string _Static;

        public bool IsEmpty { get { return Event == null; } }
        public bool IsTotalEmpty { get { return Event == null && string.IsNullOrEmpty(_Static); } }

        public void Set(EpgEvent ev, LanguageID lng)
        {
            Event = ev;
            // The static text is cleared, so a null ev leaves the object totally empty.
            _Static = null;
            var t = ev == null ? null : ev.GetDefaultEpgText(lng);
            Caption = t == null ? "" : t.Caption;
            Description = t == null ? "" : t.Description;
        }

        public void SetStaticString(string s)
        {
            Event = null;
            _Static = s;
            Caption = s ?? "";
            Description = "";
        }

        /// <summary>"hh:mm - hh:mm" in local time.</summary>
        public string TimeString
        {
            get
            {
                if (Event == null)
                    return "";
                // For example, a 90-minute event starting at 19:30 UTC shows "20:30 - 22:00" at
                // UTC+1.
                return Event.UtcTime.ToLocalTime().ToString("HH:mm") + " - " + Event.UtcEndTime.ToLocalTime().ToString("HH:mm");
            }
        }

        public TimeSpan GetDurationLeft()
        {
            if (Event == null)
                return TimeSpan.Zero;
            var left = Event.UtcEndTime - DateTime.UtcNow;
            return left < TimeSpan.Zero ? TimeSpan.Zero : left;
        }

        public double GetDurationPercent()
        {
            if (Event == null || Event.Duration.Ticks <= 0)
                return 0;
            // The elapsed share of the length: an event started at 20:00, 60 minutes long, gives
            // 25 at 20:15. Times before the start clamp to 0 and times after the end clamp to 100.
            double p = (DateTime.UtcNow - Event.UtcTime).Ticks * 100.0 / Event.Duration.Ticks;
            return Math.Max(0, Math.Min(100, p));
        }

        /// <summary>Time and caption for a status line; rtl tells whether the caption is right-to-left.</summary>
        public string GetTimeAndLongString(ref bool rtl)
        {
            string c = Caption ?? "";
            // Looks only at the first character, testing for the Hebrew and Arabic Unicode blocks
            // U+0590 to U+06FF.
            rtl = c.Length > 0 && (c[0] >= 0x590 && c[0] <= 0x6FF);
            if (Event == null)
                return c;
            return TimeString + "  " + c;
        }
    }
}
