using System;
using System.Collections.Generic;
using System.Linq;
using BaseTypes;

namespace ChList
{
	/// <summary>The list of the most watched channels, ordered by how often they were opened.</summary>
	public class MostPopularTree : ChannelTree
	{
		public static string FILE_NAME = "popular.txt";
		readonly Dictionary<Channel, int> m_Counters = new Dictionary<Channel, int>();

		public MostPopularTree()
		{
			m_NameForSave3 = m_Parameters.m_FileName = FILE_NAME;
		}

		public override string GetTreeCaption() { return CPC.Loc.g.GetString("Most popular"); }

		/// <summary>The saved order gives the counters back (first = most watched).</summary>
		public override bool Load(NoPCL.PclFolder folder, string name, out bool old_format)
		{
			bool r = base.Load(folder, name, out old_format);
			var l = Enums_GetAllChannelsNodes();
			for (int i = 0; i < l.Count; i++) m_Counters[l[i].Channel] = l.Count - i;
			return r;
		}

		public void Count(Channel ch)
		{
			int c;
			m_Counters.TryGetValue(ch, out c);
			m_Counters[ch] = c + 1;
			TotalRecreate2();
		}

		/// <summary>Rebuilds the nodes from the counters.</summary>
		public void TotalRecreate2()
		{
			Nodes.Clear();
			foreach (var kv in m_Counters.OrderByDescending(x => x.Value).Take(ChListOptions._m.m_MostPopularSettings.m_MaxCount)) Nodes.Add(new Node(kv.Key));
			var ui = ChannelList._m == null ? null : ChannelList._m.GetUiChannelTreeIfCurrent(this);
			if (ui != null) ui.TotalRecreate();
		}

		public static void ClearMostPopular()
		{
			var t = TreesManager.GetMostPopularList();
			if (t == null) return;
			t.m_Counters.Clear();
			t.TotalRecreate2();
		}

		/// <summary>Adds or removes the list as the option says.</summary>
		public static void RefreshMostPopularListState()
		{
			var l = ChannelList._m;
			if (l == null) return;
			var t = TreesManager.GetMostPopularList();
			if (ChListOptions._m.m_bShowMostPopularChannels && t == null) l.m_Trees.Add(new MostPoularTreeView());
			else if (!ChListOptions._m.m_bShowMostPopularChannels && t != null) l.m_Trees.Remove(t);
		}
	}
}
