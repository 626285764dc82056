/*
 * Enums naming the uses the left/right keys and the OK key can have.
 */
namespace ElmeVex.Actions
{
    public enum ELeftRightUsing
    {
        None,
        ChangeChannel,
        Volume,
        Zoom,
        TimeShift,
    }

    public enum EOKUsing
    {
        None,
        ChannelList, 
        Menu
    }
}
