/*
 * Draws a one-line text strip along the bottom of the OSD area, sized from the small font height
 * and scaled by display density. The constructor picks the background color, and MeasureFormBounds
 * places the strip. Draw fills the strip, reads the line from GetLine and removes any "[REC*]"
 * marker. When that marker was present, a record icon is drawn before the text. Subclasses can
 * override GetLine to show another line.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;


namespace ElmeVex.OSD2
{
	class OSD2TextInfo : OSD2BaseWindow
	{
		protected float ToFlt(double v) 
		{
			// Converts a density-independent size to pixels; with density 1.5, 10 becomes 15.
			return (float)(UIC.AppWindows.AppWindowsManager.ProgDVBWindow.DisplayState.Density * v);
		}

		private double FontSize
		{
			get { return UIC.Dimentions.Font_Small; }
		}

		Color _BackColor;

		public OSD2TextInfo()
		{
			var brs = ProgSharedRes.WFBackgroudManager.CreateGradientBackgroundColor(ProgSharedRes.WFBackgroudManager.GetOsdTransparency());
			// Only the first color of the gradient is used, as a flat fill.
			_BackColor = brs[0];
		}

        public override Rectangle MeasureFormBounds(Size sz)
        {
			int hgt = (int)ToFlt(FontSize);
			int border = (int)ToFlt(UIC.Dimentions.LeftRightBorder) / 2;
			// With a 20 px font height and a 10 px scaled border, border becomes 5, so the strip
			// is full width, starts 25 px above the bottom and is 25 px tall.
			return new Rectangle(0, sz.Height - border - hgt, sz.Width, hgt + border);
        }

		protected virtual String GetLine()
		{
			return UIC.OSD.OSDManager.g_LastTextInfoLine;
		}

		public override void Draw(Graphics gr, Rectangle bounds, OSDClickRegions clickRegions)
		{
			using (SolidBrush brsR = new SolidBrush(_BackColor))
			{
				gr.FillRectangle(brsR, bounds);
				String txt = GetLine();
				// Every occurrence of the marker is removed, but it only ever adds one icon.
				bool hasRec = !String.IsNullOrEmpty(txt) && txt.IndexOf("[REC*]") >= 0;
				if (hasRec)
					txt = txt.Replace("[REC*]", "");

				int hgt = (int)ToFlt(FontSize);

				float x = (float)(bounds.Left + (int)ToFlt(UIC.Dimentions.LeftRightBorder));
				if (hasRec)
				{
					Image img = HelperFunctions.LoadImageFromResourceID("toolbar_record");
					RectangleF rc = new RectangleF(x, (float)bounds.Top, (float)hgt, (float)hgt);
					if(img != null)
					{
						gr.DrawImage(img, rc);
						// The text moves right only when the icon loaded; otherwise it starts at
						// the left border.
						x += hgt +  ToFlt(UIC.Dimentions.LeftRightBorder);
					}
				}
	
				if (!String.IsNullOrEmpty(txt))
				{
					using (Font fnt = HelperFunctions.CreateOsdFontDip(FontSize))
					{
						using (SolidBrush brs = new SolidBrush(ProgSharedRes.MyColors.SecondColor))
						{
							gr.DrawString(txt, fnt, brs, x, (float)bounds.Top);
						}
					}
				}
			}
		}
	}
}
