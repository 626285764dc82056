/*
 * Names the kinds of playback, numbered consecutively from zero.
 */
namespace BaseTypes
{
	public enum EPlaybackType
	{
		/// <summary>
		/// Zero, so this is the enum's default value.
		/// </summary>
		PT_Channel = 0,
		PT_File,
		PT_Clip,
		PT_ClipOverNetModule,
		PT_ChannelWithoutTimeShift
	}
}
