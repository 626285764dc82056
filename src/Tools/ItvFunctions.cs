using BaseTypes;

namespace Tools
{
	/// <summary>
	/// Helpers for channels given by a url.
	/// </summary>
	public static class ItvFunctions
	{
		/// <summary>
		/// A stream channel for the url, named by the caption (the url when empty); it belongs to the
		/// Internet TV source, as url channels and IP cameras of the older version did.
		/// </summary>
		public static Channel GetChannelForCustomUrl(string url, string caption)
		{
			Channel ch = new Channel();
			ch.m_TunerType = ETunerTypes.IPTV;
			ch.m_ID.m_DevID = Providers.Devices.VirtualDevID.g_BaseInternetTVDeviceID;
			ch.m_ID.GenTransponderID(url);
			ch.m_Url = url;
			ch.m_Caption = string.IsNullOrEmpty(caption) ? url : caption;
			return ch;
		}

		/// <summary>
		/// Status line of a stream channel: where it comes from.
		/// </summary>
		public static string GetStatusText(Channel ch)
		{
			return ch == null ? "" : MyUrl.GetHostForUiCaption(ch.m_Url ?? "");
		}
	}
}
