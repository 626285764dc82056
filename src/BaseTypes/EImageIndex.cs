namespace BaseTypes
{
/// <summary>
/// Тип текущего изображения
/// </summary>
public enum EImageIndex
{
  /// <summary>
  /// Values run from 0 with no gaps. For each channel kind the free image comes before the
  /// scrambled one.
  /// </summary>
  Node = 0,
  VideoFree = 1,
  VideoScrambled = 2,
  RadioFree = 3,
  RadioScrambled = 4,
  OtherFree = 5,
  OtherScrambled = 6,
}
} // namespace BaseTypes
