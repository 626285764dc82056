/*
 * Draws a filled band between a moving curve and the center line, traces the curve as a glowing
 * stroke with a thin highlight, and adds a flattened mirror of it below the center. One loop
 * computes each of WaveDensity points from the interpolated spectrum plus two sine waves driven by
 * _phase. Each point feeds three paths, used for the fill, the highlight and the reflection.
 */
using System;

namespace ElmeVex.AudioVisualizationItems
{
    class AudioVisualizationItem_SilkWave : AudioVisualizationBaseItem
    {
        public const string Name = "Silk wave";

        public Color ColorTop { get; set; } = Color.FromArgb(unchecked((int)0xFF00E5FF));
        public Color ColorBottom { get; set; } = Color.FromArgb(unchecked((int)0xFFB200FF));
        public Color Highlight { get; set; } = Color.FromArgb(unchecked((int)0xFFFFFFFF));

        public int WaveDensity { get; set; } = 160;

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

            _phase += 0.03f;

            int n = _EngineSpectrValues.Length;
            var mainPath = new PathF();
            var reflectPath = new PathF();
            var highlightPath = new PathF();
            bool first = true;

            float[] ys = new float[WaveDensity];

            for (int i = 0; i < WaveDensity; i++)
            {
                float x = (i * w) / (WaveDensity - 1);
                float normPos = (float)i / (WaveDensity - 1);

                float v = SampleSpectrum(normPos, n);

                // The two waves differ in spatial frequency and drift in opposite directions as
                // _phase grows, adding up to 30 px and 14 px. As a result, the curve keeps moving
                // even when the spectrum does not change.
                float scrollWave = (float)Math.Sin(i * 0.05f + _phase * 2f) * 30f;
                float silkWave = (float)Math.Sin(i * 0.09f - _phase * 1.2f) * 14f;

                float y = centerY - (v * (h * 0.36f)) + scrollWave + silkWave;

                // A value at the maximum lifts the curve 36% of the height above the center, and
                // the clamp keeps it 6 px from either edge.
                y = Math.Max(6, Math.Min(h - 6, y));
                ys[i] = y;

                if (first)
                {
                    // The fill and reflection paths begin on the center line rather than at the
                    // first curve point, so the fill's left side is a vertical edge down to the
                    // center.
                    mainPath.MoveTo(x, centerY);
                    reflectPath.MoveTo(x, centerY);
                    highlightPath.MoveTo(x, y);
                    first = false;
                }
                else
                {
                    mainPath.LineTo(x, y);
                    // The reflection mirrors the curve's distance from the center at 35%; with a
                    // center of 100 and y of 60, it is drawn at 114.
                    reflectPath.LineTo(x, centerY + (centerY - y) * 0.35f);
                    highlightPath.LineTo(x, y);
                }
            }

            // Returning to the center at the right edge before closing makes the fill cover
            // exactly the area between the curve and the center line.
            mainPath.LineTo(w, centerY);
            mainPath.Close();

            var grad = new LinearGradientPaint
            {
                StartColor = ColorTop.WithAlpha(0.5f),
                EndColor = ColorBottom.WithAlpha(0.12f),
                StartPoint = new Point(0, 0),
                EndPoint = new Point(0, 1)
            };
            canvas.SetFillPaint(grad, new RectF(0, 0, w, h));
            canvas.FillPath(mainPath);

            canvas.SaveState();
            canvas.SetShadow(new SizeF(0, 0), 5f, ColorTop.WithAlpha(0.5f));
            canvas.StrokeColor = ColorTop;
            canvas.StrokeSize = 3f;
            canvas.StrokeLineCap = LineCap.Round;
            canvas.DrawPath(highlightPath);

            canvas.StrokeColor = Highlight.WithAlpha(0.8f);
            canvas.StrokeSize = 0.8f;
            canvas.DrawPath(highlightPath);
            canvas.RestoreState();

            canvas.StrokeColor = ColorBottom.WithAlpha(0.6f);
            canvas.StrokeSize = 1.4f;
            canvas.StrokeLineCap = LineCap.Round;
            canvas.DrawPath(reflectPath);
        }

        private float SampleSpectrum(float t, int count)
        {
            float pos = t * (count - 1);
            int i0 = Math.Min(count - 1, (int)Math.Floor(pos));
            int i1 = Math.Min(count - 1, i0 + 1);
            float frac = pos - i0;

            float v = (_EngineSpectrValues[i0] * (1f - frac) + _EngineSpectrValues[i1] * frac);

            return v / Math.Max(1, _EngineSpectrMax);
        }
    }
}
