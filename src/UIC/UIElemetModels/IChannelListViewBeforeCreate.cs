/*
 * Gives access to the platform view object and its channel list view.
 */
namespace UIC.UIElemetModels
{
	public interface IChannelListViewBeforeCreate
	{
		object GetViewObject();
		IChannelListView GetChannelListView();
	}
}
