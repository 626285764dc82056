namespace BaseEngineCP
{
using System.Collections.Generic;
using BaseEngine;

#if DUPLICATE // built from src/BaseEngine/IEqualizerImplementation.cs
/// <summary>Управляет фильтром-еквалайзером</summary>
public interface IEqualizerImplementation
{
  /// <summary>Возвращает сведения о службах, а так же текущую службу</summary>
  List<CommonEqPreset> GetPressets(out short currentID);
  ///<summary>Устанавливает новый фильтр (id)</summary>
  void SetPreset(short id);
  /// <summary>Возвращает информацию о текущем фильтре</summary>
  string GetCurrentPreset(out short id, string userCaption);
  /// <summary>Получает массив частот</summary>
  List<int> GetBandsFreq();
  /// <summary>Получает массив корректировок</summary>
  List<short> GetBandsValues(out short minValue, out short Maxvalue);
  /// <summary>Устанавливает частоту 14я это 3.2kHz, NVP_EQ_BANDS-1 16kHz, 15я и 16я равны</summary>
  void SetBand(short index, short value);
  /// <summary>Получает состояние</summary>
  bool IsEnabled();
  /// <summary>Получает состояние эквалайзера не установлен(flat/bypass)</summary>
  bool IsEqualizerNone();
  /// <summary>
  /// The Is...Possible members report optional features. The AGC members read and set that
  /// feature's state.
  /// </summary>
  bool IsAgcPossible();
  bool AgcIsEnabled();
  void AgcEnable(bool en);
  bool IsSpectrumPossible();
}
#endif
}//namespace
