namespace CPC
{
	public static partial class PlatformDepended
	{
		/// <summary>
		/// Language facts of the platform; implemented by UIC.UICLocalization.
		/// </summary>
		public interface ILocalization
		{
			/// <summary>
			/// Two-letter code of the user's region, e.g. "de".
			/// </summary>
			string GetLocalRegion();
		}
	}
}
