namespace BaseTypes
{
/// <summary>
/// Тип тюнера
/// </summary>
public enum ETunerTypes
{
  /// <summary>
  /// TUNER_ERROR is 0, so an unset value reads as an error, not as UNKNOW.
  /// </summary>
  TUNER_ERROR = 0,
  UNKNOW = 1,
  DVB_S = 2,//ATSC
  DVB_C = 3,
  DVB_T = 4,
  IPTV = 5,
  MPEG2 = 6,
  ATSC = 7,
  AnalogTV = 8,
  OnlineTV = 9,
  ISDB_T = 10,
}
}
