/*
 * Supplies a video renderer identifier as a string.
 */
namespace UIC.OptionsPages.Helpers
{
    public interface IGetVideoRendererID
    {
        string IGetVideoRendererID_Get();
    }

}
