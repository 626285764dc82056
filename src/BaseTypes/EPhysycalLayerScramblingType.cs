namespace BaseTypes
{
/// <summary>
/// Тип Physycal Layer Scrambling
/// </summary>
public enum EPhysycalLayerScramblingType
{
  /// <summary>
  /// Root is 0 and so is the default.
  /// </summary>
  Root = 0,
  Gold = 1,
  Combo = 2,
}
}
