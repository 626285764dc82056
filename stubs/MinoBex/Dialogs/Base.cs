// Stand-in for the native option blocks of the old engine wrapper (014_MinoBex native half):
// the base of the option holders and the fixed-size encoder lists they embed.
namespace MinoBex.Dialogs
{
	public class Base
	{
		public const int c_AccountMaxLength = 64;
		public const int c_DefaultIndex = -1;
	}

	/// <summary> native list of video encoders (opaque) </summary>
	public struct SVideoEncoders { }

	/// <summary> native list of audio encoders (opaque) </summary>
	public struct SAudioEncoders { }
}
