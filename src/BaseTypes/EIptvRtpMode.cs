namespace BaseTypes
{
  /// <summary>Настройки обработки RTP-пакетов</summary>
  public enum EIptvRtpMode
  {
    /// <summary>Если определен FEC, то включается обработка пакетов RTP, если нет --- отключается</summary>
    Auto = 1,
    /// <summary>Обязательно нужно использовать обработчик RTP-пакетов</summary>
    Enabled = 2,
    /// <summary>Обработчик RTP-пакетов не используется</summary>
    Disabled = 0,
  }
}
