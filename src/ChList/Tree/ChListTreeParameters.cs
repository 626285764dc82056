using System.Collections.Generic;
using System.Linq;
using BaseTypes;

namespace ChList.Tree
{
	/// <summary>Settings of one channel list. A list with scan points is made from the base:
	/// it holds the channels of those sources.</summary>
	public class ChListTreeParameters : BaseTypes.ChannelsTreeFormat.TreeParams
	{
		public new EChannelNumberMode m_ChannelNumberMode;
		public new ESortType m_SortType;
		public new EGroupType m_GroupType;
		public ETreeFlags m_TreeFlags;
		public ChFormat.CDynamicListFilterItem[] m_DynamicListFilterItems;

		public List<ShortProviderID> GetScanPoints()
		{
			return m_ShortProviderIDs == null ? new List<ShortProviderID>() : m_ShortProviderIDs.ToList();
		}
		public void SetScanPoints(List<ShortProviderID> points) { m_ShortProviderIDs = points == null ? null : points.ToArray(); }
		public bool IsScanPointPresent(ShortProviderID id)
		{
			return m_ShortProviderIDs != null && m_ShortProviderIDs.Any(p => p.m_DeviceID.All == id.m_DeviceID.All && p.m_Lnb == id.m_Lnb && p.m_Position == id.m_Position);
		}
		public bool IsDevIDPresent(uint devID) { return m_ShortProviderIDs != null && m_ShortProviderIDs.Any(p => p.m_DeviceID.All == devID); }
		/// <summary>True when the list holds only local media files (no sources of the base).</summary>
		public bool IsOnlyLocalFiles() { return m_ShortProviderIDs != null && m_ShortProviderIDs.Length > 0 && m_ShortProviderIDs.All(p => Providers.Devices.NetProviders.IsLocalFilesDevice(p.m_DeviceID)); }
	}
}
