/*
 * By default the mode reports fullscreen, and safe-area padding follows IsFullscreen, so
 * overriding IsFullscreen alone changes both answers.
 */
namespace UIC.PlatformDepended
{
	public class IMobileFullscreenMode
	{
		public virtual bool IsFullscreen ()
		{
			return true;
		}

		public virtual bool IsRequestSafeAreaPadding ()
		{
			return IsFullscreen ();
		}

		public virtual void Set (bool isFullscreen)
		{
		}

		public virtual void ReApply ()
		{
		}
	}
}
