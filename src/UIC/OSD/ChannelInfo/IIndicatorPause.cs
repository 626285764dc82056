namespace UIC.OSD.ChannelInfo
{
    // The Pause indicator, as seen by the timeshift bar that owns the pause state.
    public interface IIndicatorPause
    {
        void Update();
        void UpdateImage(bool pause);
    }
}
