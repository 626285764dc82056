/*
 * Draws a glowing band along the bottom whose height follows one spectrum value and, above it, a
 * fountain of particles that rise from below the bottom edge and fade as they go. _phase advances
 * on every Draw and sets each particle's place in its launch cycle. A generator reseeded each
 * frame gives every particle the same launch power and spread each time, and the band's value adds
 * to that power.
 */
using System;

namespace ElmeVex.AudioVisualizationItems
{
    class AudioVisualizationItem_NeonFountain : AudioVisualizationBaseItem
    {
        public const string Name = "Neon fountain";

        /// <summary>
        /// The fixed seed is restored at the start of every frame, so each particle keeps the
        /// same power and spread from frame to frame.
        /// </summary>
        Random _random = new Random(1234);

        // --- Palette ---
        public Color ParticleColor { get; set; } = Color.FromArgb(unchecked((int)0xFF00E5FF));
        public Color ParticleColor2 { get; set; } = Color.FromArgb(unchecked((int)0xFFB200FF));
        public Color FunnelColor { get; set; } = Color.FromArgb(unchecked((int)0xFF00FFED));

        // --- Sizing ---
        public int ParticleCount { get; set; } = 60;

        public float Gravity { get; set; } = 0.35f;

        public float SaturateMul { get; set; } = 1.0f;

        float _phase = 0f;

        public override void Draw(System.Drawing.Graphics graphics, System.Drawing.Rectangle dirtyRect)
        {
            if (!UpdateValues(dirtyRect.Width, dirtyRect.Height)) return;
            if (_EngineSpectrValues == null || _EngineSpectrValues.Length == 0) return;

            float w = dirtyRect.Width;
            float h = dirtyRect.Height;
            float groundY = h + 20f;

            var canvas = new Canvas(graphics);
            canvas.Antialias = true;

            _phase += 0.16f;

            int n = _EngineSpectrValues.Length;
            // Integer division picks the value a third of the way into the array, scaled by the
            // maximum; with 64 values this is index 21.
            float bass = SampleSpectrum(n / 3, n);

            // ------------- funnel light -------------
            canvas.SaveState();
            canvas.SetShadow(new SizeF(0, 0), 18f, FunnelColor.WithAlpha(0.7f));
            canvas.FillColor = FunnelColor.WithAlpha(0.12f);
            // The band ends at the ground line, 20 px below the visible bottom, and grows from 30
            // px to 90 px tall as the value goes from 0 to 1.
            canvas.FillRectangle(0f, groundY - 30f - bass * 60f, w, 30f + bass * 60f);
            canvas.RestoreState();

            // ------------- Particles -------------
            _random = new Random(1234);
            for (int i = 0; i < ParticleCount; i++)
            {
                float seed = i * 61.7f;
                // Both NextDouble calls run for every particle before the skip below, so each
                // particle draws the same pair of numbers from the reseeded generator on every
                // frame.
                float pow = 6f + (float)(_random.NextDouble() * 6.0) + bass * 10f;

                float baseSpread = (float)(_random.NextDouble() * w) - w / 2f;
                float pTime = (i % 7) * 0.15f;
                // The seven groups given by i % 7 start 0.15 apart in the cycle. Because _phase
                // grows by 0.16 per frame, each particle restarts about every 6.25 frames.
                float t = (_phase + pTime) % 1f;

                float px = w / 2f + baseSpread * t + (float)Math.Sin(t * 9f + seed) * 10f;
                // Height grows with t squared: with pow 6, a particle at t 0.5 is 240 px above the
                // ground and at t 1 it is 960 px above.
                float py = groundY - (t * t * 4f) * pow * 40f;

                if (py < -40f) continue;

                float alpha = 1f - t;
                float rr = 2f + (1f - t) * 4f;
                Color c = Lerp(ParticleColor, ParticleColor2, (float)i / ParticleCount);

                canvas.SaveState();
                canvas.SetShadow(new SizeF(0, 0), 10f, c.WithAlpha(alpha * 0.9f));
                canvas.FillColor = c.WithAlpha(alpha);
                canvas.FillCircle(px, py, rr);

                canvas.FillColor = Colors.White.WithAlpha(alpha * 0.8f);
                canvas.FillCircle(px, py, rr * 0.4f);
                canvas.RestoreState();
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
            index = Math.Min(count - 1, Math.Max(0, index));

            return (float)_EngineSpectrValues[index] / (float)Math.Max(1, _EngineSpectrMax);
        }
    }
}
