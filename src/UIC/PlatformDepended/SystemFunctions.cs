/*
 * Abstract base for system functions: a platform must implement Sleep and NativeOpenURL, while the
 * power, shortcut and boot options default to doing nothing and IsSlowCPU to false.
 */
namespace UIC.PlatformDepended
{
    /// <summary>
    /// В мобильных это пусто
    /// </summary>
    public abstract class SystemFunctions : CPC.PlatformDepended.ISystemFunctions
    {
        public abstract void Sleep();

        public virtual void PowerOff(bool IsNeedDialog)
        { }
        public virtual void Hibernate()
        { }
        public virtual void TryRunAceStreamEngine()
        { }

        /// <summary>
        /// Any exception from NativeOpenURL is caught, plays the error sound through API.UiSounds
        /// and returns false, so that sound service must be assigned for this path.
        /// </summary>
        public bool OpenURL(string uri)
        {
            try
            {
                NativeOpenURL(uri);
                return true;
            }
            catch
            {
                PlatformDepended.API.UiSounds.PlayError();
                return false;
            }
        }
        public abstract void NativeOpenURL(string s);
        public virtual void DumpAndroidLogToFile()
        { }

        public virtual void CreateShortcut()
        { }

        public virtual bool IsSlowCPU()
        {
            return false;
        }

        public virtual void ErrorBeep()
        {
            PlatformDepended.API.UiSounds.PlayError();
        }

        public virtual void SetStartApplicationAfterBoot(bool en)
        { }

    }
}
