/*
 * Derives the favourites file name from the bit index; for example, bit 2 gives favorites2.txt.
 */
using System.Collections.Generic;

namespace ChList
{
	public class FavoritesTreeView : FavoritesTree
	{
		public FavoritesTreeView(int bitIndex) : base(bitIndex) { }

		public static string GetFileName(int bitIndex) { return "favorites" + bitIndex + ".txt"; }
	}
}
