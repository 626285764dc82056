/*
 * Connection status as one signed number: 0 to 9 are stages from Offline to Recording, and each
 * negative value is a failure.
 */
namespace BaseEngine
{
public enum ENetworkConnectionStatus
{
  Offline = 0,
  LinkUpdating = 1,
  Locating2 = 2,
  Connecting = 3,
  Preparing2 = 4,
  PreparingTooLong = 5,
  Buffering  = 6,
  Playing  = 7,
  Paused  = 8,
  Recording  = 9,
  Error  = -1,
  /// <summary>
  /// NetError_ codes run from -102 to -122 with gaps, for example none at -115.
  /// </summary>
  NetError_HostNotFounded = -102,
  NetError_BadAddress = -103,
  NetError_DnsError = -104,
  NetError_ConnectionFailed = -105,
  NetError_SendDataFailed = -106,
  NetError_InvalidURL = -107,
  NetError_AnswerNotRecognized = -108,
  NetError_ResourceNotFounded404 = -109,
  NetError_HtmlAnswer = -110,
  NetError_TimeOut = -111,
  NetError_WindowsMediaNotInstalled = -112,
  NetError_NotSupported = -113,
  NetError_401InvalidLoginPass = -114,
  NetError_CannotFindActivePeers = -120,
  NetError_AceNotInstalled = -121,
  NetError_NoAdsOnly = -122,
  /// <summary> HTTP answers 403 and 503 of the stream server </summary>
  HttpError_Forbidden = -403,
  /// <summary>
  /// HTTP errors are the status code negated, so 503 maps to -503 and 403 to -403.
  /// </summary>
  HttpError_ServiceUnavailable = -503,
}
}
