namespace BaseTypes
{
/// <summary>
/// Тип обрезки
/// </summary>
  public enum ERollOffValues
  {
    /// <summary>
    /// NotDefined is 0, so an unset value is distinct from any roll-off.
    /// </summary>
    NotDefined = 0,
    r20 = 1,
    r25 = 2,
    r35 = 3,
  } // BaseTypes
}
