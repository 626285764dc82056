namespace BaseEngine
{
/// <summary>
/// Тип списка модулей для возврата
/// </summary>
public enum EModuleListType
{
  /// <summary>Возвращает все загруженные, включая удаленные из средств или открепленные из графа устройства</summary>
  AllDevices = 0,
  /// <summary>Все работающие (не открепленные из графа и не удаленные из средств)</summary>
  OnlyStartedDevices = 1,
  /// <summary>Только работающие плагины (все кроме тюнеров и Rend)</summary>
  Plugins = 2,
  /// <summary>
  /// Values 0 to 8 are fixed numbers, so new kinds go after the last one.
  /// </summary>
  RemoteControl = 3,
  /// <summary>Список загруженных не проинициализированных модулей из текущего скана устройств</summary>
  DetectedDevices = 4,
  /// <summary>Все загруженные Dshow фильтры (загружаются все что относится к шаблонам "bfc_.dll" или "dv_bfc_.ax", по умолчанию, даже если модуль отключен</summary>
  ProgDvbModule_All = 5,
  /// <summary>Запущенные в данный момент модули Dshow (как Directx11 так и KsProxy устройства), при загрузки графа или при применении компоновки  Подключенные к входам в текущем графе устройств. Implemented - полуреализованно в Directx11_DVS т.к. будет влиятиь на работу RendFilter</summary>
  ProgDvbModule_Loaded = 6,
  /// <summary>
  /// ProgDvbModule_All, _Loaded and _OfCurrentChannel are 5, 6 and 7. Only the names set them
  /// apart.
  /// </summary>
  ProgDvbModule_OfCurrentChannel = 7,
  Visualization = 8,
  /// <summary>Started devices except network sources</summary>
  StartedNotNet = 9,
  /// <summary>All devices except network sources</summary>
  FullListNotNet = 10,
}
} //BaseEngine
