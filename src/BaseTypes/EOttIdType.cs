namespace BaseTypes
{
  /// <summary>
  /// Three id kinds; Channel, zero, is the default of an unset field.
  /// </summary>
  public enum EOttIdType
  {
    Channel = 0,
    Film = 1,
    File = 2,
  }
}
