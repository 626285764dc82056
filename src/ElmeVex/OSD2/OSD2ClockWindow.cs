/*
 * Draws a small clock in the top-right corner of the OSD: the current time on a solid background
 * in the clock color. The background color is fixed at construction, while the bounds and text are
 * recomputed on every measure and draw call.
 */
using CPC.UI;
using ProgSharedRes;
using System;
using System.Drawing;

namespace ElmeVex.OSD2
{
	class OSD2ClockWindow : OSD2BaseWindow
	{
        Color _BackColor;
        public override bool IsRadioWindows()
        {
            return false;
        }

        public override bool IsAutoHideMode()
        {
            return false;
        }

        /// <summary>
        /// Font size in DIPs, used both for the drawn font and, through DipToPixels, for the window
        /// height.
        /// </summary>
        private double FontSize { get { return UIC.Dimentions.Font_Large; } }
        private int ToPxl(double v)
        {
            return (int)(DisplayState.Density * v);
        }
        public OSD2ClockWindow()
		{
            // Takes the first color of the gradient built for the current OSD transparency as a
            // plain background fill.
            Color[] color = ProgSharedRes.WFBackgroudManager.CreateGradientBackgroundColor(ProgSharedRes.WFBackgroudManager.GetOsdTransparency());
            _BackColor = color[0];
        }

        public override Rectangle MeasureFormBounds(Size sz)
        {
            // Example: with sz width 1920 and a border of 10 pixels, the result is a 200-wide box
            // at x 1700, y 20, whose height is the font's pixel size plus 2.
            int border = ToPxl(UIC.Dimentions.LeftRightBorder);
            int height = DisplayState.DipToPixels(FontSize)+2;

            int nWidth = 200;
            return new Rectangle(sz.Width - border * 2 - nWidth, border * 2, nWidth, height);
        }

        public override void Draw(Graphics gr, Rectangle bounds, OSDClickRegions clickRegions)
		{
            using (Font font = HelperFunctions.CreateOsdFontDip(FontSize))
            {
                using (SolidBrush b = new SolidBrush(ProgSharedRes.MyColors.ClockColor))
                {
                    using (SolidBrush backBrush = new SolidBrush(_BackColor))
                    {
                        string str = Tools.TimeFormat.ShortTimeStringUtc(System.DateTime.UtcNow);
                        SizeF nSize = gr.MeasureString(str, font);
                        float nWidth = nSize.Width + 1;
                        // Fits a background box a few pixels wider than the measured text against
                        // the right side of bounds, and the text is inset one pixel inside it.
                        RectangleF rc = new RectangleF(bounds.Left + bounds.Width - nWidth - 1, bounds.Top, nWidth + 2, nSize.Height);
                        gr.FillRectangle(backBrush, rc);
                        gr.DrawString(str, font, b, rc.Left + 1, rc.Top + 1);
                    }
                }
            }
        }
    }
}
