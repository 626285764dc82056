namespace BaseTypes
{
/// <summary>
/// Для режима 3D.
/// </summary>
public enum E3DFormat
{
  /// <summary>
  /// None is 0xFF, not 0, so the zero default is m2D.
  /// </summary>
  None = 0xFF,
  m2D = 0,
  m3D_LR = 1, //накладка лево-право
  m3D_RL = 2, //накладка право-лево
}
} //namespace
