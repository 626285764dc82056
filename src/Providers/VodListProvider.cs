using BaseTypes;

namespace Providers
{
	/// <summary>A playlist of films (video on demand) from an url.</summary>
	public class VodListProvider : CustomListProvider
	{
		public VodListProvider(DeviceIDWT devID, ProviderType type) : base(devID, type) { }

		public string Url { get { return m_Url; } }
	}
}
