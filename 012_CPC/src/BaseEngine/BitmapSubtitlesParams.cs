namespace BaseEngine
{
    /// <summary>
    /// One subtitle bitmap with its placement rectangle relative to the display size it was made
    /// for.
    /// </summary>
    public class BitmapSubtitlesParams
    {
        public object Bitmap;
        public int DataSize;

        public bool ext;
        public bool last;
        public float Left;
        public float Top;
        public float Right;
        public float Bottom;
        public int DisplayWidth;
        public int DisplayHeight;
    }
}
