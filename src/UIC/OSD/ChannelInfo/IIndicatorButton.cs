namespace UIC.OSD.ChannelInfo
{
    // Platform button of one indicator.
    public interface IIndicatorButton
    {
        double GetWidth();
        void UpdateLogoImageAndVisible();
        void OnResize(bool smallButtonMode, bool needDiv);
    }
}
