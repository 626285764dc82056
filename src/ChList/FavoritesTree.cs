/*
 * Keeps one favourites list per bit index in step with the favourite bits stored on each channel.
 * Bit 0 lives in the channel flags and higher bits in a byte mask; the static helpers read and
 * write them. Clear resets the bits for the whole list. stAfterChangeAttr adds or removes nodes to
 * match bits the caller has already set, creating the list if it is missing, and saves afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseTypes;

namespace ChList
{
	/// <summary>A list of favourite channels; the favourite bit of a channel says which list holds it.</summary>
	public class FavoritesTree : ChannelTree
	{
		public int m_BitIndex;

		public FavoritesTree(int bitIndex)
		{
			m_BitIndex = bitIndex;
			m_NameForSave3 = m_Parameters.m_FileName = FavoritesTreeView.GetFileName(bitIndex);
		}

		public override string GetTreeCaption() { return Helpers.PredefindedTreeCaptions._m.GetFavoritesCaption(m_BitIndex); }
		public override void SetTreeCaption(string s) { Helpers.PredefindedTreeCaptions._m.SetFavoritesCaption(m_BitIndex, s); }

		public static bool IsFavorite(Channel ch, int bit)
		{
			if (bit == 0) return (ch.m_Flags & EChFlags.Favorite0) != 0;
			// Bit n maps to mask bit n - 1 of the byte, so for bit 3 the test is against 4.
			return (ch.m_Favorites1_9 & (1 << (bit - 1))) != 0;
		}
		static void SetFavorite(Channel ch, int bit, bool on)
		{
			if (bit == 0) ch.m_Flags = on ? ch.m_Flags | EChFlags.Favorite0 : ch.m_Flags & ~EChFlags.Favorite0;
			else ch.m_Favorites1_9 = (byte)(on ? ch.m_Favorites1_9 | (1 << (bit - 1)) : ch.m_Favorites1_9 & ~(1 << (bit - 1)));
		}

		public void Clear()
		{
			// The bits are cleared while the nodes still exist, because the enumeration walks the
			// current nodes.
			foreach (var n in Enums_GetAllChannelsNodes()) SetFavorite(n.Channel, m_BitIndex, false);
			Nodes.Clear();
			Save();
		}

		/// <summary>Brings the favourites list in step with the channels' favourite bit, set by the caller.</summary>
		public static void stAfterChangeAttr(List<Node> nodes, int bit)
		{
			var tree = TreesManager.GetFavoritesTree().FirstOrDefault(t => t.m_BitIndex == bit);
			if (tree == null && ChannelList._m != null)
			{
				tree = new FavoritesTreeView(bit);
				ChannelList._m.AddNewTree(tree, tree.m_NameForSave3, false); // through the list: the window adds its tab
			}
			foreach (var n in nodes)
			{
				if (n.Channel == null) continue;
				bool on = IsFavorite(n.Channel, bit);
				if (tree == null) continue;
				// A channel that is already in the list is not added again, so repeated calls
				// leave one node per channel.
				var old = tree.FindChannel(n.Channel);
				if (on && old == null) tree.Nodes.Add(new Node(n.Channel));
				else if (!on && old != null) old.ParentNodes.Remove(old);
			}
			if (tree != null) tree.AfterChanges(true);
			if (ChannelList._m != null) ChannelList._m.Save();
		}
	}
}
