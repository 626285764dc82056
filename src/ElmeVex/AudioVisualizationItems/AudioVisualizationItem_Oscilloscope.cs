/*
 * Paints a background and a grid of 12 columns by 10 rows, then two scrolling traces whose height
 * follows the spectrum. The second trace is a fainter copy with swapped colors, shifted 1.6
 * radians in its scroll wave. Draw advances _phase each frame and DrawTrace reads it, sampling the
 * spectrum through SampleSpectrum at WaveDensity evenly spaced points. The background, grid and
 * traces are drawn in that order, so each layer lies over the one before.
 */
using System;

namespace ElmeVex.AudioVisualizationItems
{
    class AudioVisualizationItem_Oscilloscope : AudioVisualizationBaseItem
    {
        public const string Name = "Oscilloscope";

        public Color BackgroundColor { get; set; } = Color.FromArgb(unchecked((int)0xFF00100C));
        public Color TraceColor { get; set; } = Color.FromArgb(unchecked((int)0xFFFF00C8));
        public Color TraceColor2 { get; set; } = Color.FromArgb(unchecked((int)0xFF00E5FF));
        public Color GridColor { get; set; } = Color.FromArgb(0x2E0E7560);

        public int WaveDensity { get; set; } = 220;

        float _phase = 0f;

        public override void Draw(System.Drawing.Graphics graphics, System.Drawing.Rectangle dirtyRect)
        {
            if (!UpdateValues(dirtyRect.Width, dirtyRect.Height)) return;
            if (_EngineSpectrValues == null || _EngineSpectrValues.Length == 0) return;

            float w = dirtyRect.Width;
            float h = dirtyRect.Height;
            float centerY = h / 2f;

            var canvas = new Canvas(graphics);
            canvas.Antialias = true;

            _phase += 0.045f;

            int n = _EngineSpectrValues.Length;

            // Background
            canvas.FillColor = BackgroundColor;
            canvas.FillRectangle(0, 0, w, h);

            DrawGrid(canvas, w, h);

            DrawTrace(canvas, w, h, centerY, n, TraceColor, TraceColor2, 2.6f, 0f);
            DrawTrace(canvas, w, h, centerY, n, TraceColor2.WithAlpha(0.4f), TraceColor.WithAlpha(0.4f), 2.6f, 1.6f);
        }

        private void DrawGrid(ICanvas canvas, float width, float height)
        {
            canvas.StrokeColor = GridColor;
            canvas.StrokeSize = 1f;

            // Starting at 1 and stopping before 12 draws only the 11 inner lines and leaves the
            // edges bare.
            for (int i = 1; i < 12; i++)
            {
                canvas.DrawLine((i * width) / 12f, 0, (i * width) / 12f, height);
            }
            for (int i = 1; i < 10; i++)
            {
                canvas.DrawLine(0, (i * height) / 10f, width, (i * height) / 10f);
            }
        }

        private void DrawTrace(ICanvas canvas, float width, float height, float centerY, int count, Color color, Color glowColor, float strokeWidth, float phaseOffset)
        {
            var path = new PathF();
            bool first = true;

            for (int pIndex = 0; pIndex < WaveDensity; pIndex++)
            {
                // Both x and the sample position put point 0 at the left edge and point
                // WaveDensity - 1 at the right edge, so the trace spans the whole width.
                float x = (pIndex * width) / (WaveDensity - 1);

                float normPos = (float)pIndex / (WaveDensity - 1);
                float v = SampleSpectrum(normPos, count);

                // The sine adds up to 18 px either way. Subtracting _phase * 6 moves its crests
                // toward higher x by about 1.2 points per frame, since _phase grows by 0.045 each
                // frame.
                float crossScroll = (float)Math.Sin((pIndex * 0.22f) - (_phase * 6.0f) + phaseOffset) * 18f;

                float y = centerY - (v * (height * 0.34f)) + crossScroll;

                // A value at the maximum rises 34% of the height above the center, and the clamp
                // keeps every point 2 px inside the top and bottom.
                y = Math.Max(2, Math.Min(height - 2, y));

                if (first)
                {
                    path.MoveTo(x, y);
                    first = false;
                }
                else
                {
                    path.LineTo(x, y);
                }
            }

            // SaveState and RestoreState confine the glow shadow and stroke settings to this
            // trace.
            canvas.SaveState();
            canvas.SetShadow(new SizeF(0f, 0f), 5f, glowColor.WithAlpha(0.5f));
            canvas.StrokeColor = color;
            canvas.StrokeSize = strokeWidth;
            canvas.StrokeLineCap = LineCap.Round;
            canvas.DrawPath(path);
            canvas.RestoreState();
        }

        private float SampleSpectrum(float t, int count)
        {
            float pos = t * (count - 1);
            int i0 = Math.Min(count - 1, (int)Math.Floor(pos));
            int i1 = Math.Min(count - 1, i0 + 1);
            float frac = pos - i0;
            float spec = (_EngineSpectrValues[i0] * (1f - frac) +
                          _EngineSpectrValues[i1] * frac);

            return spec / Math.Max(1, _EngineSpectrMax);
        }
    }
}
