/*
 * Holds settings for three dialogs in two forms. The first form is managed classes with public
 * fields and defaults. The second is unsafe sequential structs with fixed total sizes for
 * unmanaged memory. The structs carry the same kinds of values plus transaction, session and
 * protocol fields that the classes lack. They keep logins and passwords in fixed UTF-16 char
 * buffers instead of strings. No code here copies between the two forms.
 */
using System.Runtime.InteropServices;

using BaseTypes;

namespace MinoBex.Dialogs
{
  public enum EOperation { oGetDialog, oGetStatistic, oCreateAcount, oCheckAccount }
  public enum EProtocol { pUnicast, pMulticast, pBroadcast }
  /// <summary>
  /// Only 0 and 2 are named, so casting the integer 1 to EFormat gives a value with no name.
  /// </summary>
  public enum EFormat { fTS = 0, fASF = 2 }

  public class InternetGateClient : Base
  {
    public EOperation m_Operation = EOperation.oGetDialog;
    public string m_Login = string.Empty;
    public string m_Password = string.Empty;
  }

  public class InternetGateServer : Base
  {
    public string m_Login = string.Empty;
    public string m_Password = string.Empty;
    public EOperation m_Operation = EOperation.oGetDialog;
    public System.Collections.Generic.List<string> m_VideoEncoders = null;
    public int m_VideoEncoderIndex = Base.c_DefaultIndex;
    public int m_VideoBitrate = 0;
    public int m_VideoQuality = c_DefaultIndex; // < 0 - используется битрейт, иначе - качество по DirectShow
    public System.Collections.Generic.List<string> m_AudioEncoders = null;
    public int m_AudioEncoderIndex = Base.c_DefaultIndex;
    public int m_AudioBitrate = c_DefaultIndex;
    public bool m_bResize = false;
    public int m_ResizeWidth = 0;
    public int m_ResizeHeight = 0;
    public long m_Traffic = 0;
    public int m_Errors = -1;
    public bool m_Connected = false;
  }

  public class ProgMediaClient : Base
  {
    public EOperation m_Operation = EOperation.oGetDialog;
    public EFormat m_Format = EFormat.fTS;
    public System.Net.IPAddress m_ServerIP;
    public int m_Port = 0;
    public long m_TrafficCount = 0;
    public int m_ErrorCount = 0;

    public string m_AdminPassword;
    public string m_UserPassword;
  }

  /// <summary>
  /// Size fixes the whole struct at 216 bytes regardless of the declared fields, and Pack = 8 caps
  /// alignment at eight bytes; reordering or resizing a field shifts every later offset while the
  /// total stays the same.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8, Size = 216)]
  unsafe struct SInternetGateClient
  {
    fixed uint m_TransactionID[4];
    int Operation;
    fixed uint m_SessionIP[4];
    int m_SessionPort;
    int m_ProtocolType;
    /// <summary>
    /// Each buffer holds half of c_AccountMaxLength, by integer division, plus one char; a constant
    /// of 33 would give 16 + 1 = 17 chars.
    /// </summary>
    fixed char m_Login[(Base.c_AccountMaxLength / 2) + 1];
    fixed char m_Password[(Base.c_AccountMaxLength / 2)+1];
  }
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8, Size = 8272)]
  unsafe struct SInternetGateServer
  {
    fixed uint m_TransactionID[4];
    int Operation;
    fixed uint m_SessionIP[4];
    int m_SessionPort;
    int m_ProtocolType;
    fixed char m_Login[(Base.c_AccountMaxLength / 2)+1];
    fixed char m_Password[(Base.c_AccountMaxLength / 2)+1];
    SVideoEncoders m_VideoEncoders;
    int m_VideoEncoderIndex;
    int m_VideoBitrate;
    int m_VideoQuality;
    SAudioEncoders m_AudioEncoders;
    int m_AudioEncoderIndex;
    int m_AudioBitrate;
    /// <summary>
    /// The managed class uses bool and int here, while this layout stores a one-byte flag and
    /// 16-bit sizes, so widths or heights above 32767 do not fit.
    /// </summary>
    byte m_bResize;
    short m_ResizeWidth;
    short m_ResizeHeight;
    long m_Traffic;
    int m_Errors;
    byte m_Connected;
    fixed uint m_ReservedSpaceForFEutureFileds[0x100];	
  }
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8, Size = 248)]
  unsafe struct SProgMediaClient
  {
    fixed uint m_TransactionID[4];
    int Operation;
    int m_Protocol;
    fixed uint m_ServerIP[4];
    int m_Port;
    int m_StreamType;
    long m_TrafficCount;
    int m_ErrorCount;

    fixed char m_AdminPassword[(Base.c_AccountMaxLength / 2) + 1];
    fixed char m_UserPassword[(Base.c_AccountMaxLength / 2) + 1];
  }

  
}
