using System;
using System.Globalization;

namespace Tools
{
	/// <summary>
	/// Time texts for the interface in 24-hour or 12-hour form. Utc arguments are shown in local
	/// time.
	/// </summary>
	public static class TimeFormat
	{
		public static bool b24HTimeMode = IsDefault24Mode();

		/// <summary>
		/// The same switch as b24HTimeMode, under the name the settings use.
		/// </summary>
		public static bool b24HTimeMode2
		{
			get { return b24HTimeMode; }
			set { b24HTimeMode = value; }
		}

		public static bool IsDefault24Mode()
		{
			return !CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern.Contains("t");
		}

		public static string ShortTimeStringUtc(DateTime utc)
		{
			return utc.ToLocalTime().ToString(b24HTimeMode ? "H:mm" : "h:mm tt", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// With seconds.
		/// </summary>
		public static string ShortTimeStringUtc3(DateTime utc)
		{
			return utc.ToLocalTime().ToString(b24HTimeMode ? "H:mm:ss" : "h:mm:ss tt", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Always two-digit hours, so times line up in columns.
		/// </summary>
		public static string ShortTimeStringUtcFixedSize(DateTime utc)
		{
			return utc.ToLocalTime().ToString(b24HTimeMode ? "HH:mm" : "hh:mm tt", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// A time span as h:mm:ss.
		/// </summary>
		public static string LongTimeStringLocal(TimeSpan t)
		{
			return string.Format("{0}:{1:00}:{2:00}", (int)t.TotalHours, Math.Abs(t.Minutes), Math.Abs(t.Seconds));
		}

		/// <summary>
		/// A time span as hh:mm:ss.
		/// </summary>
		public static string LongTimeStringLocal24(TimeSpan t)
		{
			return string.Format("{0:00}:{1:00}:{2:00}", (int)t.TotalHours, Math.Abs(t.Minutes), Math.Abs(t.Seconds));
		}

		/// <summary>
		/// A duration as "1:05" (hours and minutes) or "5 min" under an hour.
		/// </summary>
		public static string Duration2String(TimeSpan t)
		{
			if (t.TotalHours >= 1)
				return string.Format("{0}:{1:00}", (int)t.TotalHours, t.Minutes);
			return string.Format("{0} min", (int)t.TotalMinutes);
		}

		/// <summary>
		/// A duration as "1h 05m".
		/// </summary>
		public static string Duration2String3(TimeSpan t)
		{
			return string.Format("{0}h {1:00}m", (int)t.TotalHours, t.Minutes);
		}
	}
}
