namespace BaseEngine
{
using BaseTypes;

/// <summary>
/// Состояние приложения
/// </summary>
public enum EApplicationState
{
  /// <summary>
  /// Values start at 1, so 0 is not a named state.
  /// </summary>
  Suspend = 1,
  Resume = 2,
  Minimization = 3,
  Restore  = 4,
  UserSessionClosing = 5,
  UserSessionOpening = 6,
}
} //BaseEngine
