using BaseTypes;

namespace BaseEngine
{
    /// <summary>
    /// Events of the video surface the engine draws on.
    /// </summary>
    public static class VideoSurface
    {
        public static class EngineEvents
        {
            public delegate void VideoSizeChangedHandler(GraphID graph, int width, int height, Ratio ratio, bool notPossibleDoubleResizeY);

            public static event VideoSizeChangedHandler VideoSizeChanged;

            /// <summary> the engine reports a new picture size </summary>
            public static void DoVideoSizeChanged(GraphID graph, int width, int height, Ratio ratio, bool notPossibleDoubleResizeY)
            {
                VideoSizeChangedHandler h = VideoSizeChanged;
                if (h != null)
                    h(graph, width, height, ratio, notPossibleDoubleResizeY);
            }
        }
    }
}
