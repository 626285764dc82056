using BaseTypes;

namespace Providers
{
	/// <summary>A public playlist grouped by country, city or state.</summary>
	public class IptvOrgM3uProvider : CustomListProvider
	{
		public enum EGroupMode { COUNTRY = 0, CITY, STATE, ISO, GeoIP }

		public EGroupMode Mode;

		public IptvOrgM3uProvider(DeviceIDWT devID, ProviderType type) : base(devID, type) { }

		public void SetMode(EGroupMode m) { Mode = m; }
	}
}
