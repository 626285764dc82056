namespace CPC.Scanner
{
	/// <summary>
	/// Band settings of a scanner built into the tuner hardware; a platform with such a tuner
	/// sets _m, the others leave it null.
	/// </summary>
	public abstract class DvbHardwareScannerBandsManager
	{
		public static DvbHardwareScannerBandsManager _m;

		/// <summary> reads the band settings </summary>
		public abstract void Load();
	}
}
