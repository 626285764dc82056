/*
 * Holds user captions for the favourites lists and the playlist in one shared instance. When no
 * caption was set, it falls back to localized defaults.
 */
using System.Collections.Generic;

namespace ChList.Helpers
{
	/// <summary>Captions of the special trees; the user may rename them.</summary>
	public class PredefindedTreeCaptions
	{
		public static PredefindedTreeCaptions _m = new PredefindedTreeCaptions();

		readonly Dictionary<int, string> m_Favorites = new Dictionary<int, string>();
		string m_Playlist;

		public string GetFavoritesCaption(int bit)
		{
			string s;
			if (m_Favorites.TryGetValue(bit, out s)) return s;
			// Bit 0 gets the plain caption. Other bits add bit + 1, so bit 1 shows as the word
			// followed by 2.
			return bit == 0 ? CPC.Loc.g.GetString("Favorites") : CPC.Loc.g.GetString("Favorites") + " " + (bit + 1);
		}
		public void SetFavoritesCaption(int bit, string s) { m_Favorites[bit] = s; }
		public string GetPlaylistCaption() { return m_Playlist ?? CPC.Loc.g.GetString("Playlist"); }
		public void SetPlaylistCaption(string s) { m_Playlist = s; }
	}
}
