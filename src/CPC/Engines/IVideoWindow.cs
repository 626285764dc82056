/*
 * Declares a video window's zoom, manual aspect-ratio and letterbox controls; zoom and ratio can
 * be read back, letterbox cannot.
 */
using BaseTypes;

namespace CPC.Engines
{
    /// <summary>
    /// Zoom is a percentage.
    /// </summary>
    public interface IVideoWindow
    {
        void IVideoWindow_SetZoom(int percent);
        int IVideoWindow_GetZoom();

        void IVideoWindow_SetRatioManual(Ratio ratio);
        void IVideoWindow_LetterBox(ELetterBox lb);
        Ratio IVideoWindow_GetRatio();
    }
}
