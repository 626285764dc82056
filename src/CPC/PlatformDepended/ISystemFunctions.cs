/*
 * Contract for system actions: opening links, CPU speed check, power states, error beep, log dump,
 * shortcuts and start after boot.
 */
namespace CPC
{
	public static partial class PlatformDepended
	{
		/// <summary>
		/// System actions; implemented by UIC.PlatformDepended.SystemFunctions.
		/// </summary>
		public interface ISystemFunctions
		{
			bool OpenURL(string uri);
			bool IsSlowCPU();
			void Hibernate();
			void ErrorBeep();
			void DumpAndroidLogToFile();
			void CreateShortcut();
			void SetStartApplicationAfterBoot(bool en);
		}
	}
}
