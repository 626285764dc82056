/*
 * Defines a kind of video panel and a mutable holder of layout values: pixel bounds, zoom factors,
 * ratio, update flags and shifts.
 */
using BaseEngine;
using BaseTypes;

namespace BaseEngine
{
    public enum EVideoPanelOfPlayerType { NormalSurface, OpenGL, LibVLC }

    public class MyLayoutInterfaceLayoutParams
    {
        public int LeftPx, TopPx, WidthPx, HeightPx;

        public float UiZoom;
        /// <summary>
        /// Starts at 1.0, while UiZoom is left at 0 by default.
        /// </summary>
        public float ChannelZoom = 1.0F;

        public BaseTypes.Ratio Ratio = BaseTypes.Ratio.Unknow();

        public bool bForceUpdate, bNeedToForegroundInWPF;

        public int ShiftX, ShiftY;

    }
}
