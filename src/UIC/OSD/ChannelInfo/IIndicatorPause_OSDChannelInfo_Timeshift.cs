namespace UIC.OSD.ChannelInfo
{
    // Timeshift bar of the OSD channel info, linked with its Pause indicator.
    public interface IIndicatorPause_OSDChannelInfo_Timeshift
    {
        void SetIndicatorPause(IIndicatorPause p);
        bool IsPauseInTimeShift();
    }
}
