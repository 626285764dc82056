/*
 * Draws the spectrum as bars radiating from a glowing inner disc, slowly rotating and coloured
 * from InnerColor to OuterColor along the spectrum. Draw advances _phase once per call and places
 * one bar per spectrum bin. Each bar is sized from SampleSpectrum and tinted with Lerp, and its
 * shadow is wrapped in SaveState/RestoreState so it stays on that bar.
 */
using System;

namespace ElmeVex.AudioVisualizationItems
{
    internal class AudioVisualizationItem_PrismaticOrbit : AudioVisualizationBaseItem
    {
        public const string Name = "Prismatic orbit";
        /// <summary>
        /// Grows by 0.025 per drawn frame; multiplied by 35, this turns the ring 0.875 degrees each
        /// frame.
        /// </summary>
        private float _phase;

        public Color InnerColor { get; set; } = Color.FromArgb(unchecked((int)0xFF61E7FF));
        public Color OuterColor { get; set; } = Color.FromArgb(unchecked((int)0xFFFF4FD8));
        public float Padding { get; set; } = 18;

        public override void Draw(System.Drawing.Graphics graphics, System.Drawing.Rectangle dirtyRect)
        {
            if (!UpdateValues(dirtyRect.Width, dirtyRect.Height) || _EngineSpectrValues == null || _EngineSpectrValues.Length == 0)
                return;

            float width = dirtyRect.Width;
            float height = dirtyRect.Height;
            float centerX = width / 2;
            float centerY = height / 2;
            float maxRadius = Math.Min(centerX, centerY) - Padding;
            // With too little room for the inner disc and bars, nothing is drawn.
            if (maxRadius <= 12) return;

            _phase += 0.025f;
            int spectrA = _EngineSpectrValues.Length;
            float baseRadius = maxRadius * 0.30f;
            var canvas = new Canvas(graphics) { Antialias = true };

            canvas.SaveState();
            canvas.SetShadow(new SizeF(0, 0), 18, InnerColor.WithAlpha(0.6f));
            canvas.FillColor = InnerColor.WithAlpha(0.16f);
            canvas.FillCircle(centerX, centerY, baseRadius * 0.72f);
            canvas.RestoreState();

            for (int i = 0; i < spectrA; i++)
            {
                float t = (float)i / spectrA;
                float value = SampleSpectrum(t, spectrA);
                // An angle of -90 puts the first bar straight up, because screen y grows downward;
                // the following bins step clockwise.
                float angle = -90 + i * 360 / (float)spectrA + _phase * 35;
                float radians = angle * (float)Math.PI / 180f;
                // Bars run from 4 px up to the whole gap between the base circle and maxRadius.
                // With maxRadius 100, the base radius is 30 and the length ranges from 4 to 70, so
                // tips never pass 100.
                float length = 4 + value * (maxRadius - baseRadius - 4);
                Color color = Lerp(InnerColor, OuterColor, t);

                float x1 = centerX + (float)Math.Cos(radians) * baseRadius;
                float y1 = centerY + (float)Math.Sin(radians) * baseRadius;
                float x2 = centerX + (float)Math.Cos(radians) * (baseRadius + length);
                float y2 = centerY + (float)Math.Sin(radians) * (baseRadius + length);
                canvas.SaveState();
                canvas.SetShadow(new SizeF(0, 0), 5, color.WithAlpha(0.55f));
                canvas.StrokeColor = color.WithAlpha(0.88f);
                // Width scales with the size of the ring but never drops below 1.5.
                canvas.StrokeSize = Math.Max(1.5f, maxRadius * 0.025f);
                canvas.StrokeLineCap = LineCap.Round;
                canvas.DrawLine(x1, y1, x2, y2);
                canvas.RestoreState();
            }

            // A thin reference circle marks the bar roots and is drawn on top of them.
            canvas.StrokeColor = Colors.White.WithAlpha(0.35f);
            canvas.StrokeSize = 1;
            canvas.DrawCircle(centerX, centerY, baseRadius);
        }

        private float SampleSpectrum(float t, int count)
        {
            // Interpolates linearly between the two nearest bins, then divides by the spectrum
            // maximum (at least 1) and clamps the result to 0..1.
            float source = Math.Max(0, Math.Min(count - 1, t * (count - 1)));
            int a = (int)Math.Floor(source);
            int b = Math.Min(count - 1, a + 1);
            float blend = source - a;
            float value = _EngineSpectrValues[a] * (1 - blend) + _EngineSpectrValues[b] * blend;
            return Math.Max(0, Math.Min(1, value / Math.Max(1f, (float)_EngineSpectrMax)));
        }

        /// <summary>
        /// Blends each channel, alpha included, linearly: t = 0 gives from, t = 1 gives to, and 0.5
        /// gives the midpoint.
        /// </summary>
        private static Color Lerp(Color from, Color to, float t)
        {
            return Color.FromRgba(
                from.Red + (to.Red - from.Red) * t,
                from.Green + (to.Green - from.Green) * t,
                from.Blue + (to.Blue - from.Blue) * t,
                from.Alpha + (to.Alpha - from.Alpha) * t);
        }
    }
}
