using System.Windows.Forms;

namespace IxroTor.Tools
{
	public static class ScreenExtensions
	{
		/// <summary>
		/// Dots per inch of the screen; every screen reports the system value.
		/// </summary>
		public static int GetDpi(this Screen screen)
		{
			int x, y;
			CommonWin32.Display.GetDPI(out x, out y);
			return x;
		}
	}
}
