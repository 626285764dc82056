namespace Providers.Satellite.Objects
{
	/// <summary>An object of a satellite input: LNB, switch or positioner.</summary>
	public abstract class TVSourceSatelliteItem : TvSourceItem
	{
	}
}
