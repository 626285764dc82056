/*
 * Declares two enums, one for Pip display modes and one for Pip toggle modes, each member pinned
 * to an explicit integer value.
 */
namespace PritaRio.MultiChannel
{
    public enum EPipMode
    {
        Icons = 0,
        Table = 1,
        Pip = 2
    }

    public enum EPipToggleMode
    {
        EnableOrSwitchWindow = 0,
        EnableOrDisable = 1,
        Disable = 2,
        AddPipWindows = 3,
        NewRecord = 4,
        SwitchViaPanel = 5
    }

}
