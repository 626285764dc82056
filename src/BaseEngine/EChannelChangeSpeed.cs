/*
 * Three channel-change speeds, ordered from Slow=0 to Fast=2.
 */
namespace BaseEngine
{
public enum EChannelChangeSpeed
{
  Slow = 0,
  Normal = 1,
  Fast = 2,
}
}
