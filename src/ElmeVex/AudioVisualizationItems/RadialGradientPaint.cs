namespace ElmeVex.AudioVisualizationItems
{
    /// <summary>Gradient from StartColor at Center (relative to the paint rectangle) to EndColor at its edge.</summary>
    public class RadialGradientPaint : Paint
    {
        public Color StartColor { get; set; }
        public Color EndColor { get; set; }
        public Point Center { get; set; } = new Point(0.5f, 0.5f);
    }
}
