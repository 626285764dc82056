namespace BaseEngineCP
{
#if DUPLICATE // built from src/BaseEngine/EngineConsts.cs
/// <summary>
/// Update is 0, so the zero default is Update, not Started. RecordStopedFromEngine is raised before
/// Finished, as its comment says.
/// </summary>
public enum ERecordUpdateType
{
  /// <summary>
  /// Начало записи, кооллекции создаваемые под него в данном массиве наполняются не постоянно.
  /// </summary>
  Started = 1,
  /// <summary>
  /// Обновление записи
  /// </summary>
  Update = 0,
  /// <summary>
  /// Конец записи, значение из MServ, кроме проверки количества ошибок в ArrayAudio
  /// и ArrayVidео для метода PlaybackStop не используется
  /// </summary>
  Finished = 2,
  /// <summary>
  /// Запись остановлена внутренним алгоритмом движка (не запущения и т.п.)
  /// будет вызван Finished, после вызова данного события
  /// </summary>
  RecordStopedFromEngine = 3,
}
#endif
} //BaseEngineCP
