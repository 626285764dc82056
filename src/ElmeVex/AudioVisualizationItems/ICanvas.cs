/*
 * Describes a drawing surface for audio visualization items, with styles that are set before
 * drawing calls, translation and rotation bracketed by saving and restoring state, and fill and
 * outline calls for rectangles, circles and paths.
 */
using System.CodeDom.Compiler;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace ElmeVex.AudioVisualizationItems;

public interface ICanvas
{
    /// <summary>
    /// Antialias is the only style member that can also be read back; the fill, stroke and line-cap
    /// members are write-only.
    /// </summary>
    bool Antialias { get; set; }

    Color FillColor { set; }

    Color StrokeColor { set; }

    float StrokeSize { set; }

    LineCap StrokeLineCap { set; }

    void SetFillPaint(Paint paint, RectF rect);

    void SetShadow(SizeF offset, float blur, Color color);

    void SaveState();

    void RestoreState();

    void Translate(float x, float y);

    /// <summary>
    /// The angle is in degrees, not radians.
    /// </summary>
    void Rotate(float degrees);

    void FillRectangle(float x, float y, float w, float h);

    void FillRectangle(RectF rect);

    void FillRoundedRectangle(float x, float y, float w, float h, float radius);

    void FillRoundedRectangle(RectF rect, float radius);

    void FillCircle(float x, float y, float radius);

    void FillPath(PathF path);

    void DrawLine(float x1, float y1, float x2, float y2);

    void DrawCircle(float x, float y, float radius);

    void DrawPath(PathF path);
}
