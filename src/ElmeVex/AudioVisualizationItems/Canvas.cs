/*
 * Implements the visualization drawing calls on a System.Drawing Graphics: each fill or stroke
 * builds a GraphicsPath and passes it to Fill or Draw, which paint the shadow first and the shape
 * second. Colour, stroke, cap, shadow and fill-paint settings live in fields that the setters
 * change. SaveState pushes those fields together with a Graphics.Save token, and RestoreState pops
 * both back in one step. The fill brush is built on each call from the current paint and its
 * rectangle, with the solid fill colour as the fallback.
 */
using System;
using System.Collections.Generic;
using D = System.Drawing;
using D2 = System.Drawing.Drawing2D;

namespace ElmeVex.AudioVisualizationItems
{
    /// <summary>
    /// ICanvas over a GDI+ Graphics. Shadows are drawn as a few widening translucent outlines under the shape.
    /// </summary>
    public class Canvas : ICanvas
    {
        /// <summary>
        /// Snapshot of every drawing setting plus the GDI+ state token, one per SaveState call.
        /// </summary>
        class State
        {
            public D2.GraphicsState Graphics;
            public Color Fill, Stroke, ShadowColor;
            public float StrokeSize, ShadowBlur;
            public SizeF ShadowOffset;
            public LineCap Cap;
            public Paint FillPaint;
            public RectF PaintRect;
        }

        readonly D.Graphics m_G;
        readonly Stack<State> m_Stack = new Stack<State>();
        /// <summary>
        /// Defaults before any setter: black fill and stroke, and a transparent shadow so Shadow
        /// draws nothing.
        /// </summary>
        Color m_Fill = Colors.Black, m_Stroke = Colors.Black, m_ShadowColor = Colors.Transparent;
        float m_StrokeSize = 1f, m_ShadowBlur;
        SizeF m_ShadowOffset;
        LineCap m_Cap;
        Paint m_FillPaint;
        RectF m_PaintRect;

        public Canvas(D.Graphics g)
        {
            m_G = g;
        }

        /// <summary>
        /// Reads true only for AntiAlias; any other smoothing mode, including ones set elsewhere,
        /// reads as false.
        /// </summary>
        public bool Antialias
        {
            get { return m_G.SmoothingMode == D2.SmoothingMode.AntiAlias; }
            set { m_G.SmoothingMode = value ? D2.SmoothingMode.AntiAlias : D2.SmoothingMode.None; }
        }

        /// <summary>
        /// Setting a solid colour drops any gradient paint, so later fills use this colour.
        /// </summary>
        public Color FillColor { set { m_Fill = value; m_FillPaint = null; } }
        public Color StrokeColor { set { m_Stroke = value; } }
        public float StrokeSize { set { m_StrokeSize = value; } }
        public LineCap StrokeLineCap { set { m_Cap = value; } }

        /// <summary>
        /// The paint's points are fractions of rect; CreateFillBrush ignores the paint while rect
        /// lacks a positive width and height.
        /// </summary>
        public void SetFillPaint(Paint paint, RectF rect)
        {
            m_FillPaint = paint;
            m_PaintRect = rect;
        }

        public void SetShadow(SizeF offset, float blur, Color color)
        {
            m_ShadowOffset = offset;
            m_ShadowBlur = blur;
            m_ShadowColor = color;
        }

        /// <summary>
        /// Each call should be matched by RestoreState, which pops the most recent entry.
        /// </summary>
        public void SaveState()
        {
            m_Stack.Push(new State
            {
                Graphics = m_G.Save(), Fill = m_Fill, Stroke = m_Stroke, ShadowColor = m_ShadowColor, StrokeSize = m_StrokeSize,
                ShadowBlur = m_ShadowBlur, ShadowOffset = m_ShadowOffset, Cap = m_Cap, FillPaint = m_FillPaint, PaintRect = m_PaintRect,
            });
        }

        public void RestoreState()
        {
            // A restore without a matching save does nothing.
            if (m_Stack.Count == 0) return;
            var s = m_Stack.Pop();
            m_G.Restore(s.Graphics);
            m_Fill = s.Fill; m_Stroke = s.Stroke; m_ShadowColor = s.ShadowColor; m_StrokeSize = s.StrokeSize;
            m_ShadowBlur = s.ShadowBlur; m_ShadowOffset = s.ShadowOffset; m_Cap = s.Cap; m_FillPaint = s.FillPaint; m_PaintRect = s.PaintRect;
        }

        public void Translate(float x, float y) { m_G.TranslateTransform(x, y); }
        public void Rotate(float degrees) { m_G.RotateTransform(degrees); }

        public void FillRectangle(float x, float y, float w, float h)
        {
            var p = new D2.GraphicsPath();
            p.AddRectangle(new D.RectangleF(x, y, w, h));
            Fill(p);
        }

        public void FillRectangle(RectF r) { FillRectangle(r.X, r.Y, r.Width, r.Height); }

