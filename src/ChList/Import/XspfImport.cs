/*
 * Recognizes an xspf playlist by reading the whole file and looking, case-insensitively, for both
 * a playlist tag and the text xspf.
 */
using NoPCL;

namespace ChList.Import
{
	/// <summary>Xspf playlists (XML).</summary>
	public static class XspfImport
	{
		public static bool IsXspf(PclFile f)
		{
			if (f == null || !f.IsExists()) return false;
			var s = f.ReadAllText(null);
			return s.IndexOf("<playlist", System.StringComparison.OrdinalIgnoreCase) >= 0 && s.IndexOf("xspf", System.StringComparison.OrdinalIgnoreCase) >= 0;
		}
	}
}
