using System.Drawing;

namespace ProgSharedRes
{
	/// <summary>
	/// Backgrounds of the OSD windows.
	/// </summary>
	public static class WFBackgroudManager
	{
		/// <summary>
		/// Opacity of OSD backgrounds, 0..255, from the options (0xE0 when never set).
		/// </summary>
		public static int GetOsdTransparency()
		{
			int t = UIC.Options.OsdTransparency;
			return t < 0 ? 0xE0 : (t > 255 ? 255 : t);
		}

		/// <summary>
		/// Top and bottom colour of the background gradient with the given opacity.
		/// </summary>
		public static Color[] CreateGradientBackgroundColor(int alpha)
		{
			return new Color[] { Color.FromArgb(alpha, 48, 48, 48), Color.FromArgb(alpha, 16, 16, 16) };
		}
	}
}
