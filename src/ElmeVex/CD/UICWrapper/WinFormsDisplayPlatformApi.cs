using System;
using System.Windows.Forms;
using IxroTor.Tools;
using UIC.PlatformDepended;

namespace ElmeVex.CD.UICWrapper
{
	/// <summary>
	/// The desktop's display answers for the UIC layer (the options pages read the OSD transparency).
	/// </summary>
	class WinFormsDisplayPlatformApi : IDisplayPlatformApi
	{
		public override void GetScreenSize(UIC.AppWindows.AppWindow ownerAppWindow, out double WidthDip, out double HeightDip, out double density)
		{
			density = UiScale.SystemDensity;
			WidthDip = Screen.PrimaryScreen.Bounds.Width / density;
			HeightDip = Screen.PrimaryScreen.Bounds.Height / density;
		}

		// the desktop has no screen lock to hold
		public override void SetKeepScreenOn(bool enabled)
		{
		}

		// the WinForms views take the font size when a page is built
		public override void UpdateFontSize()
		{
		}

		// the stored UIC value, 0 when none is stored (-1)
		public override int GetCurrentOsdTransparency()
		{
			return Math.Max(0, UIC.Options.OsdTransparency);
		}
	}
}
