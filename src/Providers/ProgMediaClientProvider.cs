using BaseTypes;

namespace Providers
{
	/// <summary>The channels of another copy of the program that serves them on the network.</summary>
	public class ProgMediaClientProvider : CustomListProvider
	{
		public string m_Url = "";
		public int m_Port = 8080;
		public string m_Password = "";

		public ProgMediaClientProvider(DeviceIDWT devID, ProviderType type) : base(devID, type) { }

		public override string GetChannelListM3uUrl() { return string.IsNullOrEmpty(m_Url) ? "" : "http://" + m_Url + ":" + m_Port + "/channels.m3u"; }
	}
}
