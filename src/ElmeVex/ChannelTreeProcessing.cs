using System;
using System.Collections;
using System.Windows.Forms;
using ElmeVex;

namespace ElmeVex
{
  /// <summary>
  /// класс для обработки диалога с каналами с целью фильтрации каналов по разным
  /// параметрам
  /// </summary>
  public partial class ChannelTreeProcessing
  {
    // режимы фильтрации каналов
    public enum ChannelFilter { ShowAll, CurrentProvider, CurrentPage, CurrentTreeFolder }

    // что отображается
    public ChannelFilter m_channelFilter = ChannelFilter.ShowAll;

    /// <summary>
    /// хег для каналов текущего провайдера
    /// </summary>
    protected Hashtable m_curProviderChannels = new Hashtable();
    /// <summary>
    /// хег для каналов из текущей страницы
    /// </summary>
    protected Hashtable m_curPageChannels = new Hashtable();
    /// <summary>
    /// хег для каналов из текущей папки
    /// </summary>
    protected Hashtable m_curTreeFolderChannels = new Hashtable();

    public ChannelTreeProcessing()
    {
    }

    /// <summary>
    /// инициализация нового режима отображения каналов
    /// </summary>
    public void Init()
    {
      // очищаем хег
      m_curProviderChannels.Clear();
      // All three tables are cleared so entries for a previous provider, page or folder cannot
      // survive into the new mode.
      m_curPageChannels.Clear();
      m_curTreeFolderChannels.Clear();

      // и заполняем
      FillHegs();
    }

    /// <summary>
    /// функция определяет, нужно ли отображать канал или нет в зависимости от
    /// того, что мы показываем в окне выбора каналов
    /// </summary>
    /// <param name="channelData">класс с информацией о канале</param>
    /// <returns>true - нужно отображать канал в окне выбора</returns>
    public bool ValidateChannel(EpgChannelData channelData)
    {
      // Membership is looked up by channel identifier, so any filter but ShowAll shows nothing
      // until Init has filled the tables.
      switch(m_channelFilter)
      {
        // показываем все каналы
        case ChannelFilter.ShowAll          : return true;
        // показываем каналы только текущего провайдера
        case ChannelFilter.CurrentProvider  : return m_curProviderChannels.Contains(channelData.m_ChannelID);
        // показываем каналы из текущей страницы
        case ChannelFilter.CurrentPage      : return m_curPageChannels.Contains(channelData.m_ChannelID);
        // показываем каналы из текущей папки
        case ChannelFilter.CurrentTreeFolder: return m_curTreeFolderChannels.Contains(channelData.m_ChannelID);
      }
      // Reached only for a filter value outside the enum, and such a channel is hidden.
      return false;
    }

    /// <summary>
    /// функция инициализирует хеги с каналами для всех режимов отображения
    /// </summary>
    private void FillHegs()
    {
      NETEpgTreeFolder folder = NETEpgTree.DEgpTree.CurTreeFolder;
      EpgChannelData curChannel = null;

      // Without a current channel, curChannel stays null and is passed on as null.
      if(EpgStorage.DEpgData.CurrentChannel != null)
      {
        ChannelId channelId = EpgStorage.DEpgData.CurrentChannel.m_ChannelID;
        curChannel = EpgStorage.GetChannelById(ref channelId);
      }

      // The tables are filled from the folder's nodes only when the current folder is a channel
      // folder; otherwise they stay empty after Init.
      if(folder != null && folder.m_Parameters.IsChannel())
        FillHegTrackChannels(folder.Nodes, curChannel);
    }
  }
}
