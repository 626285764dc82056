namespace BaseTypes
{
/// <summary>
/// Типы конверторов/Lnb 
/// </summary>
public enum ELnbTypes
{
  /// <summary>
  /// KuUniversal is 0 and so is the default.
  /// </summary>
  KuUniversal = 0,
  KuCircular = 1,
  CBand = 2,
  StackedCBand = 3,
  KaOneBand = 4,
  KaTwoBands = 5,
}
}
