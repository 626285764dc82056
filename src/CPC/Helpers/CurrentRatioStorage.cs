using System;
using BaseTypes;
using CPC.Customization;
using CPC.Engines;
using CPC.Engines.Settings;
using Tools;

namespace CPC.Helpers
{
  /// <summary>
  /// Holds the current aspect ratio, where it came from, and the letterbox mode used for the extra
  /// zoom.
  /// </summary>
  public class CurrentRatioStorage
  {
    #region Data

    public Ratio Ratio
    {
      get { return _Ratio; }
    }
    Ratio _Ratio = Ratio.Unknow();
    
    ELetterBox _LetterBox = 0;

    /// <summary>
    /// -100 means not known yet and -1 means a free ratio; CalculAddZoomFromLetterBox treats any
    /// negative as no zoom.
    /// </summary>
    float _RatioXY = -100;


    /// <summary> Отношение сторон. Специальные ищзначения:
    /// -100 - неизвестно, будет установлено при первом получении информации
    /// -1 - свободный - оставить как есть;
    /// </summary>
    public float Value
    {
      get { return _RatioXY; }
    }
    #endregion

    #region Events from other modules

    /// <summary>
    /// Order matters: the global default is applied first, then the channel's values, which a later
    /// Player source cannot override.
    /// </summary>
    public void OnSetChannel(Channel channel)
    {
      _RatioXY = -100;

      if (!GlobalUI.DefaultRatio.IsAutoOrUnknow)
        SetFromERatio2(GlobalUI.DefaultRatio, ERatioSource.Custom);

      if (channel == null)
      {
        //Из файла это бывает
        CPC.Engines.Log.g_EngineLog.WriteLine("Ratio without channel!");
        _RatioSource = ERatioSource.None;
        _Ratio = Main.CurrentGraph_GetAutoRatio();
        // With no usable player ratio the default ratio is used, so Value never stays at -100
        // here.
        _RatioXY = _Ratio.Y > 0 ? _Ratio.FloatValue : RatioExtension.DefaultRatio.FloatValue;
        _LetterBox = 0;
      }
      else
      {
        SetChannelLetterBox(channel.m_LetterBox);
        if (!channel.m_Ratio.IsAutoOrUnknow || GlobalUI.DefaultRatio.IsAutoOrUnknow)
          SetFromERatio2(channel.m_Ratio, ERatioSource.ChannelProperties);
      }
    }
    #endregion

    /// <summary>
    /// The order of members is the priority: anything above Player beats player reports.
    /// </summary>
    public enum ERatioSource { None, Player, Custom, ChannelProperties, Manual }

    ERatioSource _RatioSource = ERatioSource.None;

    public bool IsNotFromPlayer { get { return _RatioSource > ERatioSource.Player; } }

    /// <summary>
    /// A Player or None source cannot replace a fixed ratio set from Custom, ChannelProperties or
    /// Manual; an auto or unknown ratio always falls back to the player's with Player priority.
    /// </summary>
    public void SetFromERatio2(Ratio ratio, ERatioSource source)
    {
      // Два алгоритма:
      // 1. _Ratio приходит либо со второго, либо с третьего места и составляет приоритет над всем, кроме ручной установки
      // 2. Настройка из Провайдера или настройки по умолчанию всегда только когда _Ratio имеет приоритет Player.

      if (_RatioSource > ERatioSource.Player
        && source <= ERatioSource.Player)
      {
        if (!_Ratio.IsAutoOrUnknow)
          return;
      }
      
      _RatioSource = source;
      if (ratio.IsAutoOrUnknow)
      {
        _Ratio = Main.CurrentGraph_GetAutoRatio();
        _RatioSource = ERatioSource.Player;
      }
      else
      {
        _Ratio = ratio;
      }
      // A free ratio stores -1 so later zoom is skipped.
      _RatioXY = _Ratio.IsFree ? -1 : _Ratio.FloatValue;
    }

    public void SetChannelLetterBox(ELetterBox lb) { _LetterBox = lb; }

    void TryTakeFromCurrentChannel()
    {

    }

    /// <summary> Учитывая установки лет-боксов, 
    /// вычисляет, до какого максимума нужно увеличить картинку, чтобы получилось из 4:3 растянуть до 16:9 </summary>
    public float CalculAddZoomFromLetterBox()
    {
      // A channel letterbox of 0 means "not set" and falls back to the global AV setting.
      ELetterBox lb = _LetterBox != 0 ? _LetterBox : EnginesSettings.AV.m_LetterBoxMode;
      if (lb == ELetterBox.LBM_NONE)
        return 1;

      // No zoom for an unknown, free or unset ratio.
      if (_Ratio.Y == 0 || _RatioXY < 0 || _Ratio.Value == Ratio.FreeRatio().Value)
        return 1;

      Ratio r = Ratio.Unknow();
      switch (lb)
      {
        case ELetterBox.LBM_16_10: r = new Ratio(16, 10); break;
        case ELetterBox.LBM_16_9: r = new Ratio(16, 9); break;
        case ELetterBox.LBM_4_3: r = new Ratio(4, 3); break;
      }

      float zoom = 1;

      // Ratios within 0.02 count as equal and get no zoom.
      if (r.Y > 0 && Math.Abs(r.FloatValue - _Ratio.FloatValue) > 0.02f)
      {
        //Отличается - одновзначно что-то надо делать
        zoom = _Ratio.FloatValue/r.FloatValue;
        if (zoom < 1)
          zoom = 1/zoom;
      }
      return zoom;
    }
  }
}
