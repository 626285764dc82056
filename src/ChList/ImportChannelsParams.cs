using System.Collections.Generic;
using BaseTypes;

namespace ChList
{
	/// <summary>Channels to merge into the base and the counters of the merge. With scan points
	/// given, channels of those points that are not in Channels are removed from the base.</summary>
	public class ImportChannelsParams
	{
		public List<Channel> Channels = new List<Channel>();
		public int NewChannelsCounter;
		public int RemovedChannelsCounter;
		public ShortProviderID m_ScanPoint;
		public List<ShortProviderID> m_ScanPoints;
		public EUpdateChannelsMode m_Mode;
		public Providers.Provider m_Provider;
		public ChannelList.ESelectPersistence m_SelectPersistence;

		public ImportChannelsParams()
		{
		}
		public ImportChannelsParams(List<Channel> channels)
		{
			Channels = channels;
		}
		public ImportChannelsParams(List<Channel> channels, EUpdateChannelsMode mode, bool silent)
		{
			Channels = channels;
			m_Mode = mode;
		}
		public ImportChannelsParams(Providers.Provider prov, List<Channel> channels, EUpdateChannelsMode mode)
		{
			Channels = channels;
			m_Mode = mode;
			m_Provider = prov;
			m_ScanPoint = prov.GetShortProviderID();
		}
		/// <summary>prov may be null (channels of several sources).</summary>
		public ImportChannelsParams(Providers.Provider prov, List<Channel> channels, EUpdateChannelsMode mode, ChannelList.ESelectPersistence persistence)
		{
			Channels = channels;
			m_Mode = mode;
			m_Provider = prov;
			if (prov != null)
				m_ScanPoint = prov.GetShortProviderID();
			m_SelectPersistence = persistence;
		}
	}
}
