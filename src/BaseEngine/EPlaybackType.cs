/*
 * Playback source kinds; PT_Channel, zero, is the default of unset fields.
 */
namespace BaseEngine
{
public enum EPlaybackType
{
  PT_Channel = 0,
  PT_File = 1,
  PT_Clip = 2,
  PT_ClipOverNetModule = 3,
  PT_ChannelWithoutTimeShift = 4,
}
}
