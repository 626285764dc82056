/*
 * Only PlayError must be implemented; the pause, navigation, click and impossible-move sounds are
 * silent unless overridden. SystemFunctions plays the error sound when opening a URL fails.
 */
using UIC.Actions;
using BaseTypes;
using CPC.Helpers;

namespace UIC.PlatformDepended
{
	public abstract class IUiSounds {
		public virtual void OnAppPause ()
		{
		}

		public abstract void PlayError ();



		public virtual void PlayLeft ()
		{
		}

		public virtual void PlayRight ()
		{
		}

		public virtual void PlayUp ()
		{
		}

		public virtual void PlayDown ()
		{
		}

		public virtual void PlayClick ()
		{
		}

		public virtual void ImpossibleMove ()
		{
		}
	}
}
