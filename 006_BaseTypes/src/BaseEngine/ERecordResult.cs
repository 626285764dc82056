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
}
}
