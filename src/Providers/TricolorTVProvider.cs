using BaseTypes;

namespace Providers
{
	/// <summary>The channels of a satellite receiver on the network, read from its host.</summary>
	public class TricolorTVProvider : CustomListProvider
	{
		public string m_Host = "";

		public TricolorTVProvider(DeviceIDWT devID, ProviderType type) : base(devID, type) { }

		public override string GetChannelListM3uUrl() { return string.IsNullOrEmpty(m_Host) ? m_Url : "http://" + m_Host + "/channels.m3u"; }
	}
}
