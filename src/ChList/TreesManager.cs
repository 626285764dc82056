using System.Collections.Generic;
using System.Linq;
using BaseTypes;

namespace ChList
{
	/// <summary>Access to the special trees of the channel list.</summary>
	public static class TreesManager
	{
		public static List<FavoritesTree> GetFavoritesTree()
		{
			return ChannelList._m == null ? new List<FavoritesTree>() : ChannelList._m.m_Trees.OfType<FavoritesTree>().ToList();
		}
		public static MostPopularTree GetMostPopularList()
		{
			return ChannelList._m == null ? null : ChannelList._m.m_Trees.OfType<MostPopularTree>().FirstOrDefault();
		}
		/// <summary>The node of the channel in the current tree, else in any tree.</summary>
		public static Node FindChannelNodeByChannel(Channel ch)
		{
			var l = ChannelList._m;
			if (l == null) return null;
			var cur = l.GetCurrentTree();
			var n = cur == null ? null : cur.FindChannel(ch);
			return n ?? l.m_Trees.Select(t => t.FindChannel(ch)).FirstOrDefault(x => x != null);
		}
	}
}
