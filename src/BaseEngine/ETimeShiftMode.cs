/*
 * Time-shift buffer modes; NoBuffer, zero, is the default value.
 */
namespace BaseEngine
{
public enum ETimeShiftMode
{
  NoBuffer = 0,
  OneChannel = 1,
  AllChannels = 2,
  NotStopDeviceAndTimeShift = 3,
}
}
