/*
 * Each platform must supply Sleep and NativeOpenURL, while the power, shortcut and boot hooks do
 * nothing and IsSlowCPU returns false. OpenURL turns any exception from NativeOpenURL into the
 * error sound and a false result. ErrorBeep plays the same sound.
 */
using CPC.PlatformDepended;

namespace UIC.PlatformDepended
{
	public abstract class SystemFunctions: ISystemFunctions
	{
		public abstract void Sleep ();

		public virtual void PowerOff (bool IsNeedDialog)
		{
		}

		public virtual void Hibernate ()
		{
		}

		public virtual void TryRunAceStreamEngine ()
		{
		}

		public bool OpenURL (string uri)
		{
			try {
				NativeOpenURL (uri);
				return true;

			} catch {
				// Relies on API.UiSounds having been set.
				API.UiSounds.PlayError ();
				return false;
			}
		}

		public abstract void NativeOpenURL (string s);

		public virtual void DumpAndroidLogToFile ()
		{
		}

		public virtual void CreateShortcut ()
		{
		}

		public virtual bool IsSlowCPU ()
		{
			return false;
		}

		public virtual void ErrorBeep ()
		{
			API.UiSounds.PlayError ();
		}

		public virtual void SetStartApplicationAfterBoot (bool en)
		{
		}
	}
}
