namespace Providers.Satellite.Objects
{
	/// <summary>One satellite position on a port (tenths of a degree).</summary>
	public class SatellitePosition : TVSourceSatelliteItem
	{
		public int Position;
		public string GetCaption() { return CTransponderListID.PositionToString(Position); }
	}
}
