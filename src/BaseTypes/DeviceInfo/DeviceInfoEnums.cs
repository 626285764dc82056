/*
 * Defines the codes that describe a device: combinable capability bits in ECaps, a single run
 * state in EState, and attribute values in EAttributes.
 */
using System;

namespace BaseTypes.DeviceInfo
{
    [Flags]
    public enum ECaps
    {
        None = 0,
        DiseqCommands = 0x00000004,
        RemoteControl = 0x00000010,
        OptionsDlg = 0x00000100,
        LnbPowerControl = 0x00000200,
        /// <summary>
        /// The extra leading zero leaves the value at 0x800, which is bit 11.
        /// </summary>
        CI = 0x000000800,
        BlindScan = 0x00001000,
        RFScan = 0x00002000,
        MISControl = 0x00004000,
        PLS = 0x00008000,

        Network = 0x00080000,
        MultiDevice = 0x00100000,
        FullTs = 0x00200000,
        c22Khz = 0x00800000,
        NoTuner = 0x02000000,
        MAC = 0x04000000,
    }

    public enum EState
    {
        None = 0,
        ImpossibleForStart = 1,
        EnabledButError = 2,
        Started = 3,
    }

    /// <summary>
    /// Not marked [Flags], though every value is a distinct power of two.
    /// </summary>
    public enum EAttributes
    {
        IsCanGetChannel = 2,
        IsNoTuner = 4,
        IsHaveFilters = 8,
        IsNetwork = 32,
        IsBlindScanSupport = 128,
        IsRFScanSupport = 256,
        IsMISControlSupport = 512,
        IsPLSSupport = 1024
    }
}
