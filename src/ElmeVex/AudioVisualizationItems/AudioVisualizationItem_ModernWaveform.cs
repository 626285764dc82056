/*
 * Draws the spectrum as a row of pill-shaped bars, one per value and all in StartColor, each
 * centered on the middle line, once UpdateValues allows the frame.
 */
using System;

namespace ElmeVex.AudioVisualizationItems
{
    class AudioVisualizationItem_ModernWaveform : AudioVisualizationBaseItem
    {
        public const string Name = "Modern waveform";

        public Color StartColor { get; set; } = Colors.Purple;
        public Color EndColor { get; set; } = Colors.DeepPink;

        public float BarSpacing { get; set; } = 4f;

        public float MinBarHeight { get; set; } = 4f;

        public override void Draw(System.Drawing.Graphics graphics, System.Drawing.Rectangle dirtyRect)
        {
            if (!UpdateValues(dirtyRect.Width, dirtyRect.Height)) return;
            if (_EngineSpectrValues == null) return;

            int barCount = _EngineSpectrValues.Length;
            if (barCount == 0) return;

            float width = dirtyRect.Width;
            float height = dirtyRect.Height;

            var canvas = new Canvas(graphics);
            canvas.Antialias = true;

            float totalSpacing = BarSpacing * (barCount - 1);
            // Spacing is taken out first and the rest is shared among the bars: a width of 300
            // with 10 bars and spacing 4 leaves 264 px, so each bar is 26.4 px wide. If the
            // spacing uses up the whole width, the bar width falls back to 1 px.
            float barWidth = (width - totalSpacing) / barCount;
            if (barWidth <= 0)
                barWidth = 1;

            float centerY = height / 2f;

            canvas.FillColor = StartColor;

            for (int i = 0; i < barCount; i++)
            {
                float x = i * (barWidth + BarSpacing);

                float value = _EngineSpectrValues[i];

                float maxHalfHeight = centerY - 5f;

                // The raw value is used directly as a height in pixels, without being divided by
                // the maximum. It is then held between MinBarHeight and 5 px short of either edge.
                float halfHeight = Math.Max(MinBarHeight / 2f, value / 2f);
                if (halfHeight > maxHalfHeight)
                    halfHeight = maxHalfHeight;

                float top = centerY - halfHeight;
                float barHeight = halfHeight * 2f;
                float radius = barWidth / 2f;

                canvas.FillRoundedRectangle(x, top, barWidth, barHeight, radius);
            }
        }
    }
}
