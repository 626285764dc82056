using System;

namespace BaseEngine.DeviceInfo
{
#if DUPLICATE // built from 006_BaseTypes
	/// <summary>
	/// Values are single bits set out of order; MultiDevice is 0x00100000 (1048576), between
	/// Network and FullTs.
	/// </summary>
	[Flags]
	public enum ECaps { None = 0, CI = 2048, LnbPowerControl = 512, DiseqCommands = 4, RemoteControl = 16, OptionsDlg = 256, BlindScan = 4096, RFScan = 8192, PLS = 32768, MISControl = 16384, Network = 524288, FullTs = 2097152, c22Khz = 8388608, NoTuner = 33554432, MultiDevice = 0x00100000, MAC = 0x04000000 }
#endif
	/// <summary>
	/// Single-bit values, so attributes can be combined with bitwise OR.
	/// </summary>
	public enum EAttributes { IsCanGetChannel = 0x02, IsNoTuner = 0x04, IsHaveFilters = 0x08, IsNetwork = 0x020, IsBlindScanSupport = 128, IsRFScanSupport = 256, IsMISControlSupport = 512, IsPLSSupport = 1024 }
#if DUPLICATE // built from 006_BaseTypes
	public enum EState { None = 0, ImpossibleForStart = 1, EnabledButError = 2, Started = 3 };
#endif
}
