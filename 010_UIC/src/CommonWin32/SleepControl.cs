using System.ComponentModel;
using System.Diagnostics;

namespace CommonWin32
{
	/// <summary>
	/// Switches the computer off through the system's shutdown command.
	/// </summary>
	public static class SleepControl
	{
		/// <summary>
		/// force closes programs that do not end by themselves. False when the command is missing.
		/// </summary>
		public static bool PowerOff(bool force)
		{
			try
			{
				Process.Start(new ProcessStartInfo("shutdown", force ? "/s /f /t 0" : "/s /t 0") { UseShellExecute = false, CreateNoWindow = true });
				return true;
			}
			catch (Win32Exception)
			{
				return false;
			}
		}
	}
}
