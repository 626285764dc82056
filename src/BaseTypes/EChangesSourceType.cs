/*
 * Where a change came from, as one value.
 */
namespace BaseTypes
{
  using BaseEngine.DeviceInfo;

  /// <summary>Источник вносимых изменений</summary>
  public enum EChangesSourceType
  {
    None = 0,
    Automatic = 1,
    /// <summary>
    /// Guide shares 1 with Automatic, so the two compare equal and cannot be told apart.
    /// </summary>
    Guide = 1,
    ChannelList = 2,
    Manual = 3,
  }
}
