// Stand-in for the system's power-off (an outside thing): the machine is never switched off here;
// the request is only written to the console.
using System;

namespace CommonWin32
{
	public static class SleepControl
	{
		/// <summary>
		/// force closes programs that do not end by themselves. False: nothing is switched off.
		/// </summary>
		public static bool PowerOff(bool force)
		{
			Console.WriteLine("PowerOff requested (stand-in), force=" + force);
			return false;
		}
	}
}
