using System;

namespace MinoBex
{
    public enum EDeviceState
    {
        None = 0,
        ImpossibleForStart = 1, // start se neprovede, bohuzel Modify a tim i Complete se stejne vola
        EnabledButError = 2,
        Started = 3,
    }
    // DS..Device State

    [Flags]
    public enum EDeviceCaps
    {
        None = 0,
        OptionsDlg = 0x0100,
        LnbPowerControl = 0x0200,
        CI = 0x0800,
        BlindScan = 0x1000,
        RFScan = 0x2000,

        MISControl = 0x4000,
        PLS = 0x8000,

        RemoteControl = 0x0010,

        /// <summary>
        /// MultiDevice, FullTs and c22Khz are 0x100000, 0x200000 and 0x800000; new flags must avoid
        /// these bits and 0x80000.
        /// </summary>
        MultiDevice = 0x1_00000, // allow for Satip multiple connection - device != tuner
        FullTs = 0x2_00000, // allow for Satip res=17
        Network = 0x80000,
        c22Khz = 0x8_00000,

        DiseqCommands = 4,

        /// <summary>
        /// NoTuner is 0x2000000, one bit below MAC at 1&lt;&lt;26.
        /// </summary>
        NoTuner = 0x2_000000,
        MAC = 1<<26,
    }

    public enum EBandwidthAlias
    {
        Unknown = 0,
        Small = 1,
        Medium = 5,
        HD720 = 10,
        HD1080 = 11
    }

    public enum EIptvRtpMode
    {
        /// <summary>
        /// Disabled sends packets without RTP, while Enabled sends RTP on every packet after the
        /// first.
        /// </summary>
        Disabled = 0, // UDP RTP UDP RTP UDP RTP RTP
        Auto = 1, 
        Enabled = 2, // UDP RTP RTP RTP RTP RTP...
    }
}
