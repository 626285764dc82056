namespace BaseEngine
{
/// <summary>
/// Результат попытки запуска записи
/// </summary>
public enum ERecordResult
{
  OK = 0,
  /// <summary>
  /// Every failure is negative, so any result below OK means the record did not start.
  /// </summary>
  Error = -1,
  AccessError = -2,
  ProVersionLimit = -3,
  /// <summary> the limit check refused (a message was shown) </summary>
  GRAPH_RECORD_LIMIT_NOTIFICATION_CLIPS_SAVE = -4,
  /// <summary> no record: a clip download took its place </summary>
  GRAPH_RECORD_NEED_JUST_DOWNLOAD = 1,
  /// <summary> the graph was busy (locked) and no message is due </summary>
  Error_try_lock = -5,
}
}
