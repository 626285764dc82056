/*
 * Mutable integer rectangle stored as left, top, width and height; the parameterless constructor
 * sets all four fields to 0.
 */
namespace UIC
{
    public class UICRectInt
    {
        public int Left;

        public int Top;

        public int Width;

        public int Height;

        public UICRectInt(int left, int top, int width, int height)
        {
            Left = left;
            Top = top;
            Width = width;
            Height = height;
        }

        public UICRectInt()
        {
            Left = (Top = (Width = (Height = 0)));
        }

        public static UICRect Zero
        {
            get
            {
                return new UICRect();
            }
        }
    }
}
