namespace ElmeVex.UiEpg.EpgRenderers;
/// <summary>
/// Фильтр для каналов
/// </summary>
public enum EChannelsFilter
{
    /// <summary>
    /// Текущий список каналов вместе со всеми свёрнутыми папками
    /// </summary>
    CurrentChannelList, 
    /// <summary>
    /// Каналы только текущей папки. Журнал папок не видем
    /// </summary>
    CurrentFolder,
    /// <summary>
    /// Все каналы вместе с каналами журнала папок
    /// </summary>
    AllFromFromMgazine , 
}
