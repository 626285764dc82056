/*
 * Parses template text into a name, a comment and url items, each item numbered by its order.
 */
using System.Collections.Generic;
using BaseTypes;

namespace Providers.TvSourcesTemplates
{
	/// <summary>A set of playlists given as one file: "#name=..." and "#comment=..." lines, then
	/// "caption|url|comment|guide url" lines.</summary>
	public class TvSourcesTemplate
	{
		public class UrlItem
		{
			public int ID;
			public string Caption = "";
			public string Url = "";
			public string Comment = "";
			public string GuideUrl1 = "";
			public bool Enabled2 = true;
		}

		public string Name = "";
		public string Comment = "";
		public List<UrlItem> Urls = new List<UrlItem>();
		internal DeviceIDWT m_DeviceID;

		public DeviceID GetDeviceID() { return m_DeviceID.m_ID; }

		internal static TvSourcesTemplate Parse(string[] lines)
		{
			var t = new TvSourcesTemplate();
			foreach (var l in lines)
			{
				// Name and comment lines are checked before splitting, so a '|' in them is kept; a
				// later "#name=" replaces an earlier one.
				if (l.StartsWith("#name=")) { t.Name = l.Substring(6); continue; }
				if (l.StartsWith("#comment=")) { t.Comment = l.Substring(9); continue; }
				var p = l.Split('|');
				// Other '#' lines and lines with fewer than two '|' fields are skipped; e.g.
				// "News|u" gives caption "News", url "u", and an empty comment and guide url.
				if (p.Length < 2 || l.StartsWith("#")) continue;
				t.Urls.Add(new UrlItem { ID = t.Urls.Count, Caption = p[0], Url = p[1], Comment = p.Length > 2 ? p[2] : "", GuideUrl1 = p.Length > 3 ? p[3] : "" });
			}
			return t;
		}
	}
}
