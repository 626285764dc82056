/*
 * Draws a closed ring around the center whose radius swells with the spectrum, fills it with a
 * radial glow and outlines it, then scatters dust particles orbiting just outside. _rotationPhase
 * grows on every Draw and turns both the ring and the dust. The dust comes from a generator
 * reseeded with a fixed value each frame, so each particle gets the same base angle, distance
 * jitter and size every time.
 */
using System;

namespace ElmeVex.AudioVisualizationItems
{
        class AudioVisualizationItem_NeonOrbitalGravity : AudioVisualizationBaseItem
        {
            public const string Name = "Neon orbital gravity";

            public Color CoreColor { get; set; } = Color.FromArgb(unchecked((int)0xFF00FFFF));
            public Color OuterColor { get; set; } = Color.FromArgb(unchecked((int)0xFF7000FF));
            public Color ParticleColor { get; set; } = Color.FromArgb(unchecked((int)0xFFFF007F));

            public int RingDensity { get; set; } = 180;
            public float Padding { get; set; } = 20f;

            private float _rotationPhase = 0f;

            public override void Draw(System.Drawing.Graphics graphics, System.Drawing.Rectangle dirtyRect)
            {
                if (!UpdateValues(dirtyRect.Width, dirtyRect.Height)) return;
                if (_EngineSpectrValues == null || _EngineSpectrValues.Length == 0) return;

                float width = dirtyRect.Width;
                float height = dirtyRect.Height;
                float centerX = width / 2f;
                float centerY = height / 2f;

                float maxPossibleRadius = Math.Min(centerX, centerY) - Padding;
                // The radius limit is the smaller half-size less Padding; a 400 by 300 area with
                // padding 20 gives 130. At 10 px or less, nothing is drawn.
                if (maxPossibleRadius <= 10f) return;

                var canvas = new Canvas(graphics);
                canvas.Antialias = true;

                _rotationPhase += 0.02f;

                int n = _EngineSpectrValues.Length;

                var orbitPath = new PathF();
                float angleStep = 360f / RingDensity;

                float baseRadius = maxPossibleRadius * 0.35f;

                // The loop runs RingDensity + 1 times, so the last point lands on the first
                // point's angle. Because i % RingDensity gives it the same spectrum position as
                // the first, the outline closes without a seam.
                for (int i = 0; i <= RingDensity; i++)
                {
                    // _rotationPhase is in radians; 57.2958 turns it into degrees to match
                    // angleStep before the whole angle is converted back.
                    float angleDeg = i * angleStep + (_rotationPhase * 57.2958f);

                    float angleRad = (angleDeg * (float)Math.PI) / 180f;

                    // normalizedFreq stays below 1, so i0 never goes past n - 2 and needs no
                    // clamp. With a single value, both indices are 0.
                    float normalizedFreq = (float)(i % RingDensity) / RingDensity;
                    float specPos = normalizedFreq * (n - 1);
                    int i0 = (int)Math.Floor(specPos);
                    int i1 = Math.Min(n - 1, i0 + 1);
                    float frac = specPos - i0;

                    float vol = (_EngineSpectrValues[i0] * (1f - frac) + _EngineSpectrValues[i1] * frac);

                    float expansionOffset = (float)Math.Sin((i * 0.2f) + (_rotationPhase * 3f)) * 5f;

                    // The base is 35% of the limit, the raw interpolated value adds 0.8 px per
                    // unit, and a sine term adds up to 5 px either way. The result is held between
                    // 10 px and the limit.
                    float currentRadius = baseRadius + (vol * 0.8f) + expansionOffset;

                    currentRadius = Math.Max(10f, Math.Min(maxPossibleRadius, currentRadius));

                    float x = centerX + (currentRadius * (float)Math.Cos(angleRad));
                    float y = centerY + (currentRadius * (float)Math.Sin(angleRad));

                    if (i == 0)
                        orbitPath.MoveTo(x, y);
                    else
                        orbitPath.LineTo(x, y);
                }

                var glowGradient = new RadialGradientPaint
                {
                    StartColor = CoreColor, 
                    EndColor = OuterColor.WithAlpha(0.1f), 
                    Center = new Point(0.5f, 0.5f)
                };
                var bounds = new RectF(centerX - maxPossibleRadius, centerY - maxPossibleRadius,
                                              maxPossibleRadius * 2, maxPossibleRadius * 2);

                canvas.SetFillPaint(glowGradient, bounds);
                canvas.FillPath(orbitPath);

                canvas.StrokeColor = CoreColor;
                canvas.StrokeSize = 2.5f;
                canvas.DrawPath(orbitPath);

                var random = new Random(1337);
                int dustCount = Math.Min(n * 2, 80);

                for (int i = 0; i < dustCount; i++)
                {
                    int freqIndex = i % n;
                    float vol = _EngineSpectrValues[freqIndex];

                    float baseAngle = (float)(random.NextDouble() * 360.0);
                    // Louder bands orbit faster: at a value of 20, a particle turns at twice the
                    // shared phase rate.
                    float rotationOffset = _rotationPhase * (1.0f + vol * 0.05f);
                    float angleRad = ((baseAngle + rotationOffset * 57.2958f) * (float)Math.PI) / 180f;

                    float orbitDist = baseRadius * 1.3f + (vol * 1.2f) + (float)(random.NextDouble() * 30.0);
                    
                    float particleSize = 6f;
                    // The clamp keeps the particle's center at least 6 px inside the radius limit.
                    orbitDist = Math.Max(5f, Math.Min(maxPossibleRadius - particleSize, orbitDist));

                    float pX = centerX + (orbitDist * (float)Math.Cos(angleRad));
                    float pY = centerY + (orbitDist * (float)Math.Sin(angleRad));

                    canvas.FillColor = ParticleColor.WithAlpha(0.15f);
                    canvas.FillCircle(pX, pY, particleSize + (float)random.NextDouble() * 4f);

                    canvas.FillColor = Colors.White;
                    canvas.FillCircle(pX, pY, 1.5f);
                }
            }
        }
}
