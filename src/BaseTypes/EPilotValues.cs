namespace BaseTypes
{
/// <summary>
/// Тип значения сигнал pilot
/// </summary>
public enum EPilotValues
{
  /// <summary>
  /// NotDefined is 0, so an unset value differs from an explicit Off.
  /// </summary>
  NotDefined = 0,
  // Для явного указания 
  Off = 1,
  On = 2,
}
} // BaseTypes
