/*
 * Carries one bitmap subtitle: the image and its data size, two flags, a position box and the
 * display size. Dispose releases the converted bitmap and then the original when either is
 * IDisposable, and clears both fields.
 */
namespace BaseEngine
{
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
        // The bitmap converted for the platform's UI.
        public object FrameworkBitmap;

        public void Dispose()
        {
            var d = FrameworkBitmap as System.IDisposable;
            if (d != null) d.Dispose();
            d = Bitmap as System.IDisposable;
            if (d != null) d.Dispose();
            FrameworkBitmap = null;
            Bitmap = null;
        }
    }
}
