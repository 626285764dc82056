using BaseTypes;

namespace Providers
{
	/// <summary>A service playlist of a vendor build.</summary>
	public class VelrenorTvProvider : CustomListProvider
	{
		/// <summary>Skips the guide download of the service.</summary>
		public static bool g_SkipGuide;

		public VelrenorTvProvider(DeviceIDWT devID, ProviderType type) : base(devID, type) { }
	}
}
