namespace CPC
{
	/// <summary>
	/// Platform services of the CPC layer: the platform's implementations are kept here, and
	/// callers reach them as CPC.PlatformDepended.X (or X after "using static CPC.PlatformDepended").
	/// </summary>
	public static partial class PlatformDepended
	{
		public static ILocalization Localization = new UIC.UICLocalization();
		public static ISystemFunctions SystemFunctions = new DesktopSystemFunctions();
		public static IDialogs Dialogs = new UIC.PD.UicImplementOfCpcDialogs();
		public static IAppBilling AppBilling = new UIC.PD.WinLicense.WinLicenseAppBilling();
	}
}
