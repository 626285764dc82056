/*
 * Supplies the core's message dialogs through the UIC implementation.
 */
namespace CPC
{
	public static partial class PlatformDepended
	{
		public static IDialogs Dialogs = new UIC.PD.UicImplementOfCpcDialogs();
	}
}
