/*
 * Draws one rounded bar per spectrum value standing on a horizontal line at WaterLevel of the
 * height, with a shorter translucent copy hanging below the line and a glowing surface line over a
 * faint tint beneath. Draw first lets UpdateValues decide whether to draw at all, then reads each
 * bar's value through SampleSpectrum, which interpolates the shared spectrum array and scales it
 * by the spectrum maximum.
 */
using System;

namespace ElmeVex.AudioVisualizationItems
{
        class AudioVisualizationItem_MirrorEqualizer : AudioVisualizationBaseItem
        {
            public const string Name = "Mirror equalizer";

            public Color BaseColor { get; set; } = Color.FromArgb(unchecked((int)0xFF0099FF));
            public Color TopColor { get; set; } = Color.FromArgb(unchecked((int)0xFF00FFE0));
            public Color MirrorColor { get; set; } = Color.FromArgb(unchecked((int)0x9AE6F5FF));

            public float WaterLevel { get; set; } = 0.3f;

            public override void Draw(System.Drawing.Graphics graphics, System.Drawing.Rectangle dirtyRect)
            {
                if (!UpdateValues(dirtyRect.Width, dirtyRect.Height)) return;
                if (_EngineSpectrValues == null || _EngineSpectrValues.Length == 0) return;

                float width = dirtyRect.Width;
                float height = dirtyRect.Height;
                // WaterLevel is measured down from the top, so with 0.3 and a height of 200 the
                // line is at y 60, bars grow in the 60 px above it and reflections fill the 140 px
                // below.
                var centerY = height * WaterLevel;

                var canvas = new Canvas(graphics);
                canvas.Antialias = true;

                int count = _EngineSpectrValues.Length;
                float totalBarWidth = width / count;
                float barWidth = totalBarWidth * 0.6f;

                for (int i = 0; i < count; i++)
                {
                    // Bar i samples at i/count, so with count 4 the last bar reads position 2.25,
                    // a quarter of the way from value 2 toward value 3.
                    float v = SampleSpectrum((float)i / count, count);
                    // The normalized value is scaled to 55% of the height, or to the room above the
                    // line if that is less, plus 2 px so that silent bands still show a sliver.
                    float barHeight = v * Math.Max(0f, Math.Min(height * 0.55f, centerY - 2f)) + 2f;

                    float x = totalBarWidth * i + (totalBarWidth - barWidth) / 2f;

                    // upper
                    var paint = new LinearGradientPaint
                    {
                        StartColor = BaseColor,
                        EndColor = TopColor,
                        StartPoint = new Point(0f, 1f),
                        EndPoint = new Point(0f, 0f)
                    };
                    // The gradient is fitted to this bar's own rectangle, so it runs from
                    // BaseColor at the bar's foot to TopColor at its tip whatever the bar's
                    // height.
                    canvas.SetFillPaint(paint, new RectF(x, centerY - barHeight, barWidth, barHeight));
                    canvas.FillRoundedRectangle(x, centerY - barHeight, barWidth, barHeight, 3f);

                    // mirror
                    float mh = barHeight * 0.5f;
                    // The reflection is half the bar's height, starts 4 px below the line and
                    // fades from 85% to 35% alpha downward.
                    var mirrorPaint = new LinearGradientPaint
                    {
                        StartColor = MirrorColor.WithAlpha(0.85f),
                        EndColor = MirrorColor.WithAlpha(0.35f),
                        StartPoint = new Point(0f, 0f),
                        EndPoint = new Point(0f, 1f)
                    };
                    canvas.SetFillPaint(mirrorPaint, new RectF(x, centerY + 4f, barWidth, mh));
                    canvas.FillRoundedRectangle(x, centerY + 4f, barWidth, mh, 3f);
                }

                // water reflection surface
                canvas.SaveState();
                canvas.SetShadow(new SizeF(0, 0), 8f, BaseColor.WithAlpha(0.9f));
                canvas.StrokeColor = TopColor.WithAlpha(0.8f);
                canvas.StrokeSize = 1.4f;
                canvas.DrawLine(0, centerY, width, centerY);

                canvas.FillColor = MirrorColor.WithAlpha(0.15f);
                // The tint is drawn after all bars, so it lies over their reflections from the
                // line down to the bottom edge.
                canvas.FillRectangle(0, centerY, width, height - centerY);
                canvas.RestoreState();
            }

            private float SampleSpectrum(float t, int count)
            {
                // Maps t in 0..1 onto positions 0..count-1 and blends the two neighbouring values;
                // with count 5 and t 0.3, pos 1.2 gives 80% of value 1 and 20% of value 2. The Min
                // calls keep both indices inside the array when t reaches 1, and the divisor never
                // drops below 1.
                float pos = t * (count - 1);
                int i0 = Math.Min(count - 1, (int)Math.Floor(pos));
                int i1 = Math.Min(count - 1, i0 + 1);
                float frac = pos - i0;
                float v = _EngineSpectrValues[i0] * (1f - frac) + _EngineSpectrValues[i1] * frac;
                return v / Math.Max(1, _EngineSpectrMax);
            }
        }
}
