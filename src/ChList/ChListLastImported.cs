using System.Linq;

namespace ChList
{
	/// <summary>The list of channels added by the last import.</summary>
	public class ChListLastImported : ChannelTree
	{
		internal static ImportChannelsParams g_Last;

		public override string GetTreeCaption() { return CPC.Loc.g.GetString("Last imported"); }

		/// <summary>Adds or removes the list as the option says and fills it from the last import.</summary>
		public static void RefreshLastImported()
		{
			var l = ChannelList._m;
			if (l == null) return;
			var t = l.m_Trees.OfType<ChListLastImported>().FirstOrDefault();
			if (!ChListOptions._m.m_bShowLastImported) { if (t != null) l.m_Trees.Remove(t); return; }
			if (t == null) l.m_Trees.Add(t = new ChListLastImported());
			t.Nodes.Clear();
			if (g_Last != null) foreach (var ch in g_Last.Channels) t.Nodes.Add(new Node(ch));
		}
	}
}
