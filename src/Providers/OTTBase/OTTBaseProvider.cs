using BaseTypes;

namespace Providers.OTTBase
{
	/// <summary>A service that gives its channels through its own api.</summary>
	public class OTTBaseProvider : BaseNetProvider
	{
		public delegate void OnReceiveSettinsEventHandler(SessionSettings ss);

		public OTTBaseProvider(DeviceIDWT devID, ProviderType type) : base(devID, type) { }

		public OTTBaseProviderType GetOTTBaseProviderType() { return m_ProviderType as OTTBaseProviderType; }
	}
}
