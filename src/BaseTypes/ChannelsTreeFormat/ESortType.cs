namespace BaseTypes.ChannelsTreeFormat
{
  using System;

  /// <summary>
  /// Режим сортировки списка
  /// </summary>
  public enum ESortType
  {
    /// <summary>
    /// Popularity and AsInSource take 3 and 4 implicitly, so DEFAULT_AS_IN_SOURCE equals
    /// AsInSource. Unsort is -1.
    /// </summary>
    Unsort = -1,
    Caption = 0,
    Number = 1,
    Type = 2,
    /// <summary>
    /// Популярность
    /// </summary>
    Popularity,
    /// <summary>
    /// В том порядке в котором происходит получение каналов из источника
    /// </summary>
    AsInSource,
    /// <summary>Порядок зависит от поставщика канала, тот же что и в источнике</summary>
    DEFAULT_AS_IN_SOURCE = 4,
  }
}
