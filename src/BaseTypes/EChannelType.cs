namespace BaseTypes
{
  /// <summary>Тип канала</summary>
  public enum EChannelType
  {
    /// <summary>Канал - видео</summary>
    Tv = 0,
    /// <summary>Канал - радио</summary>
    Radio = 1,
    /// <summary>Данные</summary>
    Other = 2,
  }
}
