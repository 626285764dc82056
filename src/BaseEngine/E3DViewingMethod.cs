namespace BaseEngine
{

  /// <summary>
  /// Values 0 to 4 are fixed numbers. Keep them when adding methods.
  /// </summary>
  public enum E3DViewingMethod
  {
    E3DVVM_Source        = 0,
    E3DVVM_LeftImageOnly = 1,
    // Анаглиф
    E3DVVM_Anaglyph      = 2,
    // NVIDIA 3D Vision (В чистом виде, как есть. Тут нету дополнительных параметров просмотра под очки).
    E3DVVM_NVIDIA3DVision = 3,
    // Архимед
    E3DVVM_Interlace     = 4,
  }
}
