/*
 * Mutable integer width and height pair, with no checks.
 */
namespace UIC
{
    public class UICSizeInt
    {
        public int Width;

        public int Height;

        public UICSizeInt(int w, int h)
        {
            Width = w;
            Height = h;
        }
    }
}
