using BaseTypes;

namespace Providers
{
	/// <summary>One list of the free internet channels file.</summary>
	public class InternetTVProvider : CustomListProvider
	{
		public bool Enabled = true;

		public InternetTVProvider(DeviceIDWT devID, ProviderType type) : base(devID, type) { }

		public static string GetCaption(DeviceID id) { return Devices.NetProviders.g_InternetTV.m_Caption; }
	}
}
