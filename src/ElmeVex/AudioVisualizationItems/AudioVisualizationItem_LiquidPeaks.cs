/*
 * Draws the spectrum as a filled, glowing curve with decaying peak dots. Draw resamples the engine
 * spectrum to PointCount evenly spaced points through SampleSpectrum. It fills a closed path under
 * those points with a gradient and strokes the same points as an outline. _peaks is kept between
 * calls so the dots fall slowly.
 */
using System;

namespace ElmeVex.AudioVisualizationItems
{
    internal class AudioVisualizationItem_LiquidPeaks : AudioVisualizationBaseItem
    {
        public const string Name = "Liquid peaks";
        /// <summary>
        /// Held peak per point, 0 to 1; reset whenever the point count changes.
        /// </summary>
        private float[] _peaks;


        public Color FillColor { get; set; } = Color.FromArgb(unchecked((int)0xFF6C5CFF));
        public Color AccentColor { get; set; } = Color.FromArgb(unchecked((int)0xFF31E6C9));
        public int PointCount { get; set; } = 96;

        public override void Draw(System.Drawing.Graphics graphics, System.Drawing.Rectangle dirtyRect)
        {
            if (!UpdateValues(dirtyRect.Width, dirtyRect.Height) || _EngineSpectrValues == null || _EngineSpectrValues.Length == 0)
                return;

            // At least two points, so count - 1 below is never zero.
            int count = Math.Max(2, PointCount);
            if (_peaks == null || _peaks.Length != count)
                _peaks = new float[count];

            float width = dirtyRect.Width;
            float height = dirtyRect.Height;
            // Height 200 gives baseline 168 and waveHeight 136, so a full-scale value reaches y =
            // 32.
            float baseline = height * 0.84f;
            float waveHeight = Math.Max(1f, height * 0.68f);
            int spectrA = _EngineSpectrValues.Length;
            var canvas = new Canvas(graphics) { Antialias = true };

            PathF wave = new PathF();
            PathF stroke = new PathF();
            wave.MoveTo(0, baseline);

            for (int i = 0; i < count; i++)
            {
                float t = (float)i / (count - 1);
                float value = SampleSpectrum(t, spectrA);
                // The held peak decays by 4.5% per frame unless the new value is higher; a peak of
                // 1.0 followed by silence is about 0.63 ten frames later.
                _peaks[i] = Math.Max(value, _peaks[i] * 0.955f);

                float x = t * width;
                float y = baseline - value * waveHeight;
                wave.LineTo(x, y);
                if (i == 0) stroke.MoveTo(x, y);
                else stroke.LineTo(x, y);

                // Dots are drawn on every fourth point only, and are skipped once the held peak
                // has decayed to 0.05 or below.
                if (i % 4 == 0 && _peaks[i] > 0.05f)
                {
                    float peakY = baseline - _peaks[i] * waveHeight;
                    canvas.FillColor = AccentColor.WithAlpha(0.8f);
                    canvas.FillCircle(x, peakY, 1.8f);
                }
            }

            // Closing back along the baseline makes the area under the curve fillable, while the
            // separate open stroke path is used for the outline alone.
            wave.LineTo(width, baseline);
            wave.Close();

            canvas.SetFillPaint(new LinearGradientPaint
            {
                StartColor = AccentColor.WithAlpha(0.42f),
                EndColor = FillColor.WithAlpha(0.04f),
                StartPoint = new Point(0, 0),
                EndPoint = new Point(0, 1)
            }, new RectF(0, 0, width, height));
            canvas.FillPath(wave);
            canvas.SetFillPaint(null, default(RectF));

            canvas.SaveState();
            canvas.SetShadow(new SizeF(0, 0), 8, AccentColor.WithAlpha(0.55f));
            canvas.StrokeColor = AccentColor;
            canvas.StrokeSize = 2.5f;
            canvas.StrokeLineCap = LineCap.Round;
            canvas.DrawPath(stroke);
            canvas.RestoreState();
        }

        private float SampleSpectrum(float t, int count)
        {
            // Maps t to a fractional bin and interpolates linearly between its two neighbours. The
            // result is divided by the spectrum maximum (at least 1) and clamped to 0..1. With 64
            // bins, t = 0.5 gives source 31.5, blending bins 31 and 32 equally.
            float source = Math.Max(0, Math.Min(count - 1, t * (count - 1)));
            int a = (int)Math.Floor(source);
            int b = Math.Min(count - 1, a + 1);
            float blend = source - a;
            float value = _EngineSpectrValues[a] * (1 - blend) + _EngineSpectrValues[b] * blend;
            return Math.Max(0, Math.Min(1, value / Math.Max(1f, (float)_EngineSpectrMax)));
        }
    }
}
