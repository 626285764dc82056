using System.Collections.Generic;
using BaseTypes;

namespace Providers
{
	public class FileTeleportProviderType : BaseNetProviderType
	{
		public FileTeleportProviderType(DeviceIDWT devID) : base(devID) { }

		/// <summary>Captions of the sources of this kind, one a line.</summary>
		public static string GetProvidersTextList()
		{
			return ProvidersManager._m == null ? "" : string.Join("\n", ProvidersManager._m.GetProviderTypes().FindAll(t => t is FileTeleportProviderType).ConvertAll(t => t.GetCaption()));
		}
	}
}
