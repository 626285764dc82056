/*
 * Defines the drawing surface that audio visualization items paint on, plus the LineCap styles for
 * stroke ends. Fill, stroke and shadow settings are plain setters kept apart from the fill and
 * draw methods, and SaveState and RestoreState sit beside Translate and Rotate for transform
 * changes.
 */
using System;
using PlatformDependedUIInternal;

namespace ElmeVex.AudioVisualizationItems
{
    public enum LineCap 
    {
        But, Square, Round
    }


    /// <summary>
    /// Only Antialias can be read back; FillColor, StrokeColor, StrokeSize and StrokeLineCap are
    /// set-only, so callers cannot query the current values.
    /// </summary>
    public interface ICanvas
    {
        Boolean Antialias { get; set; }
        Color FillColor { set;}
        Color StrokeColor { set;}
        Single StrokeSize { set;}
        LineCap StrokeLineCap { set;}
        void SetFillPaint(Paint paint, RectF rect);
        void SetShadow(SizeF offset, float blur, Color color);
        void SaveState();
        void RestoreState();
        void Translate(float x, float y);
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
        
}
