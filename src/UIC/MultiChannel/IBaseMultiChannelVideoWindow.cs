namespace UIC.MultiChannel
{
    // One video window of a multi-channel page.
    public interface IBaseMultiChannelVideoWindow
    {
        BaseEngine.GraphID IBaseMultiChannelVideoWindow_GetGraphID();
        void IBaseMultiChannelVideoWindow_OnSetChannel(BaseTypes.Channel ch, bool useEngine);
    }
}
