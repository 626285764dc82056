/*
 * A playlist source whose url and caption fall back to process-wide preset strings when the
 * instance has none of its own.
 */
using BaseTypes;

namespace Providers
{
	/// <summary>A playlist whose url is fixed by the vendor build.</summary>
	public class PresetM3uIPTVProvider : CustomListProvider
	{
		public static string g_PresetCaption = "";
		public static string g_PresetM3uUrl = "";

		public PresetM3uIPTVProvider(DeviceIDWT devID, ProviderType type) : base(devID, type) { }

		public override string GetChannelListM3uUrl() { return string.IsNullOrEmpty(m_Url) ? g_PresetM3uUrl : m_Url; }
		public override string GetCaption() { return string.IsNullOrEmpty(g_PresetCaption) ? base.GetCaption() : g_PresetCaption; }
	}
}
