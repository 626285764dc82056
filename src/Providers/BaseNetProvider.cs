using BaseTypes;

namespace Providers
{
	/// <summary>A source that gets its channels over the network (or from local files).</summary>
	public class BaseNetProvider : Provider
	{
		public BaseNetProvider(DeviceIDWT devID, ProviderType type) : base(devID, type) { }

		public BaseNetProviderType GetBaseNetProviderType() { return m_ProviderType as BaseNetProviderType; }
	}
}
