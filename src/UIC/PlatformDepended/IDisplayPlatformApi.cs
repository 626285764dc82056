using CPC.Helpers;

namespace UIC.PlatformDepended
{
    /// <summary>
    /// Some display related API. In mobile versions has platform depended code.
    /// </summary>
    public abstract class IDisplayPlatformApi
    {
        /// <summary>
        /// Default leaves the passed format unchanged.
        /// </summary>
        public virtual void UpdateDisplayFormat(ref EDisplayFormat format)
        {

        }
        public virtual void ApplyLockOrientation(ELockOrientation lo)
        {}
        public virtual void SetupSafeAreaAndOtherOSParams()
        {
        }

        public virtual void SetBrightness(double v)
        { }
        /// <summary>
        /// -1 is returned when the platform has no brightness control; real values come only from
        /// overrides.
        /// </summary>
        public virtual double GetBrightness()
        {
            return -1;
        }
        /// <summary>
        /// way i know - for internal mobile OSD
        /// </summary>
        /// <param name="ownerAppWindow"></param>
        /// <param name="WidthDip"></param>
        /// <param name="HeightDip"></param>
        /// <param name="density"></param>
        public abstract void GetScreenSize(UIC.AppWindows.AppWindow ownerAppWindow, out double WidthDip, out double HeightDip, out double density);
        /// <summary>
        /// In mobile screen saver on/off.
        /// </summary>
        /// <param name="enabled"></param>
        public abstract void SetKeepScreenOn(bool enabled);
        public abstract void UpdateFontSize();
        /// <summary>
        /// Each platform must report its current OSD transparency.
        /// </summary>
        public abstract int GetCurrentOsdTransparency();
    }
}
