namespace BaseTypes
{

/// <summary>Источник логотипа</summary>
  public enum ELogoSourceOfProvider
  {
    /// <summary>
    /// None is 0 and so is the default.
    /// </summary>
    None = 0,
    // *.Таблица *.Файлов
    Local = 1,
    // ChannelList.
    ChannelList = 2,
    // Guide
    Guide = 3,
  };
}
