/*
 * Gives access to a channel list's root MAUI view object and to its IChannelListView.
 */
namespace UIC.UIElementModels
{
    public interface IChannelListViewBeforeCreate
    {
        object GetRootMauiView();
        IChannelListView GetChannelListView();
    }
}
