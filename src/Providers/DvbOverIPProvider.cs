using BaseTypes;

namespace Providers
{
	/// <summary>DVB channels served over the network as a playlist.</summary>
	public class DvbOverIPProvider : CustomListProvider
	{
		public DvbOverIPProvider(DeviceIDWT devID, ProviderType type) : base(devID, type) { }

		/// <summary>True when no other source shares this device's net base.</summary>
		public bool IsOnlyOneProviderTypeWithSameNetBase()
		{
			return ProvidersManager._m == null || ProvidersManager._m.GetProviderTypes().FindAll(t => t.GetDeviceID().IsSameNetBase(GetDeviceID())).Count <= 1;
		}
	}
}
