namespace BaseEngine
{
using System;

/// <summary>
/// Тип хранения
/// </summary>
public enum ETimeshiftStoreType
{
  /// <summary>
  /// Disabled is 0 and so is the default.
  /// </summary>
  Disabled = 0,
  Memory = 1,
  File = 2,
}
}
