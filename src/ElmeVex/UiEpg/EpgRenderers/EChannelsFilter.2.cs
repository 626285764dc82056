/*
 * Choices for which channels an EPG renderer lists, with fixed values.
 */
namespace ElmeVex.UiEpg.EpgRenderers
{
    public enum EChannelsFilter
    {
        CurrentChannelList = 0,
        CurrentFolder = 1,
        AllFromFromMgazine = 2,
    }
}
