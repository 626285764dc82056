namespace Providers
{
	/// <summary>Kind of the channel properties dialog for a selected node.</summary>
	public enum EChannelPropertesDlgType
	{
		None,
		Ch,
	}
}
