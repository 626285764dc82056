using System.Windows.Forms;

namespace MinoBex {
    /// <summary>
    /// Members have no explicit values, so reordering them changes the stored integer of each
    /// choice.
    /// </summary>
    public enum ETimeShiftStrategy {
        TSS_OneChannel,          //One channel allowed in timeshift
        TSS_AllChannels,
        TSS_NotStopDeviceAndTimeShift    //NotStopDevice allowed and allow timeshift for others channels
    }
}
