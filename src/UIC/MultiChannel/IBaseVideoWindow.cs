/*
 * Contract for a video window that is given a channel and reports its graph ID.
 */
namespace UIC.MultiChannel
{
	public interface IBaseVideoWindow
	{
		void IBaseVideoWindow_OnSetChannel(BaseTypes.Channel ch, bool isUseEngine);
		BaseEngine.GraphID IBaseVideoWindow_GetGraphID();
	}
}
