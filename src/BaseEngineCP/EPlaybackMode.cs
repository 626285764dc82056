namespace BaseEngineCP
{
#if DUPLICATE // built from src/BaseEngine/EngineConsts.cs
public enum EPlaybackMode
{
  TVChannel = 0,
  RadioChannel = 1,
  TvFile = 2,
  RadioFile = 3,
  /// <summary>
  /// None is 4, not 0, so the zero default is TVChannel.
  /// </summary>
  None =4
}
#endif
}
