using System.Collections.Generic;

namespace CPC
{
	public static partial class PlatformDepended
	{
		/// <summary>
		/// Casting to TV devices; the desktop version has none.
		/// </summary>
		public static class Chromecast
		{
			public static bool IsPossible() { return false; }
			public static bool IsEnabled() { return false; }
			public static void SetEnabled(bool en) { }
			public static int AllowedDevicesCount() { return 0; }
			public static void CastClick(bool b) { }

			/// <summary>
			/// Fills the devices found; returns the index of the current one, -1 for none.
			/// </summary>
			public static int GetDevicesList(List<CPC.Engines.ChromecastDeviceInfo> list)
			{
				list.Clear();
				return -1;
			}
		}
	}
}
