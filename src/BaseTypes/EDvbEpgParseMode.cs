namespace BaseTypes
{
/// <summary>
/// Режим разбора EIT
/// </summary>
public enum EDvbEpgParseMode
{
  /// <summary>запрещен</summary>
  Disabled = 0,
  /// <summary>разрешен</summary>
  Enabled = 1,
  /// <summary>в зависимости от камня</summary>
  Auto = 2,
}
} // BaseTypes
