namespace CPC
{
	public static partial class PlatformDepended
	{
		/// <summary>
		/// The licence check of the desktop version (through the engine).
		/// </summary>
		public static IAppBilling AppBilling = new UIC.PD.WinLicense.WinLicenseAppBilling();
	}
}
