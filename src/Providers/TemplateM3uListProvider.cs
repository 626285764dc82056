using BaseTypes;

namespace Providers
{
	/// <summary>A playlist of a source template.</summary>
	public class TemplateM3uListProvider : CustomListProvider
	{
		public TemplateM3uListProvider(DeviceIDWT devID, ProviderType type) : base(devID, type) { }
	}
}
