/*
 * Mutable double-precision rectangle stored as left, top, width and height.
 */
namespace UIC
{
    public class UICRect
    {
        public double Left;

        public double Top;

        public double Width;

        public double Height;

        public UICRect(double left, double top, double width, double height)
        {
            Left = left;
            Top = top;
            Width = width;
            Height = height;
        }

        /// <summary>
        /// Turns edges into sizes: (10, 20, 110, 70) gives width 100 and height 50, and reversed
        /// edges give negative sizes.
        /// </summary>
        public static UICRect FromLTRB(double left, double top, double right, double bottom)
        {
            return new UICRect(left, top, right - left, bottom - top);
        }

        public UICRect()
        {
            Left = (Top = (Width = (Height = 0.0)));
        }

        /// <summary>
        /// Returns a new all-zero rectangle on each call, so callers may change it freely.
        /// </summary>
        public static UICRect Zero
        {
            get
            {
                return new UICRect();
            }
        }
    }
}
