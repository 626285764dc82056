using BaseTypes;

namespace Providers
{
	/// <summary>The kind of an IPTV playlist source.</summary>
	public class IptvProviderType : BaseNetProviderType
	{
		public static string g_DefaultCaption = "IPTV";
		public static string g_DefaultM3uUrl = "";
		public static string g_DefaultGuideUrl = "";

		bool m_bInGetCaption;

		public IptvProviderType(DeviceIDWT devID) : base(devID) { }

		/// <summary>The caption of its source (made from the url until the user names it); a source with
		/// none asks this type back and gets the default.</summary>
		public override string GetCaption()
		{
			if (!string.IsNullOrEmpty(m_Caption)) return m_Caption;
			if (m_SingleProvider == null || m_bInGetCaption) return g_DefaultCaption;
			m_bInGetCaption = true;
			try { return m_SingleProvider.GetCaption(); }
			finally { m_bInGetCaption = false; }
		}
	}
}
