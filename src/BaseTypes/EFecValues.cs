namespace BaseTypes
{
/// <summary>
/// Внутреннне фектовые значения соответствуют значениям из MPEG7
/// </summary>
public enum EFecValues
{
  /// <summary>
  /// Values 11 to 13 follow FEC_9_10, so numeric order does not follow code rate.
  /// </summary>
  FEC_AUTO = 0,
  FEC_1_2 = 1,
  FEC_2_3 = 2,
  FEC_3_4 = 3,
  FEC_3_5 = 4,
  FEC_4_5 = 5,
  FEC_5_6 = 6,
  FEC_5_11 = 7,
  FEC_7_8 = 8,
  FEC_8_9 = 9,
  FEC_9_10 = 10,
  //старые и используемые в Vega
  FEC_1_4 = 11,
  FEC_1_3 = 12,
  FEC_2_5 = 13,
} // BaseTypes
}
