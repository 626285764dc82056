/*
 * Plain mutable float points, sizes and rectangles passed between the drawing calls; as structs
 * they are copied on each assignment.
 */
namespace ElmeVex.AudioVisualizationItems
{
    // Plain value types of the visualization drawing API.
    public struct Point
    {
        public float X, Y;
        public Point(float x, float y) { X = x; Y = y; }
    }

    public struct SizeF
    {
        public float Width, Height;
        public SizeF(float width, float height) { Width = width; Height = height; }
    }

    public struct RectF
    {
        public float X, Y, Width, Height;
        public RectF(float x, float y, float width, float height) { X = x; Y = y; Width = width; Height = height; }
    }
}
