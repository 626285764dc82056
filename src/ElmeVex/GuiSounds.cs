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

	/// <summary>
	/// The UIC layer's sounds on the desktop: the error beep.
	/// </summary>
	class GuiUiSounds : UIC.PlatformDepended.IUiSounds
		{
		public override void PlayError()
			{
			GuiSounds.ErrorBeep();
			}
		}
	}
