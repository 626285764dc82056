/*
 * Mutable width and height pair in double precision, with no checks.
 */
namespace UIC
{
    public class UICSize
    {
        public double Width;

        public double Height;

        public UICSize(double w, double h)
        {
            Width = w;
            Height = h;
        }
    }
}
