/*
 * Draws a zoom bar near the bottom-left of the OSD. The bar has a frame, a fill up to the current
 * zoom, a 2 px mark at 100% and an "N%" label to its right. Draw also registers the frame as a
 * click region. DoZoom turns the click's x into a zoom between ZoomMin and ZoomMax. It divides by
 * m_DrawWidth, which Draw sets, so a click only maps correctly after at least one Draw.
 */
using System;
using System.Drawing;


namespace ElmeVex.OSD2
{
	class OSD2ZoomWindow : OSD2BaseWindow
	{
		public static double ValueIndicatorViewWidthDP
		{
			get { return UIC.Dimentions.ToolBarVolumeMaxWidth; }
		}

		float _LineWidth = 1;

		private float ToFlt(double v)
		{
			return (float)(UIC.AppWindows.AppWindowsManager.ProgDVBWindow.DisplayState.Density * v);
		}

		public OSD2ZoomWindow()
		{
		}

        public override Rectangle MeasureFormBounds(Size sz)
        {
			int hgt = (int)ToFlt(Math.Max(UIC.Dimentions.Font_Large, UIC.Dimentions.ToolBarVolumeHeight));
			int brd = (int)ToFlt(UIC.Dimentions.LeftRightBorder);

            double viewWidth = ValueIndicatorViewWidthDP;
			// The bar is inset two borders from the left and bottom edges. Its width adds the
			// indicator width, two borders and twice the minimum width, all scaled.
			return new Rectangle(brd * 2, sz.Height - hgt - brd * 2, (int)ToFlt(viewWidth + UIC.Dimentions.LeftRightBorder * 2 + UIC.Dimentions.ToolBarVolumeMinWidth * 2), hgt + 2);
        }

		/// <summary>
		/// Frame width in pixels from the last Draw, read by DoZoom to scale clicks.
		/// </summary>
		float m_DrawWidth = 1;
		public override void Draw(Graphics gr, Rectangle bounds, OSDClickRegions clickRegions)
		{
			HelperFunctions.ClearBackgroundIfNeed(gr);

			int zoom = CPC.Engines.Main.GetCurrentGraph().VideoWindow_GetZoom();
			float wdt = ToFlt(ValueIndicatorViewWidthDP);

			// One pixel less than the height, so the frame's bottom stroke stays inside the
			// bounds.
			float ta = (float)(bounds.Height - 1);

			float l, t, r, b;
			UIC.OSD.OsdHelperFunctions.CalcRect(wdt , ta, out l, out t, out r, out b);
			

			// CalcRect returns coordinates relative to the origin; they are moved into the window
			// bounds here.
			l += bounds.Left;
			t += bounds.Top;
			r += bounds.Left;
			b += bounds.Top;



			using (Pen pn = new Pen(ProgSharedRes.MyColors.OsdZoomFrameColor))
			{
				m_DrawWidth = r - l;
				gr.DrawRectangle(pn, l, t, m_DrawWidth, b - t);

				if(clickRegions != null)
					clickRegions.AddRegion(new RectangleF(l, t, m_DrawWidth, b-t), new OSDClickRegions.RegionClickHandler(DoZoom));

				float cp = UIC.OSD.OsdHelperFunctions.ZoomCalcPosition(l, r, zoom);

				const int BrdSpacing = 0;

				// The value position is clamped to stay one line width inside the frame. The fill
				// is skipped when the position does not pass the left inner edge, for example at
				// minimum zoom.
				float cpMax = r - BrdSpacing - _LineWidth;
				float cpMin = l + BrdSpacing + _LineWidth;

				if (cp > cpMax)
					cp = cpMax;

				if (cp > cpMin)
				{
					using (SolidBrush brsV = new SolidBrush(ProgSharedRes.MyColors.OsdZoomValueColor))
					{
						gr.FillRectangle(brsV, cpMin, t + BrdSpacing, cp - cpMin, b - BrdSpacing - BrdSpacing - t);
					}
				}

				using (SolidBrush brs = new SolidBrush( zoom > 100 ? ProgSharedRes.MyColors.OsdZoomBackgroundColor : ProgSharedRes.MyColors.OsdZoomFrameColor))
				{
					gr.FillRectangle(brs, cpMin, t + BrdSpacing, cp - cpMin, b - BrdSpacing - t - BrdSpacing);
					// The pen is widened only after the frame is drawn, so the 100% mark is
					// thicker than the frame.
					cp = UIC.OSD.OsdHelperFunctions.ZoomCalcPosition(l, r, (float)100.0);
					pn.Width = 2;
					gr.DrawLine(pn, cp, b, cp, t);
				}
			}

			using (Font fnt = HelperFunctions.CreateOsdFontDip(UIC.Dimentions.Font_Large))
			{
				using (SolidBrush brs = new SolidBrush(ProgSharedRes.MyColors.MainColor))
				{
					// The label sits LabelLeft to the right of the bar and is vertically centered
					// on it.
					gr.DrawString(zoom.ToString() + @"%", fnt, brs, (float)r + ToFlt(UIC.Dimentions.LabelLeft), t + (b - t - fnt.Height) / 2);
				}
			}
		}

		private void DoZoom(int x, int y)
		{
			UIC.AppWindows.AppWindowsManager.CurrentWindow.AutoHideLeftSide.OnKeyEvent();
			// With ZoomMin 50, ZoomMax 200, a 100 px width and x 25, val is 50 + 150 * 0.25 =
			// 87.5, which is truncated to 87.
			float val = UIC.Actions.Items.ZoomIn.ZoomMin + (UIC.Actions.Items.ZoomIn.ZoomMax - UIC.Actions.Items.ZoomIn.ZoomMin) *(x / m_DrawWidth);
			UIC.Actions.Items.ZoomIn.SetZoom((int)val);
		}
	}
}
