namespace UIC.OSD.ChannelInfo
{
    // Common type of the indicator buttons and their dividers in UICIndicatorsManager.
    public interface IBaseForButtonAndDiv
    {
    }
}
