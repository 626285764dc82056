/*
 * By default voice input is unavailable: IsPossible and Request return false, and Stop does
 * nothing.
 */
using UIC.Actions;
using BaseTypes;
using CPC.Helpers;

namespace UIC.PlatformDepended
{
	public class IVoiceToText
	{
		virtual public bool Request ()
		{
			return false;
		}

		virtual public void Stop ()
		{
		}

		virtual public bool IsPossible ()
		{
			return false;
		}
	}
}
