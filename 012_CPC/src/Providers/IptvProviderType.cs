using BaseTypes;

namespace Providers
{
	/// <summary>The kind of an IPTV playlist source.</summary>
	public class IptvProviderType : BaseNetProviderType
	{
		public static string g_DefaultCaption = "IPTV";
		public static string g_DefaultM3uUrl = "";
		public static string g_DefaultGuideUrl = "";

		public IptvProviderType(DeviceIDWT devID) : base(devID) { }

		public override string GetCaption()
		{
			if (!string.IsNullOrEmpty(m_Caption)) return m_Caption;
			return m_SingleProvider != null && m_SingleProvider.m_bProviderNameByUser ? m_SingleProvider.GetCaption() : g_DefaultCaption;
		}
	}
}
