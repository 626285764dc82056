/*
 * Each platform must implement screen size, keep-screen-on, font update and OSD transparency. Lock
 * orientation, safe area, brightness and display format default to no-ops. GetBrightness returns
 * -1 unless overridden, and UpdateDisplayFormat may rewrite the format through its ref parameter.
 */
using UIC.Actions;
using CPC.Helpers;

namespace UIC.PlatformDepended
{
	public abstract class IDisplayPlatformApi
	{
		public abstract void GetScreenSize (UIC.AppWindows.AppWindow ownerAppWindow, out double WidthDip, out double HeightDip, out double density);

		public abstract void SetKeepScreenOn (bool enabled);

		public abstract void UpdateFontSize ();

		public abstract int GetCurrentOsdTransparency ();

		public virtual void ApplyLockOrientation (ELockOrientation lo)
		{
		}

		public virtual void SetupSafeAreaAndOtherOSParams ()
		{
		}
        
		public virtual void SetBrightness(double v)
        {	
        }

		public virtual double GetBrightness()
		{
			return -1;	
        }

        public virtual void UpdateDisplayFormat(ref EDisplayFormat format)
        {
        }
    }
}
