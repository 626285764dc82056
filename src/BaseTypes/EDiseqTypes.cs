namespace BaseTypes
{
  /// <summary>
  /// Типы УКВП
  /// </summary>
  public enum EDiseqTypes
  {
    /// <summary>
    /// Switch types are 0 to 5. Positioners start at 0x10.
    /// </summary>
    DT_NONE = 0,
    DT_TONE_BUST = 1,
    DT_10 = 2,
    DT_22KHZ = 3,
    DT_11 = 4,
    // Нестандартный режим 22kHz между 10ю портом.
    DT_MutltiSwitch = 5,

    //Позиционеры
    DT_Positioner = 0x10,
  }
}
