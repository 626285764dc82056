namespace BaseEngine
{
/// <summary>
/// Состояние регистрации
/// </summary>
public enum ERegistrationState
{
  /// <summary>
  /// Registred is 0 and so is the default.
  /// </summary>
  Registred = 0,
  Trial = 1,
  InvalidKey = 2,
}
} //BaseEngine
