/*
 * Paint has only a protected constructor, so just subclasses are made; LinearGradientPaint holds
 * two colours and two points for a gradient.
 */
namespace ElmeVex.AudioVisualizationItems
{
    using Drawing = System.Drawing;

    public abstract class Paint
    {
        protected Paint()
        {
        }
    }

    public class LinearGradientPaint : Paint
    {
        public Color StartColor { get; set; }
        public Color EndColor { get; set; }
        public Point StartPoint { get; set; }
        public Point EndPoint { get; set; }

        public LinearGradientPaint()
        {
        }
    }
}
