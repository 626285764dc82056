/*
 * EPG renderer kinds; value 2 is unused, so Grid is 3.
 */
namespace ElmeVex.UiEpg.EpgRenderers
{
    public enum ERender
    {
        None = 0,
        EpgCaptionsList = 1,
        Grid = 3,
        EpgMagazineList = 4,
    }
}
