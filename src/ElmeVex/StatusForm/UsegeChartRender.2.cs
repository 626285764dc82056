/*
 * Draws the registered indicators as a scrolling chart on a label's surface, with the newest
 * sample at the right edge. Callers register indicators with AddIndicator and call DoStep on a
 * timer to take one sample from each and advance the scroll. PaintTo is called from a paint
 * handler and draws, in order, the black background, the dotted grid, the series lines, the
 * captions and a sunken border.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;


namespace ElmeVex.StatusForm
{
    class UsegeChartRender : IDisposable
    {
        /// <summary>
        /// Grid cell size in pixels. Vertical grid lines shift one pixel per DoStep, so the grid
        /// scrolls with the data.
        /// </summary>
        private static int GRID_SPACING = 30;
        /// <summary>
        /// Counts DoStep calls and is used only modulo GRID_SPACING.
        /// </summary>
        private int m_HorizontalScroll = 0;
        private List<ElmeVex.StatusForm.Indicators.Base> m_Indicators = new List<Indicators.Base>();
        public bool m_bBold = false;  // bold blue lines for popup window

        #region IDisposable 
        public void Dispose()
        {
            m_Indicators.Clear();
        }
        #endregion


        /// <summary>
        /// Public funcs
        /// </summary>
        int BoderSize = 3;
        public void AddIndicator(ElmeVex.StatusForm.Indicators.Base v)
        {
            // An indicator already in the list is ignored. A newly added one has its old points
            // cleared, so its series starts empty.
            if (m_Indicators.IndexOf(v) >= 0) return;
            v.Points.Clear();
            m_Indicators.Add(v);
        }

        public void RemoveIndicator(ElmeVex.StatusForm.Indicators.Base v)
        {
            int index = m_Indicators.IndexOf(v);
            if (index >= 0) m_Indicators.RemoveAt(index);
        }

        /// <summary>
        /// Each indicator adds at most one sample per step and the scroll moves one pixel, which
        /// keeps the grid in step with the lines.
        /// </summary>
        public void DoStep()
        {
            foreach (ElmeVex.StatusForm.Indicators.Base ind in m_Indicators)
            {
                ind.TakeNext();
            }
            m_HorizontalScroll++;
        }

        /// <summary>
        /// Drawing protected Funcs
        /// </summary>
        /// <param name="gr"></param>
        private void DrawPolyLines(Graphics gr, int width, int height, Font font)
        {
            if (m_Indicators.Count == 0)
            {
                return;
            }
            // Removes the border from the top and bottom, so a value of 0 maps to the bottom inset
            // and 1 to the top inset.
            height -= 2 * BoderSize;

            for (int i = 0; i < m_Indicators.Count; i++)
            {
                if (!m_Indicators[i].IsWorking())
                {
                    continue;
                }
                int iAll = m_Indicators[i].Points.Count;
                // Draws only as many samples as fit the inner width: width 200 with border 3
                // allows 194.
                int iDraw = Math.Min(iAll, width - 2 * BoderSize);

                if (iDraw > 0)
                {
                    Point ptLast = new Point(-1, -1);
                    Point ptNew = new Point();
                    using (Pen pen = new Pen(m_Indicators[i].Color))
                    {
                        if (m_bBold)
                        {
                            pen.Width = 2;
                        }
                        for (int j = 0; j < iDraw; j++)
                        {
                            // j = 0 is the newest sample, placed at width minus border (197 for
                            // width 200), and each older sample sits one pixel further left.
                            ptNew.X = width - j - BoderSize;
                            float val = m_Indicators[i].GetPointValue(iAll - j - 1);
                            // With height 100 the inner height is 94, so a value of 0.5 gives y =
                            // 3 + 94 - 47 = 50.
                            ptNew.Y = BoderSize + height - (int)(val * height);
                            // A value below -0.1 is not drawn but still becomes ptLast, so the
                            // next segment starts from its position.
                            if (val >= -0.1)
                            {
                                // The first point has no predecessor (Y is -1), so it is drawn as
                                // a single dot.
                                if (ptLast.Y < 0)
                                {
                                    gr.DrawLine(pen, ptNew, ptNew);
                                }
                                else
                                {
                                    gr.DrawLine(pen, ptLast, ptNew);
                                }
                            }
                            ptLast = ptNew;
                        }
                    }
                }
            }
        }


        private void DrawCaptions(Graphics gr, int width, int height, Font font)
        {
            // Captions stack one font height apart, starting just inside the border.
            int Ydelta = 2 + BoderSize;
            for (int i = 0; i < m_Indicators.Count; i++)
            {
                if (!m_Indicators[i].IsWorking())
                {
                    continue;
                }
                using (Brush brush = new SolidBrush(m_Indicators[i].Color))
                {
                    gr.DrawString(m_Indicators[i].Caption, font, brush, 2+ BoderSize,Ydelta);
                }
                Ydelta += font.Height;
            }
        }
        public void PaintTo(Graphics gr, Label label)
        {
            int width = label.Width;
            int height = label.Height;

            //black background
            using (SolidBrush brush = new SolidBrush(Color.Black))
            {
                gr.FillRectangle(brush, 0, 0, width, height);
            }

            //grid
            using (Pen pen = new Pen(Color.Green))
            {
                pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                //vertital
                for (int j = width- BoderSize - m_HorizontalScroll % GRID_SPACING; j >= 0; j -= GRID_SPACING)
                {
                    gr.DrawLine(pen, j, 0, j, height);
                }
                //horizontal
                for (int j = height- BoderSize; j > 0; j -= GRID_SPACING)
                {
                    gr.DrawLine(pen, 0, j, width, j);
                }                
            }

            Indicators.Manager.InitBeforStep();

            DrawPolyLines(gr, width, height, label.Font);
            DrawCaptions(gr, width, height, label.Font);

            Border3DStyle style = Border3DStyle.Sunken;

            // The border is drawn last so it covers line ends at the edges.
            ControlPaint.DrawBorder3D(gr, 0, 0, width, height, style);
        }

    }
}
