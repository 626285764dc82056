/*
 * Desktop system actions. The shared SystemFunctions field holds a DesktopSystemFunctions, whose
 * overrides put the machine to sleep or hibernation through Windows Forms and open links through
 * the shell.
 */
using System.Diagnostics;

namespace CPC
{
	public static partial class PlatformDepended
	{
		public static ISystemFunctions SystemFunctions = new DesktopSystemFunctions();

		/// <summary>
		/// System actions of the desktop.
		/// </summary>
		public class DesktopSystemFunctions : UIC.PlatformDepended.SystemFunctions
		{
			public override void Sleep()
			{
				// The two false flags mean the suspend is not forced and wake events stay enabled.
				System.Windows.Forms.Application.SetSuspendState(System.Windows.Forms.PowerState.Suspend, false, false);
			}

			public override void Hibernate()
			{
				System.Windows.Forms.Application.SetSuspendState(System.Windows.Forms.PowerState.Hibernate, false, false);
			}

			public override void NativeOpenURL(string s)
			{
				Process.Start(new ProcessStartInfo(s) { UseShellExecute = true });
			}
		}
	}
}