        public void FillRoundedRectangle(float x, float y, float w, float h, float radius)
        {
            // d is the corner diameter, capped by the shorter side: w 100, h 40 and radius 30 give
            // d 40, so the short ends become full semicircles.
            float d = Math.Min(radius * 2, Math.Min(w, h));
            // A zero or negative radius or size falls back to a square-cornered rectangle.
            if (d <= 0) { FillRectangle(x, y, w, h); return; }
            var p = new D2.GraphicsPath();
            // Arcs run clockwise from the top-left corner, and GDI+ joins consecutive arcs with
            // straight edges.
            p.AddArc(x, y, d, d, 180, 90);
            p.AddArc(x + w - d, y, d, d, 270, 90);
            p.AddArc(x + w - d, y + h - d, d, d, 0, 90);
            p.AddArc(x, y + h - d, d, d, 90, 90);
            p.CloseFigure();
            Fill(p);
        }

        public void FillRoundedRectangle(RectF r, float radius) { FillRoundedRectangle(r.X, r.Y, r.Width, r.Height, radius); }

        public void FillCircle(float x, float y, float radius) { Fill(Circle(x, y, radius)); }

        public void FillPath(PathF path) { Fill(path.Path); }

        public void DrawLine(float x1, float y1, float x2, float y2)
        {
            var p = new D2.GraphicsPath();
            p.AddLine(x1, y1, x2, y2);
            Draw(p);
        }

        public void DrawCircle(float x, float y, float radius) { Draw(Circle(x, y, radius)); }

        public void DrawPath(PathF path) { Draw(path.Path); }

        static D2.GraphicsPath Circle(float x, float y, float r)
        {
            var p = new D2.GraphicsPath();
            p.AddEllipse(x - r, y - r, r * 2, r * 2);
            return p;
        }

        void Shadow(D2.GraphicsPath p, float width)
        {
            // No shadow while the colour is fully transparent, which is the default.
            if (m_ShadowColor.Alpha <= 0) return;
            var state = m_G.Save();
            // The offset is applied inside a saved state, so the shape's own transform is back in
            // place afterwards.
            m_G.TranslateTransform(m_ShadowOffset.Width, m_ShadowOffset.Height);
            // Three outlines, widest first, each at a quarter of the shadow alpha; near the shape
            // they overlap and stack darker. Width 0 and blur 6 give pens of 6, 4 and 2.
            for (int i = 3; i >= 1; i--)
            {
                var c = m_ShadowColor.WithAlpha(m_ShadowColor.Alpha / 4f);
                using (var pen = new D.Pen((D.Color)c, width + m_ShadowBlur * i / 3f) { LineJoin = D2.LineJoin.Round })
                    m_G.DrawPath(pen, p);
            }
            m_G.Restore(state);
        }

        void Fill(D2.GraphicsPath p)
        {
            // Shadow outlines are drawn first, so the fill covers their inner half.
            Shadow(p, 0);
            using (var b = CreateFillBrush())
                m_G.FillPath(b, p);
        }

        void Draw(D2.GraphicsPath p)
        {
            Shadow(p, m_StrokeSize);
            using (var pen = new D.Pen((D.Color)m_Stroke, m_StrokeSize))
            {
                // Any cap other than Round or Square becomes Flat.
                var cap = m_Cap == LineCap.Round ? D2.LineCap.Round : m_Cap == LineCap.Square ? D2.LineCap.Square : D2.LineCap.Flat;
                pen.StartCap = pen.EndCap = cap;
                m_G.DrawPath(pen, p);
            }
        }

        D.Brush CreateFillBrush()
        {
            var r = new D.RectangleF(m_PaintRect.X, m_PaintRect.Y, m_PaintRect.Width, m_PaintRect.Height);
            // Gradients need a paint rectangle of positive size; otherwise the solid fill colour
            // is used.
            if (r.Width > 0 && r.Height > 0)
            {
                var lin = m_FillPaint as LinearGradientPaint;
                if (lin != null)
                {
                    // Points map from fractions to pixels: rect X 10, width 200 and StartPoint.X
                    // 0.5 give x 110.
                    var a = new D.PointF(r.X + lin.StartPoint.X * r.Width, r.Y + lin.StartPoint.Y * r.Height);
                    var b = new D.PointF(r.X + lin.EndPoint.X * r.Width, r.Y + lin.EndPoint.Y * r.Height);
                    // Coinciding points give no direction, so the start colour fills solidly.
                    if (a != b) return new D2.LinearGradientBrush(a, b, (D.Color)lin.StartColor, (D.Color)lin.EndColor);
                    return new D.SolidBrush((D.Color)lin.StartColor);
                }
                var rad = m_FillPaint as RadialGradientPaint;
                if (rad != null)
                {
                    var p = new D2.GraphicsPath();
                    // The radial gradient spans the ellipse inscribed in the rectangle, from the
                    // start colour at the mapped center to the end colour on the ellipse.
                    p.AddEllipse(r);
                    return new D2.PathGradientBrush(p)
                    {
                        CenterPoint = new D.PointF(r.X + rad.Center.X * r.Width, r.Y + rad.Center.Y * r.Height),
                        CenterColor = (D.Color)rad.StartColor,
                        SurroundColors = new[] { (D.Color)rad.EndColor },
                    };
                }
            }
            return new D.SolidBrush((D.Color)m_Fill);
        }
    }
}
