/*
 * Builds the playlist url of an Xtream Codes source from its base url and the login of its
 * provider type.
 */
using BaseTypes;

namespace Providers
{
	/// <summary>The playlist of an Xtream Codes panel.</summary>
	public class XtreamCodesProvider : CustomListProvider
	{
		public XtreamCodesProvider(DeviceIDWT devID, ProviderType type) : base(devID, type) { }

		public override string GetChannelListM3uUrl()
		{
			var t = GetProviderType() as XtreamCodesProviderType;
			if (t == null || string.IsNullOrEmpty(m_Url)) return m_Url;
			// Trailing slashes are trimmed and credentials escaped; e.g. base "h/" with login "a
			// b" gives "h/get.php?username=a%20b&...".
			return m_Url.TrimEnd('/') + "/get.php?username=" + System.Uri.EscapeDataString(t.m_Login) + "&password=" + System.Uri.EscapeDataString(t.m_Password) + "&type=m3u_plus&output=ts";
		}
	}
}
