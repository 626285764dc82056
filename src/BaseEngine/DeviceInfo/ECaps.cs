/*
 * Device capability bits that combine with bitwise OR; None, zero, means no bit is set.
 */
namespace BaseEngine.DeviceInfo
{
using System;

/// <summary>
/// Flags makes ToString list the set members, so CI | BlindScan prints "CI, BlindScan".
/// </summary>
[Flags]
public enum ECaps
{
  None              = 0x00000000,
  DiseqCommands     = 0x00000004,
  RemoteControl     = 0x00000010,
  OptionsDlg        = 0x00000100,
  LnbPowerControl   = 0x00000200,
  CI                = 0x00000800,
  BlindScan         = 0x00001000,
  RFScan            = 0x00002000,
  MISControl        = 0x00004000,
  PLS               = 0x00008000,
  Network           = 0x00080000,
  MultiDevice       = 0x00100000,
  FullTs            = 0x00200000,
  c22Khz            = 0x00800000,
  NoTuner           = 0x02000000,
  MAC               = 0x04000000,
}
}
