using System;

namespace Tools
{
	/// <summary>
	/// Url tests and the login/password part of urls ("scheme://login:password@host/...").
	/// </summary>
	public static class MyUrl
	{
		/// <summary>
		/// "scheme://" followed by something, with a scheme of letters, digits, '+', '-' or '.'.
		/// </summary>
		public static bool IsUrlStrict(string s)
		{
			if (string.IsNullOrEmpty(s))
				return false;
			int i = s.IndexOf("://", StringComparison.Ordinal);
			if (i <= 1 || i + 3 >= s.Length)
				return false;
			for (int k = 0; k < i; k++)
				if (!char.IsLetterOrDigit(s[k]) && s[k] != '+' && s[k] != '-' && s[k] != '.')
					return false;
			return !s.StartsWith("file://", StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// A rooted local path or a file:// url.
		/// </summary>
		public static bool IsLocalStrict(string s)
		{
			if (string.IsNullOrEmpty(s))
				return false;
			if (s.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				return true;
			if (s.IndexOf("://", StringComparison.Ordinal) >= 0)
				return false;
			try
			{
				return System.IO.Path.IsPathRooted(s);
			}
			catch (ArgumentException)
			{
				return false;
			}
		}

		/// <summary>
		/// Multicast IPTV streams: rtp://, udp:// and multicast:// urls (as OnlineTV.IsIptvUrl).
		/// </summary>
		public static bool IsIptvUrl(string s)
		{
			s = (s ?? "").ToLower();
			return s.StartsWith("rtp://") || s.StartsWith("udp://") || s.StartsWith("multicast://");
		}

		public static void UnpackUri(string s, out string url, out string login, out string password)
		{
			url = s ?? "";
			login = "";
			password = "";
			int sch = url.IndexOf("://", StringComparison.Ordinal);
			if (sch < 0)
				return;
			int start = sch + 3;
			int end = url.IndexOf('/', start);
			if (end < 0)
				end = url.Length;
			int at = url.LastIndexOf('@', end - 1, end - start);
			if (at < 0)
				return;
			string user = url.Substring(start, at - start);
			int c = user.IndexOf(':');
			login = Uri.UnescapeDataString(c < 0 ? user : user.Substring(0, c));
			password = c < 0 ? "" : Uri.UnescapeDataString(user.Substring(c + 1));
			url = url.Substring(0, start) + url.Substring(at + 1);
		}

		public static string PackUri(string url, string login, string password)
		{
			string u, l, p;
			UnpackUri(url, out u, out l, out p);
			int sch = u.IndexOf("://", StringComparison.Ordinal);
			if (sch < 0 || (string.IsNullOrEmpty(login) && string.IsNullOrEmpty(password)))
				return u;
			string user = Uri.EscapeDataString(login ?? "");
			if (!string.IsNullOrEmpty(password))
				user += ":" + Uri.EscapeDataString(password);
			return u.Substring(0, sch + 3) + user + "@" + u.Substring(sch + 3);
		}

		public static string GetUrlWithoutLoginAndPassword(string url)
		{
			string u, l, p;
			UnpackUri(url, out u, out l, out p);
			return u;
		}

		/// <summary>
		/// The host of a url for captions, or the text itself when it is no url.
		/// </summary>
		public static string GetHostForUiCaption(string url)
		{
			Uri u;
			if (Uri.TryCreate(GetUrlWithoutLoginAndPassword(url), UriKind.Absolute, out u) && !string.IsNullOrEmpty(u.Host))
				return u.Host;
			return url;
		}

		/// <summary>
		/// Whether the url looks like a file that can be downloaded whole, not a live stream.
		/// </summary>
		public static bool ForecastIsUrlGoodForDownload(string url)
		{
			if (!IsUrlStrict(url))
				return false;
			string l = url.ToLowerInvariant();
			if (l.StartsWith("udp://") || l.StartsWith("rtp://") || l.StartsWith("rtsp://") || l.StartsWith("rtmp://"))
				return false;
			int q = l.IndexOf('?');
			if (q >= 0)
				l = l.Substring(0, q);
			string ext = System.IO.Path.GetExtension(l);
			return ext == ".mp4" || ext == ".mkv" || ext == ".avi" || ext == ".mov" || ext == ".ts" || ext == ".mp3" || ext == ".webm" || ext == ".flv";
		}

		/// <summary>
		/// A url from a playlist line: a full url as is, a relative one resolved against the
		/// playlist url; null when the line holds none.
		/// </summary>
		public static string TryGetUrlFlexy(string line, string m3uUrlOrNull)
		{
			if (line == null)
				return null;
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
				return null;
			if (IsUrlStrict(line) || IsLocalStrict(line))
				return line;
			Uri b, r;
			if (m3uUrlOrNull != null && Uri.TryCreate(m3uUrlOrNull, UriKind.Absolute, out b) && Uri.TryCreate(b, line, out r))
				return r.ToString();
			return null;
		}
	}
}
