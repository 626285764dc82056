using BaseTypes;

namespace Providers
{
	/// <summary>A tuner input of a SAT>IP server.</summary>
	public class SatIpProvider : DvbTunerProvider
	{
		public SatIpProvider(DeviceIDWT devID, ProviderType type) : base(devID, type) { }

		public new SatIpProviderType GetProviderType() { return m_ProviderType as SatIpProviderType; }
	}
}
