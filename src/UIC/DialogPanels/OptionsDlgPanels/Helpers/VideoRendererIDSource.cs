/*
 * Static slot through which option pages read the selected video renderer ID.
 */
namespace UIC.DialogPanels.OptionsDlgPanels.Helpers
{
    public class VideoRendererIDSource
    {
        public static IGetVideoRendererID g_IGetVideoRendererID;
    }
}
