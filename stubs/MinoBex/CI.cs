// Stand-in for the old engine wrapper's CAM (common interface) switch: the stand-in device has no
// CAM slot, so the setting is kept but nothing is enabled.
namespace MinoBex
{
	public class CI
	{
		static bool g_Enabled;

		/// <summary> false: no CAM available </summary>
		public static bool EnableCI(bool enable)
		{
			g_Enabled = enable;
			return false;
		}
	}
}
