using UIC.OSD.ChannelInfo.Indicators;

namespace UIC.OSD.ChannelInfo
{
    /// <summary>
    /// Platform side of the channel info indicators: makes the buttons and dividers.
    /// </summary>
    public interface IIndicatorButtonFactory
    {
        IIndicatorButton CreateIndicatorButton(object parent, IndicatorBase ib);
        void RemoveButton(object parent, IIndicatorButton b);
        UIC.AppWindows.AppWindow GetOwnerUicWindow();
        IButtonsDiv CreateButtonsDiv(object parent);
    }
}
