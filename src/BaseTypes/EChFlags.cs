namespace BaseTypes
{
  using System;

  /// <summary>
  /// Ручные флаги
  /// </summary>
  [Flags]
  public enum EChFlags
  {
    // NoFlags
    NoFlags = 0x00000000,
    // Шифруется
    Scrambled = 0x00000001,
    // Потерянны доп поля, подлежит вручную
    LostedExtFieldsInEngine = 0x00000002,
    // Данные EPG присланны с транспондера/потока
    IsDynamicEpg = 0x00000004,
    // Канал для взрослых(устанавливается вручную пользователем)
    AdultChannel = 0x00000010,
    // Канал требует пароля для доступа к просмотру, этот флаг истенен неавторизованому пользователю
    LoginPassword = 0x00000020,
    /// <summary>
    /// Bit 0x40. Together with AdultChannel (0x10) it makes up ManualFlagsMask (0x50). The other
    /// flags lie outside that mask.
    /// </summary>
    Favorite0 = 0x00000040,
    // Канал сетевой (IPTV), ошибки канала в данном случае скорее являются ошибкой подключения или недоступности канала для просмотра, не могут быть отображены на экран
    WebChannel = 0x00000080,
    /// <summary> the file channel the interface played last in its folder </summary>
    CurrUiPlayback = 0x00000100,
    // Маска пользовательских флагов
    ManualFlagsMask = 0x00000050,
  }
}
