using System;
using System.Drawing;

namespace CommonWin32
{
	/// <summary>
	/// Screen facts of the display.
	/// </summary>
	public static class Display
	{
		/// <summary>
		/// Dots per inch of the window's screen (the whole screen for IntPtr.Zero).
		/// </summary>
		public static void GetDPI(IntPtr hwnd, out int x, out int y)
		{
			using (Graphics g = Graphics.FromHwnd(hwnd))
			{
				x = (int)Math.Round(g.DpiX);
				y = (int)Math.Round(g.DpiY);
			}
		}

		public static void GetDPI(out int x, out int y)
		{
			GetDPI(IntPtr.Zero, out x, out y);
		}
	}
}
