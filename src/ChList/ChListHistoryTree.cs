/*
 * Keeps a short list of watched channels, newest first, as one of the channel list's trees, saved
 * in its own file. Add moves a channel that is already listed to the top instead of adding it
 * twice. The static helpers look the tree up among ChannelList._m's trees, and Select creates it
 * only when the history option is on.
 */
using System;
using System.Linq;
using BaseTypes;

namespace ChList
{
	/// <summary>The list of recently watched channels, newest first.</summary>
	public class ChListHistoryTree : ChannelTree
	{
		public static string FILE_NAME = "history.txt";
		const int MAX = 30;

		public ChListHistoryTree()
		{
			m_NameForSave3 = m_Parameters.m_FileName = FILE_NAME;
		}

		public override string GetTreeCaption() { return CPC.Loc.g.GetString("History"); }

		static ChListHistoryTree Get() { return ChannelList._m == null ? null : ChannelList._m.m_Trees.OfType<ChListHistoryTree>().FirstOrDefault(); }

		public void Add(Channel ch)
		{
			var n = FindChannel(ch);
			if (n != null) Nodes.Remove(n);
			// Example: with 30 entries, adding a new channel inserts it at index 0, and the loop
			// below drops the 31st, the oldest.
			Nodes.Insert(0, new Node(ch));
			while (Nodes.Count > MAX) Nodes.RemoveAt(Nodes.Count - 1);
		}

		public static bool IsNeedHistoryTree() { return ChListOptions.bChannelsHistory; }
		public static bool IsSelected() { return ChannelList._m != null && ChannelList._m.GetCurrentTree() is ChListHistoryTree; }
		public static void Select()
		{
			var t = Get();
			if (t == null && IsNeedHistoryTree()) ChannelList._m.m_Trees.Add(t = new ChListHistoryTree());
			if (t != null) ChannelList._m.SelectList(t, true);
		}
		public static void ClearHistory()
		{
			var t = Get();
			if (t == null) return;
			t.Nodes.Clear();
			t.Save();
		}
	}
}
