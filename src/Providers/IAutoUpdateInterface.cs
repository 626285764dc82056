namespace Providers
{
	/// <summary>A source whose channel list is downloaded again from time to time.</summary>
	public interface IAutoUpdateInterface
	{
		string IAutoUpdateInterface_GetChannelListUrlForDownload();
	}
}
