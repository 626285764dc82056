using System;
using System.Collections;
using System.Collections.Generic;

namespace ElmeVex
{
  public partial class EpgChannelData
  {
    public string m_Caption;     // название канала
    public string m_Provider;    // название провайдера
    public int m_ImageIndex;     // индекс картинки с логотипом
    public ArrayList m_Telecasts = new ArrayList();  // телепередачи для канала
    // телепередачи, которые идут в данный момент по каналу
    public EpgTelecastData m_ActiveTelecast;
    // телепередачи, которые еще только предстоит посмотреть
    public EpgTelecastData m_NextTelecast;

    // класс для сортировки каналов по провайдерам и каналам
    public class IEpgChannelComparer : IComparer<EpgChannelData>
    {
      public virtual int Compare(EpgChannelData ch1, EpgChannelData ch2)
      {
        return CompareByProvider(ch1, ch2);
      }
    }

    // класс для сортировки каналов по ID
    public class IEpgChannelComparerByID : IComparer<EpgChannelData>
    {
      public virtual int Compare(EpgChannelData ch1, EpgChannelData ch2)
      {
        // Orders by identifier only, so two channels with equal IDs compare as equal whatever
        // their names.
        return ch1.m_ChannelID.CompareTo(ch2.m_ChannelID);
      }
    }

    public static int CompareByProvider(EpgChannelData ch1, EpgChannelData ch2)
    {
      // Channels with different providers are ordered by provider, and an empty provider sorts
      // after any named one.
      if(ch1.m_Provider != ch2.m_Provider)
      {
        if(ch1.m_Provider == "")
          return 1;
        if(ch2.m_Provider == "")
          return -1;
        return ch1.m_Provider.CompareTo(ch2.m_Provider);
      }
      // Within one provider, captions are ordered the same way, with an empty caption last.
      if(ch1.m_Caption != ch2.m_Caption)
      {
        if(ch1.m_Caption == "")
          return 1;
        if(ch2.m_Caption == "")
          return -1;
        return ch1.m_Caption.CompareTo(ch2.m_Caption);
      }
      return 0;
    }

    // количество телепередач для канала
    public int Count
    {
      get {return m_Telecasts.Count;}
    }

    // возвращает телепередачу по индексу
    // если индекс вышел за границы, то возвращает null
    public EpgTelecastData this[int index]
    {
      get
      {
        // An out-of-range index gives null instead of throwing, so callers must check the result.
        if(index < 0 || index >= m_Telecasts.Count)
          return null;
        return m_Telecasts[index] as EpgTelecastData;
      }
      set
      {
        // An out-of-range index is silently ignored, and the list never grows through the indexer.
        if(index >= 0 && index < m_Telecasts.Count)
          m_Telecasts[index] = value;
      }
    }
  }
}
