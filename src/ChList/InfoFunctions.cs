/*
 * Answers questions about the channels of the shared channel list and its current tree. When no
 * list is loaded, it returns null, empty lists or an empty device. Scan points group channels by
 * device and tuner type; for DVB-S they also use the LNB and position taken from the transponder
 * ID.
 */
using System.Collections.Generic;
using System.Linq;
using BaseTypes;

namespace ChList
{
	/// <summary>Questions about the channel base and the current list.</summary>
	public static class InfoFunctions
	{
		public class ShortProviderIDAndCounter
		{
			public ShortProviderID ID;
			public int Counter;
		}

		public static PlaylistTreeView GetPlayList() { return ChannelList._m == null ? null : ChannelList._m.GetPlayList(); }

		public static ShortProviderID GetScanPoint(Channel ch)
		{
			var id = new ShortProviderID { m_DeviceID = ch.m_ID.m_DevID, m_TunerType = ch.m_TunerType };
			if (ch.m_TunerType == ETunerTypes.DVB_S)
			{
				// For DVB-S, bits 32 to 39 of the transponder ID give the LNB and bits 48 to 63
				// the position. Other tuner types leave both at zero.
				id.m_Lnb = (byte)(ch.m_ID.m_TransponderID >> 32);
				id.m_Position = (ushort)(ch.m_ID.m_TransponderID >> 48);
			}
			return id;
		}

		public static List<ShortProviderIDAndCounter> GetScanPointsAndCount(List<Channel> chs)
		{
			var res = new List<ShortProviderIDAndCounter>();
			foreach (var ch in chs)
			{
				var id = GetScanPoint(ch);
				// Entries match on device, LNB and position but not on tuner type. For example,
				// three channels at one point give one entry with Counter 3.
				var e = res.FirstOrDefault(x => x.ID.m_DeviceID.All == id.m_DeviceID.All && x.ID.m_Lnb == id.m_Lnb && x.ID.m_Position == id.m_Position);
				if (e == null) res.Add(e = new ShortProviderIDAndCounter { ID = id });
				e.Counter++;
			}
			return res;
		}
		public static List<ShortProviderID> GetScanPoints(List<Channel> chs) { return GetScanPointsAndCount(chs).Select(x => x.ID).ToList(); }

		public static bool IsDvbSPositionPressent()
		{
			return ChannelList._m != null && ChannelList._m.GetAll().Exists(c => c.m_TunerType == ETunerTypes.DVB_S);
		}

		/// <summary>Deleted channels of the current list, as nodes.</summary>
		public static List<Node> GetListForUndelete()
		{
			var t = ChannelList._m == null ? null : ChannelList._m.GetCurrentTree();
			return t == null ? new List<Node>() : t.GetDeletedChannels().Select(c => new Node(c)).ToList();
		}

		public static DeviceID GetCurrentDeviceOrDeviceFromCurrentList(Channel ch)
		{
			// A given channel wins. Otherwise the result is the device of the current tree's first
			// channel node, or an empty device when there is none.
			if (ch != null) return ch.m_ID.m_DevID;
			var t = ChannelList._m == null ? null : ChannelList._m.GetCurrentTree();
			var n = t == null ? null : t.Enums_GetAllChannelsNodes().FirstOrDefault();
			return n == null ? DeviceID.Empty() : n.Channel.m_ID.m_DevID;
		}
	}
}
