/*
 * Keeps a search line, url or id and reimports the channels when it changes. Only a line
 * containing "://" is used directly as the playlist url.
 */
using BaseTypes;

namespace Providers
{
	/// <summary>Video lists made from a search line, an url or a channel id.</summary>
	public class YouTubeProvider : CustomListProvider
	{
		public string SearchLineOrURLorID = "";

		public YouTubeProvider(DeviceIDWT devID, ProviderType type) : base(devID, type) { }

		public override string GetChannelListM3uUrl() { return SearchLineOrURLorID.Contains("://") ? SearchLineOrURLorID : m_Url; }

		public void UpdateToSearchParams(string line, NoPCL.SimpleEventHandler done)
		{
			SearchLineOrURLorID = line ?? "";
			// The import runs before the done callback, which may be null.
			ImportChannels();
			if (done != null) done();
		}
		public bool ProvTryYoutubeList(string line, NoPCL.SimpleEventHandler done)
		{
			// Only url-like lines, such as a channel's own url, switch the list; any other line
			// returns false and changes nothing.
			if (string.IsNullOrEmpty(line) || !line.Contains("://")) return false;
			UpdateToSearchParams(line, done);
			return true;
		}
		public bool OpenYoutubeChannel(Channel ch)
		{
			return ch != null && ProvTryYoutubeList(ch.m_Url, null);
		}
	}
}
