/*
 * Draws one column of stacked cells per spectrum value, lighting cells from the bottom in
 * proportion to the value, and marks each column's held peak with a white dash. _peaks keeps one
 * held level per column across frames, so it must match the bar count; it is rebuilt, and the held
 * levels lost, whenever that count changes. A held 1.0 with no louder input falls to about 0.43
 * after ten frames.
 */
using System;

namespace ElmeVex.AudioVisualizationItems
{
    class AudioVisualizationItem_VuMeter : AudioVisualizationBaseItem
    {
        private float[] _peaks;

        public const string Name = "VU meter";

        // --- Palette ---
        public Color CellColor { get; set; } = Color.FromArgb(unchecked((int)0xFF00FFED));   // Bottom cell
        public Color CellColor2 { get; set; } = Color.FromArgb(unchecked((int)0xFFFFD400));  // Top cell
        public Color CellOff { get; set; } = Color.FromArgb(0x33FFFFFF);       // Dimmed background cell

        // --- Configuration Properties ---
        public int CellsPerColumn { get; set; } = 12;

        public override void Draw(System.Drawing.Graphics graphics, System.Drawing.Rectangle dirtyRect)
        {
            if (!UpdateValues(dirtyRect.Width, dirtyRect.Height)) return;
            if (_EngineSpectrValues == null || _EngineSpectrValues.Length == 0) return;

            float width = dirtyRect.Width;
            float height = dirtyRect.Height;

            var canvas = new Canvas(graphics);
            canvas.Antialias = true;

            int numBars = _EngineSpectrValues.Length;

            // --- INITIALIZE PEAK HOLD ARRAYS ---
            if (_peaks == null || _peaks.Length != numBars)
            {
                _peaks = new float[numBars];
            }

            float barWidth = width / numBars;
            float cellWidth = barWidth * 0.7f;
            // Each cell slot is height / CellsPerColumn tall, with 1 px left as a gap. With a
            // height of 120 and 12 cells, a cell is 9 px and slot j starts at y = 110 - 10j.
            float cellHeight = (height / CellsPerColumn) - 1f;
            // cellSpacing holds the bottom edge from which the slots are stacked upward.
            float cellSpacing = height;

            for (int i = 0; i < numBars; i++)
            {
                // The sample position i/(numBars - 1) over numBars values lands exactly on index
                // i, so each column shows its own value unblended.
                float normPos = (float)i / (numBars - 1);
                float val = SampleSpectrum(normPos, numBars);

                // --- APPLY PEAK HOLD DECAY ---
                // Peak dots shrink by a fixed factor each frame or track the audio level if it jumps higher.
                _peaks[i] = Math.Max(val, _peaks[i] * 0.92f);

                float x = barWidth * i + (barWidth - cellWidth) / 2f;

                // Calculate index of active cell
                int activeCellsCount = (int)Math.Ceiling(val * CellsPerColumn);
                // Rounding up lights a cell for any part of it: a value of 0.3 with 12 cells
                // lights ceil(3.6) = 4 cells. The clamp keeps the count between 0 and
                // CellsPerColumn.
                activeCellsCount = Math.Min(CellsPerColumn, Math.Max(0, activeCellsCount));

                // --- DRAW INDIVIDUAL VERTICAL CELLS ---
                for (int j = 0; j < CellsPerColumn; j++)
                {
                    float cellY = cellSpacing - ((j + 1) * (cellHeight + 1f));

                    if (j >= activeCellsCount)
                    {
                        // Render dimmed off-cells for aesthetic background grill
                        canvas.FillColor = CellOff.WithAlpha(0.6f);
                        canvas.FillRoundedRectangle(x, cellY, cellWidth, cellHeight, 2f);
                    }
                    else
                    {
                        // Colorize via linear interpolation from bottom to top
                        float gradT = (float)j / CellsPerColumn;
                        // gradT is j / CellsPerColumn, so the bottom cell is exactly CellColor,
                        // while the top cell reaches only 11/12 of the way to CellColor2 when
                        // there are 12 cells.
                        var cellC = Lerp(CellColor, CellColor2, gradT);

                        canvas.SaveState();
                        // Glow effect for active cells
                        canvas.SetShadow(new SizeF(0f, 0f), 4f, cellC.WithAlpha(0.4f));
                        canvas.FillColor = cellC;
                        canvas.FillRoundedRectangle(x, cellY, cellWidth, cellHeight, 3f);
                        canvas.RestoreState();
                    }
                }

                // --- DRAW PEAK HOLD INDICATOR DOT ---
                int peakCellIndex = (int)Math.Ceiling(_peaks[i] * CellsPerColumn);
                // The dash goes on the slot just above the lit cells: a held 0.3 gives index 4,
                // the fifth slot. The clamp puts a held level of 1 or more on the top slot and a
                // held 0 on the bottom slot.
                peakCellIndex = Math.Min(CellsPerColumn - 1, Math.Max(0, peakCellIndex));

                float peakY = cellSpacing - ((peakCellIndex + 1) * (cellHeight + 1f));

                // White peak dot
                canvas.FillColor = Colors.White;
                canvas.FillRoundedRectangle(x, peakY, cellWidth, 2f, 1f);
            }
        }

        private Color Lerp(Color a, Color b, float t)
        {
            t = Math.Max(0f, Math.Min(1f, t));

            return Color.FromRgba(a.Red + (b.Red - a.Red) * t,
                                 a.Green + (b.Green - a.Green) * t,
                                 a.Blue + (b.Blue - a.Blue) * t,
                                 a.Alpha + (b.Alpha - a.Alpha) * t);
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
