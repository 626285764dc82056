using System.Media;

using NoPCL;

namespace ElmeVex
	{
	/// <summary>
	/// Alert sounds use the Windows system sound scheme, so the user's sound settings decide what
	/// plays.
	/// </summary>
	public class GuiSounds
		{
		public static void ErrorBeep()
			{
			SystemSounds.Beep.Play();
			}

		public static void NotificationBeep()
			{
			SystemSounds.Asterisk.Play();
			}
		}
	}
