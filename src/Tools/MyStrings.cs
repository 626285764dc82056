using System;
using System.Globalization;
using System.Text;

namespace Tools
{
	/// <summary>
	/// String parsing and formatting helpers that never throw on bad input.
	/// </summary>
	public static class MyStrings
	{
		/// <summary>
		/// Digits up to the first other character, with an optional leading minus: "-12x" gives
		/// -12, "" or null gives 0.
		/// </summary>
		public static int SafeToInt(this string s)
		{
			if (s == null)
				return 0;
			s = s.Trim();
			long c = 0;
			int k = 1;
			for (int i = 0; i < s.Length; i++)
			{
				char ch = s[i];
				if (i == 0 && ch == '-')
					k = -1;
				else if (ch < '0' || ch > '9')
					break;
				else
					c = c * 10 + (ch - '0');
				if (c > int.MaxValue)
					break;
			}
			return (int)Math.Min(c, int.MaxValue) * k;
		}

		/// <summary>
		/// A decimal number ('.' or ',') scaled by 10^digits and rounded: ("55.7558", 4) gives
		/// 557558. Bad input gives 0.
		/// </summary>
		public static double SafeToDouble2(string s, int digits)
		{
			double v;
			if (s == null || !double.TryParse(s.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out v))
				return 0;
			return Math.Round(v * Math.Pow(10, digits));
		}

		public static string MyInt64SizeToStringSize(this long size)
		{
			string[] units = { "B", "KB", "MB", "GB", "TB" };
			double v = size;
			int u = 0;
			while (Math.Abs(v) >= 1024 && u < units.Length - 1)
			{
				v /= 1024;
				u++;
			}
			return (u == 0 ? size.ToString() : v.ToString("0.0")) + " " + units[u];
		}

		/// <summary>
		/// Bytes per second as bits per second.
		/// </summary>
		public static string MyInt64SizeToStringSpeed(long bytesPerSecond)
		{
			double v = bytesPerSecond * 8.0;
			string[] units = { "bit/s", "Kbit/s", "Mbit/s", "Gbit/s" };
			int u = 0;
			while (v >= 1000 && u < units.Length - 1)
			{
				v /= 1000;
				u++;
			}
			return v.ToString(u == 0 ? "0" : "0.0") + " " + units[u];
		}

		/// <summary>
		/// Offset from UTC in minutes as "UTC+03:00".
		/// </summary>
		public static string TimeZoneString(int minutes)
		{
			int a = Math.Abs(minutes);
			return string.Format("UTC{0}{1:00}:{2:00}", minutes < 0 ? "-" : "+", a / 60, a % 60);
		}

		/// <summary>
		/// True when the text holds Hebrew or Arabic letters.
		/// </summary>
		public static bool IsRTLPresent(string s)
		{
			if (s == null)
				return false;
			foreach (char c in s)
				if ((c >= '\u0590' && c <= '\u08FF') || (c >= '\uFB1D' && c <= '\uFDFF') || (c >= '\uFE70' && c <= '\uFEFF'))
					return true;
			return false;
		}

		public static bool IsRTLPresent(string s, BaseTypes.LanguageID lid)
		{
			return IsRTLPresent(s);
		}

		/// <summary>
		/// Control characters (tabs, line breaks) become spaces.
		/// </summary>
		public static string ReplaceTechChars(this string s)
		{
			if (s == null)
				return null;
			StringBuilder sb = new StringBuilder(s.Length);
			foreach (char c in s)
				sb.Append(char.IsControl(c) ? ' ' : c);
			return sb.ToString();
		}

		/// <summary>
		/// Cuts the text to at most max characters at a word boundary and adds "...".
		/// </summary>
		public static string LimitWithEllipsisOnWordBoundary(this string s, int max)
		{
			if (s == null || s.Length <= max)
				return s;
			int cut = s.LastIndexOf(' ', Math.Max(0, max - 3));
			if (cut <= 0)
				cut = Math.Max(0, max - 3);
			return s.Substring(0, cut).TrimEnd() + "...";
		}

		public static string[] SplitLines(string s)
		{
			if (s == null)
				return new string[0];
			return s.Replace("\r\n", "\n").Split('\n');
		}

		public static int SubsMaxLinesLen(string[] lines)
		{
			int r = 0;
			foreach (string l in lines)
				if (l != null && l.Length > r)
					r = l.Length;
			return r;
		}

		public static bool IsAdultFolderName(string s)
		{
			if (string.IsNullOrEmpty(s))
				return false;
			string l = s.ToLowerInvariant();
			return l.Contains("adult") || l.Contains("xxx") || l.Contains("18+");
		}

		/// <summary>
		/// Image bytes of a "data:image/...;base64," text, else null.
		/// </summary>
		public static byte[] TryGetImageFromStringBase64(string s)
		{
			if (s == null || !s.StartsWith("data:image/", StringComparison.OrdinalIgnoreCase))
				return null;
			int i = s.IndexOf(";base64,", StringComparison.OrdinalIgnoreCase);
			if (i < 0)
				return null;
			try
			{
				return Convert.FromBase64String(s.Substring(i + 8));
			}
			catch (FormatException)
			{
				return null;
			}
		}

		/// <summary>
		/// Line breaks are stored as &lt;BR&gt; so a description stays on one line.
		/// </summary>
		public static string HideSpecialCharsToText(string s) { return s.Replace("\r\n", "<BR>"); }
		public static string ReturnSpecialCharsToText(string s) { return s.Replace("<BR>", "\r\n"); }

		public static bool IsUrl(string s) { return MyUrl.IsUrlStrict(s); }
		public static bool IsUrlStrict(string s) { return MyUrl.IsUrlStrict(s); }
	}
}
