namespace ChList.Storage
{
	/// <summary>Which channels of the base a query returns.</summary>
	public enum ESubListType { All = 0, AllChannel = All, AllChannels = All, BaseChannelList = All, Tv = 1, CurrentList, CurrentTransponder, SelectedPositions, DVBS }
}
