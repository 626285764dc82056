namespace BaseTypes.ChannelsTreeFormat
{
  using System;

  /// <summary>
  /// Настройка отображения номеров и LCN
  /// </summary>
  [Flags]
  public enum EChannelNumberMode
  {
    /// <summary>Не задано</summary>
    None = 0,
    /// <summary>
    /// Single bits, so modes combine. For example, Numbers|Bitrates is 5.
    /// </summary>
    Numbers = 1,
    SatPositions = 2,
    Bitrates = 4,
    NoEpgStateAndNumbersField = 8,
  }
}
