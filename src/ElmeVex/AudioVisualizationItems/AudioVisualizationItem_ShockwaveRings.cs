/*
 * Draws a glowing core sized by the first spectrum value, then RingCount concentric rings spread
 * out to the radius limit. Each ring takes its alpha and stroke width from the spectrum at its
 * position, and its radius and brightness pulse with _phase. Every fourth ring adds four rotating
 * spark dots when its value is above 0.2. Two SampleSpectrum overloads read the spectrum, one by
 * clamped index and one by interpolated position, and both scale by the maximum.
 */
using System;

namespace ElmeVex.AudioVisualizationItems
{
    class AudioVisualizationItem_ShockwaveRings : AudioVisualizationBaseItem
    {
        public const string Name = "Shockwave rings";

        public Color RingColor { get; set; } = Color.FromArgb(unchecked((int)0xFF00E5FF));
        public Color RingColor2 { get; set; } = Color.FromArgb(unchecked((int)0xFFFF50C8));
        public Color CenterCore { get; set; } = Color.FromArgb(unchecked((int)0xFFFFFFFF));

        public int RingCount { get; set; } = 18;
        public float Padding { get; set; } = 16f;

        float _phase = 0f;

        public override void Draw(System.Drawing.Graphics graphics, System.Drawing.Rectangle dirtyRect)
        {
            if (!UpdateValues(dirtyRect.Width, dirtyRect.Height)) return;
            if (_EngineSpectrValues == null || _EngineSpectrValues.Length == 0) return;

            float w = dirtyRect.Width;
            float h = dirtyRect.Height;
            float cx = w / 2f;
            float cy = h / 2f;

            var canvas = new Canvas(graphics);
            canvas.Antialias = true;

            _phase += 0.018f;

            int n = _EngineSpectrValues.Length;

            float maxRadius = Math.Min(cx, cy) - Padding;
            if (maxRadius <= 10f) return;

            // --- Central Nova Core ---
            float centerVol = SampleSpectrum(0, n);
            // The core radius is 8 px plus 30 px per unit of the normalized value at index 0.
            float centerR = 8f + centerVol * 30f;

            canvas.SaveState();
            canvas.SetShadow(new SizeF(0, 0), 24f, RingColor.WithAlpha(0.9f));
            
            var coreGrad = new RadialGradientPaint
            {
                StartColor = CenterCore,
                EndColor = RingColor.WithAlpha(0.2f),
                Center = new Point(0.5f, 0.5f)
            };
            
            canvas.SetFillPaint(coreGrad, new RectF(cx - centerR, cy - centerR, centerR * 2, centerR * 2));
            
            canvas.FillCircle(cx, cy, centerR);
            canvas.RestoreState();

            // --- Pulsing Wave Rings ---
            for (int i = 0; i < RingCount; i++)
            {
                float normPos = (float)i / (RingCount - 1);
                float vol = SampleSpectrum(normPos, n);

                // Ring i sits at i/(RingCount - 1) of maxRadius plus a sine wobble of up to 6 px.
                // With 18 rings they step by maxRadius/17, and the last one lands on the limit.
                float r = maxRadius * normPos + (float)Math.Sin(_phase * 6f + (i * 0.8f)) * 6f;

                float alphaShift = 0.4f + 0.6f * (float)Math.Sin(_phase * 3f - (i * 0.6f));
                // alphaShift runs from -0.2 to 1 and is floored at 0.3, so a ring keeps at least
                // 30% of its base alpha. The base alpha itself goes from 0.25 to 0.8 as the value
                // goes from 0 to 1.
                float finalAlpha = (0.25f + vol * 0.55f) * Math.Max(0.3f, alphaShift);

                // Ring 0 lies within 6 px of the center, so whenever the core radius exceeds 2 px
                // it is skipped. Its sparks are skipped with it, because this check comes before
                // them.
                if (r < centerR + 4f) continue;

                var ringC = Lerp(RingColor, RingColor2, normPos);

                canvas.SaveState();
                canvas.SetShadow(new SizeF(0, 0), 10f, ringC.WithAlpha(finalAlpha));
                canvas.StrokeColor = ringC.WithAlpha(finalAlpha);
                canvas.StrokeSize = 1.5f + vol * 3f; 
                canvas.DrawCircle(cx, cy, r);
                canvas.RestoreState();

                // With 18 rings, rings 0, 4, 8, 12 and 16 qualify. Their four dots sit a quarter
                // turn apart and turn at twice the phase rate.
                if (i % 4 == 0 && vol > 0.2f)
                {
                    for (int k = 0; k < 4; k++)
                    {
                        float angle = (k * (float)Math.PI / 2f) + (_phase * 2f);
                        float px = cx + (float)Math.Cos(angle) * r;
                        float py = cy + (float)Math.Sin(angle) * r;
                        canvas.FillColor = CenterCore.WithAlpha(0.7f);
                        canvas.FillCircle(px, py, 1.5f + vol * 2f);
                    }
                }
            }
        }

        Color Lerp(Color a, Color b, float t)
        {
            t = Math.Max(0f, Math.Min(1f, t));
            return Color.FromRgba(a.Red + (b.Red - a.Red) * t,
                                 a.Green + (b.Green - a.Green) * t,
                                 a.Blue + (b.Blue - a.Blue) * t,
                                 a.Alpha + (b.Alpha - a.Alpha) * t);
        }

        private float SampleSpectrum(int index, int count)
        {
            // Indices outside the array are pulled to its nearest end.
            index = Math.Min(count - 1, Math.Max(0, index));

            return (float)_EngineSpectrValues[index] / (float)Math.Max(1, _EngineSpectrMax);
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
