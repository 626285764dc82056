// Stand-in for the native engine's OSD overlay API (overlay windows drawn over the video of a
// graph). Without the native renderer no overlay can be made: Create gives a zero handle, so the
// OSD forms skip native drawing; the OSD size is the video panel's and the GUI OSD mode is off. Its option
// helpers only hold values; there is no remote-control launcher.
using System;

namespace CommonWin32
{
	public static class MeldaTraExtAPI
	{
		public static class OSD
		{
			public static IntPtr Create(int graphID, int left, int top, int right, int bottom, bool radio, string name, int transparency, int windowID) { return IntPtr.Zero; }
			public static void Destroy(IntPtr id) { }
			public static void Show(IntPtr id, bool visible) { }
			public static bool Draw2(IntPtr id, int width, int height, IntPtr bits, int left, int top, bool scaleToMax) { return false; }
			/// <summary>The overlay would cover the video panel the picture is shown in: its size; false without one.</summary>
			public static bool GetOSDWindowSize(ref int width, ref int height)
			{
				System.Drawing.Rectangle video = ElmeVex.VideoPanels.Manager._m?.GetMainDisplayRectangle() ?? System.Drawing.Rectangle.Empty;
				if (video.IsEmpty) return false;
				width = video.Width;
				height = video.Height;
				return true;
			}
		}

		public static class OSDSettings
		{
			public static bool IsGuiMode() { return false; }
			// OSD skin chosen in the options, handed to the engine's OSD.
			public static string g_OptionsHelperOsdSkin;
			public static bool g_OptionsHelperChanged;
		}

		// Options of the engine's remote-control launcher: there is no launcher, so Get gives null.
		public class RemoteControlOptions
		{
			public bool m_StartupTreyTool;
			public static RemoteControlOptions Get(bool create) { return null; }
			public void Set() { }
			public static void ForceCloseLuancher() { }
		}
	}
}
