namespace UIC.OSD
{
    // An OSD panel of the platform (top or bottom of the video).
    public interface IBaseOSDPanel
    {
        void OnTimer();
        void OnDestroy();
    }
}
