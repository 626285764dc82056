using System.Collections.Generic;
using BaseEngine;
using BaseTypes;

namespace Tools
{
	/// <summary>
	/// Captions and order of a channel's sub-streams in menus.
	/// </summary>
	public class SubChannelsManager
	{
		public static SubChannelsManager _m = new SubChannelsManager();

		/// <summary>
		/// The channel's sub-streams; prev, when given, is returned with them added.
		/// </summary>
		public static AdditionStreamUrlCollection GetSubChannelsAndSameChannelsFromOtherProviders(Channel ch, GraphID graph, AdditionStreamUrlCollection prev)
		{
			AdditionStreamUrlCollection r = AdditionStreamUrlManager.GetAdditionStreamUrlCollection(ch, graph, AdditionStreamUrlManager.EFilter.All);
			if (prev == null)
				return r;
			prev.m_SubChannels.AddRange(r.m_SubChannels);
			if (prev.m_Current == null)
				prev.m_Current = r.m_Current;
			return prev;
		}

		/// <summary>
		/// The sub-stream's caption; without one (or when useCaption is false), its video size or
		/// bitrate.
		/// </summary>
		public static string GenSubChannelCaption(AdditionStreamUrl sub, bool useCaption)
		{
			if (useCaption && !string.IsNullOrEmpty(sub.m_Caption))
				return sub.m_Caption;
			if (sub.m_VideoHeight > 0)
				return sub.m_VideoWidth + "x" + sub.m_VideoHeight;
			if (sub.m_BitrateBPS > 0)
				return MyStrings.MyInt64SizeToStringSpeed(sub.m_BitrateBPS / 8);
			if (!string.IsNullOrEmpty(sub.m_Caption))
				return sub.m_Caption;
			return sub.m_ID.ToString();
		}

		/// <summary>
		/// Whether captions repeat, so menu items need numbers to be told apart.
		/// </summary>
		public bool IsNeedIndexs(List<AdditionStreamUrl> list, bool useCaption)
		{
			HashSet<string> seen = new HashSet<string>();
			foreach (AdditionStreamUrl s in list)
				if (!seen.Add(GenSubChannelCaption(s, useCaption)))
					return true;
			return false;
		}

		/// <summary>
		/// Whether the items can be ordered by quality (they carry a size or bitrate).
		/// </summary>
		public bool IsNeedSort(List<AdditionStreamUrl> list)
		{
			foreach (AdditionStreamUrl s in list)
				if (s.m_VideoHeight > 0 || s.m_BitrateBPS > 0)
					return true;
			return false;
		}

		/// <summary>
		/// Order by quality, best first: picture height, then bitrate.
		/// </summary>
		public int SortCompare(AdditionStreamUrl a, AdditionStreamUrl b)
		{
			if (a.m_VideoHeight != b.m_VideoHeight)
				return b.m_VideoHeight.CompareTo(a.m_VideoHeight);
			return b.m_BitrateBPS.CompareTo(a.m_BitrateBPS);
		}
	}
}
