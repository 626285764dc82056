namespace  BaseTypes.ChannelsTreeFormat
{

/// <summary>
/// Режим выделения подсписка из document
/// </summary>
public enum ESubListType
{
  /// <summary>Выделяет все каналы</summary>
  All = 0,
  /// <summary>Выделяет все радиоканалы и телеканалы сгрупированные по тюнерам</summary>
  RadioAndTV = 1,
  /// <summary>Выделяет все каналы данного трансдьюсера</summary>
  Transponder = 2,
  /// <summary>Выделяет все каналы из гайда, которые <b>могут быть</b> сейчас запущены</summary>
  CurrentChannelList = 3,
  /// <summary>Выделяет все каналы для тюнера с указанным ID</summary>
  ForDeviceID = 4,
}
} //namespace
