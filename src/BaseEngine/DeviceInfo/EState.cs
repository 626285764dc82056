namespace BaseEngine.DeviceInfo
{
/// <summary>Состояние устройства см. MainEngine.UpdateTree</summary>
public enum EState
{
  None, //начальное состояние, обновление отменено, устройство не активно
  /// <summary>
  /// No explicit values, so None is 0, ImpossibleForStart 1, EnabledButError 2 and Started 3.
  /// </summary>
  ImpossibleForStart,
  EnabledButError, //отключено, по причине ошибки или отключения сети
  Started, //активно и работает
}
}
