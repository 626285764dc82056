using BaseTypes;

namespace Providers
{
	public class CydanorTvProviderType : OTTBase.OTTBaseProviderType
	{
		public CydanorTvProviderType(DeviceIDWT devID) : base(devID) { }

		/// <summary>Captions of the sources of this kind, one a line.</summary>
		public static string GetProvidersTextList()
		{
			return ProvidersManager._m == null ? "" : string.Join("\n", ProvidersManager._m.GetProviderTypes().FindAll(t => t is CydanorTvProviderType).ConvertAll(t => t.GetCaption()));
		}
	}
}
